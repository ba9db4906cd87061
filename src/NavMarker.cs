/*
 * Lets the player drop a navigation marker on the minimap. Toggle switches place mode, which shows
 * the highlight button and makes Update flash a sprite. A click on that button turns the last
 * touch into a minimap offset and places both a UI icon and a world object, which a downward
 * raycast sets on the ground. Place mode ends and the marker is removed when TurnPlaceOff runs:
 * from the toggle, from a trigger on this object, or from NavMarkerCollision.
 */
using UnityEngine;

public class NavMarker : MonoBehaviour
{
	private static NavMarker instance;

	public static NavMarker Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<NavMarker>();
			}
			
			return instance;
		}
	} 

    public UIButton placeOnOffButton;
	public UITexture uiTexture;
    public GameObject markerIcon;
    public GameObject markerPhysical;
	public GameObject markerOn;
	public GameObject markerOff;
	public UIButton highlightButton;
	public UISprite flasher;
	public float flashSpeed = 1f;

	public LayerMask layerMask;

    /// <summary>
    /// Inspector-visible copies of intermediate positions, so the touch-to-map conversion can be
    /// watched while running.
    /// </summary>
    [System.Serializable]
    public struct DebugView
    {
        [SerializeField]
        public Vector2 screenPos;
        [SerializeField]
        public Vector2 pos1;
        [SerializeField]
        public Vector2 pos2;
        [SerializeField]
        public Vector2 posTexture;
        [SerializeField]
        public Vector2 finalPos;
    }

    [SerializeField]
    public DebugView dv;



	 public bool isPlaceOn;
    public bool isMarkerPlaced;

	private void Awake()
	{
		instance = this;

		highlightButton.onClick.Add(new EventDelegate(Place));
    	placeOnOffButton.onClick.Add(new EventDelegate(Toggle));
	}

    public void Toggle()
    {
        if(!isPlaceOn)
        {
            TurnPlaceOn();
        }
        else
        {
            TurnPlaceOff();
        }
    }

	public void Place()
	{
		PutMarker(GetTouchPosition());
	}

	public Vector2 GetTouchPosition()
	{
            // The result is the last touch's offset from the texture's screen position × NGUI
            // pixel adjustment × 4 ÷ the minimap's currentScale. A 50 px offset with adjustment 1
            // and scale 2 gives 100.
            Vector2 screenPos = UICamera.currentCamera.WorldToScreenPoint(uiTexture.transform.position);
            dv.screenPos = screenPos;
            Vector2 pos1 = new Vector2(UICamera.lastTouchPosition.x - screenPos.x, UICamera.lastTouchPosition.y - screenPos.y);
            dv.pos1 = pos1;
            float x = pos1.x * UIRoot.GetPixelSizeAdjustment(uiTexture.gameObject) * 4f / Minimap.Instance.currentScale;
            float y = pos1.y * UIRoot.GetPixelSizeAdjustment(uiTexture.gameObject) * 4f / Minimap.Instance.currentScale;

            Vector2 pos2 = new Vector2(x, y);
            dv.pos2 = pos2;

            return pos2;
	}
    
    private void TurnPlaceOn()
    {
        isPlaceOn = true;
        markerOn.gameObject.SetActive(true);
        markerOff.gameObject.SetActive(false);
		highlightButton.gameObject.SetActive(true);
    }

    public void TurnPlaceOff()
    {
        isPlaceOn = false;
        RemoveMarker();
        markerOn.gameObject.SetActive(false);
        markerOff.gameObject.SetActive(true);
		highlightButton.gameObject.SetActive(false);
    }

    private void PutMarker(Vector2 pos)
    {
        isMarkerPlaced = true;
		// Placing hides the highlight button, so each placement needs another toggle cycle before
		// the next tap.
		highlightButton.gameObject.SetActive(false);
        markerIcon.gameObject.SetActive(true);
        // The icon uses the negated offset in UI space, while the world position uses the offset
        // unnegated, with the map's y on world z.
        markerIcon.transform.localPosition = new Vector3(-pos.x, -pos.y, 0);

        markerPhysical.gameObject.SetActive(true);
        RaycastHit hit;
        Vector3 rayStart = new Vector3(pos.x, 0, pos.y);
        // The ray starts 2000 units above (x, 0, y) and runs 4000 down, so it finds layerMask
        // ground between +2000 and −2000. On a miss the marker stays at height 0.
        if(Physics.Raycast(rayStart+Vector3.up*2000, -Vector3.up, out hit, 4000f, layerMask))
        {
            rayStart = hit.point;
        }
        markerPhysical.transform.position = rayStart;
    }

    private void RemoveMarker()
    {
        isMarkerPlaced = false;
        markerIcon.gameObject.SetActive(false);
        markerPhysical.gameObject.SetActive(false);
    }

	void Flash()
	{
		    // PingPong between 0 and 0.25
            flasher.alpha = Mathf.PingPong(Time.time * flashSpeed, 0.25f);
	}

	/// <summary>
	/// Any trigger entering this object's collider ends place mode and removes the marker.
	/// </summary>
	private void OnTriggerEnter()
	{
		TurnPlaceOff();
	}

    void Update()
    {
	    // Outside place mode the flasher keeps whatever alpha it last had.
	    if(isPlaceOn)
	    {
		Flash();
	    }
      }
}
