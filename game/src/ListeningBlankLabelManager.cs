/*
 * Lays out and drives one blank slot in a listening exercise: a word label with an underline
 * ("Dot"), a background box with a number badge, a correct/incorrect mark ("OX") and a keyboard
 * icon. OnUiAndTextSetting sizes every part from the rendered text width and returns the box
 * width. OnWordState and OnBlankNumberSetting then choose which parts are visible. Two coroutines
 * handle feedback: a one-shot fade of the mark, and a looping pulse of the box that runs until
 * OnStopBlankAnimation clears _isAnimationState.
 */
using UnityEngine;
using System.Collections;

public class ListeningBlankLabelManager : MonoBehaviour
{
	public GameObject Bg;
    public GameObject Label;
    public GameObject LabelNumber;
    public GameObject Dot;
    public GameObject OX;
    public GameObject Keyboard;

    public ListeningBlankType BlankType;
    public string CorrectWord;
    public int WordCnt;
    public int Id;

    /// <summary>
    /// Keeps the pulse loop in OnBlankAnimationStart running; OnStopBlankAnimation sets it to
    /// false.
    /// </summary>
    private bool _isAnimationState;

    /// <summary>
    /// Horizontal padding in pixels, added to each side of the text when the box is sized.
    /// </summary>
    private float _margin = 6f;
    private float _animationDuration = 0.5f;

    /// <summary>
    /// Text width is relativeSize.x * font.size. With relativeSize.x 3 and font size 20 that is 60,
    /// so the dot line is 60 wide and Bg is 60 + 2*6 = 72. The number badge sits at x 36, and OX at
    /// Bg.x + 36 with the keyboard 20 above it. Bg must be scaled before the badge and OX are
    /// placed, because both read its new scale; the returned width is 72.
    /// </summary>
    public float OnUiAndTextSetting(string text)
    {
        OX.SetActive(false);
        Keyboard.SetActive(false);

        Label.GetComponent<UILabel>().text = text;
        Label.GetComponent<UILabel>().MakePixelPerfect();
        Label.transform.localPosition = new Vector3(_margin, -8, -5);
        Dot.transform.localPosition = new Vector3(Label.transform.localPosition.x, -30f, -1);
        Dot.transform.localScale = new Vector3(Label.GetComponent<UILabel>().relativeSize.x * Label.GetComponent<UILabel>().font.size, Dot.transform.localScale.y, Dot.transform.localScale.z);
        Bg.transform.localPosition = new Vector3(Bg.transform.localPosition.x, Bg.transform.localPosition.y, -1);
        Bg.transform.localScale = new Vector3(Label.GetComponent<UILabel>().relativeSize.x * Label.GetComponent<UILabel>().font.size + _margin * 2, Bg.transform.localScale.y, Bg.transform.localScale.z);
        LabelNumber.transform.localPosition = new Vector3(Bg.transform.localScale.x / 2, Label.transform.localPosition.y, -5);
        OX.transform.localPosition = new Vector3(Bg.transform.localPosition.x + Bg.transform.localScale.x / 2, OX.transform.localPosition.y, OX.transform.localPosition.z);
        Keyboard.transform.localPosition = new Vector3(OX.transform.localPosition.x, OX.transform.localPosition.y + 20, Keyboard.transform.localPosition.z);
        Bg.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;

        return Bg.transform.localScale.x;
    }


    /// <summary>
    /// Turns the slot into a numbered box: badge and background shown, underline hidden.
    /// </summary>
    public void OnBlankNumberSetting(int number)
    {
        LabelNumber.SetActive(true);
        Bg.SetActive(true);
        Dot.SetActive(false);
        LabelNumber.GetComponent<UILabel>().text = number.ToString();
    }


    /// <summary>
    /// LINKING and SIMILAR show the same parts, as do NOTHING and the default. Only LABEL hides the
    /// keyboard, and no case touches OX.
    /// </summary>
    public void OnWordState(ListeningBlankType type)
    {
        BlankType = type;

        switch(type)
        {
            case ListeningBlankType.NOTHING:
                Bg.SetActive(false);
                Label.SetActive(false);
                LabelNumber.SetActive(false);
                Dot.SetActive(false);
                break;
            case ListeningBlankType.LABEL:
                Bg.SetActive(false);
                Label.SetActive(true);
                LabelNumber.SetActive(false);
                Dot.SetActive(false);
                Keyboard.SetActive(false);
                break;
            case ListeningBlankType.DOTLINE:
                Bg.SetActive(false);
                Label.SetActive(false);
                LabelNumber.SetActive(false);
                Dot.SetActive(true);
                break;
            case ListeningBlankType.LINKING:
                Bg.SetActive(true);
                Label.SetActive(true);
                LabelNumber.SetActive(false);
                Dot.SetActive(false);
                break;
            case ListeningBlankType.SIMILAR:
                Bg.SetActive(true);
                Label.SetActive(true);
                LabelNumber.SetActive(false);
                Dot.SetActive(false);
                break;
            default:
                Bg.SetActive(false);
                Label.SetActive(false);
                LabelNumber.SetActive(false);
                Dot.SetActive(false);
                break;
        }
    }

    public void OnOXAnimation(bool isO)
    {
        StartCoroutine(OnAnimation(isO));
    }

    /// <summary>
    /// Shows the mark and fades its alpha to 1 over 0.5 s. After 1 s the alpha is reset to 0 and
    /// the mark hidden, so the next fade starts from transparent.
    /// </summary>
    IEnumerator OnAnimation(bool isO)
    {
        OX.SetActive(true);

        if (isO)
        {
            // A correct answer also switches the slot to LABEL so the word itself shows.
            OnWordState(ListeningBlankType.LABEL);
            OX.GetComponent<UISprite>().spriteName = "ico_so";
        }
        else
        {
            OX.GetComponent<UISprite>().spriteName = "ico_sx";
        }
        
        TweenAlpha.Begin(OX, _animationDuration, 1f);

        yield return new WaitForSeconds(_animationDuration + 0.5f);

        OX.GetComponent<UISprite>().alpha = 0f;
        OX.SetActive(false);
    }

    public void OnBlankAnimation()
    {
        _isAnimationState = true;
        // Started by name so that OnStopBlankAnimation can stop it with StopCoroutine(string).
        StartCoroutine("OnBlankAnimationStart");
    }

    IEnumerator OnBlankAnimationStart()
    {
        // Each pass lasts 2 s: a punch-scale plus a fade to white, then a punch-scale plus a fade
        // to red. The loop ends when the flag is cleared.
        while (_isAnimationState)
        {
            iTween.PunchScale(Bg, iTween.Hash("x", 10f, "y", 5f, "time", .9f));
            TweenColor.Begin(Bg, 1f, new Vector4(1, 1, 1, 1));
            yield return new WaitForSeconds(1);
            iTween.PunchScale(Bg, iTween.Hash("x", 10f, "y", 5f, "time", .9f));
            TweenColor.Begin(Bg, 1f, new Vector4(1, 0, 0, 1));
            yield return new WaitForSeconds(1);
        }

        yield return null;
    }

    public void OnStopBlankAnimation()
    {
        _isAnimationState = false;
        StopCoroutine("OnBlankAnimationStart");
    }
}
