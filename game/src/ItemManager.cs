/*
 * Handles in-game items: UseItem adds to a static use counter and then switches on the item to a
 * static effect method. Most local effects reach the game by SendMessage, either to the object
 * tagged Study_TimeGauageAndPause or to the object named SentenceManager. In battle, black ink and
 * earthquake go through BattleSocketManager instead. StopItem reverses those two effects: it
 * destroys objects tagged ItemBlackInk and stops iTween shakes.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
	public bool makePersistent = true;
	
	// Singleton
	
	public static ItemManager Instance {
		get;
		private set;
	}

	void Awake ()
	{
		// A second manager destroys its own GameObject and returns before taking Instance, so the
		// first one stays the singleton.
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		}
		
		Instance = this;
		
		if (makePersistent) {
			DontDestroyOnLoad (gameObject);
		}
	}
	
	// 사용횟수
	public static int iUseItemAmount = 0;
	
	public static void UseItem(Item item, StudyType type, bool isBattle = false)
	{
		// The counter goes up before the switch, so every call counts, including items that no
		// case matches.
		iUseItemAmount++;
		
		switch(item)
		{
			case Item.ITEM_LIFE_PLUS_ONE:
				LifePlusOne();
				break;
			case Item.ITEM_ONE_ANSWER:
				OneAnswer(type);
				break;
			case Item.ITEM_TIME_HOLD:
				TimeHold();
				break;
			case Item.ITEM_ITEM_INVALID:
				ItemInvalid();
				break;
			case Item.ITEM_ITEM_REFLECT:
				ItemReflect();
				break;
			case Item.ITEM_BLACK_INK:
				BlackInk(isBattle);
				break;
			case Item.ITEM_ITEM_SUBSTITUTE:
				ItemSubstitute();
				break;
			case Item.ITEM_PLAY_AGAIN:
				PlayAgain();
				break;
			case Item.ITEM_EARTHQUAKE:
				ItemEarthQuake(isBattle);
				break;
		}
	}
	
	// Item001 : 체력 1 추가
	static void LifePlusOne()
	{
		// 체력 1 추가
		GameObject gobjTimeNPause = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		if(gobjTimeNPause != null)
		{
			gobjTimeNPause.SendMessage("Item4LifePlusOne");
		}
	}
	
	// Item002 : 정답 한개 오픈
	static void OneAnswer(StudyType type)
	{
		switch(type)
		{
			case StudyType.Listening:
				break;
			case StudyType.ListenNSpeaking:
				break;
			case StudyType.SentenceMaking:
				break;
			case StudyType.Vocabulary:
				break;
		}
	}
	
	// Item003 : TimeHold
	static void TimeHold()
	{
		GameObject gobjTimeNPause = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		if(gobjTimeNPause != null)
		{
			gobjTimeNPause.SendMessage("Item4TimeHold");
		}
	}
	
	// Item004 :
	static void ItemInvalid()
	{
	}
	
	// Item005 :
	static void ItemReflect()
	{
	}
	
	// Item006 : 검정 잉크
	static void BlackInk(bool isBattle)
	{
		if(isBattle)
		{
			// In a battle the effect is sent through the battle socket rather than shown on this
			// client.
			BattleSocketManager.UseItemByName(Item.ITEM_BLACK_INK);
		}
		else
		{
			// The spawned ink is not kept in a field; StopBlackInk later finds ink objects by the
			// ItemBlackInk tag.
			Instantiate(Resources.Load("Particles/Prefabs/_Item_Black_Ink"));
		}
	}
	
	// Item006-1 : 지진 아이템
	static void ItemEarthQuake(bool isBattle)
	{
		if(isBattle)
		{
			BattleSocketManager.UseItemByName(Item.ITEM_EARTHQUAKE);
		}
		else
		{
			GameObject obj = GameObject.Find("SentenceManager");
			if(obj != null)
			{
				obj.SendMessage("EarthQuake");
			}
			
		}
	}
	
	// Item007 : 대체품
	static void ItemSubstitute()
	{
	}
	
	// Item008 : 리턴
	static void PlayAgain()
	{
	}
	
	// Item009 : 알파벳 순서대로
	static void AlphabetStern()
	{
	}
	
	public static void StopItem(Item item)
	{
		switch(item)
		{
			case Item.ITEM_LIFE_PLUS_ONE:
				break;
			case Item.ITEM_ONE_ANSWER:
				break;
			case Item.ITEM_TIME_HOLD:
				break;
			case Item.ITEM_ITEM_INVALID:
				break;
			case Item.ITEM_ITEM_REFLECT:
				break;
			case Item.ITEM_BLACK_INK:
				StopBlackInk();
				break;
			case Item.ITEM_ITEM_SUBSTITUTE:
				break;
			case Item.ITEM_PLAY_AGAIN:
				break;
			case Item.ITEM_EARTHQUAKE:
				StopItemEarthQuake();
				break;
		}
	}
	
	static void StopItemEarthQuake ()
	{
		try{
			// iTween.Stop with a type name stops every running tween of that type, not just the
			// earthquake's.
			iTween.Stop("ShakePosition");
		}catch(System.Exception e){}
	}
	
	static void StopBlackInk ()
	{
		try{
			GameObject[] objs = GameObject.FindGameObjectsWithTag("ItemBlackInk");
			// Each found object is checked for null before Destroy.
			foreach(GameObject obj in objs)
			{
				if(obj != null)
				{
					Destroy(obj);
				}
			}
		}catch(System.Exception e){}
	}
}
