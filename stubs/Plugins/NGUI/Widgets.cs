// Stand-in for NGUI 2.x widgets: UIWidget, UILabel, UISprite, UITexture, and the UIFont and UIAtlas they draw with.
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { Left = 3, Center, BottomLeft = 6, BottomRight = 8 }

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { color.a = value; } }

	/// <summary>Whether the widget shows: set by its panel from alpha and clipping (UIPanel.Refresh, each LateUpdate); a disabled panel draws none.</summary>
	public bool isVisible
	{
		get { UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject); return mVisible && (panel == null || panel.enabled); }
		internal set { mVisible = value; }
	}
	bool mVisible = true;

	/// <summary>Size before the transform's scale: 1×1 for sprites and textures, whose scale is their size in pixels.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>Snaps the position to whole pixels; subclasses first set the scale to the pixel size of their content.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}

	/// <summary>The four corners in world space: the rectangle of relativeSize placed by the pivot, through the transform.</summary>
	internal Vector3[] WorldCorners()
	{
		Vector2 s = relativeSize;
		float x0 = -0.5f * ((int)pivot % 3) * s.x, y0 = 0.5f * ((int)pivot / 3) * s.y;
		Transform t = transform;
		return new[] { t.TransformPoint(new Vector3(x0, y0 - s.y, 0f)), t.TransformPoint(new Vector3(x0, y0, 0f)),
			t.TransformPoint(new Vector3(x0 + s.x, y0, 0f)), t.TransformPoint(new Vector3(x0 + s.x, y0 - s.y, 0f)) };
	}
}

public class UILabel : UIWidget
{
	public enum Effect { Outline = 2 }

	public UIFont font;
	[SerializeField] string mText = "";
	public int lineWidth;
	public Effect effectStyle;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// <summary>The text as drawn: wrapped at lineWidth pixels.</summary>
	public string processedText
	{
		get { return font == null ? mText : font.WrapText(mText, lineWidth > 0 && font.size > 0 ? (float)lineWidth / font.size : 0f); }
	}

	/// <summary>The printed size of the processed text in units of the font size (pixels = relativeSize × font.size).</summary>
	public override Vector2 relativeSize
	{
		get
		{
			string p = processedText;
			return font == null || p.Length == 0 ? Vector2.one : font.CalculatePrintedSize(p, true, UIFont.SymbolStyle.None);
		}
	}

	public override void MakePixelPerfect()
	{
		if (font != null) transform.localScale = new Vector3(font.size, font.size, 1f);
		base.MakePixelPerfect();
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	/// <summary>The atlas entry of spriteName: a blank one, as the atlases are blank.</summary>
	public UIAtlas.Sprite GetAtlasSprite() { return atlas == null ? null : new UIAtlas.Sprite(); }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture != null) transform.localScale = new Vector3(mainTexture.width, mainTexture.height, 1f);
		base.MakePixelPerfect();
	}
}

/// <summary>A sprite sheet: named rectangles. The atlases are blank art here, so every sprite in them is empty.</summary>
public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public Rect outer;
	}
}

/// <summary>
/// A font measured by rule: each character is half an em wide (a full em from U+1100 on: Hangul, kana, CJK),
/// each line one em high; NGUI colour codes ([rrggbb], [-]) take no room when encoding is on.
/// </summary>
public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None }

	static readonly Regex Code = new Regex(@"\G\[([0-9a-fA-F]{6}|-)\]");

	public int size = 20;
	public Font dynamicFont;
	public Material material;

	/// <summary>The size of the printed text in units of the font size: widest line by number of lines.</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		float width = 0f;
		foreach (string line in lines)
		{
			float w = 0f;
			for (int i = 0; i < line.Length; i++) w += Advance(line, ref i, encoding);
			width = Mathf.Max(width, w);
		}
		return new Vector2(width, lines.Length);
	}

	/// <summary>Breaks lines wider than maxWidth (in ems; 0: no limit) at the last space, or inside a word that has none; ends after maxLines lines (0: no limit), before the word that does not fit.</summary>
	internal string WrapText(string text, float maxWidth)
	{
		var sb = new StringBuilder();
		int lastSpace = -1;
		float x = 0f;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '\n')
			{
				sb.Append(c); x = 0f; lastSpace = -1;
				continue;
			}
			int start = i;
			float w = Advance(text, ref i, true);
			if (maxWidth > 0f && x > 0f && x + w > maxWidth)
			{
				if (c == ' ') { sb.Append('\n'); x = 0f; lastSpace = -1; continue; }
				if (lastSpace >= 0)
				{
					sb[lastSpace] = '\n';
					string rest = sb.ToString(lastSpace + 1, sb.Length - lastSpace - 1);
					x = CalculatePrintedSize(rest, true, SymbolStyle.None).x;
					lastSpace = -1;
				}
				else { sb.Append('\n'); x = 0f; }
			}
			if (c == ' ') lastSpace = sb.Length;
			sb.Append(text, start, i - start + 1);
			x += w;
		}
		return sb.ToString();
	}

	/// <summary>The width of the character at i; a colour code is skipped whole (i moves to its end) and has none.</summary>
	static float Advance(string s, ref int i, bool encoding)
	{
		if (encoding && s[i] == '[')
		{
			Match m = Code.Match(s, i);
			if (m.Success) { i += m.Length - 1; return 0f; }
		}
		return s[i] >= '\u1100' ? 1f : 0.5f;
	}
}
