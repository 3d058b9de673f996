/*
 * Prepares and runs one sentence-building round with word dice. OnPrepareSentence picks the
 * question by country code, turns a run of up to five answer words into colored blanks, and
 * shuffles those words with distractors into a pool. It ends by asking the SentenceMaking object
 * to prepare, which sends Cast back here by name. Cast lays out and launches the pool as rows of
 * dice and flickers the floor collider until CheckAllDiceDown sees them settle. OnSelectWordCheck
 * accepts picks only in sentence order and unmasks each one in the label, while a five-second
 * coroutine highlights the next correct die if no right pick arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.SceneManagement;




public class NewSentenceBattleManager : MonoBehaviour
{
    public string sentenceQ;
    public string sentenceA;

    public static int fakeWordsAmount;

    public float spawnHeight = 1.0f;
    private Vector2 startPos;
    public Camera camera;
    Vector3 cameraPosition;
    Quaternion cameraRotation;
    /// <summary>
    /// Sized to the pool in OnPrepareSentence, then refilled by CheckAllDiceDown with every die
    /// found by tag. The next Cast destroys the parent row object of each non-null entry before it
    /// spawns new dice.
    /// </summary>
    private GameObject[] allDices;

    /// <summary>
    /// Launch strength for each dice row, indexed by row number in Cast; the 20 slots bound how
    /// many rows Cast can fill.
    /// </summary>
    private float[] forces = new float[20];

    public GameObject wall;
    public GameObject shakeFloor;
    private MeshCollider floorCollider;

    public GameObject CalbezoLabelParent;
    public GameObject CalbezoMaxWidth;

    /// <summary>
    /// World-space gap kept on each side of a die, so neighbouring dice sit 2 * margin apart.
    /// </summary>
    private float margin = 0.2f;
    /// <summary>
    /// Shuffled pool of answer and distractor words, each stored as "word|length" so that Cast can
    /// choose a die size without measuring the word again.
    /// </summary>
    private string[] _blankWords;

    #region A section

    private UILabel _labelA;

    /// <summary>
    /// NGUI color markup: a six-digit hex tag starts a color and "[-]" ends it. Answer words still
    /// to be found are wrapped in _labelColor...[-], and IsSentenceClear and OnSelectWordCheck
    /// search for that wrapper.
    /// </summary>
    private string _labelColor = "[6A3A25]";
    /// <summary>
    /// Colored bracket placed before the first blank word; _labelBlankEnd adds the closing bracket
    /// after the last one. Both brackets stay in the label after every blank is solved, because
    /// they use a different color tag.
    /// </summary>
    private string _labelBlankFirst = "[FF0000][[-]";
    private string _labelBlankEnd = "[FF0000]][-]";

    /// <summary>
    /// Result of the latest OnSelectWordCheck that had a word list to check; it is left unchanged
    /// when the list is null or empty.
    /// </summary>
    public bool IsCorrect;

    #endregion

    #region InCorrectTimer

    /// <summary>
    /// Shown on a wrong pick; its NewSentenceBattleIncorrectTimerManager spins the needle and then
    /// hides the object again.
    /// </summary>
    public GameObject InCorrectTimer;


    #endregion

    /// <summary>
    /// Blank words in sentence order, each wrapped in _labelColor and "[-]" exactly as they appear
    /// in the label. Index 0 is the only word accepted next.
    /// </summary>
    private List<string> _correctWordList;
    /// <summary>
    /// Cleared by On5TimerAnimationStop and checked after the five-second wait, so a stopped timer
    /// never highlights a die.
    /// </summary>
    private bool _is5TimerState;

    void Start()
    {
        // Spawns the carrier prefab two units toward negative z, with unit scale and no rotation.
        GameObject carrier = Instantiate(Resources.Load("Prefabs/GameItemCarrier")) as GameObject;
        carrier.transform.localPosition = new Vector3(0, 0, -2);
        carrier.transform.localScale = Vector3.one;
        carrier.transform.localRotation = Quaternion.identity;
    }

    void OnDestroy()
    {
        SoundManager.StopNoLoopingSound();
    }

    /// <summary>
    /// Fills both labels and the word pool from one sentence record ht and a second record fake,
    /// then triggers Cast. It has to run before Cast, because Cast reads _blankWords and allDices.
    /// </summary>
    public void OnPrepareSentence(Hashtable ht, Hashtable fake)
    {
        PlayerPrefs.SetString("SENTENCE_NEW_BATTLE_PLAYED", "Y");

        fakeWordsAmount = 0;

        // Only CN, JP and VN have their own translation keys; every other country code falls back
        // to translate_kr.
        if (ValueManager.getInstance.OnCountryCode.Equals("CN"))
        {
            sentenceQ = ht.getObject("translate_ch", string.Empty).ToString();
        }
        else if (ValueManager.getInstance.OnCountryCode.Equals("JP"))
        {
            sentenceQ = ht.getObject("translate_jp", string.Empty).ToString();
        }
        else if (ValueManager.getInstance.OnCountryCode.Equals("VN"))
        {
            sentenceQ = ht.getObject("translate_vn", string.Empty).ToString();
        }
        else
        {
            sentenceQ = ht.getObject("translate_kr", string.Empty).ToString();
        }

        //Native 아랍어일 경우에만 정방향이 아닌 입력된 순방향을 역방향으로 변경해줌.
        if (PlayerPrefs.GetString("Language").Equals(Language.Arabic.ToString()))
        {
            sentenceQ = sentenceQ.ConvertToArabic();
        }

        int choice_word_count = 5;

        // Word indexes where the blank run and the distractor run begin; int.Parse throws on text
        // that is not a plain integer.
        int sp_idx = int.Parse(ht.getObject("space_index", "0").ToString());
        int o_sp_idx = int.Parse(ht.getObject("other_space_index", "0").ToString());

        string s6 = string.Empty;

        sentenceA = ht.getObject("sentence", string.Empty).ToString();

        // Splits on single spaces, so two spaces in a row yield an empty entry that counts as a
        // word.
        String[] wordA = sentenceA.Trim().Split(' ');

        string[] wordB = ht.getObject("other_sentence", string.Empty).ToString().Trim().Split(' ');

        sentenceA = string.Empty;

        string fakeSentence = fake.getObject("sentence", string.Empty).ToString();
        string[] words_f = fakeSentence.Trim().Split(' ');
        // Shuffled so that the four distractors taken below differ between plays.
        words_f.ShuffleArray();

        _correctWordList = new List<string>();

        // The blank covers five words when they fit; otherwise it runs to the end of the sentence.
        // Example: an 8-word sentence with space_index 2 gives 8 > 7, so words 2 to 6 are blanked.
        // With space_index 4, 8 > 9 fails, so words 4 to 7 form a four-word blank. If space_index
        // is at or past the end, no blank is made and IsSentenceClear is true at once.
        if (wordA.Length > (choice_word_count + sp_idx))
        {
            for (int i = sp_idx; i < (sp_idx + choice_word_count); i++)
            {
                // The pool gets the plain word, while the list gets the colored form before any
                // bracket is added, so list entries match the label text that OnSelectWordCheck
                // replaces.
                s6 = s6 + wordA[i] + " ";
                wordA[i] = _labelColor + wordA[i] + "[-]";
                _correctWordList.Add(wordA[i]);

                // A one-word blank gets both brackets, because its first and last index coincide.
                if (i == sp_idx)
                {
                    wordA[i] = _labelBlankFirst + wordA[i];
                }
                if (i == (sp_idx + choice_word_count - 1))
                {
                    wordA[i] = wordA[i] + _labelBlankEnd;
                }
            }
        }
        else
        {
            for (int i = sp_idx; i < wordA.Length; i++)
            {
                s6 = s6 + wordA[i] + " ";
                wordA[i] = _labelColor + wordA[i] + "[-]";
                _correctWordList.Add(wordA[i]);

                if (i == sp_idx)
                {
                    wordA[i] = _labelBlankFirst + wordA[i];
                }
                if (i == (wordA.Length - 1))
                {
                    wordA[i] = wordA[i] = wordA[i] + _labelBlankEnd;
                }
            }
        }

        s6 = s6.Trim();

        //5개의 정답 
        for (int i = 0; i < wordA.Length; i++)
        {
            // Rejoins the marked words with single spaces to form the answer label text.
            sentenceA = sentenceA + wordA[i] + " ";
        }
        sentenceA = sentenceA.Trim();

        // Takes up to five distractor words from other_sentence, using the same fit-or-run-to-end
        // rule from other_space_index. The leading space keeps them apart from the answer words
        // already in s6.
        if (wordB.Length > (choice_word_count + o_sp_idx))
        {
            for (int i = o_sp_idx; i < (o_sp_idx + choice_word_count); i++)
            {
                if (i == o_sp_idx)
                {
                    s6 = s6 + " " + wordB[i] + " ";
                }
                else
                {
                    s6 = s6 + wordB[i] + " ";
                }

            }
        }
        else
        {
            for (int i = o_sp_idx; i < wordB.Length; i++)
            {
                if (i == o_sp_idx)
                {
                    s6 = s6 + " " + wordB[i] + " ";
                }
                else
                {
                    s6 = s6 + wordB[i] + " ";
                }
            }
        }



        s6 = s6.Trim();




        // Adds up to four words from the shuffled fake sentence, so the pool holds at most 5 + 5 +
        // 4 = 14 words.
        if (words_f.Length >= 4)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    s6 = s6 + " " + words_f[i] + " ";
                }
                else
                {
                    s6 = s6 + words_f[i] + " ";
                }
            }
        }
        else
        {
            for (int i = 0; i < words_f.Length; i++)
            {
                if (i == 0)
                {
                    s6 = s6 + " " + words_f[i] + " ";
                }
                else
                {
                    s6 = s6 + words_f[i] + " ";
                }
            }
        }

        s6 = s6.Trim();

        _blankWords = s6.Split(' ');
        // Shuffled so that the order of the dice does not reveal the answer order.
        _blankWords.ShuffleArray();

        //문자열 길이에 따른 주사위 정보 구측, 다음 생성 함수에서 처리
        for (int i = 0; i < _blankWords.Length; i++)
        {
            // Example: "apple" becomes "apple|5", and Cast later maps length 5 to dice_05.
            _blankWords[i] = _blankWords[i] + "|" + _blankWords[i].ToString().Length;
        }

        _labelA = GameObject.FindGameObjectWithTag("SentenceA").GetComponent<UILabel>();
        _labelA.text = sentenceA;

        UILabel labelQ = GameObject.FindGameObjectWithTag("SentenceQ").GetComponent<UILabel>();

        // JP shows the question through CalbezoLabelParent instead of labelQ, then moves it onto
        // the 2D UI layer.
        if (ValueManager.getInstance.OnCountryCode == "JP")
        {
            CalbezoLabelParent.transform.localPosition = labelQ.transform.localPosition;
            // Uses the same sheet width minus 125 that the other branch applies as
            // labelQ.lineWidth.
            CalbezoMaxWidth.transform.localScale = new Vector3(QuestionSheet.sheetWidth - 125, 1, 1);

            CalbezoLabelParent.SendMessage("setLabel", sentenceQ);

            CalbezoLabelParent.transform.localRotation = Quaternion.Euler(Vector3.zero);

            // After copying labelQ's position, only y is pinned to -40; x and z keep the copied
            // values.
            CalbezoLabelParent.transform.localPosition = new Vector3(CalbezoLabelParent.transform.localPosition.x,
                                                                    -40,
                                                                    CalbezoLabelParent.transform.localPosition.z);

            // Applied to every descendant, so all parts of the JP label render on the 2D UI layer.
            ChangeLayersRecursively(CalbezoLabelParent.transform, "2DUILayer");
        }
        else
        {
            labelQ.text = sentenceQ;
            labelQ.lineWidth = (int)QuestionSheet.sheetWidth - 125;
        }

        // The collider that Cast flickers while dice land and that CheckAllDiceDown finally
        // switches off.
        floorCollider = GameObject.FindWithTag("FloorCollider").GetComponent<MeshCollider>();

        allDices = new GameObject[_blankWords.Length];



        // The camera pose is saved before any shake, so that ResetCameraPosition can restore it;
        // EarthQuake shakes the camera.
        cameraPosition = camera.transform.position;
        cameraRotation = camera.transform.rotation;

        // OnPrepareSentenceMK sends Cast back to this object, so dice are spawned only after the
        // pool above is ready.
        GameObject.Find("SentenceMaking").GetComponent<SentenceMakingBattle>().OnPrepareSentenceMK();
    }

    #region clear

    /// <summary>
    /// Checks a picked word against the next expected blank word and returns the answer label text.
    /// Example: with the list holding "I" then "am", picking "am" first counts as wrong even though
    /// it is in the sentence. With a null or empty list, nothing changes and the current label text
    /// is returned.
    /// </summary>
    public string OnSelectWordCheck(string word)
    {
        if (_correctWordList != null && _correctWordList.Count > 0)
        {
            if (_correctWordList[0].Equals(_labelColor + word + "[-]"))
            {
                _correctWordList.RemoveAt(0);
                // Removing the color wrapper unmasks the word in the label; Replace acts on every
                // identical wrapped occurrence.
                _labelA.text = _labelA.text.Replace(_labelColor + word + "[-]", word);
                IsCorrect = true;

                // Stopping and then starting restarts the five-second hint, so only one wait is
                // ever running.
                On5TimerAnimationStop();
                On5TimerAnimationStart();
            }
            else
            {
                //wrong
                InCorrectTimer.SetActive(true);
                // The timer object is activated first, since Unity cannot start a coroutine on an
                // inactive object.
                InCorrectTimer.GetComponent<NewSentenceBattleIncorrectTimerManager>().OnInit();

                IsCorrect = false;
            }
        }

        return _labelA.text;
    }

    public bool IsSentenceClear()
    {
        // The sentence is done once no _labelColor tag remains, meaning every blank word has been
        // unmasked; the bracket markup does not count.
        if (_labelA.text.IndexOf(_labelColor) == -1)
        {
            return true;
        }

        return false;
    }

	/// <summary>
	/// Ends the current sentence: destroys every tagged die, adds a round for this player, then
	/// asks SentenceMakingBattle to move on.
	/// </summary>
	public void OnRemoveAllDiceAndNextSentence()
	{
	    GameObject[] objects = GameObject.FindGameObjectsWithTag("dice");
	    foreach(GameObject go in objects)
        {
	        if(go != null)
            {
	            Destroy(go);
            }
	    }

        // The round is counted first, so that OnNextSentenceSetting sees the updated IsMyWin.
        GameObject.Find("SentenceMaking").GetComponent<SentenceMakingBattle>().RoundManager.GetComponent<NewSentenceBattleRoundManager>().IsMyRoundAdd();
        GameObject.Find("SentenceMaking").GetComponent<SentenceMakingBattle>().OnNextSentenceSetting();
    }

    #endregion

    #region sentence timer

    public void On5TimerAnimationStart()
    {
        _is5TimerState = true;
        // Started by name so that StopCoroutine with the same string can stop it.
        StartCoroutine("On5TimerStart");
    }

    public void On5TimerAnimationStop()
    {
        _is5TimerState = false;
        StopCoroutine("On5TimerStart");
    }

    /// <summary>
    /// After five seconds, recolors the first tagged die whose first child UILabel matches the next
    /// expected word, as a hint.
    /// </summary>
    IEnumerator On5TimerStart()
    {
        yield return new WaitForSeconds(5f);

        if (_is5TimerState)
        {
            GameObject[] objects = GameObject.FindGameObjectsWithTag("dice");

            if (_correctWordList.Count > 0)
            {
                string word = _correctWordList[0];

                foreach (GameObject go in objects)
                {

                    UILabel[] labels = go.GetComponentsInChildren<UILabel>();

                    // The die's label holds the plain word, so it is wrapped in the same color
                    // markup before being compared with the list entry.
                    if (word.Equals(_labelColor + labels[0].text + "[-]"))
                    {
                        go.GetComponent<Dice>().OnDiceColorChange();

                        break;
                    }
                }
            }
        }

        yield return null;
    }


    #endregion

    /// <summary>
    /// Puts the camera back to the pose saved in OnPrepareSentence; SentenceMakingBattle calls this
    /// by name.
    /// </summary>
    void ResetCameraPosition()
    {
        camera.transform.position = cameraPosition;
        camera.transform.rotation = cameraRotation;
    }

    /// <summary>
    /// Turns off every gesture recognizer on DiceController so the dice cannot be touched.
    /// EnableAllControllers, called at the end of Cast, turns them back on.
    /// </summary>
    void DisableAllControllers()
    {
        GameObject diceController = GameObject.Find("DiceController");
        TapRecognizer[] trs = diceController.GetComponents<TapRecognizer>();
        foreach (TapRecognizer tr in trs)
            tr.enabled = false;
        diceController.GetComponent<LongPressRecognizer>().enabled = false;
        diceController.GetComponent<SwipeRecognizer>().enabled = false;
        diceController.GetComponent<PinchRecognizer>().enabled = false;
        diceController.GetComponent<DragRecognizer>().enabled = false;
    }

    void EnableAllControllers()
    {
        GameObject diceController = GameObject.Find("DiceController");
        TapRecognizer[] trs = diceController.GetComponents<TapRecognizer>();
        foreach (TapRecognizer tr in trs)
            tr.enabled = true;
        diceController.GetComponent<LongPressRecognizer>().enabled = true;
        diceController.GetComponent<SwipeRecognizer>().enabled = true;
        diceController.GetComponent<PinchRecognizer>().enabled = true;
        diceController.GetComponent<DragRecognizer>().enabled = true;
    }

    void EnableDisableCollider()
    {
        // Called every 0.33 s from Cast until CheckAllDiceDown cancels the repeat.
        floorCollider.enabled = !floorCollider.enabled;
    }

    /// <summary>
    /// Clears the old dice, measures how many rows the pool needs, then spawns each row and
    /// launches it 0.25 s before the next. Dice line up along x from startPos, and a die that would
    /// pass frustumBottom.x wraps to a new row.
    /// </summary>
    IEnumerator Cast()
    {
        On5TimerAnimationStop();
        DiceController.diceTapCount = 0;
        InvokeRepeating("EnableDisableCollider", 0, 0.33f);

        iTween.ShakePosition(shakeFloor, new Vector3(1f, 0.1f, 1f), 1f);
        // Each die's parent is its DiceLine row object, so destroying the parent removes the whole
        // old row. On the first cast the entries are still null and are skipped.
        foreach (GameObject go in allDices)
        {
            if (go != null && go.transform.parent != null)
                Destroy(go.transform.parent.gameObject);
        }
        // Screen points at the edge of ignoredTouchArea and at the right screen edge, taken at a
        // depth equal to the camera's height, give the left and right world x bounds of the dice
        // area.
        Vector3 frustumTop = camera.ScreenToWorldPoint(new Vector3(QuestionSheet.ignoredTouchArea.x, 0, camera.transform.position.y));
        Vector3 frustumBottom = camera.ScreenToWorldPoint(new Vector3(Screen.width, 0, camera.transform.position.y));
        // startPos.x begins half a unit inside the left bound, and startPos.y holds the world z
        // used for every die.
        startPos = new Vector2(frustumTop.x + 0.5f, frustumTop.z);

        Vector2 currentPos = startPos + new Vector2(-0.0f, -(2 * margin + Dice.diceSize));

        int j = 0;

        float diceLineAmount = 1;
        for (int i = 0; i < _blankWords.Length; i++)
        {
            int length = int.Parse(_blankWords[i].Split('|')[1]);
            // Size comes from the prefab name: length 6 selects dice_07, giving 7 * 0.1 = 0.7.
            float diceSize = float.Parse(selectDice(length).Split('_')[1]) * 0.1f;
            if (currentPos.x + 2 * margin + diceSize > frustumBottom.x)
            {
                currentPos.x = startPos.x;
                diceLineAmount++;
            }
            currentPos.x = currentPos.x + (2 * margin + diceSize);
        }

        for (int i = 0; i < diceLineAmount; i++)
        {
            // Earlier rows get a larger force. Example with 3 rows: 3/4 + 0.1 = 0.85, 2/4 + 0.1 =
            // 0.6 and 1/4 + 0.1 = 0.35.
            forces[i] = ((diceLineAmount - i) / (diceLineAmount + 1)) + 0.1f;
        }
        currentPos = startPos + new Vector2(-0.0f, -(2 * margin + Dice.diceSize));

        GameObject diceLine = new GameObject("DiceLine_" + j);
        for (int i = 0; i < _blankWords.Length; i++)
        {
            int length = int.Parse(_blankWords[i].Split('|')[1]);
            GameObject dice = Instantiate(Resources.Load("Prefabs/" + selectDice(length))) as GameObject;
            // The word part is split on '/' into an array passed to InitDice; a die without that
            // receiver ignores the message.
            string[] sTemp = _blankWords[i].Split('|')[0].Split('/');
            dice.SendMessage("InitDice", sTemp, SendMessageOptions.DontRequireReceiver);
            float diceSize = (dice.collider as BoxCollider).size.x;
            if (currentPos.x + 2 * margin + diceSize > frustumBottom.x)
            {
                currentPos.x = startPos.x;
                currentPos.y -= Dice.diceSize;
                // A full row is launched before the new row object is made, and j then indexes the
                // next row's force.
                diceLine.BroadcastMessage("Gogo", forces[j++] / GameManager.gameAreaRatio);
                yield return new WaitForSeconds(0.25f);
                diceLine = new GameObject("DiceLine_" + j);
            }
            dice.transform.parent = diceLine.transform;
            // Each die takes margin plus half its width on each side of its center. Example: width
            // 0.7 and margin 0.2 advance currentPos.x by 0.55 to the center and another 0.55 past
            // it.
            currentPos.x = currentPos.x + (margin + diceSize * 0.5f);
            // Dice start at y 0.23, which is under the 0.25 height that CheckAllDiceDown treats as
            // down.
            dice.transform.position = new Vector3(currentPos.x, 0.23f, startPos.y);
            currentPos.x = currentPos.x + (margin + diceSize * 0.5f);

            if (i == _blankWords.Length - 1)
            {
                // Only the last row is centered, moved right by half the space left before
                // frustumBottom.x. Its force is scaled by screen height over width instead of by
                // gameAreaRatio.
                diceLine.transform.position += new Vector3((frustumBottom.x - currentPos.x) * 0.5f, 0, 0);
                diceLine.BroadcastMessage("Gogo", forces[j] * Screen.height / Screen.width);
            }
        }
        SoundManager.PlaySound(Sound.EFF_DICE_ROLLING);
        StartCoroutine(CheckAllDiceDown());
        EnableAllControllers();
        // Gestures and the hint timer resume only after every row has been launched.
        On5TimerAnimationStart();
    }

    /// <summary>
    /// Maps a word length to a dice prefab name whose suffix is the size Cast reads. Example:
    /// lengths 6 and 7 give dice_07, and 14 and up give dice_16.
    /// </summary>
    string selectDice(int length)
    {
        string s = string.Empty;
        if (length <= 5)
        {
            s = "dice_05";
        }
        else if (length <= 7)
        {
            s = "dice_07";
        }
        else if (length <= 9)
        {
            s = "dice_09";
        }
        else if (length <= 11)
        {
            s = "dice_11";
        }
        else if (length <= 13)
        {
            s = "dice_13";
        }
        else
        {
            s = "dice_16";
        }
        return s;
    }

    /// <summary>
    /// Refreshes allDices with every tagged die, then scans them each frame. On finding a die above
    /// y 0.25, it yields a frame and rescans from the start. Once all non-null dice are at or below
    /// 0.25, it waits 0.5 s, stops the flicker and leaves the floor collider off.
    /// </summary>
    IEnumerator CheckAllDiceDown()
    {
        allDices = GameObject.FindGameObjectsWithTag("dice");
        bool allDiceDown = false;
        while (!allDiceDown)
        {
            allDiceDown = true;
            foreach (GameObject go in allDices)
            {
                if (go == null)
                    continue;
                if (go.transform.position.y > 0.25f)
                {
                    allDiceDown = false;
                    yield return null;
                    break;
                }
            }
        }

        yield return new WaitForSeconds(0.5f);
        CancelInvoke("EnableDisableCollider");
        floorCollider.enabled = false;
    }

    private void ChangeLayersRecursively(Transform trans, string name)
    {
        trans.gameObject.layer = LayerMask.NameToLayer(name);
        foreach (Transform child in trans)
        {
            ChangeLayersRecursively(child, name);
        }
    }

    /// <summary>
    /// Plays the quake sound and shakes the camera and the wall by 0.3 on each axis for 8 s;
    /// ResetCameraPosition puts the camera back.
    /// </summary>
    void EarthQuake()
    {
        SoundManager.PlaySound(Sound.EFF_EARTHQUAKE);
        iTween.ShakePosition(camera.gameObject, 0.3f * Vector3.one, 8f);
        iTween.ShakePosition(wall, 0.3f * Vector3.one, 8f);
    }
}
