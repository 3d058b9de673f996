/*
 * Shows the Hashtable value under key_name in the attached UILabel as a bracketed percentage, with
 * an empty value shown as 0, so 12 becomes (12%); a missing or null value leaves the label
 * unchanged.
 */
using UnityEngine;
using System.Collections;

public class SettingTextForRanking : MonoBehaviour
{  
    public string key_name;
    
    private void LoadText (Hashtable hashtable)
    {
        if (hashtable [key_name] != null) {
            UILabel label = GetComponent<UILabel> ();
            string incorrectPoint = hashtable [key_name].ToString ();
            
            if (incorrectPoint.Equals (string.Empty)) {
                incorrectPoint = "0";
            }
            
            label.text = "(" + incorrectPoint + "%)";       
        }
    }
}
