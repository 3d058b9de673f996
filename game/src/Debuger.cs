/*
 * Its only member is an empty OnGUI, so nothing is drawn.
 */
using UnityEngine;

public class Debuger : MonoBehaviour
{
	private void OnGUI()
	{
	}
}
