// The small pieces every scene builder of the start is made of.
using UnityEngine;

public static class SceneParts
{
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	public static UILabel Label(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UILabel>();
	}

	public static UIButton Button(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UIButton>();
	}

	public static UISprite Sprite(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UISprite>();
	}

	/// <summary>A silent clip of that length: the stand-in's sources count as playing for it.</summary>
	public static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 22050), 1, 22050, false, false);
	}
}
