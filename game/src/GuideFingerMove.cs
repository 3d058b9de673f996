/*
 * Places a tutorial finger next to a sibling object chosen by a target string and animates its
 * sprite with an endless ping-pong tween. "book" and "service" offset from sibling objects named
 * SelectedBook and BookEduList. "language" offsets from the parent, and after 3 s it asks the
 * nationPopup object to remove the guide.
 */
using UnityEngine;
using System.Collections;
using System;

public class GuideFingerMove : MonoBehaviour {
	
	public GuideFingerMove()
	{
		
	}
	

	void SetFingerPosition(string target)
	{
		Transform selectBook = transform.parent.FindChild("SelectedBook");
		Transform bookEduList = transform.parent.FindChild("BookEduList");
		Transform parentPos = transform.parent.transform;
			
		print ("transform.parent = " + transform.parent+"::::::::"+parentPos);
		
		// The finger is drawn at half scale; any other target string only applies this scale and
		// starts no animation.
		transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		if(target.Equals("book"))
		{
			transform.localPosition = new Vector3(selectBook.localPosition.x + 105, -120f, -10f);
			StartCoroutine("Move");
		} else if(target.Equals("service"))
		{
			transform.localPosition = new Vector3(bookEduList.localPosition.x + 215, -120f, -10f);
			StartCoroutine("Move");
		}else if(target.Equals("language"))
		{
			transform.localPosition = new Vector3(parentPos.localPosition.x - 150f, -50f, -10f);
			StartCoroutine("FingerMove");
		}
		
	}
	
	IEnumerator Move()
	{
		// Each cycle moves the sprite from an offset of (-40, 40) local units back to its place
		// over 0.4 s, then reverses, and pingPong repeats this without end.
		iTween.MoveFrom(transform.FindChild("FingerSprite").gameObject, iTween.Hash("x",-40, "y",40, "islocal", true, "easeType", iTween.EaseType.easeInOutCubic, "loopType", iTween.LoopType.pingPong, "delay", 0, "time", 0.4f));
		yield return null;
	}

	IEnumerator FingerMove()
	{
		iTween.MoveFrom(transform.FindChild("FingerSprite").gameObject, iTween.Hash("x",-40, "y",40, "islocal", true, "easeType", iTween.EaseType.easeInOutCubic, "loopType", iTween.LoopType.pingPong, "delay", 0, "time", 0.4f));
		// Only the language guide removes itself, 3 s after it starts.
		yield return new WaitForSeconds(3);	
		GameObject.FindGameObjectWithTag("nationPopup").SendMessage("DestroyGuideFigner");
	}
}
