using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The sentence battle: SentenceMakingBattle on "SentenceMaking" with the round markers (three a member)
		/// and the time bar, NewSentenceBattleManager on "SentenceManager" with the wrong-answer timer, the
		/// question sheet (the sentence to make, tag SentenceA, and its translation, tag SentenceQ), the camera
		/// the dice look for ("Camera"), the walls and floor, and "DiceController", whose recognizers take the taps on the
		/// dice (a die's top face is its word). The dice prefabs dice_05..dice_16 differ in width.
		/// </summary>
		static partial void SentenceMakingBattle()
		{
			Engine.Scenes["SentenceMakingBattle"] = () =>
			{
				Wall wall;
				Camera camera = DiceFloor("Camera", out wall);

				GameObject root = Obj("SentenceMaking", null, typeof(SentenceMakingBattle));
				SentenceMakingBattle battle = root.GetComponent<SentenceMakingBattle>();
				battle.RoundManager = Child(root, "RoundManager", typeof(NewSentenceBattleRoundManager));
				NewSentenceBattleRoundManager rounds = battle.RoundManager.GetComponent<NewSentenceBattleRoundManager>();
				rounds.MyRound = Child(battle.RoundManager, "MyRound");
				rounds.OtherRound = Child(battle.RoundManager, "OtherRound");
				foreach (GameObject side in new[] { rounds.MyRound, rounds.OtherRound })
				{
					foreach (string n in new[] { "1", "2", "3" }) Child(side, n, typeof(UISprite)).GetComponent<UISprite>().spriteName = "ico_victory_off";
					Texture(Child(side, "Texture"), "member_image");
				}
				battle.BattleSliderBar = Child(root, "BattleSliderBar", typeof(SentenceBattleLeftTimer));
				battle.BattleSliderBar.GetComponent<SentenceBattleLeftTimer>().Slider = Child(battle.BattleSliderBar, "Slider", typeof(UISprite));

				battle.sentenceManager = Obj("SentenceManager", null, typeof(NewSentenceBattleManager));
				NewSentenceBattleManager manager = battle.sentenceManager.GetComponent<NewSentenceBattleManager>();
				manager.camera = camera;
				manager.wall = wall.gameObject;
				manager.InCorrectTimer = Child(battle.sentenceManager, "InCorrectTimer", typeof(NewSentenceBattleIncorrectTimerManager));
				manager.InCorrectTimer.SetActive(false);

				DiceControl(camera, wall);
				Obj("Perform", null, typeof(Perform));
			};
			foreach (int width in new[] { 5, 7, 9, 11, 13, 16 })
				Engine.Prefabs["Prefabs/dice_" + width.ToString("00")] = die =>
				{
					die.tag = "dice";
					Add(die, typeof(Rigidbody), typeof(BoxCollider), typeof(Dice));
					die.GetComponent<BoxCollider>().size = new Vector3(width * 0.1f, 0.5f, 0.5f);
					Dice d = die.GetComponent<Dice>();
					d.diceRenderLayer = Child(die, "RenderLayer", typeof(Renderer));
					// The faces: the one on top is the word a tap picks.
					foreach (string[] face in new[] { new[] { "Top", "0.25" }, new[] { "Bottom", "-0.25" } })
						Child(d.diceRenderLayer, face[0], typeof(UILabel)).transform.localPosition = new Vector3(0, float.Parse(face[1], System.Globalization.CultureInfo.InvariantCulture), 0);
					d.particle = Child(die, "Particle");
					d.OtherParticle = Child(die, "OtherParticle");
					d.particle.SetActive(false);
					d.OtherParticle.SetActive(false);
				};
			// The ink an item throws over the screen.
			Engine.Prefabs["Particles/Prefabs/_Item_Black_Ink"] = ink =>
			{
				ink.tag = "ItemBlackInk";
				Add(ink, typeof(BlackInkManager));
			};
		}
	}
}
