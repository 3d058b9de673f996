/*
 * Relays clicks to Dict_Sequence03_Setting.Mp3PlayButtonEvent on Dictation_Sequence3, if that
 * object exists.
 */
using UnityEngine;

public class Dict_Sequence03_ButtonEvent : MonoBehaviour
{
    void OnClick()
    {
        GameObject temp = GameObject.Find("Dictation_Sequence3");
        if (temp != null)
        {
            temp.GetComponent<Dict_Sequence03_Setting>().Mp3PlayButtonEvent();
        }
    }
}
