/*
 * Holds app-wide values in a singleton that survives scene loads. The first instance registers
 * itself in Awake and seeds hashValue with default study parameters and _companyOption with empty
 * option flags; later instances remove themselves. String getters turn null into an empty string,
 * and collection getters create and keep an empty collection on first read, so callers get
 * non-null values. Static fields are used without any instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class ValueManager : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake and null before it, so getInstance callers depend on a ValueManager
	/// having awakened.
	/// </summary>
	private static ValueManager instance;
	
	private int    intValue;
	private string strValue;
	private bool   boolValue;
	public  static string MySetting_Company_Phone = string.Empty;
	public  static string MySetting_Company_Email = string.Empty;
	private ArrayList	   arrValue;
	private ArrayList	   noticeValue;   	// 네비그로의 공지사항 정보
	private ArrayList	   missionValue;  	// 퀘스트 정보
	private ArrayList	   bEventValue;	  	// 이벤트 배너정보
	private ArrayList	   aEventValue;	  	// back배너 이벤트 정보
	/// <summary>
	/// Public field that other classes index directly, e.g. hashValue["mission_seq"] in the time
	/// gauge receiver; hashValues wraps the same table.
	/// </summary>
	public Hashtable       hashValue; 	  	// 일반적으로 사용되는 파라매터 포함 기본 정보 값
	public Hashtable       hashSearchValue; // 콜렉션 정보
	private Hashtable 	   _letterHashValue;// 편지정보
	private Hashtable 	   _shopHashValue;  // 샵 정보
	
	private string      versionValue;// 버전정보
	private string      memberPointValue;

	public static string SelectMenuList = string.Empty;

	public bool isMissionToBookDetail;
	private string mission_date;
	private DateTime mission_save_current_date;

	private GameObject gameObjectValue;
	
	private string _appType;
	private Hashtable _companyOption;
	private string _countryCode;

	private string MainSelectMenu;

	/* 배틀 초대 수락 옵션 */
	private string _battleInvationOption;
	/* //배틀 초대 수락 옵션 */
	private string _memberNo;

	private System.Collections.ArrayList _snsMessage;

	public static bool isLoggedIn;

	private void Awake() {
		if (instance != null && instance != this) {
			// Destroy(this) removes only the duplicate component; its GameObject stays, and
			// seeding below is skipped.
			Destroy(this);
			return;
		}
		instance = this;

		// Default study parameters; e.g. mission_seq "3" sends the study List button to the
		// mission list until another value replaces it.
		hashValue = new Hashtable();
		hashValue.Add("goods_code", "P000001320");
		hashValue.Add("chapter_code", "C000271788");
		hashValue.Add("mission_seq", "3");
		hashValue.Add("sentence_code", string.Empty);
		hashValue.Add("study_kind", "voca");
		hashValue.Add("goods_name", "TEST");
		hashValue.Add("voca_yn", "N");
		hashValue.Add("gram_yn", "N");
		hashValue.Add("speak_yn", "N");
		hashValue.Add("lc_yn", "N");
		hashValue.Add("mov_yn", "N");
		hashValue.Add("chapter_no", "1");

		// Each option starts as an empty string, neither "Y" nor "N", which TypeManager treats
		// like "Y".
		_companyOption = new Hashtable();
		_companyOption.Add("private_yn", string.Empty);
		_companyOption.Add("use_battle_yn", string.Empty);
		_companyOption.Add("world_battle_yn", string.Empty);
		_companyOption.Add("world_rank_yn", string.Empty);
		_companyOption.Add("world_friend_yn", string.Empty);
		_companyOption.Add("use_message_yn", string.Empty);
		_companyOption.Add("user_join_yn", string.Empty);

		// Keeps the owning GameObject alive across scene loads, so these values persist between
		// scenes.
		DontDestroyOnLoad(this);
	}

	public static ValueManager getInstance {
		get {
			return instance;
		}
	}

	public int intValues {
		get {
			return intValue;
		}
		set {
			intValue = value;
		}
	}
	
	public string MainSelectMenuData {
		get {
			// Only null falls back to "btn_my"; an explicitly set empty string is returned as is.
			if(MainSelectMenu != null) {
				return MainSelectMenu;
			} else {
				return "btn_my";
			}
		}
		set {
			MainSelectMenu = value;
		}
	}

	public string OnMissionDate {
		get {
			if(mission_date != null) {
				return mission_date;
			} else {
				return string.Empty;
			}
		}
		set {
			mission_date = value;
		}
	}
	public DateTime OnMissionSaveCurrentDate {
		get {
			// Holds default(DateTime), i.e. DateTime.MinValue, until it is set.
			return mission_save_current_date;
		}
		set {
			mission_save_current_date = value;
		}
	}

	/* 배틀 초대 기본 옵션 */
	public string OnBattleInvationOption {
		get {
			if (_battleInvationOption != null) {
				return _battleInvationOption;
			}

			return string.Empty;
		}
		set {
			_battleInvationOption = value;
		}
	}
	/* //배틀 초대 기본 옵션 */
	
	public string strValues {
		get {
			if (strValue != null) {
				return strValue;
			}
			
			return string.Empty;
		}
		set {
			strValue = value;
		}
	}
	
	public ArrayList arrValues {
		get {
			if (arrValue != null) {
				return arrValue;
			}
			
			// Creates and stores the list on the first read, so later reads return the same list
			// and items added to it persist.
			return arrValue = new ArrayList();
		}
		set {
			arrValue = value;
		}
	}
	
	public ArrayList noticeValues {
		get {
			if (noticeValue != null) {
				return noticeValue;
			}
			
			return noticeValue = new ArrayList();
		}
		set {
			noticeValue = value;
		}
	}

	public ArrayList beforeEvent {
		get {
			if (bEventValue != null) {
				return bEventValue;
			}
			
			return bEventValue = new ArrayList();
		}
		set {
			bEventValue = value;
		}
	}
	
	public ArrayList afterEvent {
		get {
			if (aEventValue != null) {
				return aEventValue;
			}
			
			return aEventValue = new ArrayList();
		}
		set {
			aEventValue = value;
		}
	}
	
	public bool boolValues {
		get {
			return boolValue;
		}
		set {
			boolValue = value;
		}
	}
	
	public Hashtable shopHashValues  {
		get {
			if (_shopHashValue != null) {
				return _shopHashValue;
			}
			
			return _shopHashValue = new Hashtable();
		}
		set {
			_shopHashValue = value;
		}
	}
	
	public Hashtable letterHashValues {
		get {
			if (_letterHashValue != null) {
				return _letterHashValue;
			}
			
			return _letterHashValue = new Hashtable();
		}
		set {
			_letterHashValue = value;
		}
	}
	
	public Hashtable hashValues {
		get {
			if (hashValue != null) {
				return hashValue;
			}
			
			// Null appears here only if the setter was given null; the getter then replaces it
			// with a new, empty table, dropping the seeded defaults.
			return hashValue = new Hashtable();
		}
		set {
			hashValue = value;
		}
	}

	public Hashtable OnCompanyOption{
		get {
			if(_companyOption != null) {
				return _companyOption;
			}	
		
			// A table set without some option keys makes TypeManager's lookups fall back to "Y"
			// for those keys.
			return _companyOption = new Hashtable();
		} 
		set {
			_companyOption = value;
		}
	}

	
	public string versionValues {
		get {
			if (versionValue != null) {
				return versionValue;
			}
			
			return string.Empty;
		}
		set {
			versionValue = value;
		}
	}

	public string memberPointValues {
		get {
			if (memberPointValue != null) {
				return memberPointValue;
			}
			
			return string.Empty;
		}
		set {
			memberPointValue = value;
		}
	}

	/*
	 * 국가코드
	 */
	public string OnCountryCode {
		get {
			if (_countryCode != null) {
				return _countryCode;
			}
			
			return string.Empty;
		}
		set {
			_countryCode = value;
		}
	}

	/*
	 * 어플타입
	 */
	public string OnAppType {
		get {
			if (_appType != null) {
				return _appType;
			}
			
			return string.Empty;
		}
		set {
			_appType = value;
		}
	}
	
	public GameObject gameObjectValues
	{
		get
		{
			// gameObjectValues and MemberNo return the stored value directly, so they can be null.
			return gameObjectValue;
		}
		set
		{
			gameObjectValue = value;
		}
	}
	
	public ArrayList missionValues
	{
		get
		{
			if (missionValue != null) {
				return missionValue;
			}
			
			return missionValue = new ArrayList();
		}
		set
		{
			missionValue = value;
		}
	}
	
	public string MemberNo
	{
		get
		{
			return _memberNo;
		}
		set
		{
			_memberNo = value;
		}
	}

	public System.Collections.ArrayList SnsMessage
	{
		get
		{
			if (_snsMessage != null) {
				return _snsMessage;
			}
			
			return _snsMessage = new System.Collections.ArrayList();
		}
		set
		{
			_snsMessage = value;
		}
	}
}
