/*
 * Runs one round of a word-ordering dictation exercise: the words of an example sentence become
 * hidden labels, and those words plus some extra words from a second sentence become shuffled
 * buttons. InitData sets the time limit and width from the screen, lays the buttons out, drops
 * extra words that would overflow, reshuffles and lays them out again, then builds the labels.
 * Each button press through ButtonEvent reveals one matching hidden label; when none stay hidden,
 * the time gauge is paused and the step is cleared. CheckAllSetActive reports which labels were
 * revealed to Mp3Play and then removes all created objects.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

public class Dict_Sequence02_Setting : MonoBehaviour
{
    /// <summary>
    /// Index 0 holds the example sentence and index 1 the sentence that supplies extra button
    /// words.
    /// </summary>
    private ArrayList _arrDataList;
    private string _strMergeSentence;
    private string[] _arrExSentenceWords;
    private string[] _arrButtonWords;
    private List<string> _listButtonWords;
    /// <summary>
    /// Label objects in sentence order; a label stays inactive until a button with its word is
    /// pressed.
    /// </summary>
    private ArrayList _listLabelObj;
    private ArrayList _listLabelObjState;
    private ArrayList _listButtonObj;
    private float _labelPosition_x;
    private float _labelPosition_y;
    private float _btnPosition_x;
    private float _btnPosition_y;
    /// <summary>
    /// Usable row width for labels and buttons; InitData recomputes it from the header background.
    /// </summary>
    private float _maxWidth = 1000f;
    private float _label_word_Margin = 20f;
    private float _label_line_Margin = 10f;
    private float _buttonDefaultWidth = 108f;
    private float _buttonDefaultHeight = 75f;
    private float _buttonInLabelMargin = 30f;
    private float _buttonWidth;
    public GameObject Mp3Play;
    public GameObject Label_Width;
    public GameObject parent_Ex_Sentence;
    public GameObject parent_Ex_Button;
    public GameObject Prefab_Label;
    public GameObject Prefab_Button;
    public Camera cameraOthSize;
    public GameObject TopLabelBG;
    public GameObject TimeGauage;
    public GameObject StepScoreEvent;
    private GameObject _dictation_soundTimeGauage;
    //------------------------------------------------------
    private void Awake()
    {
        // Looked up by tag once; InitData and ButtonEvent both write timing values to its
        // Dict_sound_progress.
        _dictation_soundTimeGauage = GameObject.FindGameObjectWithTag("Dictation_soundTimeGauage");
    }
    /// <summary>
    /// Records each label's state as the string "true" or "false" before deleting the objects,
    /// because the states could not be read afterwards; both arrays go to Mp3Play by SendMessage.
    /// </summary>
    private void CheckAllSetActive()
    {
        int i = 0;

        _listLabelObjState = new ArrayList();
        foreach (GameObject o in _listLabelObj)
        {
            if (o.activeSelf == true)
            {
                _listLabelObjState.Add("true");
            }
            else
            {
                _listLabelObjState.Add("false");
            }
            i++;
        }

        DeleteLabelObject();

        Mp3Play.SendMessage("SE02_labelState", _listLabelObjState);
        Mp3Play.SendMessage("SE02_label", _arrExSentenceWords);
    }

    private void InitData(ArrayList arrList)
    {
        ComboManager.getInstance.Init();

        // Pins the header background to the left screen edge with a 95-unit inset and stretches it
        // to the screen width less 115, so the layout width follows the camera and resolution.
        TopLabelBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2f + 95, 285, 0);
        TopLabelBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize * Screen.width - 20 - 95, 150, 1);

        _maxWidth = TopLabelBG.transform.localScale.x - 37;
        _arrDataList = new ArrayList();
        _arrDataList = arrList;
        _arrExSentenceWords = _arrDataList[0].ToString().Split(' ');
        string[] _arrSubSentenceWords = _arrDataList[1].ToString().Split(' ');

        string _temp = string.Empty;

        //연습문제만큼 단어 선택 해주기
        if (_arrExSentenceWords.Length * 1.5 <= _arrSubSentenceWords.Length)
        {
            for (int i = 0; i < _arrExSentenceWords.Length * 1.5; i++)
            {
                _temp = _temp + " " + _arrSubSentenceWords[i];
            }

            // Collapses runs of spaces left by empty words, so that splitting later gives no empty
            // buttons.
            _temp = Regex.Replace(_temp.Trim(), @"[ ]{2,}", @" ");
            _strMergeSentence = _arrDataList[0].ToString() + " " + _temp;
        }
        else
        {
            // With too few extra words, the whole second sentence is appended.
            _strMergeSentence = _arrDataList[0].ToString() + " " + _arrDataList[1].ToString();
        }

        _strMergeSentence = Regex.Replace(_strMergeSentence.Trim(), @"[ ]{2,}", @" ");
        _arrButtonWords = _strMergeSentence.Split(' ');
        _listButtonWords = new List<string>();
        // Example words come first in this list, then extra words, so trimming from the end
        // removes extra words before any needed word.
        _listButtonWords.AddRange(_arrButtonWords);

        UILabel lableSize = Label_Width.GetComponent<UILabel>();
        lableSize.text = _arrDataList[0].ToString();

        const float fBasic = 0.9f;
        const float fPlus = 0.7f;

        // Time limit grows with word count and the difficulty factor, with a floor: BASIC gives
        // 1.5 + n*0.9*d (floor 1.5), other modes 1 + n*0.7*d (floor 2); for n = 4 and d = 1, that
        // is 5.1 or 3.8.
        if ("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE")))
        {
            Study_TimeGauage_Manager.fNowTime = 0;

            if (1.5f + (_arrExSentenceWords.Length * fBasic * Dict_sound_progress.fDifficulty) < 1.5f)
            {
                Study_TimeGauage_Manager.fTotalTime = 1.5f;
            }
            else
            {
                var fTotTime = 1.5f + (_arrExSentenceWords.Length * fBasic * Dict_sound_progress.fDifficulty);
                Study_TimeGauage_Manager.fTotalTime = (float)fTotTime;
            }
        }
        else
        {
            Study_TimeGauage_Manager.fNowTime = 0;

            if (1 + (_arrExSentenceWords.Length * fPlus * Dict_sound_progress.fDifficulty) < 2)
            {
                Study_TimeGauage_Manager.fTotalTime = 2f;
            }
            else
            {
                var fTotTime = 1 + (_arrExSentenceWords.Length * fPlus * Dict_sound_progress.fDifficulty);
                Study_TimeGauage_Manager.fTotalTime = (float)fTotTime;
            }
        }

        // The progress component takes the same limit multiplied by 1000.
        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02TotTimes = Study_TimeGauage_Manager.fTotalTime * 1000;
        DeleteLabelObject();
        // This first, unshuffled layout is only a measuring pass to find how many buttons fall
        // below the visible area.
        MakeRandomSequenceButton();

        if(_listButtonObj!= null)
        {
            int iDestroyCount = 0;
            foreach (GameObject o_Destroy in _listButtonObj)
            {
                // Buttons placed at y -355 or lower count as overflow.
                if (o_Destroy.transform.localPosition.y <= -355)
                {
                    iDestroyCount ++;
                }
            }

            foreach (GameObject o_Destroy in _listButtonObj)
            {
                NGUITools.Destroy(o_Destroy);
            }

            // Removes as many words from the end of the list as buttons overflowed.
            _listButtonWords.RemoveRange(_listButtonWords.Count - iDestroyCount , iDestroyCount);
        }

        // Shuffles the trimmed list, then lays out the final buttons.
        RandomIndexNumber(_listButtonWords.Count);
        MakeRandomSequenceButton();

        MakeExampleSentence();
    }

    private void DeleteLabelObject()
    {
        if (_listLabelObj != null)
        {
            foreach (GameObject o in _listLabelObj)
            {
                NGUITools.Destroy(o);
            }
        }

        if (_listButtonObj != null)
        {
            foreach (GameObject o in _listButtonObj)
            {
                NGUITools.Destroy(o);
            }
        }
    }

    /// <summary>
    /// First measures the whole sentence (word widths plus 20-unit gaps); if it fits in _maxWidth,
    /// all labels go on one row at y 0, otherwise rows start at y 40 and wrap. Every label starts
    /// inactive.
    /// </summary>
    private void MakeExampleSentence()
    {
        _listLabelObj = new ArrayList();
        _labelPosition_x = 0;
        _labelPosition_y = 0;
        float COUNT = ((float)_arrExSentenceWords.Length - 1) * _label_word_Margin;

        for (int i = 0; i < _arrExSentenceWords.Length; i++)
        {
            GameObject o = Instantiate(Prefab_Label) as GameObject;
            o.GetComponent<UILabel>().text = _arrExSentenceWords[i].ToString();
            o.transform.parent = parent_Ex_Sentence.transform;
            o.GetComponent<UILabel>().MakePixelPerfect();
            // The printed size is in units of the font size, so multiplying by font.size gives the
            // width in layout units.
            Vector3 SpriteSIze2 = (Vector3)o.GetComponent<UILabel>().font.CalculatePrintedSize(o.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)o.GetComponent<UILabel>().font.size;
            COUNT = COUNT + SpriteSIze2.x;
            NGUITools.Destroy(o);
        }

        if (COUNT < _maxWidth)
        {
            for (int i = 0; i < _arrExSentenceWords.Length; i++)
            {
                GameObject o = Instantiate(Prefab_Label) as GameObject;
                _listLabelObj.Add(o);
                o.GetComponent<UILabel>().text = _arrExSentenceWords[i].ToString();

                o.transform.parent = parent_Ex_Sentence.transform;
                o.GetComponent<UILabel>().MakePixelPerfect();
                Vector3 SpriteSize = (Vector3)o.GetComponent<UILabel>().font.CalculatePrintedSize(o.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)o.GetComponent<UILabel>().font.size;
                o.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _label_word_Margin, 0, -1);
                o.SetActive(false);
                _labelPosition_x = _labelPosition_x + SpriteSize.x + _label_word_Margin;
            }
        }
        else
        {
            int i2 = 0;
            i2 = Mathf.CeilToInt(COUNT / _maxWidth);
            _labelPosition_y = 40f;
            for (int i = 0; i < _arrExSentenceWords.Length; i++)
            {
                GameObject o = Instantiate(Prefab_Label) as GameObject;
                _listLabelObj.Add(o);
                o.GetComponent<UILabel>().text = _arrExSentenceWords[i].ToString();

                o.transform.parent = parent_Ex_Sentence.transform;
                o.GetComponent<UILabel>().MakePixelPerfect();
                Vector3 SpriteSize = (Vector3)o.GetComponent<UILabel>().font.CalculatePrintedSize(o.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)o.GetComponent<UILabel>().font.size;

                if (_labelPosition_x <= _maxWidth)
                {
                    o.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _label_word_Margin, _labelPosition_y, -1);
                    o.SetActive(false);
                    _labelPosition_x = _labelPosition_x + SpriteSize.x + _label_word_Margin;

                    // The word that crossed the right edge moves to the start of a new row, and x
                    // moves past it there.
                    if (_labelPosition_x > _maxWidth)
                    {
                        _labelPosition_x = 0;
                        _labelPosition_y = _labelPosition_y - SpriteSize.y - _label_line_Margin;
                        o.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _label_word_Margin, _labelPosition_y, -1);
                        _labelPosition_x = _labelPosition_x + SpriteSize.x + _label_word_Margin;
                    }
                }
                else
                {
                    _labelPosition_x = 0;
                    _labelPosition_y = _labelPosition_y - SpriteSize.y - _label_line_Margin;
                    o.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _label_word_Margin, _labelPosition_y, -1);
                    o.SetActive(false);
                    _labelPosition_x = (float)(_labelPosition_x + SpriteSize.x + _label_word_Margin);
                }
            }
        }
    }

    /// <summary>
    /// Places buttons left to right with 10-unit gaps and wraps to a new row 85 units lower when x
    /// passes _maxWidth.
    /// </summary>
    private void MakeRandomSequenceButton()
    {
        _listButtonObj = new ArrayList();
        _btnPosition_x = 0;
        _btnPosition_y = 0;

        for (int i = 0; i < _listButtonWords.Count; i++)
        {
            GameObject o = Instantiate(Prefab_Button) as GameObject;
            _listButtonObj.Add(o);
            o.transform.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().text = _listButtonWords[i].ToString();
           
            o.transform.parent = parent_Ex_Button.transform;
            o.transform.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().MakePixelPerfect();
            Vector3 RandomSIze = (Vector3)o.transform.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().font.CalculatePrintedSize(o.transform.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)o.transform.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().font.size;

            //20160122 - 버튼배치
            if (_btnPosition_x < _maxWidth)
            {
            }
            else
            {
                _btnPosition_x = 0;
                _btnPosition_y = _btnPosition_y - _buttonDefaultHeight - 10;
            }
            o.transform.localPosition = new Vector3(_btnPosition_x - _maxWidth / 2, _btnPosition_y, -1);

            o.transform.localScale = Vector3.one;

            // Labels narrower than 38 units get a fixed 75-wide button; wider ones get their label
            // width plus 30.
            if (RandomSIze.x + _buttonInLabelMargin + 40 < _buttonDefaultWidth)
            {
                _buttonWidth = 75;
            }
            else
            {
                _buttonWidth = RandomSIze.x + _buttonInLabelMargin;
            }

            o.transform.FindChild("Background").transform.localScale = new Vector3(_buttonWidth, _buttonDefaultHeight, 1);
            // Offsets the label by half of the spare width inside the button background.
            o.transform.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().transform.localPosition = new Vector3((_buttonWidth - RandomSIze.x) / 2, 0, -1);
            
            int nextDepth = NGUITools.CalculateNextDepth(o);
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(o.transform);

            // Sizes the collider to the widget bounds and pushes it toward the camera by depth so
            // it receives clicks.
            o.GetComponent<BoxCollider>().center = b.center + Vector3.back * (nextDepth * 0.25f);
            o.GetComponent<BoxCollider>().size = new Vector3(b.size.x, b.size.y, 0);
            o.SetActive(true);

            _btnPosition_x = _btnPosition_x + o.transform.FindChild("Background").transform.localScale.x + 10;

            // A button that ends past the edge is moved to the start of the next row, as the
            // labels are.
            if (_btnPosition_x > _maxWidth)
            {
                _btnPosition_x = 0;
                _btnPosition_y = _btnPosition_y - _buttonDefaultHeight - 10;
                o.transform.localPosition = new Vector3(_btnPosition_x - _maxWidth / 2, _btnPosition_y, -1);
                _btnPosition_x = _btnPosition_x + o.transform.FindChild("Background").transform.localScale.x + 10;
            }
        }
    }

    /// <summary>
    /// Reorders _listButtonWords with the ShuffleArray extension, which works on an array copy.
    /// </summary>
    private void RandomIndexNumber(int iMaxNumber)
    {
        string[] _StrRandomList = _listButtonWords.ToArray();
        _StrRandomList.ShuffleArray();
        _listButtonWords = new List<string>(_StrRandomList);
    }

    /// <summary>
    /// Handles a word button press. The button stays in place, so a word can reveal another hidden
    /// label with the same text on a later press.
    /// </summary>
    private void ButtonEvent(GameObject ButtonObj)
    {
        int _count = 0;

        string ringingString = ButtonObj.transform.FindChild("Label").GetComponent<UILabel>().text;
        //시간멈추기
        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02RemainTime = Study_TimeGauage_Manager.fTotalTime * 1000 - Study_TimeGauage_Manager.runLifeTime;

        
        foreach (GameObject o in _listLabelObj)
        {
            //버튼행동 부분
            if (o.GetComponent<UILabel>().text == ringingString && o.activeSelf == false)
            {
                o.SetActive(true);
                o.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
                PlayerPrefs.SetString("DICT_SE02_BTN_STATE", "N");
                // Stops at the first match, so repeated words are revealed one per press.
                break;
            }
        }

        foreach (GameObject o in _listLabelObj)
        {
            if (o.activeSelf == false)
            {
                _count++;
            }
        }

        // With no label still hidden, the chapter is flagged cleared only when the current data
        // index equals the total count; both branches pause the gauge and send StepClear.
        if (_count == 0)
        {
            if (PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == PlayerPrefs.GetInt("DICT_DATA_LIST_TOTAL_COUNT"))
            {
                PlayerPrefs.SetString("DICT_CHAPTER_CLEAR", "Y");
                TimeGauage.SendMessage("PauseTimeGauage");
                StepScoreEvent.SendMessage("StepClear");
            }
            else
            {
                PlayerPrefs.SetString("DICT_CHAPTER_CLEAR", "N");
                TimeGauage.SendMessage("PauseTimeGauage");
                StepScoreEvent.SendMessage("StepClear");
            }
        }
    }

    /// <summary>
    /// Stops this object's coroutines and MP3 playback when the exercise object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();
        MP3Player.Stop();
    }
}
