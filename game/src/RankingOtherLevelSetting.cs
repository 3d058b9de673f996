/*
 * Builds a row of digit sprites from the value under key_name in a hashtable. It adds one pref
 * child per character, spaces the children by digit width, then shifts the row left for two- or
 * three-character values.
 */
using UnityEngine;
using System;
using System.Collections;

public class RankingOtherLevelSetting : MonoBehaviour
{
    public string key_name;

    public string sprite_name;

    public GameObject pref;

    /// <summary>
    /// 다른 단계수 레이블들을 설정.
    /// </summary>
    /// <param name="hashtable">Hashtable.</param>
    void LoadOtherLevel(System.Collections.Hashtable hashtable)
    {
        // A missing key leaves the object unchanged: nothing is created and nothing is moved.
        if (hashtable[key_name] != null)
        {
            string tempStr = hashtable[key_name].ToString();
            float x_position = 0.0f;
            for (int i = 0; i < tempStr.Length; i++)
            {
                GameObject imgNum = NGUITools.AddChild(this.gameObject, pref);
                UISprite uiSprite = imgNum.GetComponentInChildren<UISprite>();
                uiSprite.spriteName = sprite_name + tempStr[i];
                uiSprite.MakePixelPerfect();
                uiSprite.transform.localPosition = new Vector3(x_position, 0, -4);
                // The digit 1 is narrower, so it advances the next position by 19.5 instead of
                // 22.5. For "105" the sprites sit at x 0, 19.5 and 42.
                if (tempStr[i].ToString().Equals("1"))
                {
                    x_position = x_position + 19.5f;
                }
                else
                {
                    x_position = x_position + 22.5f;
                }
            }
            // Only lengths 2 and 3 recenter the row; other lengths keep the object's current
            // position.
            if (tempStr.Length == 2)
            {
                gameObject.transform.localPosition = new Vector3(-10, 5, 0);
            }
            else if (tempStr.Length == 3)
            {
                gameObject.transform.localPosition = new Vector3(-22, 5, 0);
            }
        }
    }
}
