/*
 * Shows the remaining word count with up to three digit sprites, each named icon_educombo_num
 * followed by one digit. OnInit stores the count and redraws it, and OnWordCountDegree lowers it
 * by one through OnInit. Negative counts and counts over three digits are stored but leave the
 * display as it was.
 */
using UnityEngine;

public class SpeedVocaWordCountGroupManager : MonoBehaviour
{
    public GameObject Num1;
    public GameObject Num2;
    public GameObject Num3;

    private int _totalCount;
    private string _spriteName = "icon_educombo_num";

    /// <summary>
    /// Starts by showing a single 0.
    /// </summary>
    private void Awake()
    {
        Num1.SetActive(true);
        Num1.GetComponent<UISprite>().spriteName = _spriteName + "0";
        Num2.SetActive(false);
        Num3.SetActive(false);
    }
    public int GetRemainWordCount() { return _totalCount; }

    public void OnInit(int totalWordCount)
    {
        // Stored before the checks, so GetRemainWordCount returns even a value that is not shown.
        _totalCount = totalWordCount;
        // A negative value, such as from decrementing 0, keeps the previous digits on screen.
        if (totalWordCount >= 0)
        {
            string tempTotalWordCount = totalWordCount.ToString();

            if (tempTotalWordCount.Length == 1)
            {
                Num1.SetActive(true);
                Num2.SetActive(false);
                Num3.SetActive(false);

                // Digit characters are appended to the prefix: 42 gives icon_educombo_num4 then
                // icon_educombo_num2.
                Num1.GetComponent<UISprite>().spriteName = _spriteName + tempTotalWordCount[0];
                Num1.GetComponent<UISprite>().MakePixelPerfect();
            }
            else if (tempTotalWordCount.Length == 2)
            {
                Num1.SetActive(true);
                Num2.SetActive(true);
                Num3.SetActive(false);

                Num1.GetComponent<UISprite>().spriteName = _spriteName + tempTotalWordCount[0];
                Num2.GetComponent<UISprite>().spriteName = _spriteName + tempTotalWordCount[1];

                Num1.GetComponent<UISprite>().MakePixelPerfect();
                Num2.GetComponent<UISprite>().MakePixelPerfect();
            }
            else if (tempTotalWordCount.Length == 3)
            {
                Num1.SetActive(true);
                Num2.SetActive(true);
                Num3.SetActive(true);

                Num1.GetComponent<UISprite>().spriteName = _spriteName + tempTotalWordCount[0];
                Num2.GetComponent<UISprite>().spriteName = _spriteName + tempTotalWordCount[1];
                Num3.GetComponent<UISprite>().spriteName = _spriteName + tempTotalWordCount[2];

                Num1.GetComponent<UISprite>().MakePixelPerfect();
                Num2.GetComponent<UISprite>().MakePixelPerfect();
                Num3.GetComponent<UISprite>().MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// Goes through OnInit, so 10 becomes 9 and the second digit sprite is hidden.
    /// </summary>
    public void OnWordCountDegree()
    {
        OnInit(_totalCount - 1);
    }
}
