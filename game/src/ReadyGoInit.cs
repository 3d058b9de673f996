/*
 * Shows the chapter number and name over the ready texture. It plays a ready sound and then a go
 * sound one second apart, raises ReadyGoEnd and hides itself.
 */
using UnityEngine;
using System.Collections;
using System;

public class ReadyGoInit : MonoBehaviour
{
    public Camera cameraOthSize;
    public GameObject ChapterLabel;
    public GameObject ChapterLabelBG;
    public GameObject ChapterImg;
    public GameObject ChapterNameLabel;
    public Material ChangeMaterial;
    public Texture ReadyTexture;
    public static event EventHandler ReadyGoEnd;

    void Start()
    {
        ChangeMaterial.mainTexture = this.ReadyTexture;
    }

    public void setLabel(string chapter_no, string chapter_name)
    {
        ChangeMaterial.mainTexture = this.ReadyTexture;
        // The background goes 40 units right of ChapterImg's x plus its x scale. The label is
        // placed one unit left of and in front of that background, so the background must be moved
        // first.
        ChapterLabelBG.transform.localPosition = new Vector3(ChapterImg.transform.localPosition.x + ChapterImg.transform.localScale.x + 40.0f, 200.0f, 0.0f);
        ChapterLabel.transform.localPosition = new Vector3(ChapterLabelBG.transform.localPosition.x - 1.0f, 199.0f, -1.0f);
        ChapterLabel.GetComponent<UILabel>().text = chapter_no;
        ChapterNameLabel.GetComponent<UILabel>().text = chapter_name;
        StartCoroutine(ReadyAction());
    }

    IEnumerator ReadyAction()
    {
        SoundManager.PlaySound(Sound.EFF_STU_RDY);
        yield return new WaitForSeconds(1.0f);
        SoundManager.PlaySound(Sound.EFF_STU_GO);
        yield return new WaitForSeconds(1.0f);
        // The null check skips raising the event when nothing is subscribed. The event args are
        // null.
        if (ReadyGoEnd != null)
        {
            ReadyGoEnd(this, null);
        }
        gameObject.SetActive(false);
    }
}
