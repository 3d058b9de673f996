/*
 * Shows a ranking-change popup that compares the player's record with the record just overtaken.
 * RankingChangeFadeIn stores both hashtables and starts a coroutine that fills in names, level,
 * up/down labels and user images from them. The coroutine then tweens the two ranking panels to
 * new positions and sends each score object a hi_score to animate. Most of the work goes by
 * SendMessage or BroadcastMessage to components on tagged or named objects. DestroyRoot, reached
 * by message from the OK or Close button, tells the chapter-clear root to update its stars before
 * this object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class RankingChangeController : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it points at the most recently awakened controller.
	/// </summary>
	public static RankingChangeController Instance { get; private set;}
	public UILabel myName;
	public UILabel beforeName;
	
	private GameObject Ranking_01;
	private GameObject Ranking_02;
	private GameObject myScore;
	private GameObject otherScore;
	private Hashtable rankingMyInfo;
	private Hashtable rankingBeforeInfo;

	void Awake(){
		Instance = this;
	}
	
	/// <summary>
	/// Both hashtables are kept in fields until the coroutine reads them, so they must not be null.
	/// </summary>
	public void RankingChangeFadeIn(Hashtable myinfo,Hashtable beforeinfo){
		rankingMyInfo = myinfo;
		rankingBeforeInfo = beforeinfo;
		SoundManager.PlaySound(Sound.EFF_MIS_RKC);
		StartCoroutine( RangkingChangeStart () );
	}


	/// <summary>
	/// Every step runs in the first frame; the single yield only ends the coroutine.
	/// </summary>
	IEnumerator RangkingChangeStart () 
	{
		
		Ranking_01 = GameObject.FindGameObjectWithTag("Ranking_01");
		Ranking_02 = GameObject.FindGameObjectWithTag("Ranking_02");
		
		setName();		
		setLevel();
		setUpdown();
		setUserImg();
		
		ChangeRanking();
		
		effectScore();
		
		yield return null;
	}
	
	//이름 설정
	private void setName(){

		myName.text = rankingMyInfo.getObject("member_name",string.Empty).ToString();
		beforeName.text = rankingBeforeInfo.getObject("member_name",string.Empty).ToString();
	}
	
	//유저 이미지 설정
	private void setUserImg(){
	
		GameObject myUserImg = GameObject.FindGameObjectWithTag("userImg01");
		GameObject otherUserImg = GameObject.FindGameObjectWithTag("userImg02");
		
		if (myUserImg != null) {
			myUserImg.SendMessage ("LoadTextureFromFileOrWWW", rankingMyInfo);
		}
		
		if (otherUserImg != null) {
			otherUserImg.SendMessage ("LoadTextureFromFileOrWWW", rankingBeforeInfo);
		}
	}

	//상승,하강/최고기록/1위 강사 - 라벨 설정
	private void setUpdown(){
	
		GameObject myUpdown = GameObject.Find("LvUpdown01");
		GameObject otherUpdown = GameObject.Find("LvUpdown02");
		
		if (myUpdown != null) {
			myUpdown.SendMessage ("LoadNumber", rankingMyInfo);
		}
		
		if (otherUpdown != null) {
			otherUpdown.SendMessage ("LoadNumber", rankingBeforeInfo);
		}
	}
	
	//레벨 이미지 설정
	private void setLevel(){
		
		gameObject.BroadcastMessage("LoadMyLevel",rankingMyInfo);
		gameObject.BroadcastMessage("LoadOtherLevel",rankingBeforeInfo);

	}
	
	//점수 이펙트
	private void effectScore(){
	
		// The scores go crosswise: Score_01 animates the overtaken record's hi_score and Score_02
		// animates the player's own. Each falls back to "0" when the key is missing.
		string beforeScore = rankingBeforeInfo.getObject("hi_score","0").ToString();
		string myscore = rankingMyInfo.getObject("hi_score","0").ToString();
		
		myScore = GameObject.FindGameObjectWithTag("Score_01");
		otherScore = GameObject.FindGameObjectWithTag("Score_02");
		
		if (myScore != null) {
			myScore.SendMessage ("EffectMyScore", beforeScore);
		}
		
		if (otherScore != null) {
			otherScore.SendMessage ("EffectMyScore", myscore);
		}

	}

	private void ChangeRanking(){
		// Both panels move to fixed local positions over 0.75 seconds.
		TweenPosition.Begin (Ranking_01,0.75f,new Vector3(-37.0f,120.0f,-10.0f));
		TweenPosition.Begin (Ranking_02,0.75f,new Vector3(100.0f,-97.0f,-1.0f));
	}	
	
	private void returnRanking(){
		TweenPosition.Begin (Ranking_01,0.75f,new Vector3(-78,-150,-10.0f));
		TweenPosition.Begin (Ranking_02,0.75f,new Vector3(120,70,-1.0f));
	}

	/// <summary>
	/// Called by name through SendMessage from RankingClickEventReceiver. setStarCount is sent
	/// before this object is destroyed.
	/// </summary>
	private void DestroyRoot()
    {			
		GameObject root = GameObject.Find("UIRootChapterClear");
		
		if(root != null){	
			root.SendMessage("setStarCount");
		}
	
	    Destroy(this.gameObject);
	}
	
	public void DestroyRanking()
    {
        Destroy(this.gameObject);
	}
}
