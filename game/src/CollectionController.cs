/*
 * Drives a card collection screen. Start launches LoadData, which shows a loading indicator,
 * fetches the collection list through WWWFactory with a retry wrapper, hands the records to the
 * grid object by message and shows the first record's detail. ShowCollectionDetail fills the story
 * and word labels, shaping them for Arabic when that language is set. It also swaps a background
 * sprite, a ground particle prefab and an animated character chosen by the record's card level.
 * The spawned particle and character objects are held in fields, so a new detail, destroyRoot or
 * OnDestroy can remove the previous ones.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CollectionController : MonoBehaviour {

	public UILabel			CardStoryLabel;
	public UILabel 			CardWordLabel;
	public GameObject		right;
	public UIPanel			DetailPanel;
	public UISprite			CharacterBG;

	private UIDraggablePanel draggablePanel;
	private UIPanel scrollPanel;

	private UIGrid _uigrid;
	private UIDraggablePanel detailDraggablePanel;

	/// <summary>
	/// Records from the last successful load, each a Hashtable; ShowCollectionDetail indexes into
	/// it, so it must be filled before any detail is shown.
	/// </summary>
	private IList			list = null;
	private int				count = 0;
	
	/// <summary>
	/// Scene-root instances from the current detail, kept so the next detail or teardown destroys
	/// them instead of stacking copies.
	/// </summary>
	private GameObject		particles = null;
	private GameObject		characters = null;

	/// <summary>
	/// Finds scene objects by name, so LeftScrollPanel and CGrid must exist and be active at wake
	/// time; otherwise GetComponent is called on null and throws.
	/// </summary>
	void Awake()
	{
		this.scrollPanel = GameObject.Find ("LeftScrollPanel").GetComponent<UIPanel>();
		this.draggablePanel = this.scrollPanel.GetComponent<UIDraggablePanel>();
		
		this._uigrid = GameObject.Find ("CGrid").GetComponent<UIGrid>();
		this.detailDraggablePanel = this.DetailPanel.GetComponent<UIDraggablePanel>();
	}

	void Start ()
	{
		// Started by name, so it can be stopped with StopCoroutine("LoadData"); the string
		// argument is the job id given to WWWFactory.
		StartCoroutine("LoadData", "tp1070");
	}

	IEnumerator LoadData(string jobId)
	{
		StartIndicator();

		// After isResult finishes, the request is read back from the retry wrapper, and that
		// request's error and text are used rather than the one created here.
		WWW www 			= WWWFactory.create(jobId);
		WWWRetry retry		= new WWWRetry(www, jobId, null);
		
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www 				= retry.WWW;

		if ( string.IsNullOrEmpty(www.error) ) 
		{		
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);						
			
			// A missing list key yields an empty ArrayList, so count becomes 0 instead of failing
			// on null.
			list = ht_output.getObject("list", new ArrayList()) as IList;			
			count = list.Count;
			if (count <= 0)
			{
				// nothing loaded
			}
			else
			{
				// SendMessage reaches SetDataForItems on the grid object
				// (CollectionUIGridInitialization defines an IList form); setGrid then lays out
				// the cells before the first detail is shown.
				_uigrid.SendMessage("SetDataForItems", list);
				setGrid();
				
				ShowCollectionDetail(0);
			}
		}
		else
		{
			showAlert("COM_NET_NOT_CONNECT");
		}

		// Reached after both branches, so the indicator is stopped after success and failure
		// alike.
		StartCoroutine("DismissIndicator");
	}
	
	void ShowCollectionDetail(int idx)
	{
		// Arabic is chosen when the Language PlayerPrefs string equals the Arabic enum name. The
		// literal two-character sequence backslash-r is stripped from the story text.
		if(Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language"))){
			this.CardStoryLabel.text = ((Hashtable)this.list[idx]).getObject("level_story", string.Empty).ToString().Replace("\\r", string.Empty).ConvertToArabic();
			this.CardWordLabel.text  = ((Hashtable)this.list[idx]).getObject("correct_word_dp", string.Empty).ToString().ConvertToArabic();
		
		}else{
			this.CardStoryLabel.text = ((Hashtable)this.list[idx]).getObject("level_story", string.Empty).ToString().Replace("\\r", string.Empty);
			this.CardWordLabel.text  = ((Hashtable)this.list[idx]).getObject("correct_word_dp", string.Empty).ToString();
		}

		// card_level arrives as text such as "LEVEL 7"; removing "LEVEL " leaves "7", which parses
		// to 7. A missing key gives "0", which matches no case below, and other non-numeric text
		// makes int.Parse throw.
		int card_level = int.Parse( ((Hashtable)this.list[idx]).getObject("card_level", "0").ToString().Replace("LEVEL ", string.Empty) );

		// Old objects are removed immediately, so they do not coexist with the new ones in the
		// same frame.
		if (this.particles != null) {
			DestroyImmediate(this.particles);
		}
		if (this.characters != null) {
			DestroyImmediate(this.characters);
		}

		detailDraggablePanel.ResetPosition();

		// The int overload excludes the upper bound, so rand is 1 to 8 and the clip path runs from
		// Take 001 to Take 008.
		int rand = UnityEngine.Random.Range (1, 9);

		// The clip is cloned before the switch. Levels outside 1 to 18 therefore still load a
		// clip, but they spawn nothing and keep the old background sprite.
		AnimationClip animClip = Instantiate (Resources.Load ("Animations/Take 00"+rand)) as AnimationClip;

		// Levels group in threes: 1–3 fire, 4–6 water, 7–9 stone, 10–12 leaf, 13–15 light and
		// 16–18 wind. Each case sets the sprite, spawns ground and character unparented, and plays
		// the clip under the name Take.
		switch (card_level) {
		case 1:
			this.CharacterBG.spriteName = "collection_bg_fire";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_FireGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/01_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 2:
			this.CharacterBG.spriteName = "collection_bg_fire";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_FireGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/01_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 3:
			this.CharacterBG.spriteName = "collection_bg_fire";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_FireGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/01_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 4:
			this.CharacterBG.spriteName = "collection_bg_water";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_WaterGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/02_character")));
			
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 5:
			this.CharacterBG.spriteName = "collection_bg_water";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_WaterGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/02_character")));
			
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 6:
			this.CharacterBG.spriteName = "collection_bg_water";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_WaterGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/02_character")));
			
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 7:
			this.CharacterBG.spriteName = "collection_bg_stone";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_SoilGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/05_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 8:
			this.CharacterBG.spriteName = "collection_bg_stone";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_SoilGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/05_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 9:
			this.CharacterBG.spriteName = "collection_bg_stone";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_SoilGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/05_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 10:
			this.CharacterBG.spriteName = "collection_bg_leaf";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_GrassGround")));
			characters = ((GameObject)Instantiate(Resources.Load("Particles/Prefabs/06_character")));
			characters.animation.AddClip(animClip, "Take");
			characters.animation.Play("Take");
			break;
		case 11:
			this.CharacterBG.spriteName = "collection_bg_leaf";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_GrassGround")));
			// Only levels 11 and 15 reset the particle scale to one after spawning.
			particles.transform.localScale = Vector3.one;
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/06_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 12:
			this.CharacterBG.spriteName = "collection_bg_leaf";
			particles = ((GameObject)Instantiate(Resources.Load("Particles/Prefabs/_GrassGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/06_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 13:
			this.CharacterBG.spriteName = "collection_bg_light";
			particles =((GameObject)Instantiate(Resources.Load("Particles/Prefabs/_LightGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/04_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 14:
			this.CharacterBG.spriteName = "collection_bg_light";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_LightGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/04_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 15:
			this.CharacterBG.spriteName = "collection_bg_light";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_LightGround")));
			particles.transform.localScale = Vector3.one;
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/04_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 16:
			this.CharacterBG.spriteName = "collection_bg_wind";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_WindGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/03_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 17:
			this.CharacterBG.spriteName = "collection_bg_wind";
			particles = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_WindGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/03_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		case 18:
			this.CharacterBG.spriteName = "collection_bg_wind";
			particles =((GameObject)Instantiate(Resources.Load("Particles/Prefabs/_WindGround")));
			characters = ((GameObject)Instantiate (Resources.Load ("Particles/Prefabs/03_character")));
			characters.animation.AddClip (animClip, "Take");
			characters.animation.Play ("Take");
			break;
		}
	}
	
	/// <summary>
	/// Marks the grid for reposition, scrolls the list back to its start and refreshes the panel so
	/// the new cells are drawn.
	/// </summary>
	void setGrid()
	{
		_uigrid.repositionNow = true;
		draggablePanel.ResetPosition();		
		scrollPanel.Refresh();
	}

	private void showAlert(string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash(
										"Controller_Name", "Prefabs/AlertWindowController",
										"Set_Label", msg
									));
	}

	// Start Indicator
	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(		
									"Controller_Name", "Prefabs/LoadingIndicatorController"								
							));
	}
		
	// Dismiss Indicator
	private IEnumerator DismissIndicator()
	{
		yield return new WaitForSeconds(0.5f);
		LoadingManager.IndicatorStop();
	}

	/// <summary>
	/// The spawned objects are destroyed before this object, because they were instantiated without
	/// a parent and would otherwise stay in the scene.
	/// </summary>
	void destroyRoot()
    {
		if (this.particles != null) {
			DestroyImmediate(this.particles);
		}
		if (this.characters != null) {
			DestroyImmediate(this.characters);
		}
		Destroy (gameObject);
    }

	/// <summary>
	/// Repeats the cleanup for teardown that bypasses destroyRoot, such as a scene change; the null
	/// checks make it harmless after destroyRoot has already run.
	/// </summary>
	void OnDestroy() {
		if (this.particles != null) {
			DestroyImmediate(this.particles);
		}
		if (this.characters != null) {
			DestroyImmediate(this.characters);
		}
	}
}
