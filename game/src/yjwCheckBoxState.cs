/*
 * Enables the linked input box while the checkbox is checked; unchecking disables it and clears
 * its text, so only current input remains.
 */
using UnityEngine;

public class yjwCheckBoxState : MonoBehaviour {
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
