/*
 * Forwards a button click to the notice bar as OnAccept or OnReject, chosen by targetName, after
 * playing the click sound and disabling this button's collider.
 */
using UnityEngine;

public class BattleNoticeBarEventReceiver : MonoBehaviour
{
    public GameObject battelNoticeBar;
    public string targetName;

    void OnClick()
    {
        SoundManager.PlaySound (Sound.EFF_BTN_CLK);

        BoxCollider selectedBox = GetComponent<BoxCollider>();
        if (selectedBox != null)
        {
            // Disabling the collider blocks repeat clicks on this button. The bar also ignores a
            // second answer.
            selectedBox.enabled = false;
        }

        if ("ACCEPT_BTN".Equals(targetName))
        {
            if (battelNoticeBar != null)
            {
                battelNoticeBar.SendMessage("OnAccept");
            }
        }
        else if ("REJECT_BTN".Equals(targetName))
        {
            if (battelNoticeBar != null)
            {
                battelNoticeBar.SendMessage("OnReject");
            }
        }
    }
}
