/*
 * Shows a round banner for SpeedVocaManager rounds. OnSetLabel places and fills the chapter
 * labels. OnRoundStart swaps the shared material's texture to that round's image and runs a
 * two-second sound sequence. At the end, RoundGoEvent is raised, the object hides itself, and the
 * material goes back to the Ready texture.
 */
using UnityEngine;
using System;
using System.Collections;

public class RoundGo : MonoBehaviour
{
    public Camera cameraOthSize;

    public GameObject ChapterLabel;

    public GameObject ChapterLabelBG;

    public GameObject ChapterImg;

    public GameObject ChapterNameLabel;

    public Material ChangeMaterial;

    public Texture Round1;

    public Texture Round2;

    public Texture Round3;

    public Texture Ready;

    public static event EventHandler RoundGoEvent;

    public void OnSetLabel(string chapter_no, string chapter_name)
    {
        // Same layout as ReadyGoInit.setLabel, but this only places the labels. It starts no
        // sounds and changes no texture.
        ChapterLabelBG.transform.localPosition = new Vector3(ChapterImg.transform.localPosition.x + ChapterImg.transform.localScale.x + 40.0f, 200.0f, 0.0f);
        ChapterLabel.transform.localPosition = new Vector3(ChapterLabelBG.transform.localPosition.x - 1.0f, 199.0f, -1.0f);
        ChapterLabel.GetComponent<UILabel>().text = chapter_no;
        ChapterNameLabel.GetComponent<UILabel>().text = chapter_name;
    }

    public void OnRoundStart(SpeedVocaManager.Round round)
    {
        if (round == SpeedVocaManager.Round.ROUND_1)
        {
            ChangeMaterial.mainTexture = Round1;
        }
        else if (round == SpeedVocaManager.Round.ROUND_2)
        {
            ChangeMaterial.mainTexture = Round2;
        }
        else if (round == SpeedVocaManager.Round.ROUND_3)
        {
            ChangeMaterial.mainTexture = Round3;
        }
        else
        {
            // Any round other than the three numbered ones shows the Ready texture.
            ChangeMaterial.mainTexture = Ready;
        }
        StartCoroutine(OnStartAnimation(round));
    }

    IEnumerator OnStartAnimation(SpeedVocaManager.Round round)
    {
        if (round == SpeedVocaManager.Round.ROUND_1)
        {
            SoundManager.PlaySound(Sound.EFF_SVO_09);
        }
        else if (round == SpeedVocaManager.Round.ROUND_2)
        {
            SoundManager.PlaySound(Sound.EFF_SVO_10);
        }
        else if (round == SpeedVocaManager.Round.ROUND_3)
        {
            SoundManager.PlaySound(Sound.EFF_SVO_11);
        }
        else
        {
            // Rounds other than the three numbered ones reuse the round-one sound.
            SoundManager.PlaySound(Sound.EFF_SVO_09);
        }
        yield return new WaitForSeconds(1.0f);
        SoundManager.PlaySound(Sound.EFF_STU_GO);
        yield return new WaitForSeconds(1.0f);
        if (RoundGoEvent != null)
        {
            // The round is passed as the sender, boxed as object, so handlers must cast it back to
            // SpeedVocaManager.Round.
            RoundGoEvent(round, null);
        }
        gameObject.SetActive(false);
        // The shared material is reset after hiding, so later users of it see Ready until
        // OnRoundStart sets another texture.
        ChangeMaterial.mainTexture = Ready;
    }
}
