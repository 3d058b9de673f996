/*
 * Draws a one-column selection grid of four labels and stores the chosen index in selGridInt.
 */
using UnityEngine;

public class DistributeSetting : MonoBehaviour
{
	public int selGridInt;
	public string[] selStrings = new string[]{"Grid 1", "Grid 2", "Grid 3", "Grid 4"};

	private void OnGUI()
	{
		selGridInt = GUI.SelectionGrid(new Rect (55, 55, 100, 30), selGridInt, selStrings, 1);
	}
}
