// Stand-in for Unity's immediate-mode GUI (the OnGUI debug menus): the host reads what was drawn and clicks buttons by their text.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		/// <summary>What the last OnGUI pass drew: "button: text" and "label: text".</summary>
		public static readonly List<string> Drawn = new List<string>();
		/// <summary>The text of the button the host clicks in the next OnGUI pass, or the start of it up to a space (a button whose text shows the time).</summary>
		public static string Click;

		public static bool Button(Rect position, string text)
		{
			Drawn.Add("button: " + text);
			if (Click == null || (Click != text && !text.StartsWith(Click + " "))) return false;
			Click = null;
			return true;
		}

		public static void Label(Rect position, string text) { Drawn.Add("label: " + text); }

		/// <summary>A grid of buttons: the one clicked becomes the selection.</summary>
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			for (int i = 0; i < texts.Length; i++) if (Button(position, texts[i])) selected = i;
			return selected;
		}

		/// <summary>Nothing scrolls: all that is inside is drawn, and the scroll position stays.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
