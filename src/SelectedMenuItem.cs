using UnityEngine;

/// <summary>
/// Selection marker that flashes and resizes to frame the pressed widget. Only the non-color marker
/// registers as the static instance.
/// </summary>
public class SelectedMenuItem : MonoBehaviour
{
	public bool isColor = false; //set to true in inspector for the color indicator
	
	private UISprite uiSprite;

	public static SelectedMenuItem instance;
	public int colorChangeSpeed = 10;
	public float colorOpacity = 0.5f;
	
	public Vector2 additionalSize = new Vector2(15, 15);
	
	
	void Awake()
	{
		uiSprite = this.gameObject.GetComponent<UISprite>();
		if(!isColor)
		{
			instance = this;
		}
		
		uiSprite.color = new Color(1, 1, 1, colorOpacity);
	}
	
	void Update()
	{
		// Brightness swings 0 to 1; at speed 10 one full cycle takes 0.2 s.
		float pingPong = Mathf.PingPong(Time.time * colorChangeSpeed, 1f);
		uiSprite.color = new Color(pingPong, pingPong, pingPong, colorOpacity);
		
		uiSprite.type = UISprite.Type.Simple;
	}
	
	/// <summary>
	/// Becomes a child of the pressed widget and grows by additionalSize. For example, a 100x40
	/// widget gives a 115x55 marker. The pressed object needs a UISprite.
	/// </summary>
	public void SetPosition()
	{
		transform.parent = UICamera.currentTouch.pressed.transform;
		transform.localPosition = Vector3.zero;
		
		//change the size of the marker to fit bigger than the touch.pressed
		uiSprite.width = (int)(UICamera.currentTouch.pressed.GetComponent<UISprite>().localSize + additionalSize).x;
		uiSprite.height = (int)(UICamera.currentTouch.pressed.GetComponent<UISprite>().localSize + additionalSize).y;

	}
	
	
		
	public void SetPosition(Transform selectedItem)
	{
		// A null target leaves the marker where it is.
		if(selectedItem == null)
		{
			return;
		}
		
		// May be called before Awake has cached the sprite.
		if(uiSprite == null)
		{
			uiSprite = this.gameObject.GetComponent<UISprite>();
		}
		
		
		transform.parent = selectedItem.transform;
		transform.localPosition = Vector3.zero;
		
		//change the size of the marker to fit bigger than the touch.pressed
		uiSprite.width = (int)(selectedItem.GetComponent<UISprite>().localSize + additionalSize).x;
		uiSprite.height = (int)(selectedItem.GetComponent<UISprite>().localSize + additionalSize).y;
	}
}
