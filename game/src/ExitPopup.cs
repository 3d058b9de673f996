/*
 * Button handler that plays the click sound and destroys the assigned popup object.
 */
using UnityEngine;

public class ExitPopup : MonoBehaviour
{
    public GameObject goPopup;

    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        Destroy(goPopup);
    }
}
