/*
 * Forwards each OnDrag delta to the static DragEventUpdate subscribers. The scene instance is
 * found on first use, and TurnOn and TurnOff activate or deactivate its GameObject.
 */
using UnityEngine;

public class CameraTouchContainer : MonoBehaviour
{
	public delegate void DragEventHandler(Vector2 delta);
	public static event DragEventHandler DragEventUpdate;
	
	static CameraTouchContainer instance;
	public static CameraTouchContainer Instance
	{
		get
		{
			if (instance == null)
			{
				// FindObjectOfType does not return inactive objects, so the first lookup needs the
				// container active.
				instance = FindObjectOfType(typeof(CameraTouchContainer)) as CameraTouchContainer;
			}
			return instance;
		}
	}
	
	
	void OnDrag(Vector2 delta)
	{
		if (DragEventUpdate != null)
		{
			DragEventUpdate(delta);
		}
	}
	
	public void TurnOn()
	{
		gameObject.SetActive(true);
	}
	
	public void TurnOff()
	{
		gameObject.SetActive(false);
	}
}
