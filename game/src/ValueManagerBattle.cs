/*
 * Singleton for battle state that survives scene loads. Static fields hold the battle goods, own
 * and rival info, rematch code and final-round popup flag without needing the instance, while the
 * instance carries only the battle-lobby flag. Later instances remove themselves.
 */
using UnityEngine;
using System.Collections;

public class ValueManagerBattle : MonoBehaviour {
	private static ValueManagerBattle instance;
	
	/* 배틀 정보 */	
	public static string Battle_Goods_Code;
	public static System.Collections.Hashtable Battle_MyInfo;
	public static System.Collections.Hashtable Battle_RivalInfo;
	public static System.Collections.Hashtable Battle_Sentence_Code;
	public static string Battle_Service_Type;

	/* Battle Lobby에서 단원 학습을 시작하였는지를 체크한다.
	 * for TopNavigation.cs
	 */
	private bool Is_Battle_Lobby;

	/* 재대결 */
	public static string Battle_Goods_Code_Rematch;

	/* 최종라운드 팝업 표시 여부 */
	public static bool isNeedShowFinalRoundPopup;
	
	private void Awake() {
		if (instance != null && instance != this) {
			Destroy(this);
			return;
		} else {
			instance = this;
		}

		// Reset only by the registering instance, since a duplicate returns before reaching this
		// line.
		Is_Battle_Lobby = false;

		DontDestroyOnLoad(this);
	}

	public static ValueManagerBattle getInstance {
		get {
			return instance;
		}
	}

	public bool IsBattleLobby
	{
		get
		{
			return Is_Battle_Lobby;
		}
		set
		{
			Is_Battle_Lobby = value;
		}
	}
}
