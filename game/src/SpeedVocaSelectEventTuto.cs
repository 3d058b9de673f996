/*
 * Reports a tap on a tutorial choice button: OnClick finds the SpeedVocaRoot-tagged object on
 * every tap and passes IsCorrect to its SpeedVocaTutorial, or does nothing if there is none.
 */
using UnityEngine;

public class SpeedVocaSelectEventTuto : MonoBehaviour 
{
    public bool IsCorrect = false;
    private GameObject _root;

    private void OnClick()
    {
        _root = GameObject.FindGameObjectWithTag("SpeedVocaRoot");
        if (_root != null)
        {
            _root.GetComponent<SpeedVocaTutorial>().OnSelectButtonEvent(IsCorrect);
        }
    }
}
