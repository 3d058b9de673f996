/*
 * Opens popup windows from Resources prefabs, each described by a hashtable, and routes their OK
 * and Cancel buttons back to chosen GameObjects via SendMessage. Alert windows pass through a
 * static FIFO queue, so only one is shown at a time; the other window kinds are instantiated at
 * once. Each alert and select call stores its table in the shared static ht, which
 * AlertWindowOKEvent, ForwardOKEvent and ForwardCancelEvent read later, so they act on whichever
 * of those windows was shown last. Hash builds these tables from alternating key and value
 * arguments.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour 
{
	/// <summary>
	/// Pending alert tables, shown in arrival order; being static, the queue outlives any one
	/// manager instance.
	/// </summary>
	private static Queue<Hashtable> popupQueue = new Queue<Hashtable>();
	
	[HideInInspector]
	public static int popupCount = 0;
	/// <summary>
	/// Table of the most recently shown alert or select window; the forward methods read their
	/// target and message keys from it.
	/// </summary>
	private static Hashtable ht = new Hashtable();
	
	public bool makePersistent = true;
	
	public static PopupManager Instance { get; private set; }

	/// <summary>The keys of the window hashtables.</summary>
	public static class Key
	{
		/// <summary>
		/// These constants equal the literal keys used throughout the methods below.
		/// </summary>
		public const string Controller_Name = "Controller_Name", Event_OK_Target = "Event_OK_Target",
			Event_OK_Message = "Event_OK_Message", Set_Label = "Set_Label";
	}
	
	void Awake() 
	{
		// The newest instance wins: the earlier instance's whole GameObject is destroyed, not just
		// this component.
		if (Instance != null && Instance != this) 
		{
			Destroy(Instance.gameObject);
		}
		Instance = this;
		if (makePersistent) 
		{
			DontDestroyOnLoad(gameObject);
		}
	}
	
	public static void AlertWindow(Hashtable hashtable) 
	{
		popupQueue.Enqueue(hashtable);
		// A window is created only when no object tagged alert_window_controller exists; otherwise
		// the table stays queued until popAlertWindowFromQueue runs again.
		if (GameObject.FindGameObjectWithTag("alert_window_controller") == null) {
			popAlertWindowFromQueue();	
		}
	}

	public static void popAlertWindowFromQueue() {
		// An empty queue makes this a no-op.
		if(popupQueue.Count == 0) {
			return;
		}
		
		Hashtable hashtable = popupQueue.Dequeue();
		ht = hashtable;
		// Controller_Name is a Resources path, and the prefab must contain an object named
		// AlertMsgLabel, which is looked up by name right after instantiation.
		GameObject.Instantiate(Resources.Load(hashtable["Controller_Name"].ToString()));
		
		UILocalize sprite = GameObject.Find("AlertMsgLabel").GetComponent<UILocalize>();
		sprite.key = hashtable["Set_Label"].ToString();
		sprite.Localize();
		
		// The task treats the localized label text as a format string and puts Replace_Label in
		// place of {0}; for example, "Added {0}" with "A1" becomes "Added A1".
		if(hashtable.ContainsKey("Replace_Label")) {
			Perform.OnMainThread(new Task(() => {
				UILabel label = GameObject.Find("AlertMsgLabel").GetComponent<UILabel>();
				label.text = string.Format(label.text, hashtable["Replace_Label"].ToString());
			}));
		}
		
	}
	
	// 확인 후 넘어가야 할 대상이 지정되어 있는 경우
	public static void AlertWindowOKEvent() 
	{
		// Both keys must be present, and a target that is not a GameObject casts to null and is
		// skipped.
		if (ht["Event_OK_Target"] != null && ht["Event_OK_Message"] != null) 
		{
			GameObject go = ht["Event_OK_Target"] as GameObject;
			string message = ht["Event_OK_Message"].ToString();
			print("go =========== " + go);
			if (go != null) 
			{
				go.SendMessage(message);
			}
		}
	}
	
	/// <summary>
	/// Requires Instance to be set: OK sends OkWithJoin and Cancel sends CANCELEvent to this
	/// manager's own GameObject, and msg is shown as a localization key.
	/// </summary>
	public static void SelectWindowWithJoin(string msg) 
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add ("Set_Label", msg);
		hashtable.Add ("Event_OK_Target", Instance.gameObject);
		hashtable.Add ("Event_OK_Message", "OkWithJoin");
		hashtable.Add ("Event_Cancel_Target", Instance.gameObject);
		hashtable.Add ("Event_Cancel_Message", "CANCELEvent");
		ht = hashtable;
		
		GameObject.Instantiate(Resources.Load("Prefabs/SelectWindowController"));
		UILocalize target = GameObject.Find("SelectMsgLabel").GetComponent<UILocalize>();
		target.key = hashtable["Set_Label"].ToString();
		target.Localize();
	}
	
	void OkWithJoin() {
		GameObject.Instantiate(Resources.Load("Prefabs/PopupRegist"));
	}
	
	/// <summary>
	/// flag picks the localization key; OK sends OKEvent, which opens a web page in the browser,
	/// and Cancel does nothing.
	/// </summary>
	public static void SelectWindowWithPayment(bool flag)
	{
		Hashtable hashtable = new Hashtable();
		if(flag)
		{
			hashtable.Add ("Set_Label", "MAIN_GUEST_MSG_FREE_PASS_BUY");
		}
		else
		{
			hashtable.Add ("Set_Label", "MAIN_GUEST_MSG_FREE_MEMBER_REGIST");
		}
		hashtable.Add ("Event_OK_Target", Instance.gameObject);
		hashtable.Add ("Event_OK_Message", "OKEvent");
		hashtable.Add ("Event_Cancel_Target", Instance.gameObject);
		hashtable.Add ("Event_Cancel_Message", "CANCELEvent");
		ht = hashtable;
		
		GameObject.Instantiate(Resources.Load("Prefabs/SelectWindowController"));
		UILocalize target = GameObject.Find("SelectMsgLabel").GetComponent<UILocalize>();
		target.key = hashtable["Set_Label"].ToString();
		target.Localize();
		
	}

	void OKEvent() 
	{
		Application.OpenURL("http://www.learning-site.example/daily");
	}

	/// <summary>
	/// Empty receiver, so the Cancel SendMessage always finds a matching method.
	/// </summary>
	void CANCELEvent(){}

	
	public static void SelectWindow(Hashtable hashtable) 
	{
		ht = hashtable;
		GameObject.Instantiate(Resources.Load(hashtable["Controller_Name"].ToString()));
		
		UILocalize target = GameObject.Find("SelectMsgLabel").GetComponent<UILocalize>();
		// Set_Label is read with a string.Empty fallback, unlike popAlertWindowFromQueue, which
		// indexes it directly.
		target.key = ExtensionMethods.getObject(hashtable, "Set_Label", string.Empty).ToString();
		target.Localize();
		
		if(hashtable.ContainsKey("Replace_Label")) {
			Perform.OnMainThread(new Task(() => {
				UILabel label = GameObject.Find("SelectMsgLabel").GetComponent<UILabel>();
				label.text = string.Format(label.text, hashtable["Replace_Label"].ToString());
			}));
		}
		
	}
	
	/// <summary>
	/// These do no null checks, so the stored table must hold both the target and message keys for
	/// the button pressed.
	/// </summary>
	public static void ForwardOKEvent(){
		GameObject go = ht["Event_OK_Target"] as GameObject;
		string message = ht["Event_OK_Message"].ToString();
		go.SendMessage(message);
	}
	
	public static void ForwardCancelEvent(){
		GameObject go = ht["Event_Cancel_Target"] as GameObject;
		string message = ht["Event_Cancel_Message"].ToString();
		go.SendMessage(message);
	}
	
	
	
	public static void NoticeWindow(Hashtable hashtable) 
	{
		
		// The instance gets a fixed name, and its text and article sequence arrive through
		// SendMessage, with empty strings when the keys are absent.
		GameObject prefab = GameObject.Instantiate(Resources.Load(ExtensionMethods.getObject(hashtable, "Controller_Name", string.Empty).ToString())) as GameObject;
		prefab.name = "NoticeWindowController";
		prefab.SendMessage("SetLabel", ExtensionMethods.getObject(hashtable, "app_popup_contents", string.Empty).ToString());
		prefab.SendMessage("SetArticleSeq", ExtensionMethods.getObject(hashtable, "article_seq", string.Empty).ToString());
		
	}
	
	
	public static void MissionWindow(Hashtable hashtable) 
	{
		
		GameObject prefab = GameObject.Instantiate(Resources.Load(ExtensionMethods.getObject(hashtable, "Controller_Name", string.Empty).ToString())) as GameObject;
		prefab.name = "NoticeWindowController";
		prefab.SendMessage("setData", hashtable["data"] as Hashtable);
	}
	
	public static void EventWindow(Hashtable hashtable) 
	{
		if(EventWindowShowable(hashtable)) {
			GameObject prefab = GameObject.Instantiate(Resources.Load(hashtable["Controller_Name"].ToString())) as GameObject;
			// The depth value is parsed as a float and becomes the window's local z position; a
			// non-numeric value makes float.Parse throw.
			prefab.transform.localPosition = new Vector3(0,0,float.Parse(hashtable["depth"].ToString()));
			prefab.name = "EventWindowController";
			prefab.SendMessage("SetParameters", hashtable);
		}
	}

	private static bool EventWindowShowable(Hashtable hashtable) {
		string keySeq = hashtable["popup_seq"].ToString();
		string lastKeyStr = PlayerPrefs.GetString("MAIN_EVENT_POPUP_SEQ");
		string memberNo = ValueManager.getInstance.MemberNo;
		
		// The key has slashes on both sides, so member 7, popup 3 gives "/7_3_" plus today's
		// yyyyMMdd plus "/", which cannot match inside a record for member 17. The window shows
		// only when the stored string lacks this key, and the method only reads PlayerPrefs.
		string eventKey = "/" + memberNo + "_" + keySeq + "_" + DateTime.Now.ToString("yyyyMMdd") + "/";
		
		// 일자가 마지막 일자와 동일하지 않으면, 또는
		// 일자는 동일하나 시퀀스가 마지막 시퀀스와 다르면, 보여줌 
		if(lastKeyStr.IndexOf(eventKey) == -1) {
			return true;
		}
		return false;
	}

	public static void RatingWindow(Hashtable hashtable) 	
	{		
		GameObject.Instantiate(Resources.Load(hashtable["Controller_Name"].ToString()));
	}
	
	
	public static void SearchWindow(Hashtable hashtable){
		GameObject prefab = GameObject.Instantiate(Resources.Load(hashtable["Controller_Name"].ToString())) as GameObject;
		
		if(hashtable["use_type"] != null) {
			prefab.GetComponent<SearchWindowController>().use_type = hashtable["use_type"].ToString();
		}
	}
	
	/// <summary>
	/// Pairs the arguments in order, so Hash("a", 1, "b", 2) gives {a:1, b:2}. An odd count returns
	/// null, and a repeated key makes Hashtable.Add throw.
	/// </summary>
	public static Hashtable Hash(params object[] args) 
	{
		Hashtable h = new Hashtable(args.Length/2);
		if (args.Length%2 != 0) 
		{ 
			return null;
		} 
		else 
		{
			for (int i = 0; i < args.Length-1; i += 2) 
			{
				h.Add(args[i], args[i + 1]);
			}
		}
		return h;
	}
}
