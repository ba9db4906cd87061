// Stand-in for the NGUI kit: widgets, panels, input field, grid, root and NGUITools. Plain stand-in
// written from the game's calls: widgets keep their values and draw nothing. Not the kit.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
	public enum Type { Simple }

	public Type type = Type.Simple;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector2 clipOffset;
}

public class UIInput : MonoBehaviour
{
	public string defaultText = "";
	[SerializeField] string typed = "";

	/// <summary>The typed text; while nothing is typed it reads as the default text the field shows.</summary>
	public string value
	{
		get { return string.IsNullOrEmpty(typed) ? defaultText : typed; }
		set { typed = value; }
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	/// <summary>Lays the active children out in a column, one cell apart, in child order.</summary>
	public void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(0f, -index * cellHeight, child.localPosition.z);
			index++;
		}
	}
}

public class UIRoot : MonoBehaviour
{
	/// <summary>UI units per screen pixel; the stand-in lays the UI out in screen pixels.</summary>
	public static float GetPixelSizeAdjustment(GameObject go) { return 1f; }
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>Clones the prefab under the parent, on the parent's layer, with its local pose reset.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
