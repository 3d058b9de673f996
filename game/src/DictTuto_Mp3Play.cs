/*
 * Plays the tutorial listening clip while a sprite gauge empties over three seconds, then sets up
 * the next tutorial stage. The stage is chosen by reading the shared PlayerPrefs key
 * "DICT_TUTO_NEXT_KEY" and writing its next value. On Start it also sends a request that records
 * the tutorial as played.
 */
using UnityEngine;
using System.Collections;
using com.timecontents.tp.client;

public class DictTuto_Mp3Play : MonoBehaviour {
	
	private AudioSource audiosource;
	
	private float nowTime;
	private float fill;
	/// <summary>
	/// Length of one countdown in seconds.
	/// </summary>
	private float ListenTime = 3;
	
	
	public GameObject BG;
	public GameObject MainMent;
	public GameObject MainMentLabel;
	public GameObject NoncharMent;
	public GameObject NoncharMentLabel;
	public Camera cameraOthSize;
	
	public GameObject Se02;
	public GameObject Se03;
	
	// Use this for initialization
	void Start () {
		Hashtable ht = new Hashtable();
		
		ht.Add("tutorial_di_basic_yn",  "Y");
		ht.Add("tutorial_di_expert_yn", "Y");
		StartCoroutine(SavePlayingLog(ht));
	}
	
	IEnumerator SavePlayingLog(Hashtable ht_input)
	{
        // Sends request tp1053 with the two Y flags, then reads the WWW back from the retry object
        // before checking it for an error.
        WWW www = WWWFactory.create("tp1053", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp1053", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        // A thrown exception ends this coroutine; it is not caught anywhere in this class.
        if (!string.IsNullOrEmpty(www.error)) throw new System.Exception(www.error);
	}
	
	void PlayMp3()
	{
		StartCoroutine(ListingGauage());
	}
	
	IEnumerator ListingGauage()
	{
		// Background music is faded to 0 over 0.5 seconds for the clip and faded back to 0.3
		// afterwards.
		AudioSource bgAudioSource = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
        if (bgAudioSource != null){
			SoundManager.TweenVolumeTo(bgAudioSource, 0, 0.5f);
		}
		SoundManager.PlaySound(Sound.TUT_LS_DICT);

		int iItweenRunningTime = 0;
 		while (nowTime < ListenTime){
			
 			fill = Mathf.Lerp(1, 0 , nowTime/ListenTime);
			nowTime += Time.deltaTime;
        	// Punches BG once on the first frame and then each time nowTime passes the next
        	// multiple of 0.5, so about six pulses over the 3 seconds.
        	if (iItweenRunningTime*0.5f <= nowTime) {
        		iItweenRunningTime++;
            	iTween.PunchScale(BG, iTween.Hash("x", 15, "y", 15, "time" ,0.5f));
        	}
			gameObject.transform.GetComponent<UISprite>().fillAmount = fill;
            yield return null;
        }
        if (bgAudioSource != null){
			SoundManager.TweenVolumeTo(bgAudioSource, 0.3f, 0.5f);
		}
		gameObject.transform.GetComponent<UISprite>().fillAmount = 0f;
       	StopAllCoroutines();
        
		// nowTime is a field that keeps its value between calls, so it is reset to 0 here;
		// otherwise the next countdown would end at once.
		nowTime = 0;
		gameObject.transform.GetComponent<UISprite>().fillAmount = 1;
		
		 // The stage is read only after the countdown has finished, so a key written just after
		 // PlayMp3 is sent is already in place.
		 if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="MP3_PLAY_01_ON")
		{
			MainMent.SetActive(true);
			UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_4";
			localize.Localize();
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_IN");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE01_END_AND_MP3_PLAY")
		{
			
			Se02.SetActive(true);
		
			gameObject.transform.parent.gameObject.SetActive(false);
			
			NoncharMent.SetActive(true);
			
			UILocalize localize = NoncharMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_8";
			localize.Localize();
			
			ArrayList arrList = new ArrayList();
			arrList.Add("I am a student.");
			arrList.Add("you are teacher girl boy where");
			
			
			Se02.SendMessage("InitData", arrList);
			
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_START");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE02_END_AND_MP3_PLAY")
		{
			Se03.SetActive(true);
			// Unlike Se02, Se03 receives InitData without an argument.
			Se03.SendMessage("InitData");
			gameObject.transform.parent.gameObject.SetActive(false);
			
			NoncharMent.SetActive(true);
			
			UILocalize localize = NoncharMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_12";
			localize.Localize();
			
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE03_START");
			
		}
	}

}
