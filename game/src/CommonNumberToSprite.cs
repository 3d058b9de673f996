using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws a number as one digit sprite per character, left to right: children made from
/// Prefabs/numberToImage and tagged NumberToImage. Returns the drawn width.
/// </summary>
public class CommonNumberToSprite : MonoBehaviour
{
	public string spriteName;

	public float NumberToString(string number)
	{
		return NumberToString(number, string.Empty);
	}

	/// <summary>Draws afresh: the digits drawn before go.</summary>
	public float NumberToString(string number, string suffix)
	{
		foreach (Transform child in transform)
			if (child.CompareTag("NumberToImage"))
				NGUITools.Destroy(child.gameObject);
		return Draw(number + suffix, new List<UISprite>());
	}

	/// <summary>Redraws on the digits already drawn, adding or hiding digits as the length changes.</summary>
	public void DontDestroyNumberToString(string number, string suffix)
	{
		List<UISprite> digits = new List<UISprite>();
		foreach (Transform child in transform)
			if (child.CompareTag("NumberToImage"))
				digits.Add(child.GetComponent<UISprite>());
		Draw(number + suffix, digits);
	}

	float Draw(string text, List<UISprite> digits)
	{
		float x = 0f;
		for (int i = 0; i < text.Length; i++)
		{
			if (i == digits.Count)
			{
				GameObject digit = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/numberToImage") as GameObject);
				digit.tag = "NumberToImage";
				digits.Add(digit.GetComponent<UISprite>());
			}
			UISprite sprite = digits[i];
			sprite.gameObject.SetActive(true);
			sprite.spriteName = spriteName + text[i];
			sprite.MakePixelPerfect();
			sprite.transform.localPosition = new Vector3(x, 0f, 0f);
			// A "1" is narrower than the other digits.
			x += text[i] == '1' ? 19.5f : 22.5f;
		}
		for (int i = text.Length; i < digits.Count; i++)
			digits[i].gameObject.SetActive(false);
		return x;
	}
}
