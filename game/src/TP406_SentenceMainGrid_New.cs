using UnityEngine;
using System.Collections;

public class TP406_SentenceMainGrid_New : MonoBehaviour 
{
	public string Chapter_code;		// 해당 챕터 코드
	public string Chapter_no;		// 해당 챕터 번호
	public ArrayList SubItems;		// SubGrid
	public float PositionY;			// 카테고리 Item의 Y좌표
	public float CurrentHeight;		// 접힐때 Height, 펼쳐질때 overCurrentHeight
	
	/// <summary>
	/// Children are collected only on the first call. Later calls return the cached list even if
	/// TP406_SubGrid has changed.
	/// </summary>
	public void OnSubItemSet() {	//SubGrid 하는 역할.
		if(SubItems == null) {
			SubItems = new ArrayList();
			foreach(Transform child in transform.Find("TP406_SubGrid").gameObject.transform) {
				SubItems.Add(child.gameObject);
			}
		}
	}
}
