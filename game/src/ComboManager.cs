/*
 * Turns a stream of correct and wrong answers into combo and fever effects. CorrectAnswer stores
 * Time.time and compares it with the previous correct answer. A gap of at most gameComboTime
 * raises pComboCount and sends it to SendCombo, while a longer gap starts a new streak. SendCombo
 * picks a sound and a combo sprite for each count, and at count 7 it starts the SendFever
 * coroutine. IncorrectAnswer clears the streak. Other code reads the single instance through
 * getInstance, which Awake sets, and listens on the static events. Init resets the streak state
 * but leaves feverCount untouched.
 */
using System;
using UnityEngine;
using System.Collections;

public class ComboManager : MonoBehaviour {

    public GameObject Panel;
    /// <summary>
    /// After each CorrectAnswer, resizeList leaves only the latest time here. During the loop the
    /// list therefore holds at most the previous time and the current one.
    /// </summary>
    ArrayList timeList = new ArrayList(2);
    
    #region Events
    public static event System.EventHandler ComboFinished;      // 콤보 연출 종료
    public static event System.EventHandler ComboIng;           // 콤보 도중

    public static event System.EventHandler FeverStart;         // 피버 시작
    public static event System.EventHandler FeverFinished;      // 피버 종료
    #endregion

    public float gameComboTime;     // 콤보 제한시간
    float comboTime = 0f;           // 제한 시간
    /// <summary>
    /// True while no in-window combo has happened. CorrectAnswer plays the plain correct sound only
    /// when this is still true after its loop.
    /// </summary>
    bool flag = true;               // 콤보 조건 변수
    public int comboCount = 0;      // 콤보 횟수
    public int feverCount = 0;      // 피버 횟수

    int pComboCount = 0;            // 콤보 횟수 이전 변수
    /// <summary>
    /// Holds the part of an earlier streak that went past 3. It is added to comboCount once
    /// secondFlag is set.
    /// </summary>
    int pComboCount2 = 0;           // 이전 변수

    private static ComboManager instance;

    private AudioSource comboSource = null;
    private AudioSource feverSource = null;
    bool secondFlag = false;
    private bool isComboORFevers = false;

    public bool isComboORFever()
    {
        return isComboORFevers;
    }
    public void Init() {
        flag = true;
        secondFlag = false;
        isComboORFevers = false;
        comboCount = 0;
        pComboCount = 0;
        pComboCount2 = 0;
        timeList.Clear();
    }

    // Сделать одну ячейку
    void Awake() {
        instance = this;
    }


    void Start() {
        // This overrides any value set in the inspector.
        gameComboTime = 1.5f;
    }

    public static ComboManager getInstance
    {
        get
        {
            return instance;
        }
    }

    // Правильный ответ
    public void CorrectAnswer() {
        
        // With no earlier time stored, this answer starts a new streak at count 1.
        if (timeList.Count == 0) {
            pComboCount = 1;
        }
        comboTime = Time.time;
        timeList.Add(comboTime);

        for (int i = 0; i < timeList.Count; ++i) {
            float n = (float)timeList[i];
            float d = comboTime - n;

            // The current answer's own entry gives d = 0, which matches neither branch, so only
            // the previous time decides the outcome. Trace: correct answers at 10 s and 11 s give
            // d = 1 ≤ 1.5, so pComboCount goes from 1 to 2 and SendCombo(2) runs.
            if (0f < d && d <= gameComboTime) {
                flag = false;
                pComboCount++;  // контроллер
                SendCombo(pComboCount);
            } else if (gameComboTime < d) {
                flag = true;
                secondFlag = true;
                if (pComboCount > 3) {
                    pComboCount2 = pComboCount - 3;     // 이전 변수
                }
                pComboCount = 1;
                timeList.Clear();
                timeList.Add(comboTime);
            }
        }
        if (flag) {
            SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
        }
        resizeList();
        
        // Постоянное комбо!
        if (ComboIng != null) {
            // The combo count is passed in the sender slot, boxed as an object.
            ComboIng(comboCount, null);
        }
    }

    // Неправильно
    public void IncorrectAnswer() {

        // These steps keep the carry-over from the broken streak, then empty the list, so the next
        // correct answer starts again at count 1.
        SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
        flag = true;
        secondFlag = true;
        isComboORFevers = false;
        if (secondFlag) {
            if (pComboCount > 3) {
                pComboCount2 = pComboCount - 3;     // 이전 변수
            }
        }
        pComboCount = 0;
        timeList.Clear();
    }
    
    // Размер списка
    void resizeList() {
        // The list is trimmed back to the newest entry once two are stored.
        if (timeList.Count == 2) {
            timeList.RemoveAt(0);
            timeList.TrimToSize();
        }
    }
    
    // Отправить комбо
    void SendCombo(int count) {
        // pComboCount rises by one on each call within a streak. Case 9 therefore always assigns
        // comboSource before cases 10 to 12 read it. Counts 4 to 6 show sprites 1 to 3, 8 and up
        // show count − 3, and anything above 12 shows 13.
        switch (count) {
            case 1:
            case 2:
            case 3:
                SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
                break;
            case 4:
                SoundManager.PlaySound(Sound.EFF_STU_BT_CB1);
                ShowCombo(1);
                break;
            case 5:
                SoundManager.PlaySound(Sound.EFF_STU_BT_CB2);
                ShowCombo(2);
                break;
            case 6:
                SoundManager.PlaySound(Sound.EFF_STU_BT_CB3);
                ShowCombo(3);
                break;
            case 7:
                // SendFever reads the clip length from this source, so it has to be assigned
                // before the coroutine starts.
                feverSource = SoundManager.PlaySound(Sound.EFF_STU_BT_FEV);
                StartCoroutine(SendFever());
                break;
            case 8:
                SoundManager.PlaySound(Sound.EFF_STU_BT_CB5);
                ShowCombo(5);
                break;
            case 9:
                comboSource = SoundManager.PlaySound(Sound.EFF_STU_BT_CB6);
                ShowCombo(count - 3);
                break;
            case 10:
            case 11:
            case 12:
                // Cases 10 to 12 restart the sound at a lower volume only if it is still playing.
                // If it has finished, they show the sprite in silence.
                if( comboSource.isPlaying ) {
                    comboSource.Stop();
                    comboSource = SoundManager.PlaySound(Sound.EFF_STU_BT_CB6);
                    comboSource.volume = SoundManager.isEffSound ? 0.3f : 0f;
                }
                ShowCombo(count - 3);
                break;
            default:
                SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
                ShowCombo(13);
                break;
        }

        // Displayed combos start after three in-window answers. For example, count 5 gives
        // comboCount 2, and an earlier streak that reached 6 adds 3, making 5.
        if (count > 3) {
            comboCount = (count - 3);

            if (secondFlag) {
                comboCount = comboCount + pComboCount2;
            }
        }
        
    }

	// Показать комбо
    void ShowCombo(int idx) {
        isComboORFevers = true;

        // Find returns a single match, so this removes one earlier piece named ComboItem before
        // new ones are added.
        UnityEngine.Object combo = GameObject.Find("ComboItem");
        if (combo != null) {
            DestroyImmediate(combo);
        }

        UnityEngine.Object prefab = Resources.Load("Prefabs/Combo") as GameObject;
        GameObject child = NGUITools.AddChild(Panel, prefab as GameObject);
        child.transform.localPosition = new Vector3(0, 0.5f, -1);
        child.GetComponent<UISprite>().MakePixelPerfect();
        child.name = "ComboItem";
        
        // Only indices below 10 get a number label and a plus sign. Indices 10 to 13 show just the
        // main combo sprite.
        if (idx < 10) {
            UnityEngine.Object prefab1 = Resources.Load("Prefabs/ComboLabel") as GameObject;
            UnityEngine.Object prefab2 = Resources.Load("Prefabs/ComboPlus") as GameObject;
            GameObject child1 = NGUITools.AddChild(Panel, prefab1 as GameObject);
            GameObject child2 = NGUITools.AddChild(Panel, prefab2 as GameObject);

            child1.transform.localPosition = new Vector3(18, -70 + 23, -1);
            child2.transform.localPosition = new Vector3(-16, -70 + 23.5f, -1);
            child2.GetComponent<UISprite>().MakePixelPerfect();

            UISprite us = child1.GetComponent<UISprite>();
            us.spriteName = "icon_educombo_num" + idx;

            us.MakePixelPerfect();

            // All the pieces share the name ComboItem so that the next ShowCombo call can find
            // them.
            child1.name = "ComboItem";
            child2.name = "ComboItem";
        }
    }

    // Пламя
    IEnumerator SendFever() {
        isComboORFevers = true;
        _isFevered = true;

        feverCount++;
        if (FeverStart != null) {
            // The fever count is passed in the sender slot.
            FeverStart(feverCount, null);
        }

        UnityEngine.Object fever = Resources.Load("Prefabs/Fever") as GameObject;
        GameObject feverChild = NGUITools.AddChild(Panel, fever as GameObject);
        feverChild.transform.localPosition = new Vector3(0, 0.5f, -1);
        feverChild.GetComponent<UISprite>().MakePixelPerfect();

        AudioSource source = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        float feverLen = feverSource.clip.length;

        // When the SoundManager's AudioSource is present, the code waits 0.5 s, raises the pitch
        // to 1.5, and waits for the length of the fever clip. It then raises FeverFinished and
        // sets the pitch back to 1.0. If the source is missing, neither FeverFinished nor the
        // pitch change happens.
        if (source != null) {
            yield return new WaitForSeconds(0.5f);
            SoundManager.TweenPitchTo(source, 1.5f, 0.0f);
            yield return new WaitForSeconds(feverLen);
            if (FeverFinished != null) {
                FeverFinished(this, null);
            }
            SoundManager.TweenPitchTo(source, 1.0f, 0.0f);
        }
        // IsFevered reports true from the start of the coroutine until this line.
        _isFevered = false;
        yield return null;
    }

    private bool _isFevered = false;
    public bool IsFevered {
        get { return _isFevered; }
    }
}
