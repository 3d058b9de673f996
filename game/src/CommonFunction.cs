/*
 * Collects helpers shared across screens: star and score displays, time and date strings,
 * study-kind code tables, sound playback, alert popups, scene navigation, a guest check and font
 * swapping. The speaking-sound pair shares _clip, so SpeakingSoundStop acts only after
 * SpeakingSoundPlay has set it. Navigation methods do nothing when SceneManager has no instance.
 * SentenceGameGo and SentenceSelectClick stop background music and switch the battle socket to the
 * Channel state before loading the study scene.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;

public class CommonFunction : MonoBehaviour {

	public GameObject GridScroll;
	private AudioSource _clip;
	private AudioClip _sound;
	
	private void FriendBattle(string tName){
	}

	//레이팅에 따른 별들이 보여지기
	public static void setStarRating(float starpoint, UISprite[] stars)
	{
		string[] starnames = {"library_view_leaf_off", "library_view_leaf_half", "library_view_leaf_on"};
		//| 주어진 실수보다 작거나 같은 최대 정수를 반환
		float flooredpoint = Mathf.Floor(starpoint);
		//소수점 부분만 구해낸다
		float halfpoint = starpoint - Mathf.Floor(starpoint);
		
		// Example: starpoint 2.5 gives flooredpoint 2 and halfpoint 0.5, so slots 0 and 1 are on,
		// slot 2 is half and the rest are off. A whole number gives no half slot.
		for(int i=0; i < stars.Length; i++)
		{
			if(i < flooredpoint) 
				stars[i].spriteName = starnames[2];
			else if(halfpoint > 0 && i==flooredpoint)
				stars[i].spriteName = starnames[1];
			else
				stars[i].spriteName = starnames[0];
		} 
	}

	//결과값에 따른 별
	public static void setStarCount(float starpoint, UISprite[] stars)
	{
		string[] starnames = { "result_clear_icon_star_off", "result_clear_icon_star_half", "result_clear_icon_star_on"};
		//| 주어진 실수보다 작거나 같은 최대 정수를 반환
		float flooredpoint = Mathf.Floor(starpoint);
		//소수점 부분만 구해낸다
		float halfpoint = starpoint - Mathf.Floor(starpoint);
		
		for(int i=0; i < stars.Length; i++)
		{
			// Unlike setStarRating there is no off branch, so slots past the half star keep
			// whatever sprite they already had.
			if(i < flooredpoint) 
				stars[i].spriteName = starnames[2];
			else if(halfpoint > 0 && i==flooredpoint)
				stars[i].spriteName = starnames[1];
		} 
	}

	//시간 보여주기
	public string setTimeString(int time)
	{
		string time_s = string.Empty;
		
		// Integer division splits the value at the tens, e.g. 125 gives minute 12 and sec 5,
		// returned as "12:5", while 37 gives "03:7". Only the minute part is zero-padded.
		int minute = Mathf.RoundToInt(time/10);
		int sec = time - (minute*10);
		if(minute < 10)
			time_s = "0"+minute.ToString();
		else
			time_s = minute.ToString();
		
		time_s = time_s+":";
		time_s = time_s+sec.ToString();
		return time_s;
	}
	
	public string setYearDate(int time)
	{
		string return_date = string.Empty;
		// Negative input yields "00", and 0 to 9 are padded to two digits, e.g. 7 gives "07".
		if(time < 0)
			return_date = "00";
		else if(time < 10)
			return_date = "0"+time.ToString();
		else
			return_date = time.ToString();
			
		return return_date;
	}

	public void GameButtonSetting()
	{
		string read = PlayerPrefs.GetString("read_show");
		string sentence = PlayerPrefs.GetString("sentence_show");

		// Defaults are written only when both keys are empty or unset. A stored value in either
		// key leaves both as they are.
		if(read == string.Empty && sentence == string.Empty){
			PlayerPrefs.SetString("read_show", "0");
			PlayerPrefs.SetString("sentence_show",  "1");
		}
	}

	public string ScoreIcon(int score){
		string val = "01";
		// Any score other than 10, 9, 8 or 7 falls through to the red background, including values
		// above 10.
		if(score == 10){//A+
			val = "img_scoreblue_bg"; // rgb(47,135,254) 
		}else if(score == 9){//A
			val = "img_scoreskyblue_bg"; //rgb(54,211,239)
		}else if(score == 8){//A-
			val = "img_scoregreen_bg";   //rgb(0,125,63) 
		}else if(score == 7){//B
			val = "img_scoreyellowgreen_bg";  //rgb(125,222,0)
		}else {//C
			val = "img_scorered_bg";     //rgb(255,0,0)  
		}
		return val;
	}

	public void ScoreFontColor(UILabel label, int score){
		
		float r;
		float g;
		float b;
		
		// Uses the same score tiers as ScoreIcon, with full alpha.
		if(score == 10){//A+
			r = 47f/255f;
			g = 135f/255f;
			b = 254f/255f;
		}else if(score == 9){//A
			r = 55f/255f;
			g = 211f/255f;
			b = 239f/255f;
		}else if(score == 8){//A-
			r = 0f;
			g = 125f/255f;
			b = 63f/255f;
		}else if(score == 7){//B
			r = 125f/255f;
			g = 222f/255f;
			b = 0;
		}else {//C
			r = 1f;
			g = 0;
			b = 0;
		}
		
		label.color = new Color(r, g, b, 1);
	}
	
	public void SpeakingResultEffectSound(string score)
	{
		// Thresholds are checked from the top, e.g. "85" plays the 80 sound. score must parse as
		// an integer, or int.Parse throws.
		if(int.Parse(score) >= 90){
			SoundManager.PlaySound (Sound.EFF_STU_SP_90);
		} else if(int.Parse(score) >= 80){
			SoundManager.PlaySound (Sound.EFF_STU_SP_80);
		} else if(int.Parse(score) >= 70){
			SoundManager.PlaySound (Sound.EFF_STU_SP_70);
		} else if(int.Parse(score) >= 60){
			SoundManager.PlaySound (Sound.EFF_STU_SP_60);
		} else{
			SoundManager.PlaySound (Sound.EFF_STU_SP_50);
		}
	}
	
	/**음성 재생*/
	public int SpeakingSoundPlay(string fName)
	{
		// The source comes from the object named MicrophoneObject. _clip and _sound stay set for
		// SpeakingSoundStop.
		_clip = (AudioSource)GameObject.Find("MicrophoneObject").GetComponent<AudioSource>();
		_sound = (AudioClip)Resources.Load (fName);
		_clip.PlayOneShot(_sound);
		// Returns the clip length times ten plus 20, truncated, e.g. a 2.5 second clip gives 45.
		int validWaitTime = (int)(_sound.length*10) + 20;
		return validWaitTime;
	}
	
	/**음성 정지 */
	public void SpeakingSoundStop()
	{
		if(_clip != null ) _clip.Stop();
	}

	/** 알림창*/
	public static void MessageBox(string msg) {
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name",	"Prefabs/AlertWindowController", 
			"Set_Label", 		msg
		));
	}
	
	//네트워크로 부터 응답을 못받았지만 성공으로 간주
	public static void NetworkCheckPopup(string msg, string OKClick, GameObject gameobj){
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name",	"Prefabs/AlertWindowController", 
			"Sprite_OK", 		"COMMON_00_SD/btn_greenh106_bg",
			"Event_OK_Target",	gameobj,
			"Event_OK_Message",	OKClick,
			"Sprite_BG",		"Bg_01_SD/img_popup_type03",
			"Set_Label", 		msg
		));
	}

	//챕터 리스트부분 이동
	public void ChapterListGo()
	{
		if(SceneManager.getInstance() != null) SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_LIST.Attribute(), false);
	}
	
	//공부하러 취소
	public void NetworkFailMainGo()
	{
		if(SceneManager.getInstance() != null) SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
	}

	/** 챕터에 있는 결과상 버튼*/
	public void ChapterClearGo()
	{
		if(SceneManager.getInstance() != null) SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_CLEAR.Attribute(), false);
	}
	
	/** 미션 리스트 */
	public static void MissionListGo()
	{
		if(SceneManager.getInstance() != null) SceneManager.getInstance().LoadScene(Scene.SC_MissionChapterList.Attribute(), true);
	}
	
	/** 미션을 선택하기 위해 챕터 리스트 부분 이동 */
	public static void MissionChapterListGo()
	{
		if(SceneManager.getInstance() != null) SceneManager.getInstance().LoadScene(Scene.SC_MISSION_LIST.Attribute(), true);
	}
	
	//오답 테스트 취소 누르고 이동
	public void SentenceClearGo()
	{
		if(SceneManager.getInstance() != null) SceneManager.getInstance().LoadScene(Scene.SC_SENTENCE_CLEAR.Attribute(), false);
	}
	//오답 테스트 계속 하기
	public void SentenceGameGo()
	{
		BGMPlayStop();
		if(SceneManager.getInstance() != null) {
			BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.Channel);
			SceneManager.getInstance().LoadScene(Scene.SC_STU_MAN.Attribute());
		}
	}
	
	//결과 체크해서 아이템이나 랭킹 변화 출력
	public void PopupResultCheck(string mod){
		
		// goTemp is looked up by the MissionClear tag right after the prefab is created, so an
		// object with that tag must exist when this runs.
		if(mod == "MissionClear") {
			GameObject ResultCheck = Instantiate(Resources.Load("Prefabs/MissionClear")as GameObject) as GameObject;
			GameObject goTemp = GameObject.FindGameObjectWithTag("MissionClear");
			
			goTemp.SendMessage ("MissionClearReward");
		}else if(mod == "RankingChange"){
			//show ranking change
			GameObject ResultCheck = Instantiate(Resources.Load("Prefabs/RankingChangeController")as GameObject) as GameObject;
			
		}else{
			// Any other mod sends setSentenceData to the object named UIRoot.
			GameObject.Find ("UIRoot").SendMessage ("setSentenceData");
		}
	}
	
	/// <summary>
	/// Unknown keys return lowercase "vo", unlike the "VO" returned for voca.
	/// </summary>
	public string SelStudyKind(string key){
		string val = "vo";
		if(key == "voca"){
			val = "VO";
		}else if(key == "gram"){
			val = "WR";
		}else if(key == "speak"){
			val = "SP";
		}else if(key == "lc"){
			val = "LI";
		}else if(key == "dic"){
			val = "DI";
		}else if(key == "svoca"){
			val = "SVO";
		}
		return val;
	}
	public string SelStudyKindForBattle(string key){//배틀 모드에서 학습과 다르게 부르는 것 때문에
		string val = "vo";
		if(key == "voca"){
			val = "VO";
		}else if(key == "gram"){
			// This is the only mapping that differs from SelStudyKind: gram gives WR2 here instead
			// of WR.
			val = "WR2";
		}else if(key == "speak"){
			val = "SP";
		}else if(key == "lc"){
			val = "LI";
		}else if(key == "dic"){
			val = "DI";
		}else if(key == "svoca"){
			val = "SVO";
		}
		return val;
	}
	
	/// <summary>
	/// Unknown keys fall back to Vocabulary, the same name used for voca.
	/// </summary>
	public string SelStudyKindName(string key){
		string val = "Vocabulary";
		if(key == "voca"){
			val = "Vocabulary";
		}else if(key == "gram"){
			val = "Sentence Making";
		}else if(key == "speak"){
			val = "Listening & Speaking";
		}else if(key == "lc"){
			val = "Listening";
		}else if(key == "dic"){
			val = "Dictation";
		}else if(key == "svoca"){
			val = "Speed Vocabulary";
		}
		return val;
	}
	
	//bgm 실행
	public static void BGMPlayStart()
	{
		string current_sound = PlayerPrefs.GetString("StoredSoundName");
		
		if(string.IsNullOrEmpty(current_sound))
		{
			AudioSource src = SoundManager.StoredAudioSource[current_sound] as AudioSource;
			if(src == null){
				SoundManager.PlayBGSoundRandomly(true, Sound.BGM_COM_BC, Sound.BGM_COM_LH);
			}
		}
	}
	
	//Stop bgm
	public static void BGMPlayStop()
	{
		// The stored name is removed only when a matching source was found and stopped. A name
		// with no source stays stored.
		string current_sound = PlayerPrefs.GetString("StoredSoundName");
		if(!string.IsNullOrEmpty(current_sound))
		{
			AudioSource src = SoundManager.StoredAudioSource[current_sound] as AudioSource;
			if(src != null)
			{
				src.Stop();
				PlayerPrefs.DeleteKey("StoredSoundName");
			}
		}
	}
	
	//챕터 센턴스 선택하면 넘어감
	public static void SentenceSelectClick()
	{
		BGMPlayStop();
		
		//배경음 멈추기
		string current_sound = PlayerPrefs.GetString("StoredSoundName");
		if(!string.IsNullOrEmpty(current_sound))
		{
			AudioSource src = SoundManager.StoredAudioSource[current_sound] as AudioSource;
			if(src != null)
			{
				src.Stop();
				PlayerPrefs.DeleteKey("StoredSoundName");
			}
		}

		// The socket state changes before the study scene is loaded.
		if(SceneManager.getInstance() != null)
		{
			BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.Channel);
			SceneManager.getInstance().LoadScene(Scene.SC_STU_MAN.Attribute());
		}
	}
	
	//polar 폴더 용
	public static void DeleteDirectory(string target_dir){
		// Deletes recursively, so everything under target_dir is removed. Directory.Delete throws
		// if the folder does not exist.
		Directory.Delete(target_dir, true);
	}

	public static bool GuestLoginCheck(string mod){
		// For any login type other than "normal", mod "1" or "2" opens the payment selection
		// window, passing true or false respectively, and returns false. All other cases return
		// true.
		if(!PlayerPrefs.GetString("LOGIN_TYPE").Equals("normal")){
			if(mod == "1"){
				PopupManager.SelectWindowWithPayment(true);
				return false;
			}else if(mod == "2"){
				PopupManager.SelectWindowWithPayment(false);
				return false;
			}
			return true;
		}else return true;
	}

	public static void FontChange()
	{
		//폰트 종류를 바꾼다면 Materials폴더에 있는 DynamicFont_Dice,DynamicFont_Voca도 바꿔 줘야 한다!!!!!
		string japanese_font = "GenJyuuGothic"; //base font, 기본 폰트(일본어 폰트)  
		string english_font  = "Tahoma";   //secondary font such as English etc...,  두번째 폰트, 일본어 폰트외에 쓸 나머지 폰트 
		
		string modifiedFontName;
		Material noka_Material_dice = Resources.Load<Material>("Materials/DynamicFont_Dice");//DynamicFont_Dice
		Material noka_Material_voca = Resources.Load<Material>("Materials/DynamicFont_Voca");//DynamicFont_Voca
		UIFont[] fonts = Resources.LoadAll<UIFont>("FontRef");
		
		// Option_Language_List always gets Tahoma. Each other font has a missing dynamic font
		// filled with Tahoma or Tahoma_BOLD by name, then its font name is rewritten between the
		// two families for the current language and reloaded from Font/. For example,
		// "Tahoma_BOLD" becomes "GenJyuuGothic_BOLD" under Japanese.
		foreach(UIFont f in fonts)
		{
			if(f.name == "Option_Language_List")	f.dynamicFont = Resources.Load("Font/Tahoma", typeof(Font)) as Font;
			else{
				if(f.dynamicFont == null){
					if(f.name.IndexOf("Bold") > -1){
						f.dynamicFont = Resources.Load ("Font/" + english_font + "_BOLD", typeof(Font)) as Font;
					}else{
						f.dynamicFont = Resources.Load ("Font/" + english_font, typeof(Font)) as Font;
					}
				}
				
				if(Localization.instance.startingLanguage.Equals ("Japanese")){
					modifiedFontName = f.dynamicFont.name.Replace(english_font,  japanese_font);
					f.dynamicFont = Resources.Load ("Font/" + modifiedFontName, typeof(Font)) as Font;
				}else{
					modifiedFontName = f.dynamicFont.name.Replace(japanese_font, english_font);
					f.dynamicFont = Resources.Load ("Font/" + modifiedFontName, typeof(Font)) as Font;
				}
				// The two reference fonts then receive the dice and voca materials loaded above.
				if(f.name == "Font_Dice_ref")	f.material = noka_Material_dice;
				else if(f.name == "Font_Voca_ref")	f.material = noka_Material_voca;
			}
		}	
	}
}
