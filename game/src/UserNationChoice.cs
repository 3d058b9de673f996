using UnityEngine;

/// <summary>
/// The first-run nation and language popup (Prefabs/UserNationChoice). OptionsController beside it
/// stores the chosen language; when the choice closes the menu, the start-up goes on to the version check.
/// </summary>
public class UserNationChoice : MonoBehaviour
{
	void HideMenu()
	{
		GameObject todoCheck = GameObject.FindGameObjectWithTag("TodoCheck");
		if (todoCheck != null)
			todoCheck.SendMessage("OnVersionCheckStart");
		Destroy(gameObject);
	}
}
