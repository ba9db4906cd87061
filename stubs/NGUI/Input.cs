// Stand-in for the NGUI kit: events (EventDelegate, UICamera) and the widgets that take taps and
// drags (UIButton, UISlider, UIDragScrollView). Plain stand-in written from the game's calls: input
// arrives as the engine messages OnClick, OnPress(bool) and OnDrag(Vector2). Not the kit.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public void Execute()
	{
		if (callback != null) callback();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) if (del != null) del.Execute();
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public GameObject pressed;
	}

	/// <summary>The touch being handled; its pressed object is set while a message is delivered.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static Vector2 lastTouchPosition;

	static Camera current;

	/// <summary>The camera that draws the UI: the one set, else the camera of the scene's UICamera, else the main camera.</summary>
	public static Camera currentCamera
	{
		get
		{
			if (current == null)
			{
				UICamera ui = FindObjectOfType<UICamera>();
				current = ui != null && ui.camera != null ? ui.camera : Camera.main;
			}
			return current;
		}
		set { current = value; }
	}

	/// <summary>Delivers an engine message to an active object as a touch on it, e.g. Notify(button, "OnClick", null).</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		GameObject previous = currentTouch.pressed;
		currentTouch.pressed = go;
		try { go.SendMessage(funcName, obj); }
		finally { currentTouch.pressed = previous; }
	}
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>
/// The bar starts at its object's position and runs Length UI units along x. A press puts the
/// value at UICamera.lastTouchPosition, a drag moves it by the drag distance; both run onChange
/// when the value changes. Releasing raises onDragFinished. Setting value from code runs nothing.
/// </summary>
public class UISlider : MonoBehaviour
{
	public delegate void OnDragFinished();

	const float Length = 100f;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public OnDragFinished onDragFinished;
	[SerializeField] float current;

	public float value
	{
		get { return current; }
		set { current = Mathf.Clamp01(value); }
	}

	void SetByUser(float newValue)
	{
		float before = current;
		value = newValue;
		if (current != before) EventDelegate.Execute(onChange);
	}

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			Vector3 start = transform.position;
			SetByUser((UICamera.lastTouchPosition.x - start.x) / Length);
		}
		else if (onDragFinished != null) onDragFinished();
	}

	void OnDrag(Vector2 delta)
	{
		SetByUser(current + delta.x / Length);
	}
}

/// <summary>
/// Dragging its collider pans the panel (the one set, else the nearest panel above it) and then
/// raises OnWasDragged.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
	public delegate void WasDragged();

	public UIPanel panel;
	public event WasDragged OnWasDragged;

	void OnDrag(Vector2 delta)
	{
		UIPanel dragged = panel != null ? panel : GetComponentInParent<UIPanel>();
		if (dragged != null)
		{
			dragged.clipOffset -= delta;
			dragged.transform.localPosition += new Vector3(delta.x, delta.y, 0f);
		}
		if (OnWasDragged != null) OnWasDragged();
	}
}
