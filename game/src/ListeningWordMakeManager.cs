/*
 * Builds one fill-in-the-blank listening sentence as a row of label prefabs and returns them in
 * sentence order. OnSearchLinkingAndSimilarAndEtcWord first reloads the similar-word and not-blank
 * word lists. It then splits the sentence into labels and marks SIMILAR blanks and merged LINKING
 * pairs within quotas set by the word count. If too few blanks result, it converts more labels,
 * marks neighbouring LABEL words, numbers the blanks and resizes the surrounding layout. The
 * helpers share _labelArray, whose index always equals each label's Id, and _moreLabels, a
 * shuffled pool that OnMoreLabelSettingArray rebuilds from it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Mime;

public class ListeningWordMakeManager : MonoBehaviour
{

    /// <summary>
    /// Horizontal gap added after each label's returned width when advancing the x position.
    /// </summary>
    private float _wordMargin = 3f; //문장의 단어 여백 설정

    /// <summary>
    /// Key is the first space-separated token of each line of the similar-word resource, and the
    /// value is that line's whole token array. The table is rebuilt on every sentence.
    /// </summary>
    public Hashtable SimilarWord;      //유사 어휘 저장
    
    private GameObject _blankParent;   //리스닝스크립트 오브젝트 가져오기 위해 생성
    private GameObject _bg01;  

    private GameObject _listeningFileReaderManager;

    /// <summary>
    /// Labels from the latest sentence. They are destroyed at the start of the next call, so
    /// callers must not keep them past that point.
    /// </summary>
    private ArrayList _labelArray;     //진짜 본문장 라벨에서 보여지게 될 단어들에 대한 배열
    
    private StreamReader _streamReader;
    private FileInfo _fileInfo;

    /// <summary>
    /// Trimmed lines of the not-blank resource, matched exactly and case-sensitively by
    /// IsNotBlankWord.
    /// </summary>
    private ArrayList _notBlankWord;

    /// <summary>
    /// Words of the current sentence. A linking merge joins two entries and removes the second, so
    /// the list can shrink while labels are being created.
    /// </summary>
    private ArrayList _beforeWordArray;

    /// <summary>
    /// Shuffled pool of labels whose type is enum value 0 or NOTBLANK. It is the candidate list for
    /// the extra blanks.
    /// </summary>
    private ArrayList _moreLabels;          //배열이후 뒤에 붙이는 라벨
    //--------------------------------------------------------------

    /// <summary>
    /// 본 문장과 비슷한 유사 단어 db에 있는 유사 단어 ,혹은 연음 단어를 찾아서 blank 데이터 분리하여 본문장에 배치
    /// </summary>
    public ArrayList OnSearchLinkingAndSimilarAndEtcWord(Hashtable values)
    {
        OnSimilarWordToHashtableAndSettingNotBlankWord(); //문장 형성하기 전에 항상 선행되어 있어야함

        _bg01 = GameObject.Find("TOP_SPRITE_01").gameObject;
        _blankParent = GameObject.Find("LISTENING_BLANK_PARENT").gameObject;

        Vector3 bgLocalScale = _bg01.transform.localScale;

        // A row wraps once the running x passes the background's x scale minus 150. Each new row
        // moves 50 units down.
        float bgWidth = bgLocalScale.x - 150f;
        float bgHeight = -50f;
            
        float wordXMargin = 0f;
        float wordYMargin = 0f;

        // Destroying the previous labels keeps repeated calls from stacking sentences under the
        // same parent.
        if (_labelArray != null)
        {
            foreach (GameObject o in _labelArray)
            {
                if (o != null) NGUITools.Destroy(o);
            }
        }

        _labelArray = new ArrayList();
        string sentence = values.getObject("eng_sentence", String.Empty).ToString().Trim();

        // Runs of two or more spaces become one, so Split(' ') yields no empty words. For example,
        // "I  go" becomes ["I","go"].
        sentence = System.Text.RegularExpressions.Regex.Replace(sentence.Trim(), @"[ ]{2,}", @" ");

        _beforeWordArray = new ArrayList();
        _beforeWordArray.AddRange(sentence.Split(' '));

        //blank 와 연음갯수를 정함
        int maxBlankCount = 0;
        int maxLinkingCount = 0;        
        int maxMachingCount = 0;        
        int nowBlank = 0;         
        int nowLinking = 0;      
        int nowOtherCount = 0;

        string[] consonant = new[] {"b", "c", "d", "f", "g", "h", "j", "k", "l" ,"m", "n", "p", "q", "r", "s", "t", "v", "w", "x", "y" ,"z"};
        string[] vowels = {"a", "i", "o", "u", "e"};

        // Range(1, 10) on ints returns 1 to 9, so 4 of 9 rolls give one similar blank and the rest
        // give one linking. The roll only matters below 6 words, because the table below
        // overwrites both counts.
        if (UnityEngine.Random.Range(1, 10) % 2 == 0)    maxBlankCount = 1;        
        else                                             maxLinkingCount = 1;
                

        // Quotas come from the word count before any merges. For example, 12 words give 2 similar
        // blanks, 1 linking and 2 neighbour labels. Below 6 words, maxMachingCount stays 0, so no
        // neighbour labels are marked.
        if (_beforeWordArray.Count >= 30)                { maxBlankCount = 2; maxLinkingCount = 2; maxMachingCount = 4; }
        else if (_beforeWordArray.Count >= 20)           { maxBlankCount = 2; maxLinkingCount = 2; maxMachingCount = 3;   }
        else if (_beforeWordArray.Count >= 15)           { maxBlankCount = 2; maxLinkingCount = 2; maxMachingCount = 2;   }
        else if (_beforeWordArray.Count >= 11)           { maxBlankCount = 2; maxLinkingCount = 1; maxMachingCount = 2; }
        else if (_beforeWordArray.Count >= 6)            { maxBlankCount = 1; maxLinkingCount = 1; maxMachingCount = 1; }

        // 본문장 처음 라벨 생성 & 배치하기 먼저
        for (int j = 0; j < _beforeWordArray.Count; j++)
        {
            // Every word gets its own label, starting as NOTHING.
            var iri = (GameObject) Instantiate(Resources.Load("Prefabs/ListeningBlankLabel"));
            iri.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.NOTHING);
            iri.transform.parent = _blankParent.transform;
            iri.transform.localScale = Vector3.one;

            // The test uses the x reached before this label, so a label that starts just short of
            // the limit can still run past it.
            if (wordXMargin < bgWidth)
                iri.transform.localPosition = new Vector3(wordXMargin, wordYMargin, 0);
            else
            {
                wordXMargin = 0;
                wordYMargin += bgHeight;
                iri.transform.localPosition = new Vector3(wordXMargin, wordYMargin, 0);
            }


            // Not-blank words match exactly. Similar keys match ignoring case, and each match
            // counts only while the blank quota remains.
            if (IsNotBlankWord(_beforeWordArray[j].ToString()))
            {
                iri.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.NOTBLANK);
            }
            else
            {
                foreach (string key in SimilarWord.Keys)
                {
                    if (key.ToLower().Equals(_beforeWordArray[j].ToString().ToLower()))
                    {
                        if (nowBlank < maxBlankCount)
                        {
                            nowBlank++;
                            iri.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.SIMILAR);
                        }
                    }
                }
            }

           
            if (iri.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR) //유사단어와 중복되서는 안됌
            {
                // Linking also needs a following word, so the last word of the sentence never
                // links.
                if (nowLinking < maxLinkingCount && j + 1 < _beforeWordArray.Count)
                {
                    bool isLinked = false;

                    for (int x = 0; x < consonant.Length; x++)
                    {                        
                        // Only the last character is tested against lowercase consonants, so a
                        // word ending in punctuation or a capital letter never links.
                        if(_beforeWordArray[j].ToString().Substring(_beforeWordArray[j].ToString().Length - 1).Equals(consonant[x]))  //이미 배열 앞의 단어가 배열이 지정된 단어와 합쳐진경우 중복되지 않는다
                        {
                            for (int y = 0; y < vowels.Length; y++)
                            {
                                if (_beforeWordArray[j+1].ToString().Length > 1 && _beforeWordArray[j + 1].ToString().Substring(0, 1).Equals(vowels[y]))
                                {
                                    isLinked = true;                                            
                                    nowLinking++;                                          
                                    // For example, "look at" qualifies because "look" ends in "k"
                                    // and "at" has two letters starting with "a". Entry j becomes
                                    // "look at", and "at" gets no label of its own because it is
                                    // removed.
                                    _beforeWordArray[j] = _beforeWordArray[j].ToString() + " " + _beforeWordArray[j + 1].ToString();  // 예시) promise it 이면 promise(B) 'it' 이렇게 하나의 라벨로 합침' 
                                    _beforeWordArray.RemoveAt(j+1);
                                    iri.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LINKING);
                                    break;
                                }
                            }

                        }

                        if (isLinked)
                        {
                            break;
                        }
                    }
                }
            }
         


            // The text is set after any merge, so a linked label is sized for both words before
            // its text is cleared below.
            wordXMargin += _wordMargin + iri.GetComponent<ListeningBlankLabelManager>().OnUiAndTextSetting(_beforeWordArray[j].ToString());

            // CorrectWord keeps the full answer, including a merged pair, even though the visible
            // text may be cleared.
            iri.GetComponent<ListeningBlankLabelManager>().CorrectWord = _beforeWordArray[j].ToString();          //진짜 정답 단어

            if (iri.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.SIMILAR || iri.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.LINKING)
              iri.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = string.Empty;  //기존과 연음 라벨 글자 없애기

            // Id equals j, which is also this label's index in _labelArray, because exactly one
            // label is added per pass.
            iri.GetComponent<ListeningBlankLabelManager>().Id = j;
 
            _labelArray.Add(iri);   

            // 본문장 처음 라벨 생성 & 배치하기 먼저
        }



        //필요한 blank , linking 갯수

        int needNotOtherBlankCount = Math.Abs(maxBlankCount - nowBlank);     
        // Shortfalls against the quotas. For example, quotas of 2 and 1 with 1 and 0 reached give
        // a need of 1 + 1 = 2.
        int needNotOtherLinkingCount = Math.Abs(maxLinkingCount - nowLinking);

        int needAllOtherCount = needNotOtherBlankCount + needNotOtherLinkingCount;
        bool isBlankableWord = true;
        bool isNotEnoughOtherWord = false;

        //기존과 연읍갯수  合      //적어도 blank 개수 , linking 갯수 처럼 난이도에 따라 배치 될수 있게
        int nonnowTopil = nowBlank + nowLinking;

        // Top-up runs only when a quota was missed.
        if (needNotOtherBlankCount != 0 || needNotOtherLinkingCount != 0)
        {
            // Each of the three passes reshuffles the pool, and labels converted in earlier passes
            // drop out of it.
            for (int h = 0; h < 3; h++)  // 2회이상 신경안쓰고 붙임
            {
                OnMoreLabelSettingArray();          //본 문장과 기존 배열의 중복 방지 위해서 갱신

                for (int i = 0; i < _moreLabels.Count; i++)
                {
                    isBlankableWord = true;

                    var sdf = _moreLabels[i] as GameObject;

                    // Words from the not-blank list are never chosen in this filtered pass.
                    if (sdf.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.NOTBLANK)   // 신경쓰기 싫은 단어 패스                   
                        continue;
                    

                    string split = sdf.GetComponent<ListeningBlankLabelManager>().CorrectWord;

                    // nonnowTopil counts every blank made so far, and the comparison stops adding
                    // once it reaches the existing blanks plus the combined shortfall.
                    if (nonnowTopil < nowBlank + nowLinking + needAllOtherCount)
                    {
                        // A true value left after the passes sends the forced pass below to work.
                        // That pass re-checks the target, so it adds nothing once the target is
                        // met.
                        isNotEnoughOtherWord = true;

                        if (split.Length > 1)
                        {
                            if (char.IsUpper(split, 0) || char.IsUpper(split, 1))  //대문자인 단어군은 블랭크 하지 않는다
                                isBlankableWord = false;
                        }

                        for (int i2 = 0; i2 < split.Length; i2++)
                        {
                            if (char.IsDigit(split, i2)) //숫자는 블랭크 하지 않는다
                                isBlankableWord = false;
                        }

                        if (split.Length < 3)   //무의미한 단어는 블랭크 하지 않는다
                            isBlankableWord = false;

                        if (isBlankableWord)
                        {
                            nonnowTopil++;

                            // Top-up blanks are typed LINKING whether or not they are real linked
                            // pairs. The numbering step treats them like the others.
                            sdf.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LINKING);

                            sdf.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text =
                                string.Empty;

                            for (int k = 0; k < _labelArray.Count; k++)
                            {
                                var labelArray = _labelArray[k] as GameObject;

                                if (sdf.GetComponent<ListeningBlankLabelManager>().Id ==
                                    labelArray.GetComponent<ListeningBlankLabelManager>().Id)
                                {
                                    // sdf came from _labelArray, so this stores the same reference
                                    // back at its Id slot.
                                    _labelArray[k] = sdf;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        isNotEnoughOtherWord = false;
                        break;
                    }
                }
            }

            // The forced pass drops the capital and digit checks and can take not-blank words. It
            // only needs CorrectWord to be longer than 2 characters.
            if (isNotEnoughOtherWord)        //위에서 기타 단어가 적을시 강제로 추가
            {
                OnMoreLabelSettingArray();          //본 문장과 기존 배열의 중복 방지 위해서 갱신

                for (int i = 0; i < _moreLabels.Count; i++)
                {
                    var sdf = _moreLabels[i] as GameObject;
                    
                    if (sdf.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.NOTHING || 
                        sdf.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.NOTBLANK)
                    {
                        if (nonnowTopil < nowBlank + nowLinking + needAllOtherCount)
                        {
                            for (int k = 0; k < _labelArray.Count; k++)                                
                            {
                                var jkl = _labelArray[k] as GameObject;   //강제로 추가만 해주는거라서 위에처럼 예외처리를 많이 하지 않았음

                                if (sdf.GetComponent<ListeningBlankLabelManager>().Id == jkl.GetComponent<ListeningBlankLabelManager>().Id &&
                                    sdf.GetComponent<ListeningBlankLabelManager>().CorrectWord.Length > 2)  //1글자 라벨과 해당 기존 of 와는 연음표시를 하지않는다.
                                {
                                    sdf.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LINKING);

                                    sdf.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = string.Empty;
                                    nonnowTopil++;
                                                                  
                                    _labelArray[k] = sdf;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Stops as soon as the target count is reached.
                            break;
                        }
                    }
                }

            }
        }



        // 학습지 단어 빈칸에 백페이퍼 참고해서도 추가하기
        OnMoreLabelSettingArray();          //본 문장과 기존 배열의 중복 방지 위해서 갱신
        // 난수 적용후 블랭크 갯수 채우기

        int nowPaperWord = 0;

        for (int i = 0; i < _labelArray.Count; i++)
        {
            // When maxMachingCount is 0 the loop ends at once.
            if(nowPaperWord >= maxMachingCount) break;  //paper_word 레벨에 따라 blank 개수를 정하자기 때문에 그 개수를 채우기 전에 while 문 break;

            var ish = _labelArray[i] as GameObject; //기존이 연음 

            // Marks a neighbour of each blank as LABEL. A neighbour qualifies only if it is not
            // already a blank or a LABEL.
            if (ish.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.SIMILAR || ish.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.LINKING)
            {
                // On 4 of 9 rolls the previous word is tried before the next word. Otherwise the
                // order is reversed.
                if (UnityEngine.Random.Range(1, 10)%2 == 0)
                {
                    // The first word has no previous neighbour, so only the next word is tried.
                    // The last word gets neither, because of the i + 1 check.
                    if (i == 0)
                    {
                        var zx = _labelArray[i + 1] as GameObject;

                        if (zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR && zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING && zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {
                            zx.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
                            OnFindIdAndSaveArray(zx);       //같은 Id 찾아내 배열 갱신
                            nowPaperWord++;
                        }
                    }
                    else if (i + 1 < _labelArray.Count)
                    {
                        var zx = _labelArray[i - 1] as GameObject;
                        var vb = _labelArray[i + 1] as GameObject;

                        if (zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR && zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING && zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {
                            zx.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
                            OnFindIdAndSaveArray(zx);       //같은 Id 찾아내 배열 갱신
                            nowPaperWord++;
                        }
                        else if (vb.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR && vb.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING && vb.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {
                            vb.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
                            OnFindIdAndSaveArray(vb);    //같은 Id 찾아내 배열 갱신
                            nowPaperWord++;
                        }
                    }


                }
                else
                {
                    if (i == 0)
                    {
                        var zx = _labelArray[i + 1] as GameObject;

                        if (zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR && zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING &&  zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {
                            zx.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
                            OnFindIdAndSaveArray(zx);       //같은 Id 찾아내 배열 갱신
                            nowPaperWord++;
                        }
                    }
                    else if (i + 1 < _labelArray.Count)
                    {
                        var zx = _labelArray[i - 1] as GameObject;
                        var vb = _labelArray[i + 1] as GameObject;

                        if (vb.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR && vb.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING && vb.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {
                            vb.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
                            OnFindIdAndSaveArray(vb);     //같은 Id 찾아내 배열 갱신
                            nowPaperWord++;
                        }
                        else if (zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR && zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING && zx.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {
                            zx.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
                            OnFindIdAndSaveArray(zx);       //같은 Id 찾아내 배열 갱신
                            nowPaperWord++;
                        }
                    }
                }

              
            }


        }

        //학습지 단어 빈칸에 백페이퍼 참고해서도 추가하기  -- 끝

        //Blank 타입 최종적으로 적용이후에 번호 매기기
      
        for (int i = 0; i < _labelArray.Count; i++)
        {
            // Blanks are numbered 1, 2, … in sentence order. LABEL words get no number.
            var ew = _labelArray[i] as GameObject;
            
            if (ew.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.SIMILAR || ew.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.LINKING)
            {
                nowOtherCount++;
                ew.GetComponent<ListeningBlankLabelManager>().OnBlankNumberSetting(nowOtherCount);
            }
        }

        
        Vector3 aa = gameObject.GetComponent<ListeningManager>().CalbezoExplain.transform.parent.transform.localPosition;
        // The explanation's parent is placed 70 units below the last row. For example, one wrapped
        // row (wordYMargin -50) with the blank parent at y -100 gives y = -220.
        gameObject.GetComponent<ListeningManager>().CalbezoExplain.transform.parent.transform.localPosition = new Vector3(aa.x , wordYMargin + _blankParent.transform.localPosition.y - 70f , aa.z);
        aa = gameObject.GetComponent<ListeningManager>().CalbezoExplain.transform.parent.transform.localPosition;

        // The background's y scale becomes the negated y, which is 220 in that example, so it
        // stretches down to the explanation.
        _bg01.transform.localScale = new Vector3(_bg01.transform.localScale.x, -aa.y, _bg01.transform.localScale.z);


        //choiceButton 위치 변경
        var choiceButton = gameObject.GetComponent<ListeningManager>().ChoiceButtonParent;
        // The choice buttons go to the background's y minus its y scale, which is just below the
        // stretched background.
        choiceButton.transform.localPosition = new Vector3(choiceButton.transform.localPosition.x, _bg01.transform.localPosition.y + -_bg01.transform.localScale.y, choiceButton.transform.localPosition.z);

        // Returns the same list held in _labelArray, so the next call destroys these labels.
        return _labelArray;
    }

    //------------------------------------------------------------------

    private void OnFindIdAndSaveArray(GameObject label)
    {
        // Writes label into the _labelArray slot with the same Id and stops at the first match.
        // Because Id equals index, this is always the label's own slot.
        int findId = label.GetComponent<ListeningBlankLabelManager>().Id;

        for (int i = 0; i < _labelArray.Count; i++)
        {
            var next = _labelArray[i] as GameObject;
            if (findId == next.GetComponent<ListeningBlankLabelManager>().Id)
            {
                _labelArray[i] = label;
                break;
            }
        }
    }



    /// <summary>
    /// Collects labels of enum value 0 or NOTBLANK from _labelArray. It then shuffles them in
    /// place, so callers see candidates in random order.
    /// </summary>
    private void OnMoreLabelSettingArray()    //빈칸이 아닌 라벨들을 _moreLabels에 모아서 섞음
    {
        _moreLabels = new ArrayList();


        int i;
        for (i = 0; i < _labelArray.Count; i++)
        {            
            var label3332 = _labelArray[i] as GameObject;
            if ((int) label3332.GetComponent<ListeningBlankLabelManager>().BlankType == 0 || label3332.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.NOTBLANK)            
                _moreLabels.Add(label3332);            
        }

        //섞기
        System.Random rng = new System.Random();
        int n = _moreLabels.Count;
        for (i = 0; i < n; i++)
        {
            System.Object tmp = _moreLabels[i];
            // This is a Fisher–Yates step that swaps slot i with a random slot from i to n - 1.
            // For example, with n = 4 and i = 1, the other slot is 1, 2 or 3.
            int first = rng.Next(n - i) + i;
            _moreLabels[i] = _moreLabels[first];
            _moreLabels[first] = tmp;
        }
    }

    
    /// <summary>
    /// Reloads both text resources on every sentence and replaces SimilarWord and _notBlankWord.
    /// </summary>
    private void OnSimilarWordToHashtableAndSettingNotBlankWord()
    {
        SimilarWord = new Hashtable();

        _streamReader = null;
        _fileInfo = null;

        string tmpStr;

        TextAsset textAsset = Resources.Load("EngliderListeningSimilarWord", typeof(TextAsset)) as TextAsset;

        StringReader stringReader = new StringReader(textAsset.text);

        while ((tmpStr = stringReader.ReadLine()) != null)
        {
            tmpStr = tmpStr.Trim();
            string[] String_sArr = tmpStr.Split(' ');

            if (String_sArr != null)
            {
                // A later line with the same first token overwrites the earlier entry.
                SimilarWord[String_sArr[0]] = String_sArr;
            }
        }

        _notBlankWord = new ArrayList();

        TextAsset textAsset2 = Resources.Load("EngliderListeningNotBlankWord", typeof(TextAsset)) as TextAsset;

        StringReader stringReader2 = new StringReader(textAsset2.text);

        while ((tmpStr = stringReader2.ReadLine()) != null)
        {
            tmpStr = tmpStr.Trim();
            // Lines are only trimmed, with no case folding, so list entries must match the
            // sentence's casing exactly.
            _notBlankWord.Add(tmpStr);
        }
    }

    /// <summary>
    /// Linear, case-sensitive scan. A word with attached punctuation, such as "it.", does not match
    /// "it".
    /// </summary>
    private bool IsNotBlankWord(string word)
    {
        foreach (string next in _notBlankWord)
        {
            if (word.Equals(next)) return true;
        }
        return false;
    }
}
