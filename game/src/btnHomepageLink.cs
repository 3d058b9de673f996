/*
 * Plays the click sound and opens the homepage address stored in AcademySelectButton.
 */
using UnityEngine;

public class btnHomepageLink : MonoBehaviour
{
    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        Application.OpenURL(AcademySelectButton.strHomePageVal);
    }
}
