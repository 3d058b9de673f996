/*
 * Lays out the round-win markers for both players in a battle and lights them one by one. Start
 * places the player's group near the left screen edge and the rival's near the right. It then
 * loads both portrait textures through SendMessage, using ValueManagerBattle's info. IsMyRoundAdd
 * and IsOtherRoundAdd each turn on the first marker still showing "ico_victory_off". They return
 * true once the third marker is lit.
 */
using UnityEngine;

public class NewSentenceBattleRoundManager : MonoBehaviour {


    public Camera OthCamera;

    public GameObject MyRound;
    public GameObject OtherRound;

    public bool IsMyWin;
    public bool IsOtherWin;

    /// <summary>
    /// The player's win count, stored as a string from "0" to "3".
    /// </summary>
    public string MyWinCount;
    void Start() {
        MyWinCount = "0";
        // For example, orthographicSize 1 and width 960 give 480. MyRound then goes to x = -400
        // and OtherRound to x = 465.
        float windowHalfWidth = OthCamera.orthographicSize * Screen.width/2;
        MyRound.transform.localPosition = new Vector3(-windowHalfWidth + 80f, MyRound.transform.localPosition.y, MyRound.transform.localPosition.z);
        // The rival group takes its y and z from MyRound, so both groups sit at the same height
        // and depth.
        OtherRound.transform.localPosition = new Vector3(windowHalfWidth -15f, MyRound.transform.localPosition.y, MyRound.transform.localPosition.z);
        MyRound.transform.FindChild("Texture").gameObject.SendMessage("LoadTextureFromFileOrWWW", ValueManagerBattle.Battle_MyInfo);
        OtherRound.transform.FindChild("Texture").gameObject.SendMessage("LoadTextureFromFileOrWWW", ValueManagerBattle.Battle_RivalInfo);
    }

    public bool IsMyRoundAdd() {
        SoundManager.PlaySound(Sound.EFF_BATTLE_CHECK_ROUND_WIN);
        // Requires children named "1", "2" and "3" that each carry a UISprite. The markers are
        // checked in that order.
        if (MyRound.transform.FindChild("1").GetComponent<UISprite>().spriteName == "ico_victory_off") {
            MyWinCount = "1";
            MyRound.transform.FindChild("1").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(MyRound.transform.FindChild("1").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));
            // The first and second wins return false. Only lighting the third marker returns true.
            IsMyWin= false;
        } else if (MyRound.transform.FindChild("2").GetComponent<UISprite>().spriteName == "ico_victory_off") {
            MyWinCount = "2";
            MyRound.transform.FindChild("2").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(MyRound.transform.FindChild("2").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));
            IsMyWin = false;
        } else if (MyRound.transform.FindChild("3").GetComponent<UISprite>().spriteName == "ico_victory_off") {
            MyWinCount = "3";
            MyRound.transform.FindChild("3").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(MyRound.transform.FindChild("3").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));
            IsMyWin = true;
        } else {
            MyWinCount = "3";
            IsMyWin = true;
        }
        return IsMyWin;
    }


    /// <summary>
    /// Works the same way for the rival's markers. It plays the error sound and keeps no count
    /// string.
    /// </summary>
    public bool IsOtherRoundAdd() {
        SoundManager.PlaySound(Sound.EFF_ERR);
        if (OtherRound.transform.FindChild("1").GetComponent<UISprite>().spriteName == "ico_victory_off") {
            OtherRound.transform.FindChild("1").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(OtherRound.transform.FindChild("1").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));
            IsOtherWin = false;
        } else if (OtherRound.transform.FindChild("2").GetComponent<UISprite>().spriteName == "ico_victory_off") {
            OtherRound.transform.FindChild("2").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(OtherRound.transform.FindChild("2").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));
            IsOtherWin = false;
        } else if (OtherRound.transform.FindChild("3").GetComponent<UISprite>().spriteName == "ico_victory_off") {
            OtherRound.transform.FindChild("3").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(OtherRound.transform.FindChild("3").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));
            IsOtherWin = true;
        } else {
            IsOtherWin = true;
        }
        return IsOtherWin;
    }
}
