/*
 * Builds the dice sentence puzzle. PrepareSentence splits the English sentence into words tagged
 * "word|length", appends fake words, fills the question and answer labels and saves the camera
 * pose; Cast relies on the label, floor collider and dice array it sets. Cast shuffles the words,
 * clears old dice, spawns one die per word in rows and launches each row, then CheckAllDiceDown
 * waits for the dice to settle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SentenceManager : MonoBehaviour {
  public float spawnHeight = 1.0f;
  public string sentenceQ;
  public string sentenceA;
  public static string[] words;
  /// <summary>
  /// Cloned before the "|length" suffixes are added, so it keeps bare words in sentence order;
  /// Cast's shuffle reorders only words.
  /// </summary>
  public static string[] wordsOrder; // words와 랜덤cast될 words에 순서를 같이 정렬해서
  public static int fakeWordsAmount;

  Vector2 startPos;
  float[] forces = new float[20];
  float margin = 0.2f;

  public Camera camera;
  Vector3 cameraPosition;
  Quaternion cameraRotation;

  GameObject[] allDices;
  public GameObject wall;
  public GameObject shakeFloor;
  UILabel labelA;
  MeshCollider floorCollider;

  // 유리칸
  public GameObject CalbezoLabelParent;
  public GameObject CalbezoMaxWidth;

  public static int currentWordIndex;

  // 문제지(SentenceQ)에서 직독직해 설정
  void PrepareSentence(Hashtable ht)
  {
    fakeWordsAmount = 0;
    sentenceQ = (ExtensionMethods.getObject(ht, "l_trans_sent_kr", string.Empty) ?? string.Empty).ToString();
    if (PlayerPrefs.GetString("Language").Equals(Language.Arabic.ToString()))
    {
      sentenceQ = ExtensionMethods.ConvertToArabic(sentenceQ);
    }

    sentenceA = (ht["eng_sentence"]).ToString();
    words = sentenceA.Trim().Split(' ');
    wordsOrder = (string[])words.Clone(); // 보기 좋게...

    // An empty eng_fake_sent splits into one empty string, so only a non-empty first entry adds
    // fake words, suffixed like the real ones and placed after them.
    fakeWordsFromServer = ht["eng_fake_sent"].ToString().Split(',');

    for(int i=0; i<words.Length; i++)
    {
      words[i] += "|" + words[i].ToString().Length;
    }

    if (!string.IsNullOrEmpty(fakeWordsFromServer[0]))
    {
      for (int i = 0; i < fakeWordsFromServer.Length; i++)
      {
        fakeWordsFromServer[i] += "|" + fakeWordsFromServer[i].ToString().Length;
      }

      List<string> tempWords = new List<string>(words);
      tempWords.AddRange(fakeWordsFromServer);
      words = tempWords.ToArray();
    }

    UILabel SentenceQ_label = GameObject.FindGameObjectWithTag("SentenceQ").GetComponent<UILabel>();
    //문제지(SentenceQ)에서 직독직해 출력
    if(ValueManager.getInstance.OnCountryCode == "JP")
    {
      CalbezoLabelParent.transform.localPosition = SentenceQ_label.transform.localPosition;
      
      // 문장과 문제(직독직해)의 길이가 다르므로 수정.
      CalbezoMaxWidth.transform.localScale = new Vector3((float)(QuestionSheet.sheetWidth - 125), 1, 1);
      
      CalbezoLabelParent.SendMessage("setLabel", sentenceQ);
      CalbezoLabelParent.transform.localRotation = Quaternion.Euler(Vector3.zero);
      
      int lineCount = CalbezoLabelParent.GetComponent<Calbezo_Explain>().LineChangeCount;
      CalbezoLabelParent.transform.localPosition = new Vector3(CalbezoLabelParent.transform.localPosition.x, -40f, CalbezoLabelParent.transform.localPosition.z);
      
      // 유리칸 레이어 수정.
      ChangeLayersRecursively(CalbezoLabelParent.transform, "2DUILayer");
    }
    else
    {
      SentenceQ_label.text = sentenceQ;
      SentenceQ_label.lineWidth = (int)QuestionSheet.sheetWidth - 125;
    }
    labelA = GameObject.FindGameObjectWithTag("SentenceA").GetComponent<UILabel>();
    labelA.text = string.Empty;
    labelA.lineWidth = (int)QuestionSheet.sheetWidth - 75;

    floorCollider = GameObject.FindWithTag("FloorCollider").GetComponent<MeshCollider>();
    allDices = new GameObject[words.Length];

    cameraPosition = camera.transform.position;
    cameraRotation = camera.transform.rotation;

    GameObject.Find("SentenceMaking").SendMessage("PrepareSentenceMK");
  }



  /// <summary>
  /// Tutorial
  /// </summary>
  void Tutorial()
  {
    // Sets a fixed sentence without "|length" suffixes or fake words, and without the collider,
    // camera or dice setup of PrepareSentence.
    sentenceA = "I love you";
    words = sentenceA.Trim().Split(' ');
    wordsOrder = (string[])words.Clone();

    labelA = GameObject.FindGameObjectWithTag("SentenceA").GetComponent<UILabel>();
    labelA.text = string.Empty;
    labelA.lineWidth = (int)QuestionSheet.sheetWidth - 75;
  }

  void ResetCameraPosition()
  {
    camera.transform.position = cameraPosition;
    camera.transform.rotation = cameraRotation;
  }

  // 주사위문장 만들기 알고리즘 시작
  void DisableAllControllers()
  {
    // Turns off every TapRecognizer on DiceController and one each of the other recognizers;
    // EnableAllControllers restores the same set at the end of Cast.
    GameObject diceController = GameObject.Find("DiceController");
    TapRecognizer[] taps = diceController.GetComponents<TapRecognizer>();
    foreach (TapRecognizer tap in taps)
    {
      tap.enabled = false;
    }

    diceController.GetComponent<LongPressRecognizer>().enabled = false;
    diceController.GetComponent<SwipeRecognizer>().enabled = false;
    diceController.GetComponent<PinchRecognizer>().enabled = false;
    diceController.GetComponent<DragRecognizer>().enabled = false;
  }

  void EnableAllControllers()
  {
    GameObject diceController = GameObject.Find("DiceController");
    TapRecognizer[] taps = diceController.GetComponents<TapRecognizer>();
    foreach (TapRecognizer tap in taps)
    {
      tap.enabled = true;
    }

    diceController.GetComponent<LongPressRecognizer>().enabled = true;
    diceController.GetComponent<SwipeRecognizer>().enabled = true;
    diceController.GetComponent<PinchRecognizer>().enabled = true;
    diceController.GetComponent<DragRecognizer>().enabled = true;
  }

  void EnableDisableCollider()
  {
    // Called every 0.33 s from Cast, so the floor collider alternates on and off while dice fly,
    // until CheckAllDiceDown cancels it.
    floorCollider.enabled = !floorCollider.enabled;
  }

  // from Dice.cs
  public static void SettingLabelA()
  {
    UILabel labelA = GameObject.FindGameObjectWithTag("SentenceA").GetComponent<UILabel>();
    string tStr = string.Empty;

    for(int i = 0; i < currentWordIndex; i++)
    {
      tStr += " " + wordsOrder[i]; 
    }

    labelA.text = tStr;
  }

  IEnumerator Cast()
  {
    DiceController.diceTapCount = 0;

    InvokeRepeating("EnableDisableCollider", 0.0f, 0.33f);
    iTween.ShakePosition(shakeFloor, new Vector3(1.0f, 0.1f, 1.0f), 1.0f);

    labelA.text = string.Empty;
    currentWordIndex = 0;

    words.ShuffleArray();

    //* 주사위 객체는 모두 지우기
    foreach (GameObject go in allDices)
    {
      if (go != null && go.transform.parent != null)
      {
        Destroy(go.transform.parent.gameObject);
      }
    }

    //* 줄 수 만큼 줄마다 다른 강도로 힘을 적용 시키기 (shake 기능 사용)
    Vector3 vLeft = camera.ScreenToWorldPoint(new Vector3(QuestionSheet.ignoredTouchArea.x, 0.0f, camera.transform.position.y));
    Vector3 vRight = camera.ScreenToWorldPoint(new Vector3(Screen.width, 0.0f, camera.transform.position.y));
    // Rows start 0.5 units right of the ignored touch area; vRight is the screen's right edge,
    // using the camera's height as depth.
    startPos = new Vector2(vLeft.x + 0.5f, vLeft.z);

    Vector2 currentPos = startPos + new Vector2(0.0f, -(2.0f * margin + Dice.diceSize));
    int k = 0;
    float diceLineAmount = 1.0f;
    for (int i = 0; i < words.Length; i++)
    {
      int length = int.Parse(words[i].Split('|')[1]);
      float diceSize = float.Parse(selectDice(length).Split('_')[1]) * 0.1f;

      // Example: startPos.x 0, vRight.x 3, margin 0.2 and dice 0.5 wide take 0.9 each, so a fourth
      // die would reach 3.6 and starts a second line.
      if (currentPos.x + 2.0f * margin + diceSize > vRight.x)
      {
        currentPos.x = startPos.x;
        diceLineAmount++;
      }
      currentPos.x += (2.0f * margin + diceSize);
    }

    /*
      2*diceLineAmount + 1 중에
        줄1   줄2
      1   2   2   3   3 ... diceLineAmount
      ex) diceLineAmount = 3일때  3/4, 2/4, 1/4
      ex) diceLineAmount = 2일때  3/7, 2/7
     */
    for (int i = 0; i < diceLineAmount; i++)
      forces[i] = (diceLineAmount - i) / (diceLineAmount + 1) + 0.1f;

    currentPos = startPos + new Vector2(0.0f, -(2.0f * margin + Dice.diceSize));
    GameObject diceLine = new GameObject("DiceLine_" + k);
    for (int i = 0; i < words.Length; i++)
    {
      int length = int.Parse(words[i].Split('|')[1]);

      GameObject dice = Instantiate(Resources.Load("Prefabs/" + selectDice(length))) as GameObject;
      string[] sTemp = words[i].Split('|')[0].Split('/');
      dice.SendMessage("InitDice", sTemp, SendMessageOptions.DontRequireReceiver);

      if (sTemp.Length > 1)
      {
        dice.SendMessage("OnFakeWords", SendMessageOptions.DontRequireReceiver);
      }

      float diceSize = (dice.collider as BoxCollider).size.x;

      if (currentPos.x + 2.0f * margin + diceSize > vRight.x)
      {
        currentPos.x = startPos.x;
        currentPos.y -= Dice.diceSize;
        
        // With 3 lines the forces are 0.85, 0.6 and 0.35, so the first line thrown gets the
        // strongest push, divided here by gameAreaRatio.
        diceLine.BroadcastMessage("Gogo", forces[k++] / GameManager.gameAreaRatio);
        yield return new WaitForSeconds(0.25f);
        diceLine = new GameObject("DiceLine_" + k);
      }

      dice.transform.parent = diceLine.transform;

      // Half a slot on each side centers the die: with margin 0.2 and width 0.7 the center sits
      // 0.55 in and the next slot starts 1.1 further.
      currentPos.x += (margin + diceSize * 0.5f);
      dice.transform.position = new Vector3(currentPos.x, 0.23f, startPos.y); // cf) dice의 두께는 0.1f
      currentPos.x += (margin + diceSize * 0.5f);

      // Only the last line is shifted right by half its leftover space and scaled by Screen.height
      // / Screen.width, e.g. 0.35 on 1920 by 1080 gives about 0.197.
      if (i == words.Length-1)
      {
        // 보정 : 오른쪽 margin을 가져와서 중앙 정렬해준다
        diceLine.transform.position += new Vector3((vRight.x - currentPos.x) * 0.5f, 0.0f, 0.0f);

        // 화면 비율만큼 힘 적용
        diceLine.BroadcastMessage("Gogo", forces[k] * Screen.height / Screen.width);
      }
    }

    StartCoroutine("CheckAllDiceDown");
    EnableAllControllers();
    GameObject sentenceMaking = GameObject.Find("SentenceMaking");
    if (sentenceMaking != null)
    {
        sentenceMaking.SendMessage("ResetTimeGauage");
    }
  }

  /// <summary>
  /// Up to 5 gives dice_05, 6 to 7 dice_07, and so on, 14 or more dice_16; e.g. 8 gives dice_09,
  /// which Cast reads as width 0.9.
  /// </summary>
  string selectDice(int length)
  {
    string sDice = string.Empty;

    if (length <= 5) // list01 (2 ~ 5)
    {
      sDice = "dice_05";
    }
    else if (length <= 7) // list02 (6 ~ 7)
    {
      sDice = "dice_07";
    }
    else if (length <= 9) // list03 (8 ~ 9)
    {
      sDice = "dice_09";
    }
    else if (length <= 11) // list04 (10 ~ 11)
    {
      sDice = "dice_11";
    }
    else if (length <= 13) // list05 (12 ~ 13)
    {
      sDice = "dice_13";
    }
    else
    {
      sDice = "dice_16";
    }

    return sDice;
  }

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
        
        // A die above 0.25, just over the 0.23 spawn height, counts as still moving; the scan then
        // waits a frame and starts over, skipping destroyed dice.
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
    // Half a second after all dice settle, the toggling stops and the floor collider stays off.
    floorCollider.enabled = false;
  }

  // 유리칸(Calbezo)에 대한 2DUILayer 설정
  private void ChangeLayersRecursively(Transform trans, string name)
  {
    trans.gameObject.layer = LayerMask.NameToLayer(name);
    foreach (Transform child in trans)
    {
      ChangeLayersRecursively(child, name);
    }
  }

  void OnDestroy()
  {
  }



  private static string[] fakeWordsFromServer;
}
