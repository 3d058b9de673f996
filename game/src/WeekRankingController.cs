/*
 * Runs the weekly ranking screen. It fetches a ranked list from the server for the current tab
 * (list_type) and category (service_type), and passes slices of that list to the grid for drawing.
 * It pages through the list in steps of RANGE and shows a countdown to the end of the week. The
 * tab and category methods are reached by name through SendMessage, and all of them call callData,
 * which restarts the LoadData coroutine. PrevPage and NextPage reuse the cached list and send no
 * new request.
 */
using System;
using System.Collections;
using UnityEngine;

public class WeekRankingController : MonoBehaviour {
	/// <summary>
	/// Rows per page.
	/// </summary>
	private const int RANGE = 20; // step
	
	public UIPanel scrollPanel;
	public UIGrid _uigrid;
	public GameObject prefs;
	public GameObject grayLayer;
	public UISprite worldBtnSprite;
	public UISprite campusBtnSprite;
	public UISprite battleBtnSprite;
	public GameObject RadioRoot;
	public GameObject RadioRoot_battle;
	
	private UICheckbox Checkbox_ALL;
	private UICheckbox Battle_Checkbox_ALL;
	
	private UITexture texture;
	private UIDraggablePanel draggablePanel;
	private GameObject mainWindow;
	private GameObject menuWindow;
	private GameObject menu;
	private GameObject menu_battle;
	private GameObject menuPanel;
	private UISprite mainTitle;
	private GameObject[] no=null;
	private GameObject[] userName=null;
	private GameObject[] area=null;
	private GameObject[] score=null;
	private GameObject[] user_img=null;
	public Camera OrthroCamera;
	public GameObject BackGround;
	public GameObject ScrollBar;
	private string service_type;
	private string list_type;
	
	private UIButton dDayBtn;
	private UILabel dDayBtnChild;
	
	private DateTime dNowDT;
	private DateTime dRefDT;
	private String dateStr;
	
	/// <summary>
	/// Despite its name, len is the exclusive end index of the current page in list. With 45 rows,
	/// page 1 covers 0..20, page 2 covers 20..40 and page 3 covers 40..45.
	/// </summary>
	private int len=WeekRankingController.RANGE;
	/// <summary>
	/// SendMessage takes one argument, so the five values travel as one array. They must be in the
	/// order SetDataForObject unpacks them: list, start, end, count, tab.
	/// </summary>
	private object[] param = new object[5];
	private int start=0;
	/// <summary>
	/// Holds the full server list for the current tab and category, so paging needs no new request.
	/// </summary>
	private IList list=null;
	private int count=0;
	private bool _isCheck=false;
	/// <summary>
	/// Page number shown on the paging button, starting at 1. totPage is worked out from count in
	/// LoadData.
	/// </summary>
	private int curPage=1;
	private int totPage;

	void Awake(){
		// Each lookup requires the named or tagged object to exist. If Find returns null, the
		// chained GetComponent throws here.
		draggablePanel = GameObject.FindGameObjectWithTag("scroll_panel").GetComponent<UIDraggablePanel>();
		dDayBtn=GameObject.Find("DdayBtn").GetComponent<UIButton>();
		dDayBtnChild=dDayBtn.GetComponentInChildren<UILabel>();
		mainWindow=GameObject.Find("MainWindow");
		menuWindow=GameObject.Find("MenuWindow");
		menuPanel=GameObject.Find("MenuPanel");
		menu=GameObject.Find("Menu");
		menu_battle=GameObject.Find("Menu_Battle");
		mainTitle=GameObject.Find("MainTitle").GetComponent<UISprite>();
		curPage=1;
	}
	void Start () {
		// Orthographic size times screen size, plus 4, is used as the full width and height of the
		// backgrounds. For example, size 1 on a 1280-wide screen gives 1284.
		float invscreenwidth = OrthroCamera.orthographicSize * Screen.width + 4f;
		float invscreenheight = OrthroCamera.orthographicSize * Screen.height + 4f;
		
		// trigger menu size
		BackGround.transform.localScale = new Vector3(invscreenwidth, 520f, 1f);
		
		// scroll bar
		ScrollBar.transform.localPosition = new Vector3(BackGround.transform.localScale.x/2f-22f, 110.0f, -1f);
		
		// tab menu size
		menu.transform.Find("MenuBG").transform.localScale=new Vector3(invscreenwidth,invscreenheight,-1f);
		// Both the normal and battle menus get the same full-screen backdrop, because ShowMenu can
		// slide in either one.
		menu_battle.transform.Find("MenuBG").transform.localScale=new Vector3(invscreenwidth,invscreenheight,-1f);
		
		// range line size
		menu.transform.Find("RadioLines").transform.localScale=new Vector3(invscreenwidth,1f,0f);
		menu_battle.transform.Find("RadioLines").transform.localScale=new Vector3(invscreenwidth,1f,0f);
		
		//radio
		RadioRoot.transform.localPosition = new Vector3(-BackGround.transform.localScale.x/2.2f,0f,0f);
		// Both radio groups sit left of center, at the background width divided by 2.2, which is
		// about 45 percent of it.
		RadioRoot_battle.transform.localPosition = new Vector3(-BackGround.transform.localScale.x/2.2f,0f,0f);
		// These ALL checkboxes are kept so that switching tabs can reset the menu selection.
		Checkbox_ALL=RadioRoot.transform.Find("Checkbox_ALL").GetComponent<UICheckbox>();
		Battle_Checkbox_ALL=RadioRoot_battle.transform.Find("Checkbox_ALL").GetComponent<UICheckbox>();
		
		DateTime today=DateTime.Now;//오늘날짜
		// Days to add to reach the coming Sunday. On Sunday this is 0, so the target is that same
		// day.
		int weekDay=getAddDays((int)today.DayOfWeek);//이번 주 일요일까지 남았나 
		String nextSun=today.AddDays(weekDay).ToString("yyyy-MM-dd");
		DateTime localDT=DateTime.Parse(nextSun);
		// The target is 23:59:59 on that Sunday. It is formatted with a zero offset and parsed
		// back into dRefDT, which Update counts down to.
		String next = new DateTimeOffset(localDT.Year,localDT.Month,localDT.Day,23,59,59, TimeSpan.Zero).ToString("yyyy-MM-dd HH:mm:ss");
		dRefDT = DateTime.Parse(next);
		
		// list_type starts empty so that World's early return does not fire and its first call
		// loads data.
		service_type="TS";
		list_type=string.Empty;
		World();
	}

	/// <summary>
	/// Maps DayOfWeek (0 = Sunday through 6 = Saturday) to 7 minus the day, except Sunday gives 0.
	/// For example, Wednesday (3) gives 4.
	/// </summary>
	private int getAddDays(int dayOfWeek){
		int addDays=0;
		switch(dayOfWeek){
		case 0:
			addDays=0;
			break;
		case 1:
			addDays=6;
			break;
		case 2:
			addDays=5;
			break;
		case 3:
			addDays=4;
			break;
		case 4:
			addDays=3;
			break;
		case 5:
			addDays=2;
			break;
		case 6:
			addDays=1;
			break;
		default:
			addDays=0;
			break;
		}
		return addDays;
	}
	/// <summary>
	/// These category handlers are reached by SendMessage. The codes they pass as chap_serv_type do
	/// not always match the method names: LS sends SP, SENTENCE sends WR.
	/// </summary>
	private void ALL(){
		this.callData("TS");
	}
	private void VO(){
		this.callData("VO");
	}
	private void LS(){
		this.callData("SP");
	}
	private void SENTENCE(){
		this.callData("WR");
	}
	private void LISTEN(){
		this.callData("LI");
	}
	private void DICTATION(){
		this.callData("DI");
	}
	private void SPEEDVOCA(){
		callData("SVO");
	}
	private void SENTENCE_BATTLE(){
		this.callData("WR2");
	}
	
	/// <summary>
	/// Sets page 1 and the new category before the restart, because LoadData reads service_type
	/// when it builds the request.
	/// </summary>
	private void callData(string type){
		this.curPage=1;
		this.service_type=type;
		// A load still waiting for its answer is stopped, so only the newest list is drawn.
		StopCoroutine("LoadData");
		StartCoroutine("LoadData","tp2130");
	}
	
	/// <summary>
	/// Does nothing if this tab is already showing. Otherwise it records the tab, swaps the title
	/// and tab sprites, re-checks the ALL radio so the menu matches, and reloads with the TS
	/// category.
	/// </summary>
	private void World(){
		if(this.list_type.Equals("A")) return;
		this.list_type="A";
		mainTitle.spriteName="ranking_title_weekly";
		worldBtnSprite.spriteName="menu_world_on";
		campusBtnSprite.spriteName="menu_campus_off";
		battleBtnSprite.spriteName="menu_battle_off";
		Checkbox_ALL.isChecked=true;
		callData("TS");
	}
	private void Campus(){
		if(this.list_type.Equals("C")) return;
		this.list_type="C";
		mainTitle.spriteName="ranking_title_campus";
		worldBtnSprite.spriteName="menu_world_off";
		campusBtnSprite.spriteName="menu_campus_on";
		battleBtnSprite.spriteName="menu_battle_off";
		Checkbox_ALL.isChecked=true;
		callData("TS");
	}
	/// <summary>
	/// Battle checks the battle menu's radio instead, because ShowMenu and HideMenu move
	/// menu_battle when list_type is B.
	/// </summary>
	private void Battle(){
		if(this.list_type.Equals("B")) return;
		this.list_type="B";
		mainTitle.spriteName="ranking_title_battle";
		worldBtnSprite.spriteName="menu_world_off";
		campusBtnSprite.spriteName="menu_campus_off";
		battleBtnSprite.spriteName="menu_battle_on";
		Battle_Checkbox_ALL.isChecked=true;
		callData("TS");
	}
	
	/// <summary>
	/// Always starts from the first page (start 0, end RANGE). It clears the old rows before
	/// sending the request, so the list stays empty under the loading indicator until the answer
	/// arrives.
	/// </summary>
	private IEnumerator LoadData(string jobId) {
		this.start=0;
		this.len=WeekRankingController.RANGE;
		StartIndicator();
		this.destroy();

		Hashtable args = new Hashtable();
		args.Add("list_type",list_type);
		args.Add("chap_serv_type",service_type);
		
		WWW www = WWWFactory.create(jobId, args);
		WWWRetry retry  = new WWWRetry(www,jobId,args);
		// Waits until WWWFactory.isResult finishes. The response is then read from retry.WWW, not
		// from the www created above.
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		// 결과 return
		www = retry.WWW;
		if(string.IsNullOrEmpty(www.error)){
			if (!string.IsNullOrEmpty(www.error)) {
				StartCoroutine("DismissIndicator");
				showAlert("COM_MSG_SYSTEM_FAILURE");
				throw new Exception(www.error);
			}else{
				// 결과 return
				Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
				string result_code=string.Empty;
				string result_message=string.Empty;
				if(ht_output!=null) {
					result_code=ht_output.getObject("result_code",string.Empty).ToString();
					result_message=ht_output.getObject("result_message",string.Empty).ToString();
					// Only result code 0000 counts as success. Any other code is shown in an alert
					// together with its message.
					if(result_code.Equals("0000")){
						list=ht_output.getObject("list", new ArrayList()) as IList;
						count=list.Count;
						// The page count rounds up: 45 rows give ceil(2.25) = 3 pages, and 0 rows
						// give 0.
						totPage=Mathf.CeilToInt(count/(float)WeekRankingController.RANGE);
						if(count<=0){
							mainWindow.transform.Find("NODATA").gameObject.SetActive(true);
						}else{
							// With four rows or fewer, dragging and the scroll bar are turned off.
							// This threshold does not depend on RANGE.
							if(count <= 4){
								scrollPanel.GetComponent<UIDraggablePanel>().enabled=false;
								ScrollBar.gameObject.SetActive(false);
							}else{
								scrollPanel.GetComponent<UIDraggablePanel>().enabled=true;
								ScrollBar.gameObject.SetActive(true);
							}
							mainWindow.transform.Find("NODATA").gameObject.SetActive(false);
							param[0]=this.list;
							param[1]=this.start;
							param[2]=this.len;
							param[3]=this.count;
							param[4]=this.list_type;
							
							_uigrid.SendMessage("SetDataForObject", param);
							setGrid();
							// The paging button is added only when there is more than one page.
							if(count > WeekRankingController.RANGE) AddMoreButton();
						}
					}else{
						showAlert(result_code+"\n"+result_message);
					}
				}
			}
		}else{
			// The network error path. The indicator is still dismissed below.
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
		// The indicator closes half a second after the result has been handled.
		StartCoroutine("DismissIndicator");
		
	}
	
	void Update (){
		// Formatting to whole seconds and parsing back drops fractional seconds. That way the
		// TimeSpan text contains a dot only as the day separator.
		this.dNowDT=DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		this.dateStr = this.dRefDT.Subtract(this.dNowDT).ToString();
		// TimeSpan text has a dot only when at least one whole day remains. For example,
		// 2.05:10:00 is shown as D-2 05:10:00, while under a day only hh:mm:ss is shown.
		if(this.dateStr.Contains(".")){
			this.dDayBtnChild.text = "D-"+this.dateStr.Replace(".", " ");
		}else{
			this.dDayBtnChild.text = this.dateStr;
		}
	}
	
	/// <summary>
	/// Loads the paging prefab from Resources on every call. It is named MoreButton so destroy can
	/// find and remove it. It receives the current page and the total pages as strings.
	/// </summary>
	private void AddMoreButton(){
		GameObject MoreBtn= Instantiate(Resources.Load("Prefabs/RankingPaging"))as GameObject;
		MoreBtn.transform.parent=_uigrid.transform;
		MoreBtn.transform.localScale=Vector3.one;
		MoreBtn.transform.localPosition=new Vector3(0f,0f,-1f);
		MoreBtn.name="MoreButton";
		_uigrid.Reposition();
		// The copy's own UIPanel is removed right after positioning, so the button is drawn as a
		// plain grid child.
		DestroyImmediate(MoreBtn.GetComponent<UIPanel>());
		MoreBtn.SendMessage("setCurrentPage",curPage.ToString());
		MoreBtn.SendMessage("setNextPage",totPage.ToString());
	}
	
	/// <summary>
	/// Steps back one page and does nothing on the first page.
	/// </summary>
	private void PrevPage(){
		if(this.start > 0){
			this.destroy();
			this.curPage=this.curPage - 1;
			this.start = this.start - WeekRankingController.RANGE;
			// If the page was the short last one (end equals count), the end is rebuilt from
			// start. For example, with 45 rows on 40..45, start becomes 20 and the end becomes 40.
			// Otherwise the end drops by RANGE, and it is never set below RANGE.
			if(this.len == this.count){
				this.len = start + WeekRankingController.RANGE;
			}else{
				this.len = this.len - WeekRankingController.RANGE;
			}
			if(this.len < WeekRankingController.RANGE){
				this.len = WeekRankingController.RANGE;
			}
			this.param[0]=this.list;
			this.param[1]=this.start;
			this.param[2]=this.len;
			this.param[3]=this.count;
			this.param[4]=this.list_type;
			
			_uigrid.SendMessage("SetDataForObject", param);
			if(this.count > this.len) AddMoreButton();
			setGrid();
			
		}
	}
	/// <summary>
	/// Steps forward while rows remain past the current end.
	/// </summary>
	private void NextPage(){
		if(this.len < this.count){
			this.destroy();
			this.curPage=this.curPage + 1;
			this.start = this.start + WeekRankingController.RANGE;
			this.len = this.len + WeekRankingController.RANGE;
			// Clamps the last page to count: from 20..40 with 45 rows, the next page is 40..45.
			if(this.len > this.count){
				this.len = this.count;
			}
			this.param[0]=this.list;
			this.param[1]=this.start;
			this.param[2]=this.len;
			this.param[3]=this.count;
			this.param[4]=this.list_type;
			
			_uigrid.SendMessage("SetDataForObject", param);
			if(this.count > WeekRankingController.RANGE) AddMoreButton();
			setGrid();
		}
	}
	
	/// <summary>
	/// After the rows change, scrolling is reset to the top and the clip area is resized to the
	/// background minus fixed margins.
	/// </summary>
	private void setGrid(){
		draggablePanel.ResetPosition();
		scrollPanel.transform.localPosition=new Vector3(0f,-2f,0f);
		scrollPanel.clipRange=new Vector4(0f,-98,BackGround.transform.localScale.x-60,BackGround.transform.localScale.y-55);
		scrollPanel.Refresh();
	}
	private void showAlert(string msg) {
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController", 
			"Set_Label", msg
		));
	}

	/// <summary>
	/// Fades in the gray layer to 80 percent alpha, shows the hide button, and slides in the battle
	/// or normal menu depending on list_type. The gray layer's texture is cached only here, and
	/// HideMenu reads it, so ShowMenu must run before HideMenu.
	/// </summary>
	private void ShowMenu(){
		this.texture = this.grayLayer.GetComponent<UITexture>();
		Color alpha = this.texture.color;
		alpha.a=0.8f;
		this.grayLayer.transform.localPosition=new Vector3(0f,0f,-5f);
		TweenColor.Begin(grayLayer, 0.15f, alpha);
		
		this.menuPanel.transform.Find("SelectBtn").gameObject.SetActive(true);
		if(this.list_type.Equals("B")){
			TweenPosition.Begin(this.menu_battle, 0.25f, new Vector3(0f,-108f,-5f));
		}else{
			TweenPosition.Begin(this.menu, 0.25f, new Vector3(0f,210f,-5f));	
		}
		this.menuWindow.transform.localPosition=new Vector3(0f,0f,-1f);
	}
	
	/// <summary>
	/// Reverses ShowMenu: it fades the gray layer to zero alpha and slides the current tab's menu
	/// down to y -560.
	/// </summary>
	private void HideMenu(){
		this.grayLayer.transform.localPosition=new Vector3(0f,0f,0f);
		Color alpha = this.texture.color;
		alpha.a=0f;
		TweenColor.Begin(grayLayer, 0.15f, alpha);

		this.menuPanel.transform.Find("SelectBtn").gameObject.SetActive(false);
		if(this.list_type.Equals("B")){
			TweenPosition.Begin(this.menu_battle, 0.25f, new Vector3(0f,-560f,0f));
		}else{
			TweenPosition.Begin(this.menu, 0.25f, new Vector3(0f,-560f,0f));
		}
		this.menuWindow.transform.localPosition=new Vector3(0f,0f,0f);
	}

	private void StartIndicator() {
		LoadingManager.IndicatorStart(
		    LoadingManager.Hash(
			    "Controller_Name", "Prefabs/LoadingIndicatorController"
	    	));
	}
	
	/// <summary>
	/// Waits half a second before closing the indicator, which is why it is started as a coroutine
	/// by name.
	/// </summary>
	private IEnumerator DismissIndicator() {
		yield return new WaitForSeconds(0.5f); 
		LoadingManager.IndicatorStop();
	}
	/// <summary>
	/// Rows are found by the RankingItem tag rather than through the grid. Nothing is removed when
	/// prefs is unassigned.
	/// </summary>
	private void destroy(){
		if(prefs != null){
			GameObject[] myList=GameObject.FindGameObjectsWithTag("RankingItem");
			foreach(GameObject temp in myList){
				// Immediate destruction removes the old rows before LoadData or the paging methods
				// add new ones in the same frame.
				DestroyImmediate(temp);
			}
			DestroyImmediate(GameObject.Find("MoreButton"));
		}
	}
}
