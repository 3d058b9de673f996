// Stand-in for NGUI 2.x UIButtonMessage: a scene's button that sends a message to its target on click.
using UnityEngine;

/// <summary>Sends functionName to target (its own object when none) when clicked, passing its own object.</summary>
public class UIButtonMessage : MonoBehaviour
{
	[HideInInspector] public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName))
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
