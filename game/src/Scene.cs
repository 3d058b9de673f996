/*
 * Scenes the game can load, each with a string in its Description attribute. Values are numbered 0
 * to 33 explicitly, so reordering the lines keeps every member's number. btnMySettingEvent picks
 * its scene targets through these members with Attribute().
 */
using System.ComponentModel;

public enum Scene
{
	[DescriptionAttribute("Login")] SC_LOGIN = 0,
	[DescriptionAttribute("TodoCheck")] SC_TODO_CHK = 1,
	[DescriptionAttribute("Main")] SC_MAIN = 2,
	[DescriptionAttribute("StudyManager")] SC_STU_MAN = 3,
	[DescriptionAttribute("SentenceMakingBasic")] SC_SM_BAS = 4,
	[DescriptionAttribute("SentenceMakingBasicTutorial")] SC_SM_BAS_TUT = 5,
	[DescriptionAttribute("SentenceMakingExpert")] SC_SM_EXP = 6,
	[DescriptionAttribute("SentenceMakingBattle")] SC_SM_BAT = 7,
	/// <summary>
	/// The Description does not repeat the member name here: SC_SM_EXP_TUT carries
	/// "SentenceMakingTutorial", not an Expert-tutorial string.
	/// </summary>
	[DescriptionAttribute("SentenceMakingTutorial")] SC_SM_EXP_TUT = 8,
	[DescriptionAttribute("Vocabulary")] SC_VC = 9,
	[DescriptionAttribute("VocabularyTutorial")] SC_VC_TUT = 10,
	[DescriptionAttribute("VocaMission")] SC_VC_MISSION = 11,	
	[DescriptionAttribute("Speaking")] SC_SP = 12,
	[DescriptionAttribute("Message")] SC_MSG = 13,
	[DescriptionAttribute("MyFriendList")] SC_FRIEND = 14,
	[DescriptionAttribute("Ranking")] SC_RANKING = 15,
	[DescriptionAttribute("ShopGateway")] SC_SHOP_GATE = 16,
	/// <summary>
	/// SC_SHOP_MAIN's Description is "ShopDetail", so the member name and the string differ.
	/// </summary>
	[DescriptionAttribute("ShopDetail")] SC_SHOP_MAIN = 17,
	[DescriptionAttribute("Mission")] SC_MISSION = 18,
	[DescriptionAttribute("MissionList")] SC_MISSION_LIST = 19,
	[DescriptionAttribute("MissionChapterList")] SC_MissionChapterList = 20,
	[DescriptionAttribute("MyOptionSetting")] SC_MY_OPT = 21,
	[DescriptionAttribute("Library")] SC_LIB_MAIN = 22,
	[DescriptionAttribute("ChapterList")] SC_CHPTER_LIST = 23,	
	[DescriptionAttribute("ChapterClear")] SC_CHPTER_CLEAR = 24,
	/// <summary>
	/// SC_SENTENCE_CLEAR's Description is "ServiceClear"; code that needs this entry must use the
	/// member, not guess the string.
	/// </summary>
	[DescriptionAttribute("ServiceClear")] SC_SENTENCE_CLEAR = 25,
	[DescriptionAttribute("BattleLobby")] SC_BT_LOBBY = 26,
	[DescriptionAttribute("VocaBattle")] SC_VC_BAT = 27,
	[DescriptionAttribute("Listening")] SC_LISTENING = 28,
	[DescriptionAttribute("ListeningTutorial")] SC_LISTENING_TUT = 29,
	[DescriptionAttribute("Dictation")] SC_DT = 30,
	[DescriptionAttribute("Dictation_tutorial")] SC_DT_TUT = 31,
	[DescriptionAttribute("SpeedVoca")] SC_SVO = 32,
	[DescriptionAttribute("SpeedVocaTutorial")] SC_SVO_TUT = 33
}
