/*
 * Static front end that spawns loading indicator, animation and progress-bar windows from
 * Resources prefabs named by a Hashtable's "Controller_Name" entry. It later dismisses them by
 * sending messages to the spawned objects. Hash builds those Hashtables from alternating key and
 * value arguments. The progress-bar Hashtable is kept so its title, and a finish event's target
 * and message, can be read from it.
 */
using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour
{
	public static LoadingManager Instance
	{
		get;
		private set;
	}
	public bool makePersistent = true;
	private static GameObject indicatorWindow;
	private static GameObject indicatorAnimWindow;
	private static GameObject progressbarWindow;
	private static Hashtable ht;
	
	void Awake()
	{
		// Keeps one instance: a newer component destroys the older one's whole GameObject and
		// takes its place.
		if (Instance != null && Instance != this)
		{
			Destroy(Instance.gameObject);
		}
        
		Instance = this;
		if (makePersistent)
			DontDestroyOnLoad(gameObject);
	}
	
    public static void IndicatorStart(Hashtable hashtable)
    {
		
        // Only one indicator is tracked, so an existing one is dismissed before its reference is
        // overwritten.
        if (indicatorWindow != null)
			indicatorWindow.SendMessage("DismissIndicatorWindow");
		indicatorWindow = Instantiate(Resources.Load(hashtable["Controller_Name"].ToString()) as GameObject) as GameObject;
        indicatorWindow.name = "LoadingIndicatorController";
    }
	
    public static void IndicatorStop()
    {
        if (indicatorWindow != null)
		{
			indicatorWindow.SendMessage("DismissIndicatorWindow");
            indicatorWindow = null;
		}
		
		// Animation windows are also cleared here, found by tag rather than through
		// indicatorAnimWindow.
		GameObject animObj = GameObject.FindGameObjectWithTag("LoadingIndicatorAnimController");
		if (animObj != null)
			Destroy(animObj);
		
    }
	
    public static void IndicatorAnimStart(Hashtable hashtable)
    {
		indicatorAnimWindow =  Instantiate(Resources.Load(hashtable["Controller_Name"].ToString()) as GameObject) as GameObject;
    }
    public static void IndicatorAnimStop()
    {
        indicatorAnimWindow.SendMessage("DismissIndicatorWindow");
    }
	
	public static void ProgressbarWindow(Hashtable hashtable)
    {
		ht = hashtable;
		progressbarWindow = Instantiate(Resources.Load(hashtable["Controller_Name"].ToString()) as GameObject) as GameObject;
		// The title lookup runs right after instantiation, so a label named txt_book_name must
		// already be findable in the scene.
		SetTitle(hashtable["Set_Label"].ToString());
    }
	
	
	public static void UpdateProgressbar(float val){
		// Received by the Progressbar component, which sets its slider to val.
		progressbarWindow.BroadcastMessage("UpdateProgressbar", val);
	}
	
	// progressbar popup title set
    public static void SetTitle(string text)
    {
		GameObject.Find("txt_book_name").GetComponent<UILabel>().text = text;
    }
	

    public static void OnCloseProgressBar()
    {
        // Handled by LoadingProgressbarController.DismissProgressbarWindow, which hides the bar
        // and fades out before destroying the window.
        progressbarWindow.SendMessage("DismissProgressbarWindow");
    }
    
    private static void ForwardFinishEvent()
    {
        GameObject eventTarget = ht["Event_FullGage_Target"] as GameObject;
        string eventMessage = ht["Event_FullGage_Message"].ToString();
        eventTarget.SendMessage(eventMessage);
    }
	
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashtable = new Hashtable(args.Length/2);
        // An odd argument count returns null. Hash("Controller_Name", "X", "Set_Label", "Y")
        // yields two entries, and a repeated key makes Hashtable.Add throw.
        if (args.Length%2 != 0) {
            return null;
        } else {
            for(int i = 0; i < args.Length-1; i+=2) {
                hashtable.Add(args[i], args[i+1]);
            }
            return hashtable;
        }
    }
}
