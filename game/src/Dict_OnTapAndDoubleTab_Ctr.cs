/*
 * Turns taps on three answer objects into numbered choices for Sequence_01. OnTap hands the
 * gesture to TapGestureEx.IgnoreSingleTapWhenOtherGestures with "OnSingleTap" by name, and
 * OnSingleTap maps Example_01, Example_02 and Example_03 to 1, 2 and 3.
 */
using UnityEngine;

public class Dict_OnTapAndDoubleTab_Ctr : MonoBehaviour
{
    public GameObject Sequence_01;
    public GameObject Example_01;
    public GameObject Example_02;
    public GameObject Example_03;
    
    private int iSelectNumber;

  void OnTap(TapGesture gesture)
  {
    // DoubleTap이 되지 않을 경우에만 Tap 시작 포킹 무시
    TapGestureEx.IgnoreSingleTapWhenOtherGestures(this.gameObject, "OnSingleTap", gesture);
  }
  
    /// <summary>
    /// Each matching tap raises DICT_SE01_SE02_CLICK_COUNT by one even while Sequence_01 is
    /// inactive; CheckCorrect is sent only while it is active. Taps elsewhere, or with Sequence_01
    /// unset, do nothing.
    /// </summary>
    void OnSingleTap(TapGesture gesture)
  {
    if(gesture.Selection == Example_01 && Sequence_01 != null)
    {
      iSelectNumber = 1;
      
      int iDICT_SE01_SE02_CLICK_COUNT = PlayerPrefs.GetInt("DICT_SE01_SE02_CLICK_COUNT");
      iDICT_SE01_SE02_CLICK_COUNT = iDICT_SE01_SE02_CLICK_COUNT + 1;
      PlayerPrefs.SetInt("DICT_SE01_SE02_CLICK_COUNT", iDICT_SE01_SE02_CLICK_COUNT);
      
      if(Sequence_01.activeSelf) Sequence_01.SendMessage("CheckCorrect", iSelectNumber);
      
    } else if(gesture.Selection == Example_02 && Sequence_01 != null)
    {
      iSelectNumber = 2;
      
      int iDICT_SE01_SE02_CLICK_COUNT = PlayerPrefs.GetInt("DICT_SE01_SE02_CLICK_COUNT");
      iDICT_SE01_SE02_CLICK_COUNT = iDICT_SE01_SE02_CLICK_COUNT + 1;
      PlayerPrefs.SetInt("DICT_SE01_SE02_CLICK_COUNT", iDICT_SE01_SE02_CLICK_COUNT);
      
      if(Sequence_01.activeSelf) Sequence_01.SendMessage("CheckCorrect", iSelectNumber);
    } else if(gesture.Selection == Example_03 && Sequence_01 != null)
    {
      iSelectNumber = 3;
      
      int iDICT_SE01_SE02_CLICK_COUNT = PlayerPrefs.GetInt("DICT_SE01_SE02_CLICK_COUNT");
      iDICT_SE01_SE02_CLICK_COUNT = iDICT_SE01_SE02_CLICK_COUNT + 1;
      PlayerPrefs.SetInt("DICT_SE01_SE02_CLICK_COUNT", iDICT_SE01_SE02_CLICK_COUNT);
      
      if(Sequence_01.activeSelf) Sequence_01.SendMessage("CheckCorrect", iSelectNumber);
    }
  }
}
