/*
 * Holds a sentence code and number as plain serialized fields.
 */
using UnityEngine;

public class TP406_ChapterSubDataSetting : MonoBehaviour 
{
	public string Chap_sent_cd;
	public string Chap_sent_no;
}
