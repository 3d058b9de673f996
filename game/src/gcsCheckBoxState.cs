/*
 * Ties an input box to a checkbox: checking enables the input, and unchecking disables it and
 * clears its text, so text that was typed earlier does not stay behind.
 */
using UnityEngine;

public class gcsCheckBoxState : MonoBehaviour {
    public GameObject InputBox;
    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }
    
    void OnActivate (bool isStated)
    {
        if(isStated)
        {
            InputBox.GetComponent<UIInput>().enabled = true;
        }
        else
        {   
            InputBox.GetComponent<UIInput>().enabled = false;
            InputBox.GetComponent<UIInput>().text = string.Empty;
        }
    }
}
