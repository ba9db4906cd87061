using UnityEngine;

/// <summary>
/// Pulses the sprite brightness between 0.75 and 1.0 while keeping a fixed alpha.
/// </summary>
public class PlusButtonFlashing : MonoBehaviour {

	private UISprite uiSprite;
	public float colorChangeSpeed = 0.1f;
	public float colorOpacity = 0.5f;
	
	// Use this for initialization
	void Start () 
	{
		uiSprite = this.gameObject.GetComponent<UISprite>();
		uiSprite.color = new Color(1, 1, 1, colorOpacity); 
	}
	
	// Update is called once per frame
	void Update () 
	{
		// PingPong over 0.25 plus 0.75 gives values in [0.75, 1.0]. At speed 0.1, one full swing
		// up and back takes 5 seconds.
		float pingPong = Mathf.PingPong(Time.time * colorChangeSpeed, 0.25f) + 0.75f;
		uiSprite.color = new Color(pingPong, pingPong, pingPong, colorOpacity);
	}
}
