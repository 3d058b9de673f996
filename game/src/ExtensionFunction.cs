/*
 * Sets a UIButton's look and whether it takes clicks. Colour and visibility go to every UISprite
 * under the button, inactive ones included, while clicks are switched by the collider on the
 * button's own object.
 */
using UnityEngine;

/// <summary>
/// Button states drawn on the button's sprites: EnableButtonSprite/DisableButtonSprite draw it usable or
/// greyed, VisibleOn/Off show or hide it, Enable/Disable also switch its collider.
/// </summary>
public static class ExtensionFunction
{
	/// <summary>
	/// Grey at half intensity with full alpha, so a disabled button stays opaque.
	/// </summary>
	static readonly Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	public static void EnableButtonSprite(this UIButton button)
	{
		foreach (UISprite sprite in button.GetComponentsInChildren<UISprite>(true))
			sprite.color = Color.white;
	}

	public static void DisableButtonSprite(this UIButton button)
	{
		foreach (UISprite sprite in button.GetComponentsInChildren<UISprite>(true))
			sprite.color = disabledColor;
	}

	public static void VisibleOnButtonSprite(this UIButton button)
	{
		SetVisible(button, true);
	}

	public static void VisibleOffButtonSprite(this UIButton button)
	{
		SetVisible(button, false);
	}

	public static void Enable(this UIButton button)
	{
		SetCollider(button, true);
		button.EnableButtonSprite();
	}

	public static void Disable(this UIButton button)
	{
		SetCollider(button, false);
		button.DisableButtonSprite();
	}

	static void SetVisible(UIButton button, bool visible)
	{
		foreach (UISprite sprite in button.GetComponentsInChildren<UISprite>(true))
			sprite.enabled = visible;
		// Hiding also turns off clicks. Showing turns them back on even after Disable, and leaves
		// the grey colour as it was.
		SetCollider(button, visible);
	}

	/// <summary>
	/// Colliders on child objects are left alone, and a button without a collider is skipped.
	/// </summary>
	static void SetCollider(UIButton button, bool enabled)
	{
		Collider collider = button.GetComponent<Collider>();
		if (collider != null)
			collider.enabled = enabled;
	}
}
