/*
 * Holds references to a chapter row's highlight border, labels and placeholder image.
 */
using UnityEngine;

public class TP406_VodItemSetting : MonoBehaviour {

	public GameObject Border;
	public GameObject ChapterName;
	public GameObject VodTitle;
	public GameObject NoImage;
}
