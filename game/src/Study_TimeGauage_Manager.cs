/*
 * Drives a study screen's time gauge and three-heart life display, plus its pause menu and
 * error-report panel. A TimeStart coroutine drains the gauge sprite over fTotalTime seconds of
 * scaled time; when it empties it either takes a life and restarts itself, or, with isJustDecline
 * set, simply stops. Message handlers add or remove time, take or add lives, hold the timer, and
 * end the game through the TimeGauageOver event, while static fields such as fNowTime, iLifeCount
 * and fTotalTime carry shared state. Pausing sets Time.timeScale to 0 and slides the menu in;
 * every exit path restores the time scale before sliding it out, and ComboManager's fever events
 * make the gauge and hearts pulse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Study_TimeGauage_Manager : MonoBehaviour
{

    /// <summary>
    /// Read when pausing; "GameName", "NowChapterNumber", "TotalChapterNumber" and "ChapterName"
    /// are indexed directly and must be present, while the other keys go through getObject with
    /// defaults.
    /// </summary>
    public static Hashtable ht_label_setting;

    /// <summary>
    /// Sprite whose fillAmount shows the time left in the current life: 1 is full and 0 is empty.
    /// </summary>
    public GameObject TimeGauage;

    /// <summary>
    /// LifeSpriteChange switches hearts off starting from Life01, so Life03 is the last heart still
    /// lit.
    /// </summary>
    public GameObject Life01;
    public GameObject Life02;
    public GameObject Life03;
    /// <summary>
    /// PauseMenu, Graylayer and ButtonExit are hidden in Start, shown together by TimegauagePause
    /// and hidden again by MoveLeftPauseMenu.
    /// </summary>
    public GameObject PauseMenu;
    public GameObject Graylayer;
    public GameObject ButtonExit;
    public GameObject ButtonPause;
    public GameObject ErrorReport;

    public GameObject LabelGameName;
    public GameObject LabelChapterNumber;
    public GameObject LabelChapterName;
    public GameObject ButtonGameMode;

    public GameObject MinusLifeCheck;
    public GameObject ItemCarrier;
    /// <summary>
    /// Shown only while iLifeCount exceeds 3, with a digit sprite for the extra lives.
    /// </summary>
    public GameObject overLifeCount;

    /// <summary>
    /// Inspector-set field whose parent collider is toggled by the ItemAndPause methods; the
    /// btnItem variables in Start are locals that shadow it.
    /// </summary>
    public GameObject btnItem;
    public GameObject selectRoot;
    /// <summary>
    /// Its layer is copied onto selectRoot once the report panel has finished sliding in.
    /// </summary>
    public Camera SelectCamera;
    public GameObject ErrPopUpList;
    public GameObject ErrSpriteLabel;
    /// <summary>
    /// These four codes are captured from ht_label_setting on each pause and sent with the error
    /// report.
    /// </summary>
    private string strErrChapterCode;
    private string strErrGoodsCode;
    private string strErrSentenceCode;
    private string strErrChapterServiceType;

    /// <summary>
    /// Assigned in TimagauageErrReportOK and read by initErrorReportSend, so a report is only sent
    /// after that validation has run.
    /// </summary>
    private UIInput ErrReportText;
    /// <summary>
    /// Starts at 3 and can exceed 3 through Item4LifePlusOne; TimeStart treats 0 or below as game
    /// over.
    /// </summary>
    public static int iLifeCount = 3;
    //라이프 카운트 임시 변수 20140922
    private bool isFeverMode = false;
    public static bool isTryagainState = true;

    CommonFunction _commonfunction = new CommonFunction();
    /// <summary>
    /// orthographicSize * Screen.width is used as the UI width throughout, so half of it is the
    /// distance from the centre to a screen edge.
    /// </summary>
    public Camera cameraOthSize;
    public GameObject TryAgain;

    /// <summary>
    /// Seconds the gauge takes to drain one life; it is never set in this class.
    /// </summary>
    public static float fTotalTime;
    /// <summary>
    /// Elapsed time of the current countdown in milliseconds, taken before the frame's increment;
    /// fNowTime 1.25 gives 1250.
    /// </summary>
    public static int runLifeTime;
    //===============================
    public static bool isItemState;//TimeGauge와 Item관계를 보여줌.
    //===============================
    public static float fTotalRunTime;//Misspelling 쪽의 비디오시간을 가져옴.
    /// <summary>
    /// Collects frame time and the penalties from MinusTimeGauage; only ReStartTimeGauage clears
    /// it.
    /// </summary>
    public static float NewTotalRunTime;
    /// <summary>
    /// Elapsed seconds in the current life: 0 is a full gauge and fTotalTime an empty one.
    /// </summary>
    public static float fNowTime;

    //지연시간을 보내주는 용도.
    private float fill;

    /// <summary>
    /// When true, TimeStart stops once the gauge empties and no life is taken.
    /// </summary>
    private bool isJustDecline;
    /// <summary>
    /// True while the item carrier is raised; TimegauageItem toggles it and pausing forces it
    /// false.
    /// </summary>
    public static bool isitemOnOff;
    public bool IsPauseState;

    /// <summary>
    /// Each of these events is raised with this object as sender and null args, and only when it
    /// has a subscriber.
    /// </summary>
    public static event System.EventHandler OnClickPause;
    public static event System.EventHandler OnClickReplay;
    public static event System.EventHandler OnClickHome;
    public static event System.EventHandler OnClickList;
    public static event System.EventHandler OnClickItem;
    public static event System.EventHandler OnClickTutorial;
    public static event System.EventHandler OnClickMode;
    public static event System.EventHandler OnClickPauseExit;
    //감정시 틀린값 전달.
    public static event System.EventHandler TimeGauageOver;

    /// <summary>
    /// Raised at the start of every TimeStart run, with iLifeCount boxed as the sender.
    /// </summary>
    public static event System.EventHandler TimeGauageLifeCount;

    // Use this for initialization
    void Start()
    {
        //PopupList에 들어갈 아이템을 한글로 지정
        List<string> items = new List<string>();
        // "Select" is the sentinel TimagauageErrReportOK rejects; the "1. " to "5. " prefixes must
        // match the labels rebuilt in initErrorReportSend.
        items.Add("Select");
        items.Add("1. " + Localization.Localize("STUDY_SELECT_DEF_MISSPELLING").ToString());
        items.Add("2. " + Localization.Localize("STUDY_SELECT_DEF_MISTRANSLATION").ToString());
        items.Add("3. " + Localization.Localize("STUDY_SELECT_DEF_SOUND").ToString());
        items.Add("4. " + Localization.Localize("STUDY_SELECT_DEF_IMAGE").ToString());
        items.Add("5. " + Localization.Localize("STUDY_SELECT_DEF_ETC").ToString());

        ErrPopUpList.GetComponent<UIPopupList>().items = items;
        ErrPopUpList.GetComponent<UIPopupList>().selection = "Select";

        PlayerPrefs.SetString("PLAY_MODE", "Study");

        // These events are static, so OnDestroy removes both handlers again.
        ComboManager.FeverStart += FeverStart;
        ComboManager.FeverFinished += FeverFinished;

        isitemOnOff = false;
        isItemState = true;
        isFeverMode = false;

        overLifeCount.SetActive(false);

        // The gauge sits at the left edge and the pause menu 142 units beyond it, off-screen; with
        // orthographicSize 1 and width 1024 the gauge is at -512 and the menu at -654, and
        // MoveRightPauseMenu later slides it to -370.
        gameObject.transform.FindChild("TimeGauageObj").transform.localPosition = new Vector3(cameraOthSize.orthographicSize * -Screen.width * 0.5f, 0, -1f);
        PauseMenu.transform.localPosition = new Vector3((cameraOthSize.orthographicSize * -Screen.width * 0.5f) - 142f, 0, -2f);
        GameObject ErrBgSprite = ErrPopUpList.transform.FindChild("Sprite").gameObject;
        // The report background is the screen width less 284 and 704 high; the popup sprite and
        // the text background below are each 120 narrower.
        ErrorReport.transform.FindChild("BG").transform.localScale = new Vector3((cameraOthSize.orthographicSize * Screen.width) - 284, 704, 0f);
        ErrBgSprite.transform.localScale = new Vector3(ErrorReport.transform.FindChild("BG").transform.localScale.x - 120, 51, 0);
        ErrPopUpList.transform.FindChild("Label").transform.localPosition = new Vector3(-ErrBgSprite.transform.localScale.x / 2f + 20f, 0, -0.5f);
        // The popup's collider is fitted to its widget bounds and moved along -z by a quarter unit
        // per depth step; the same is done for the text input below.
        int ErrPopUpListDepth = NGUITools.CalculateNextDepth(ErrPopUpList);
        Bounds ErrPopUpBounds = NGUIMath.CalculateRelativeWidgetBounds(ErrPopUpList.transform);	
        ErrPopUpList.GetComponent<BoxCollider>().center = ErrPopUpBounds.center + Vector3.back * (ErrPopUpListDepth * 0.25f);
        ErrPopUpList.GetComponent<BoxCollider>().size = new Vector3(ErrPopUpBounds.size.x, ErrPopUpBounds.size.y, 0);
        GameObject ErrBgBig = ErrorReport.transform.FindChild("TextInput").FindChild("Background").gameObject;
        GameObject ErrLabelBg = ErrorReport.transform.FindChild("TextInput").FindChild("UIPanel").FindChild("Label").gameObject;
        ErrBgBig.transform.localScale = new Vector3(ErrorReport.transform.FindChild("BG").transform.localScale.x - 120, 392, 0f);
        ErrLabelBg.transform.localPosition = new Vector3(-ErrBgBig.transform.localScale.x / 2f + 23f, ErrBgBig.transform.localScale.y / 2f - 30, -2f);
        // Wraps the input text 45 units narrower than its background.
        ErrLabelBg.GetComponent<UILabel>().lineWidth = (int)(ErrBgBig.transform.localScale.x - 45f);
        ErrSpriteLabel.transform.localPosition = new Vector3(-ErrorReport.transform.FindChild("BG").transform.localScale.x / 2 + 68, 285, -1f);
        GameObject ErrTextBg = ErrorReport.transform.FindChild("TextInput").gameObject;		
        int ErrTextInputDepth = NGUITools.CalculateNextDepth(ErrTextBg);
        Bounds ErrTextBounds = NGUIMath.CalculateRelativeWidgetBounds(ErrTextBg.transform);
        ErrTextBg.GetComponent<BoxCollider>().center = ErrTextBounds.center + Vector3.back * (ErrTextInputDepth * 0.25f);
        ErrTextBg.GetComponent<BoxCollider>().size = new Vector3(ErrTextBounds.size.x, ErrTextBounds.size.y, 0);

        // Places the exit button 38 units in from the top-right corner.
        ButtonExit.transform.localPosition = new Vector3((cameraOthSize.orthographicSize * Screen.width) / 2f - 38, (cameraOthSize.orthographicSize * Screen.height) / 2f - 38, 0f);

        ErrorReport.SetActive(false);
        PauseMenu.SetActive(false);
        Graylayer.SetActive(false);
        ButtonExit.SetActive(false);

        // Parented under this object and hidden until a game-over path in LoseLifeTimeGauage or
        // JustLostLifeTimeGauage shows it.
        TryAgain = Instantiate(Resources.Load("Prefabs/Study_TryAgain")) as GameObject;
        TryAgain.transform.parent = gameObject.transform;
        TryAgain.transform.localScale = Vector3.one;
        TryAgain.transform.localPosition = new Vector3(0f, 0f, -2f);
        TryAgain.transform.localRotation = Quaternion.identity;
        TryAgain.SetActive(false);
        ItemCarrier = Instantiate(Resources.Load("Prefabs/GameItemCarrier")) as GameObject;
        ItemCarrier.transform.localPosition = new Vector3(0f, 0f, -2f);
        ItemCarrier.transform.localScale = Vector3.one;
        ItemCarrier.transform.localRotation = Quaternion.identity;
        GameObject parentObj = GameObject.Find("GameItemCarrier4Rotation");
        // The carrier is reparented only when a GameItemCarrier4Rotation object exists in the
        // scene.
        if (parentObj != null) { ItemCarrier.transform.parent = parentObj.transform; }

        //판별하여 게임모드 버튼을 처리.
        if ("SP".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString())))
        {
            GameObject btnItem = gameObject.transform.FindChild("TimeGauageObj").transform.FindChild("btnItem").gameObject;
            btnItem.SetActive(false);
            ButtonGameMode.transform.parent.transform.gameObject.SetActive(false);
        }

        if ("LI".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString())))
        {
            ButtonGameMode.transform.parent.transform.gameObject.SetActive(false);
        }

        // Any mission_seq other than "0" hides the item button and the game-mode toggle, just as
        // the "SP" study kind does.
        if (!ValueManager.getInstance.hashValue["mission_seq"].ToString().Equals("0"))
        {
            GameObject btnItem = gameObject.transform.FindChild("TimeGauageObj").transform.FindChild("btnItem").gameObject;
            btnItem.SetActive(false);
            ButtonGameMode.transform.parent.transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Full reset: all hearts lit, every timer and the item-use count set to zero, three lives and
    /// a full gauge; it does not start the countdown.
    /// </summary>
    void ReStartTimeGauage()
    {
        isJustDecline = false;

        Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
        Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
        Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";

        fNowTime = 0;
        fTotalRunTime = 0;
        NewTotalRunTime = 0;
        ItemManager.iUseItemAmount = 0;

        iLifeCount = 3;

        TimeGauage.transform.GetComponent<UISprite>().fillAmount = 1f;
    }

    /// <summary>
    /// Resets only the current countdown and sets the decline flag, so the next TimeStart drains
    /// once without costing a life.
    /// </summary>
    void TimeGauageInit()
    {
        isJustDecline = true;
        fNowTime = 0;

        TimeGauage.transform.GetComponent<UISprite>().fillAmount = 1f;
    }

    //Notify Event에 할당.
    void StartTimeGauage()
    {
        // Cleared so that running out of time costs a life.
        isJustDecline = false;
        StartCoroutine(TimeStart());
    }

    //Notify PauseEvent에 할당.
    void PauseTimeGauage()
    {
        StopCoroutine("TimeStart");
        // StopAllCoroutines halts the countdown and also ends any other coroutine on this object,
        // such as FeverMode or a menu slide.
        StopAllCoroutines();
    }

    //Notify UseItem에 할당.
    void PlusTimeGauage(float fPlusTime)
    {
        // Gives time back by reducing elapsed time; fNowTime 3 with fPlusTime 5 clamps to 0, a
        // full gauge, and the restart shows the new value on the next frame.
        fNowTime = fNowTime - fPlusTime;
        if (fNowTime < 0f) { fNowTime = 0f; }
        StopAllCoroutines();
        StartCoroutine(TimeStart());
    }

    //Notify UseItem에 할당.
    void MinusTimeGauage(float fMinusTime)
    {
        // The penalty also counts toward NewTotalRunTime; with fTotalTime 10, fNowTime 8 and
        // fMinusTime 4 the clamp gives 10, so the restarted TimeStart skips its loop and takes a
        // life at once unless isJustDecline is set.
        NewTotalRunTime = NewTotalRunTime+fMinusTime;
        fNowTime = fNowTime + fMinusTime;
        if (fNowTime > fTotalTime) { fNowTime = fTotalTime; }
        StopAllCoroutines();
        StartCoroutine(TimeStart());
    }

    //Notify MinusLifeEvent에 할당.
    void MinusLifeTimeGauage()
    {
        // No floor check here; if the count reaches 0 or below, the restarted TimeStart takes its
        // game-over branch.
        iLifeCount--;
        LifeSpriteChange(iLifeCount);
        // The minus-life animation plays here only when SelStudyKind returns "speak".
        if ("speak".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString())))
        {
            MinuseLifeEffect();
        }   
        StopAllCoroutines();
        StartCoroutine(TimeStart());
    }

    //틀린 단어 표시가 되고 나면 라이프 하나 감소.
    void LoseLifeTimeGauage()
    {
        // A life is taken only if at least one remains afterwards (2 becomes 1); with one life
        // left it goes to game over, resets, shows TryAgain and raises TimeGauageOver.
        if (0 < (iLifeCount - 1))
        {
            iLifeCount--;

            LifeSpriteChange(iLifeCount);

            StopAllCoroutines();
            StartCoroutine(TimeStart());
        }
        else
        {
            //라이프 감소 시 라이프 값 0이면 모든 로직 종료.
            StopAllCoroutines();

            Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
            fNowTime = 0f;
            iLifeCount = 3;

            TimeGauage.transform.GetComponent<UISprite>().fillAmount = 1f;

            TryAgain.SetActive(true);
            if (TimeGauageOver != null) TimeGauageOver(this, null);
        }
    }

    //틀린 단어 표시가 되고 나면 라이프 하나 감소.
    void JustLostLifeTimeGauage(string point)
    {
        // Same as LoseLifeTimeGauage except that it neither restarts the countdown on a normal
        // loss nor changes the running one.
        if (0 < (iLifeCount - 1))
        {
            iLifeCount--;

            LifeSpriteChange(iLifeCount);
        }
        else
        {
            StopAllCoroutines();

            Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
            fNowTime = 0f;
            iLifeCount = 3;

            TimeGauage.transform.GetComponent<UISprite>().fillAmount = 1f;

            TryAgain.SetActive(true);
			// Writes the score with thousands separators, so "12345" shows as "12,345"; int.Parse
			// throws if point is not an integer.
			TryAgain.GetComponent<Study_TryAgain_Manager>().label.text = int.Parse(point).ToString("#,##0");
			
            if (TimeGauageOver != null) TimeGauageOver(this, null);
        }
    }

    void JustDeclineTimeGauage()
    {
        // Sets the flag and starts a countdown from the current fNowTime without resetting it.
        isJustDecline = true;
        StartCoroutine(TimeStart());
    }

    //실질적 중지기능을 갖고 있는 함수.(그 외는 tiemGageStop으로 조정한다.)
    IEnumerator TimeStart()
    {
        // OverLifeSetting and the life-count event run at every start, including each restart
        // after a life is lost.
        OverLifeSetting();
        if (TimeGauageLifeCount != null) TimeGauageLifeCount(iLifeCount, null);
        if (iLifeCount > 0)
        {
            while (fNowTime < fTotalTime)
            {
                runLifeTime = (int)(fNowTime * 1000);

                // Fill is computed before this frame's increment; with fTotalTime 10 and fNowTime
                // 2.5 it is 0.75.
                fill = Mathf.Lerp(1f, 0f, fNowTime / fTotalTime);

                // Time.deltaTime follows Time.timeScale, so the 0 set by TimegauagePause freezes
                // this loop without stopping it.
                fNowTime = fNowTime + Time.deltaTime;
                fTotalRunTime = fTotalRunTime + Time.deltaTime;

                //틀림, 맞춤갯수 체크
                NewTotalRunTime = NewTotalRunTime + Time.deltaTime;
                TimeGauage.transform.GetComponent<UISprite>().fillAmount = fill;

                // In the last tenth of the final life the pause button's collider is disabled; it
                // is re-enabled only once the loop ends.
                if (fill < 0.1f && iLifeCount == 1)
                {
                    PauseBtnDisable();
                }

                yield return null;
            }
            PauseBtnEnable();

            // Clamps the overshoot from the last frame so that fNowTime equals fTotalTime exactly.
            fNowTime = fTotalTime;

            if (!isJustDecline)
            {
                //실질적으로 라이프가 한개씩 줄어듬.
                iLifeCount--;

                LifeSpriteChange(iLifeCount);

                fNowTime = 0f;
                MinuseLifeEffect();

                // The new run executes at once up to its first yield; if this loss left 0 lives,
                // it goes straight to the game-over branch.
                StartCoroutine(TimeStart());
            }
            else if (isJustDecline)
            {
                // In decline mode the gauge stays at its last fill, and elapsed time is cleared
                // for the next start.
                StopAllCoroutines();
                fNowTime = 0;
            }
        }
        else//라이프가 음수가 되면...
        {
            //라이프 감소 시 라이프 값 0이면 모든 로직 종료.
            StopAllCoroutines();

            Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
            fNowTime = 0f;
            iLifeCount = 3;

            TimeGauage.transform.GetComponent<UISprite>().fillAmount = 1f;

            if (TimeGauageOver != null) TimeGauageOver(this, null);
        }
    }

    /// <summary>
    /// Any count above 3 or below 0 falls to the last branch and lights all three hearts;
    /// OverLifeSetting shows counts above 3.
    /// </summary>
    void LifeSpriteChange(int iNumber)
    {
        if (iNumber == 3)
        {
            Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
        }
        else if (iNumber == 2)
        {
            Life01.GetComponent<UISprite>().spriteName = "icon_heart_off";
            Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
        }
        else if (iNumber == 1)
        {
            Life01.GetComponent<UISprite>().spriteName = "icon_heart_off";
            Life02.GetComponent<UISprite>().spriteName = "icon_heart_off";
            Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
        }
        else if (iNumber == 0)
        {
            Life01.GetComponent<UISprite>().spriteName = "icon_heart_off";
            Life02.GetComponent<UISprite>().spriteName = "icon_heart_off";
            Life03.GetComponent<UISprite>().spriteName = "icon_heart_off";
        }
        else
        {
            Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
        }
    }

    //한번만 실행되는 버튼을 튜토리얼 다녀와서 on함.
    void PauseBtnEnable()
    {
        // NGUI buttons respond through their colliders, so toggling the collider turns the button
        // on and off.
        ButtonPause.GetComponent<BoxCollider>().enabled = true;
    }
    //한번만 실행되는 버튼을 튜토리얼 creason인지에 대해서 단정할 수 없으므로 off함.
    void PauseBtnDisable()
    {
        ButtonPause.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Uses the inspector btnItem field; its parent holds the collider that receives clicks.
    /// </summary>
    void ItemAndPauseEnable()//튜토리얼 갔다 와서 아이템버튼, on 일시정지 버튼도 on함.
    {
        ButtonPause.GetComponent<BoxCollider>().enabled = true;
        btnItem.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = true;
    }
    void ItemAndPauseDisable()//튜토리얼 중 off.
    {
        ButtonPause.GetComponent<BoxCollider>().enabled = false;
        btnItem.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    void TimegauagePause()
    {
        isitemOnOff = false;
        // Freezes the deltaTime-driven countdown and any WaitForSeconds on this object until an
        // exit path restores the scale.
        Time.timeScale = 0f;
        ItemCarrier.SendMessage("MoveDownEvent");

        strErrChapterCode = ExtensionMethods.getObject(ht_label_setting, "chapter_code", string.Empty).ToString();
        strErrChapterServiceType = ExtensionMethods.getObject(ht_label_setting, "chap_serv_type", string.Empty).ToString();
        strErrGoodsCode = ExtensionMethods.getObject(ht_label_setting, "goods_code", string.Empty).ToString();
        strErrSentenceCode = ExtensionMethods.getObject(ht_label_setting, "chap_sent_cd", string.Empty).ToString();
        LabelGameName.GetComponent<UILabel>().text = ht_label_setting["GameName"].ToString();
        LabelChapterNumber.GetComponent<UILabel>().text = ht_label_setting["NowChapterNumber"].ToString() + " / " + ht_label_setting["TotalChapterNumber"].ToString();
        LabelChapterName.GetComponent<UILabel>().text = ht_label_setting["ChapterName"].ToString();

        // "BASIC" or "Basic" selects the basic toggle sprite, and a missing GameMode key also
        // counts as "BASIC"; any other value shows expert.
        if ("BASIC".Equals(ExtensionMethods.getObject(ht_label_setting, "GameMode", "BASIC")) || "Basic".Equals(ExtensionMethods.getObject(ht_label_setting, "GameMode", "BASIC")))
        {
            ButtonGameMode.GetComponent<UISprite>().spriteName = "toggle_btn_basic";
        }
        else
        {
            ButtonGameMode.GetComponent<UISprite>().spriteName = "toggle_btn_expert";
        }

        Debug.Log("상품::::::" + strErrGoodsCode);
        PauseMenu.SetActive(true);
        Graylayer.SetActive(true);
        ButtonExit.SetActive(true);
        StartCoroutine(MoveRightPauseMenu());
    }

    void TimegauageReplay()
    {
        // The time scale is restored before the slide coroutines start, because their
        // WaitForSeconds would never finish at a time scale of 0.
        Time.timeScale = 1f;
        StartCoroutine(MoveLeftPauseMenu());
        StartCoroutine(ErrReportMoveRight());
        if (OnClickReplay != null) OnClickReplay(this, null);
    }

    void TimegauageList()
    {
        Time.timeScale = 1f;
        StartCoroutine(MoveLeftPauseMenu());
        StartCoroutine(ErrReportMoveRight());
        if (OnClickList != null) OnClickList(this, null);
    }

    void TimegauageHome()
    {
        Time.timeScale = 1f;
        StartCoroutine(MoveLeftPauseMenu());
        StartCoroutine(ErrReportMoveRight());
        // The main scene is loaded only when OnClickHome has a subscriber.
        if (OnClickHome != null)
        {
            OnClickHome(this, null);
            if (SceneManager.getInstance() != null) SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
        }
    }

    void TimegauageReport()
    {
        // Activated before the tween starts so that the slide-in is visible.
        ErrorReport.SetActive(true);
        StartCoroutine(ErrReportMoveLeft());
    }

    void TimegauageTutorial()
    {
        showPopupTutorial(Localization.Localize("STUDY_TUTO_DEF_TUTORIAL"));
    }

    void OKPressedTutorial()
    {
        Time.timeScale = 1f;
        // Also stops the countdown and clears elapsed time; the slide coroutines are started after
        // StopAllCoroutines, so they survive it.
        StopAllCoroutines();
        fNowTime = 0;

        StartCoroutine(MoveLeftPauseMenu());
        StartCoroutine(ErrReportMoveRight());
        if (OnClickTutorial != null) OnClickTutorial(this, null);
    }

    //게임모드 단추 클릭
    void TimegauageMode()
    {
        showPopupGameMode(Localization.Localize("STUDY_MODE_DEF_CHANGE_MODE"));
    }

    void OKPressedGameMode()
    {
        Time.timeScale = 1f;
        StartCoroutine(MoveLeftPauseMenu());
        StartCoroutine(ErrReportMoveRight());
        if (OnClickMode != null) OnClickMode(this, null);
    }

    void TimegauageItem()
    {
        // Ignored while isItemState is false; otherwise it toggles the carrier up or down and then
        // raises OnClickItem.
        if (isItemState)
        {
            if (isitemOnOff == true)
            {
                isitemOnOff = false;
                ItemCarrier.SendMessage("MoveDownEvent");
            }
            else
            {
                isitemOnOff = true;
                ItemCarrier.SendMessage("MoveUpEvent");
            }
            if (OnClickItem != null) OnClickItem(this, null);
        }
    }

    void TimegauagePauseExit()
    {
        Time.timeScale = 1f;
        StartCoroutine(MoveLeftPauseMenu());
        StartCoroutine(ErrReportMoveRight());

        // IsPauseState is cleared only when OnClickPauseExit has a subscriber.
        if (OnClickPauseExit != null)
        {
            IsPauseState = false;
            OnClickPauseExit(this, null);
        }
        
    }


    void TimagauageErrReportOK()
    {
        ErrReportText = ErrorReport.transform.FindChild("TextInput").GetComponent<UIInput>();
        UILabel ErrPopUpText = ErrPopUpList.transform.FindChild("Label").GetComponent<UILabel>();

        // Checked in order: a category must be chosen, then the popup label must be non-null, and
        // the report text must be non-empty before the send starts.
        if (ErrPopUpList.GetComponent<UIPopupList>().selection.ToString() == "Select")
        {
            showPopup("STUDY_ERROR_DEF_CHOOSE_CATEGORY");
        }
        else if (ErrPopUpText.text == null)
        {
            showPopup("STUDY_ERROR_DEF_INPUT_MESSAGE");
        }
        else if (ErrReportText.text == string.Empty)
        {
            showPopup("STUDY_ERROR_DEF_INPUT_MESSAGE");
        }
        else
        {
            // Started by name, so StopCoroutine("initErrorReportSend") could cancel it.
            StartCoroutine("initErrorReportSend");
        }
    }

    /// <summary>
    /// Left empty as the select windows' cancel target; cancelling changes nothing here.
    /// </summary>
    void CancelPressed()
    {
    }

    void MinuseLifeEffect()
    {
        // The animation is parented under the object tagged Study_TimeGauageAndPause;
        // FindGameObjectWithTag returns null when none exists, and the next line then throws.
        GameObject minusLifeAni = Instantiate(Resources.Load("Prefabs/Study_Time_Gauage_Minus_Life") as GameObject) as GameObject;
        GameObject target = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
        minusLifeAni.transform.parent = target.transform;
        minusLifeAni.layer = target.layer;

        minusLifeAni.transform.localRotation = target.transform.localRotation;
        minusLifeAni.transform.localScale = Vector3.one;

        // The position is set only for the "WR", "LI" and "VO" study kinds, all to the same spot
        // 100 in from the right edge and 350 below the top.
        if ("WR".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString())))
        {
            minusLifeAni.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * Screen.width / 2 - 100, cameraOthSize.orthographicSize * Screen.height / 2 - 350f, 0f);
        }
        else if ("LI".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString())))
        {
            minusLifeAni.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * Screen.width / 2 - 100, cameraOthSize.orthographicSize * Screen.height / 2 - 350f, 0f);
        }
        else if ("VO".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString())))
        {
            minusLifeAni.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * Screen.width / 2 - 100, cameraOthSize.orthographicSize * Screen.height / 2 - 350f, 0f);
        }
    }

    IEnumerator MoveRightPauseMenu()
    {
        // Slides the menu from 142 left of the edge to 142 inside it, and scales the gray layer to
        // 2048 to cover the screen.
        TweenPosition tw = TweenPosition.Begin(PauseMenu, 0.5f, new Vector3((cameraOthSize.orthographicSize * (-Screen.width) * 0.5f) + 142, 0, -2f));
        tw.method = UITweener.Method.EaseInOut;

        TweenScale tm = TweenScale.Begin(Graylayer, 0.2f, new Vector3(2048f, 2048f, 1f));

        if (OnClickPause != null)
        {
			GameObject loadingIndicator = GameObject.Find("LoadingIndicatorController");
            // If a loading indicator is active, the menu is closed again at once, but IsPauseState
            // is still set and OnClickPause is still raised.
            if (loadingIndicator != null && loadingIndicator.GetComponent<LoadingIndicatorController>().IsIndicatorActive)
			{
				TimegauagePauseExit();
			}

            IsPauseState = true;
            OnClickPause(this, null);
        }

        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator MoveLeftPauseMenu()
    {
        ButtonExit.SetActive(false);
        TweenPosition tw = TweenPosition.Begin(PauseMenu, 0.5f, new Vector3((cameraOthSize.orthographicSize * (-Screen.width) * 0.5f) - 142, 0, -2f));
        tw.method = UITweener.Method.EaseInOut;
        
        TweenScale tm = TweenScale.Begin(Graylayer, 0.2f, new Vector3(0f, 0f, 1f));

        // Waits 0.5 s of scaled time, which is why callers restore Time.timeScale first, before
        // deactivating the menu and the gray layer.
        yield return new WaitForSeconds(0.5f);

        PauseMenu.SetActive(false);
        Graylayer.SetActive(false);
    }

    IEnumerator ErrReportMoveRight()
    {
        // Targets halfWidth + bgWidth/2 so the panel's left edge lands on the right screen edge; a
        // half width of 512 and a background of 740 give x = 882.
        TweenPosition tw = TweenPosition.Begin(ErrorReport, 0.5f, new Vector3((cameraOthSize.orthographicSize * (Screen.width) * 0.5f) + ErrorReport.transform.FindChild("BG").transform.localScale.x / 2, 0, 0));
        tw.eventReceiver = gameObject;
        // NGUI calls twMVrightFinished on this object by name when the tween ends.
        tw.callWhenFinished = "twMVrightFinished";
        tw.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.5f);
        // Restores the time scale again, then clears the popup label and hides the panel.
        Time.timeScale = 1f;
        ErrPopUpList.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
        ErrorReport.SetActive(false);
    }

    void twMVrightFinished()
    {
        selectRoot.layer = ErrorReport.gameObject.layer;
        // GetComponentsInChildren without true returns selectRoot itself and its active
        // descendants, so inactive children keep their old layer.
        foreach (Transform child in selectRoot.GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = ErrorReport.gameObject.layer;
        }
    }
    void twMVleftFinished()
    {
        selectRoot.layer = SelectCamera.gameObject.layer;
        foreach (Transform child in selectRoot.GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = SelectCamera.gameObject.layer;
        }
    }

    IEnumerator ErrReportMoveLeft()
    {

        // Targets halfWidth - bgWidth/2, which puts the panel's right edge on the screen edge.
        TweenPosition tw = TweenPosition.Begin(ErrorReport, 0.5f, new Vector3((cameraOthSize.orthographicSize * (Screen.width) * 0.5f) - ErrorReport.transform.FindChild("BG").transform.localScale.x / 2, 0, 0));
        tw.eventReceiver = gameObject;
        tw.callWhenFinished = "twMVleftFinished";
        tw.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.5f);
    }

    void Item4LifePlusOne()
    {
        // No upper cap; from 3 the count goes to 4, the hearts stay lit and OverLifeSetting shows
        // "icon_educombo_num1".
        iLifeCount++;

        if (iLifeCount == 3)
        {
            Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
        }
        else if (iLifeCount == 2)
        {
            Life01.GetComponent<UISprite>().spriteName = "icon_heart_off";
            Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
            Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
        }
        else if (iLifeCount == 1)
        {
            Life01.GetComponent<UISprite>().spriteName = "icon_heart_off";
            Life02.GetComponent<UISprite>().spriteName = "icon_heart_off";
            Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
        }
        OverLifeSetting();
    }

    //예외처리 시 오버라이프 카운트 비활성.
    void OverLifeSetting()
    {
        if (iLifeCount > 3)
        {
            overLifeCount.SetActive(true);
            // The extra count becomes part of the sprite name, so 5 lives select
            // "icon_educombo_num2".
            int num = iLifeCount - 3;
            string spriteName = "icon_educombo_num" + num;
            overLifeCount.transform.FindChild("Sprite_Num").GetComponent<UISprite>().spriteName = spriteName;
        }
        else
        {
            overLifeCount.SetActive(false);
        }
    }

    void Item4TimeHold()
    {
        // Stops the countdown, keeping fNowTime so the gauge later resumes from the same point;
        // any running fever loop is stopped as well.
        StopAllCoroutines();
        StartCoroutine("Item4TimeHoldUse");
    }

    IEnumerator Item4TimeHoldUse()
    {
        // Three seconds of scaled time, so pausing also extends the hold.
        yield return new WaitForSeconds(3f);
        StartCoroutine(TimeStart());
    }

    void showPopup(string msg)
    {
        PopupManager.AlertWindow(PopupManager.Hash(
            "Controller_Name", "Prefabs/AlertWindowController",
            "Sprite_OK", "COMMON_00_SD/btn_greenh106_bg",
            "Sprite_BG", "Bg_01_SD/img_popup_type03",
            "Set_Label", msg
            ));
    }
    /// <summary>
    /// The OK and Cancel messages name methods of this object that the popup calls by name, so
    /// renaming OKPressedTutorial or CancelPressed breaks them.
    /// </summary>
    void showPopupTutorial(string msg)
    {
        PopupManager.SelectWindow(PopupManager.Hash(
            "Controller_Name", "Prefabs/SelectWindowController",
            "Event_OK_Target", gameObject,
            "Event_OK_Message", "OKPressedTutorial",
            "Event_Cancel_Target", gameObject,
            "Event_Cancel_Message", "CancelPressed",
            "Set_Label", msg
            ));
    }

    void showPopupGameMode(string msg)
    {
        PopupManager.SelectWindow(PopupManager.Hash(
            "Controller_Name", "Prefabs/SelectWindowController",
            "Event_OK_Target", gameObject,
            "Event_OK_Message", "OKPressedGameMode",
            "Event_Cancel_Target", gameObject,
            "Event_Cancel_Message", "CancelPressed",
            "Set_Label", msg
            ));
    }

    IEnumerator initErrorReportSend()
    {
        string strDivision = "E";
        string strContents = ErrReportText.text;
        ArrayList arrPopupList = new ArrayList();
        arrPopupList.Add(Localization.Localize("STUDY_SELECT_DEF_MISSPELLING"));
        arrPopupList.Add(Localization.Localize("STUDY_SELECT_DEF_MISTRANSLATION"));
        arrPopupList.Add(Localization.Localize("STUDY_SELECT_DEF_SOUND"));
        arrPopupList.Add(Localization.Localize("STUDY_SELECT_DEF_IMAGE"));
        arrPopupList.Add(Localization.Localize("STUDY_SELECT_DEF_ETC"));

        // Rebuilds each numbered label to match the popup selection: the five categories map to
        // "M", "I", "S", "G" and "E", and any other selection defaults to "M".
        if (("1. " + arrPopupList[0].ToString()).Equals(ErrPopUpList.GetComponent<UIPopupList>().selection.ToString()))
        {
            strDivision = "M";
        }
        else if (("2. " + arrPopupList[1].ToString()).Equals(ErrPopUpList.GetComponent<UIPopupList>().selection.ToString()))
        {
            strDivision = "I";
        }
        else if (("3. " + arrPopupList[2].ToString()).Equals(ErrPopUpList.GetComponent<UIPopupList>().selection.ToString()))
        {
            strDivision = "S";
        }
        else if (("4. " + arrPopupList[3].ToString()).Equals(ErrPopUpList.GetComponent<UIPopupList>().selection.ToString()))
        {
            strDivision = "G";
        }
        else if (("5. " + arrPopupList[4].ToString()).Equals(ErrPopUpList.GetComponent<UIPopupList>().selection.ToString()))
        {
            strDivision = "E";
        }
        else
        {
            strDivision = "M";
        }

        StartCoroutine("StartIndicator");
        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", strErrGoodsCode);
        ht_input.Add("chapter_code", strErrChapterCode);
        ht_input.Add("chap_serv_type", strErrChapterServiceType);
        ht_input.Add("chap_sent_cd", strErrSentenceCode);
        ht_input.Add("division", strDivision);
        ht_input.Add("report_content", strContents);

        // Sends the captured codes, the division letter and the report text under the "tp4030" id;
        // the response is taken from retry.WWW after WWWFactory.isResult finishes.
        WWW www = WWWFactory.create("tp4030", ht_input);

        WWWRetry retry = new WWWRetry(www, "tp4030", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            StartCoroutine("StopIndicator");
            // After stopping the indicator the exception ends this coroutine, so the panel stays
            // open and the text is kept.
            throw new System.Exception(www.error);
        }
        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        
        StartCoroutine("StopIndicator");

        ErrReportText.text = string.Empty;

        //========================================================
        Time.timeScale = 1f;
        StartCoroutine(MoveLeftPauseMenu());
        StartCoroutine(ErrReportMoveRight());
        
        if (OnClickPauseExit != null)
        {
            IsPauseState = false;
            OnClickPauseExit(this, null);
        }
        //========================================================
    }

    void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash(
            "Controller_Name", "Prefabs/LoadingIndicatorController" 
            ));
    }

    void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }


    void FeverStart(object sender, System.EventArgs e)
    {
        // Started by name; StopAllCoroutines from pausing or losing a life also ends this loop,
        // and its final white tween is then skipped.
        isFeverMode = true;
        StartCoroutine("FeverMode");
    }

    void FeverFinished(object sender, System.EventArgs e)
    {
        isFeverMode = false;
        // Only the background sprite is reset here; FeverMode ends on its own once it sees
        // isFeverMode false.
        GameObject GauageBG = gameObject.transform.FindChild("TimeGauageObj").transform.FindChild("BG").gameObject;
        GauageBG.GetComponent<UISprite>().spriteName = "img_prograssbar_off";
    }

    IEnumerator FeverMode()
    {
        GameObject GauageBG = gameObject.transform.FindChild("TimeGauageObj").transform.FindChild("BG").gameObject;

        // Each pass flashes the background red for 0.2 s and white for 0.2 s, and punches the
        // gauge and every heart that is still lit.
        while (isFeverMode)
        {
            TweenColor.Begin(GauageBG, 0.2f, Color.red);
            iTween.PunchScale(TimeGauage, iTween.Hash("x", 30, "y", 30, "time", 0.5f));

            if (Life01.GetComponent<UISprite>().spriteName == "icon_heart_on")
            {
                iTween.PunchScale(Life01, iTween.Hash("x", 10, "y", 15, "time", 0.5f));
            }
            if (Life02.GetComponent<UISprite>().spriteName == "icon_heart_on")
            {
                iTween.PunchScale(Life02, iTween.Hash("x", 10, "y", 15, "time", 0.5f));
            }
            if (Life03.GetComponent<UISprite>().spriteName == "icon_heart_on")
            {
                iTween.PunchScale(Life03, iTween.Hash("x", 10, "y", 15, "time", 0.5f));
            }

            yield return new WaitForSeconds(0.2f);
            TweenColor.Begin(GauageBG, 0.2f, Color.white);
            yield return new WaitForSeconds(0.2f);
        }
        TweenColor.Begin(GauageBG, 0.2f, Color.white);

    }
    void OnDestroy()
    {
        // The events are static, so these subscriptions would otherwise outlive this object.
        ComboManager.FeverStart -= FeverStart;
        ComboManager.FeverFinished -= FeverFinished;
    }
}
