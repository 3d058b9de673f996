using UnityEngine;
using System;

/// <summary>
/// This builds one label group per {…} segment. A segment written as "kanji|reading" puts its
/// reading above the kanji.
/// </summary>
public class VocaCalbezoLabel : MonoBehaviour
{
    public GameObject LabelGroup;

    private bool _isMeanLabel = false;

	public void setMeanLabel(bool isMean)
    {
        _isMeanLabel = isMean;
    }

    public void SetLabel(string text)
    {
        if (text == null) return;

        //기존에 있었던 것은 깨끗하게 지운다.	
        if (LabelGroup != null)
        {
            // Only objects with this tag that are children of this label are destroyed.
            GameObject[] oldOnes = GameObject.FindGameObjectsWithTag("CalbezoLabelGroup");
            foreach (GameObject oldOne in oldOnes)
            {
                if (oldOne.transform.parent == transform) DestroyImmediate(oldOne);
            }
        }

        string wholeText = text;

        // Splitting on both braces gives empty or space-only pieces between the segments. These
        // are skipped below, but they still count toward cnt_.
        string[] eachWord = wholeText.Split('{', '}');
        int cnt_ = eachWord.Length;
        int idx = 0;
        float total = 0f;

        foreach (string word in eachWord)
        {
            //공백은 건너뛴다.
            if (word.Trim().Equals(string.Empty)) continue;

            // The UIPanel is removed from each copy so that only the parent panel draws it, while
            // the copy still receives clicks.
            GameObject temp = NGUITools.AddChild(gameObject, LabelGroup);
            // 따로 클릭데이터만 얻기 위해 패널및 라벨 삭제 해줌
            NGUITools.Destroy(temp.transform.GetComponent<UIPanel>());

            // 히라가나 라벨을 담당할 게임오브젝트.
            UILabel hiragana = temp.transform.FindChild("hiragana_label").GetComponent<UILabel>();
            // 한자 라벨을 담당할 게임오브젝트.
            UILabel hanja = temp.transform.FindChild("hanja_label").GetComponent<UILabel>();

            // 음독 / 훈독이 있을 경우 | 를 이용해 라벨 분할
            if (word.IndexOf("|") > -1)
            {
                string[] splitStr = word.Split('|');
                int wordLength = 0;
                string tempWord = string.Empty;

                for (int i = 0; i < splitStr.Length; i++)
                {
                    tempWord = splitStr[i].ToString();
                    if (i == 0)
                    {
                        wordLength = tempWord.Length;
                        hanja.text = splitStr[i].ToString();
                    }
                    else
                    {
                        hiragana.text = splitStr[i].ToString(); ;
                        // The reading is sized from the kanji's character count at 40 units each.
                        // Two kanji give a width of 80, so the reading is centered at x 40, 30
                        // units up.
                        int lineWidth = wordLength * 40;
                        hiragana.lineWidth = lineWidth;
                        hiragana.transform.localPosition = new Vector3(lineWidth / 2, 30, 0);
                    }
                }
            }
            else
            {
                hanja.text = word;
            }

            //일본어는 모든 글자의 스페이스를 구할 수 없으니 
            //글자 너비에 폰트 사이즈를 곱해 라벨 폭을 구한다.
            float fWidth = hanja.relativeSize.x;
            // relativeSize is measured in font-size units, so multiplying it by the font size
            // gives the drawn width.
            int fSize = hanja.font.size;
            float labelWidth = (fWidth * fSize);

            idx++;

            // 첫 글자 이외에는 조금씩 뒤로 이동시킨다.
            if (cnt_ > 1 && idx > 1)
            {
                // Each segment after the first starts at the total width of the segments before
                // it.
                temp.transform.localPosition = new Vector3(total, 0, 0);
            }

            total += labelWidth;

            // 한 문장일 경우
            if (cnt_ == 1)
            {
                if (_isMeanLabel)
                {
                    // 반 정도 가운데로 보기좋게 라벨덩어리를 수정한다.
                    gameObject.transform.localPosition = new Vector3(15, 80, -1);
                }
                else
                {
                    // 반 정도 가운데로 보기좋게 라벨덩어리를 수정한다.
                    gameObject.transform.localPosition = new Vector3(15, 240, -1);
                }

                hanja.lineWidth = 550;
                hanja.pivot = UIWidget.Pivot.Center;
                hanja.transform.localPosition = new Vector3(0, 0, 0);
            }
        }

        // This centers the whole row around the accumulated width. The two modes use different
        // factors, 0.5 and 0.75, and different heights.
        if (eachWord.Length > 1)
        {
            if (_isMeanLabel)
            {
                // 반 정도 가운데로 보기좋게 라벨덩어리를 수정한다.
                gameObject.transform.localPosition = new Vector3(-(total * 0.5f) + 15, 70, -1);
            }
            else
            {
                // 반 정도 가운데로 보기좋게 라벨덩어리를 수정한다.
                gameObject.transform.localPosition = new Vector3(-(total * 1.5f) / 2 + 15, 240, -1);
            }

        }

    }
	
}
