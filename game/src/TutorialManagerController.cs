/*
 * Runs when a tutorial object starts. It flags IS_TUTORIAL for that object's lifetime and, for the
 * chosen game type, marks the tutorial as played both in PlayerPrefs and on the server through job
 * tp1053. Speaking also reports the earlier played state to the UI root. Vocabulary spawns the
 * tutorial prefab on the first play, and on later plays tells the VocaCube object to start or
 * restart.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialManagerController : MonoBehaviour {
	public TutorialManagerController.Game_Type type;

	public enum Game_Type {
		SENTENCE_MAKING,
		LISTENING,
		SPEAKING,
		VOCABULARY
	}
	
	void Start() {		
		PlayerPrefs.SetString("IS_TUTORIAL","Y");
		
		Hashtable ht = new Hashtable();
		
		if(type == TutorialManagerController.Game_Type.SENTENCE_MAKING) {
			// The mode picks both the local key and the server flag, e.g. SENTENCE_MODE "BASIC"
			// gives SENTENCE_BASIC_TUTORIAL_PLAYED and tutorial_wr_basic_yn; any other value,
			// including an unset one, uses the expert pair.
			string key 				= PlayerPrefs.GetString("SENTENCE_MODE").Equals("BASIC")?"SENTENCE_BASIC_TUTORIAL_PLAYED":"SENTENCE_TUTORIAL_PLAYED" ;
			string ht_input_key 	= PlayerPrefs.GetString("SENTENCE_MODE").Equals("BASIC")?"tutorial_wr_basic_yn":"tutorial_wr_expert_yn";
			// Sentence making and listening are marked on every start without checking the stored
			// state, so each visit sends a log request.
			ht.Add(ht_input_key, "Y");
			setTutorialState(ht,key,"Y");
		} else if(type == TutorialManagerController.Game_Type.LISTENING) {
			ht.Add("tutorial_li_basic_yn","Y");
			setTutorialState(ht,"LISTENING_BASIC_TUTORIAL_PLAYED" ,"Y");
		} else if(type == TutorialManagerController.Game_Type.SPEAKING) {
			string key 				= PlayerPrefs.GetString("SPEAKING_MODE").Equals("BASIC")?"SPEAKING_BASIC_TUTORIAL_PLAYED":"SPEAKING_TUTORIAL_PLAYED" ;
			string ht_input_key 	= PlayerPrefs.GetString("SPEAKING_MODE").Equals("BASIC")?"tutorial_sp_basic_yn":"tutorial_sp_expert_yn";
			// Read before it is set, so GameTutorialSelect receives the state from before this
			// visit: empty on the first play, "Y" afterwards.
			string tutorialState = getTutorialState(key);
			if(!"Y".Equals(tutorialState)) {
				ht.Add(ht_input_key,"Y");
				setTutorialState(ht,key,"Y");
			}		
			GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("GameTutorialSelect",tutorialState);
		} else if(type == TutorialManagerController.Game_Type.VOCABULARY) {
			string key = PlayerPrefs.GetString("VOCA_MODE").Equals("BASIC")?"VOCA_BASIC_TUTORIAL_PLAYED":"VOCA_TUTORIAL_PLAYED" ;
			string ht_input_key = PlayerPrefs.GetString("VOCA_MODE").Equals("BASIC")?"tutorial_vo_basic_yn":"tutorial_vo_expert_yn";
			if(!"Y".Equals(getTutorialState(key))) {
				GameObject vocaController = Instantiate(Resources.Load("Prefabs/VocaTutorial")) as GameObject;
				vocaController.name = "VocaTutorial";
				ht.Add(ht_input_key,"Y");
				setTutorialState(ht, key,"Y");
			} else {
				GameObject obj = GameObject.Find("VocaCube");
				if(obj != null){
					string is_ready_go = PlayerPrefs.GetString("VC_IS_READY_GO");
					// Unset or "NO" starts the ready-go sequence and "YES" restarts the game; any
					// other value sends nothing. The single | evaluates both comparisons, which
					// has no side effect here.
					if( is_ready_go.Equals(string.Empty) | is_ready_go.Equals("NO") ) {
						obj.SendMessage("SetReadygo");
					} else if(is_ready_go.Equals("YES")) {
						obj.SendMessage("RestartGame");
					}
				}
			}			
			
		}		
	}
	private string getTutorialState (string key) {
		return PlayerPrefs.GetString(key);
	}
	
	private void setTutorialState (Hashtable ht_input, string key, string value) {
		PlayerPrefs.SetString(key,value);
		// The local key is written before the request, so the tutorial counts as played even if
		// the server log later fails.
		StartCoroutine(SavePlayingLog(ht_input));
	}

	private void save() {
		PlayerPrefs.Save();
	}

	private IEnumerator SavePlayingLog(Hashtable ht_input) {
		WWW www = WWWFactory.create("tp1053", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp1053", ht_input );
		yield return StartCoroutine( WWWFactory.isResult( retry ) );
		www = retry.WWW;
		// Errors that remain after the retries surface as an exception from this coroutine.
		if(!string.IsNullOrEmpty(www.error)) {
			throw new Exception(www.error);
		}
	}

	private void DestroyRoot() {
		Destroy(gameObject);
	}

	private void OnDestroy(){
		// IS_TUTORIAL is "Y" only while this object exists.
		PlayerPrefs.DeleteKey("IS_TUTORIAL");
	}
}
