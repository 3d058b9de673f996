// Stand-in for Unity's immediate-mode GUI (the OnGUI debug menus): the host reads what was drawn and clicks buttons by their text.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		/// <summary>What the last OnGUI pass drew: "button: text" and "label: text".</summary>
		public static readonly List<string> Drawn = new List<string>();
		/// <summary>The text of the button the host clicks in the next OnGUI pass.</summary>
		public static string Click;

		public static bool Button(Rect position, string text)
		{
			Drawn.Add("button: " + text);
			if (Click != text) return false;
			Click = null;
			return true;
		}

		public static void Label(Rect position, string text) { Drawn.Add("label: " + text); }
	}
}
