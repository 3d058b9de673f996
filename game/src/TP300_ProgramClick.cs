/*
 * After the click sound, sends this GameObject's name to UIRoot as program_seq for a program
 * search; nothing is sent when no UIRoot is tagged.
 */
using UnityEngine;
using System.Collections;

public class TP300_ProgramClick : MonoBehaviour
{


	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		GameObject root=GameObject.FindGameObjectWithTag("UIRoot");
		if(root != null){
			string sel_seq = gameObject.name.ToString();
			
			Hashtable ht = new Hashtable();
			ht.Add("program_seq",sel_seq);
			// 로컬 DB에서 파일 목록 불러오기
			root.SendMessage("BookListSearchProgram",ht);
		}
	}
}
