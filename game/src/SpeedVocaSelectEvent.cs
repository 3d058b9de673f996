/*
 * Reports a tap on a choice button: OnClick looks up the object tagged SpeedVocaRoot on every tap
 * and passes this button's IsCorrect to its SpeedVocaManager, doing nothing if no such object
 * exists.
 */
using UnityEngine;

public class SpeedVocaSelectEvent : MonoBehaviour 
{
    public bool IsCorrect = false;
    private GameObject _root;

    private void OnClick()
    {
        _root = GameObject.FindGameObjectWithTag("SpeedVocaRoot");
        if (_root != null)
        {
            _root.GetComponent<SpeedVocaManager>().OnSelectButtonEvent(IsCorrect);
        }
    }
}
