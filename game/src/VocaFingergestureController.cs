/*
 * Holds a camera reference; OnTap ignores taps, and getZoom is true only when the camera's local z
 * equals exactly -1.0124.
 */
using UnityEngine;

public class VocaFingergestureController : MonoBehaviour {

	public GameObject mainCamera;

	GameObject _selection;

	void OnTap(TapGesture geture) { 
	}

	bool getZoom()
	{
		if(mainCamera.transform.localPosition.z == -1.0124f)
		{
			return true;
		}
		return false;
	}
}
