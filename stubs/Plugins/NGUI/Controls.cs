// Stand-in for NGUI 2.x controls: UICamera's pointer and focus, UICheckbox, UIInput, UISlider, UIScrollBar, UIPopupList, UIButton, UIButtonScale.
using System.Collections.Generic;
using UnityEngine;

/// <summary>NGUI's event camera. The host delivers the events (OnClick…) itself; this keeps the hovered and the focused object.</summary>
public class UICamera : MonoBehaviour
{
	static GameObject mSelected;

	/// <summary>The object under the pointer (the host sets it).</summary>
	public static GameObject hoveredObject;

	/// <summary>The object with the keyboard focus; a change sends OnSelect(false) to the old one and OnSelect(true) to the new one.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>A toggle. Each change sends functionName(bool) to eventReceiver (this object by default); in a radio group (radioButtonRoot) turning one on turns the others off.</summary>
public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
	public string functionName = "OnActivate";
	[HideInInspector] public Transform radioButtonRoot;
	[HideInInspector] public GameObject eventReceiver;
	[SerializeField] bool mChecked = true;
	bool mStarted;

	/// <summary>Before Start this only sets the starting state; once started a radio button cannot be turned off directly.</summary>
	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || !mStarted) Set(value); }
	}

	/// <summary>Applies startsChecked, which sends the message once.</summary>
	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }

	void Set(bool state)
	{
		if (!mStarted) { mChecked = startsChecked = state; return; }
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		mChecked = state;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A text field, shown by the label under it. The host sets text (typing) and calls Submit (the Enter key).</summary>
public class UIInput : MonoBehaviour
{
	public string functionName = "OnSubmit";
	[HideInInspector] public GameObject eventReceiver;
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			UILabel label = GetComponentInChildren<UILabel>();
			if (label != null) label.text = mText;
		}
	}

	/// <summary>Whether the field has the keyboard focus (UICamera.selectedObject).</summary>
	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}

	/// <summary>What Enter does: sends functionName(text) to eventReceiver (this object by default), then drops the focus.</summary>
	public void Submit()
	{
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		selected = false;
	}
}

/// <summary>A value from 0 to 1, which a drag moves. Each change calls onValueChange and sends functionName(float) to eventReceiver (this object by default); Start reports the value once.</summary>
public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public string functionName = "OnSliderChange";
	[HideInInspector] public GameObject eventReceiver;
	[System.NonSerialized] public OnValueChange onValueChange;
	[SerializeField] float rawValue = 1f;

	public float sliderValue { get { return rawValue; } set { Set(value, false); } }

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		Set(rawValue, true);
	}

	/// <summary>A drag along the bar moves the value with the pointer: the bar (blank art here) is 100 pixels long.</summary>
	void OnDrag(Vector2 delta) { sliderValue += delta.x / 100f; }

	void Set(float value, bool force)
	{
		float val = Mathf.Clamp01(value);
		if (val < 0.001f) val = 0f;
		if (!force && val == rawValue) return;
		rawValue = val;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
		if (onValueChange != null) onValueChange(val);
	}
}

/// <summary>A scroll bar: a position from 0 to 1 and the visible share of the content (all of it, as no panel is bound to one here).</summary>
public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mScroll;

	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }

	public float barSize { get { return 1f; } }
}

/// <summary>
/// A drop-down list; its selection starts as the first item and shows on textLabel. A click opens the items under it
/// ("Drop-down List/&lt;item&gt;"); clicking one makes it the selection and closes the list.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public UILabel textLabel;
	[SerializeField] string mSelectedItem;
	GameObject mChild;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			mSelectedItem = value;
			if (textLabel != null) textLabel.text = value;
		}
	}

	void Start() { if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) selection = items[0]; }

	void OnClick()
	{
		if (mChild != null) { Close(); return; }
		mChild = new GameObject("Drop-down List");
		mChild.transform.parent = transform;
		foreach (string item in items)
		{
			GameObject g = new GameObject(item);
			g.transform.parent = mChild.transform;
			g.AddComponent<UILabel>().text = item;
			g.AddComponent<Item>().list = this;
		}
	}

	void Close()
	{
		Destroy(mChild);
		mChild = null;
	}

	class Item : MonoBehaviour
	{
		[System.NonSerialized] public UIPopupList list;

		void OnClick()
		{
			list.selection = name;
			list.Close();
		}
	}
}

/// <summary>A button: in NGUI only hover and press tinting, which has nothing to show here.</summary>
public class UIButton : MonoBehaviour { }

/// <summary>A button's hover and press scaling, which has nothing to show here; the game only switches it on and off.</summary>
public class UIButtonScale : MonoBehaviour { }
