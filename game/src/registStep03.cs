/*
 * Pre-checks the nation checkbox that matches the current language. The default is "KR". Each
 * entry from Nations whose second element equals the language, ignoring case, replaces it with
 * that entry's seventh element. The last match wins. Then every child checkbox whose trimmed name
 * equals that code, ignoring case, is checked; the others are left as they are.
 */
using UnityEngine;
using System;
using System.Collections;

public class registStep03 : MonoBehaviour
{
    public GameObject NationSelectCheckBoxs;
    void Start()
    {

    }
    void CheckBoxDefaultSelect()
    {
        string currentLanguage = Localization.instance.currentLanguage;

        string strCountry = "KR";
        ArrayList arrNationList = Nations.ArrNationLanguageList();
        string[] tempArr;
        for (int i=0; i<arrNationList.Count; i++)
        {
            tempArr = (string[])arrNationList[i];
            if (currentLanguage.ToString().ToUpper() == tempArr[1].ToString().ToUpper())
            {
                strCountry = tempArr[6].ToString();
            }
        }

        UICheckbox[] checkBoxes = NationSelectCheckBoxs.GetComponentsInChildren<UICheckbox>();
        for (int i = 0; i < checkBoxes.Length; i++)
        {
            // Checkbox names act as country codes here, so a box named "jp " still matches "JP".
            if (checkBoxes[i].name.ToString().ToUpper().Trim() == strCountry.ToUpper().Trim())
            {
                checkBoxes[i].isChecked = true;
            }
        }
    }
}
