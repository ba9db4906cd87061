/*
 * Owns the main menu entries. It links each entry to itself, opens the default entry one frame
 * after starting, closes every entry but one, and recolours the menu parts from a main colour.
 * Entries are told apart by GameObject name, so two entries with the same name would both stay
 * open when either is chosen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuItems : MonoBehaviour
{
    static MainMenuItems instance;
	public static MainMenuItems Instance {
		get {
            if (instance == null)
            {
                instance = FindObjectOfType<MainMenuItems>();
            }
            return instance;
        }
	}

    public MainMenuItem defaultItem;
    public List<MainMenuItem> items;
    public List<ColorMainMenuParts> colors = new List<ColorMainMenuParts>();
    public Color mainColor;
    private Color oldColor;
	
    // Use this for initialization
    void Start()
    {
        instance = this;
        // Only the items that have ColorMainMenuParts join the colors list, so ColorChanged
        // recolours those and passes over the rest.
        foreach (MainMenuItem mmi in items)
        {
            mmi.items = this;
            ColorMainMenuParts comp = mmi.GetComponent<ColorMainMenuParts>();
            if (comp != null)
            {
                colors.Add(comp);
            }
        }
        StartCoroutine(TurnOnDefaultItemWhenStarted());
    }

    // The items gather their tweens in their own Start, so the default one opens a frame later.
    IEnumerator TurnOnDefaultItemWhenStarted()
    {
        yield return 0;
        TurnOnDefualtItem();
    }

    /// <summary>
    /// Opens by name because no touch is involved, then switches the menu camera through the
    /// default item's MenuCameraElement, which must be present.
    /// </summary>
    public void TurnOnDefualtItem()
    {
        defaultItem.Open(defaultItem.name);
        defaultItem.GetComponent<MenuCameraElement>().ChangeCamera();
    }

    public void ColorChanged(Color newColor)
    {
        mainColor = newColor;

        // Only a change from the last applied colour recolours the parts, so repeated calls with
        // the same colour do nothing.
        if (mainColor != oldColor)
        {
            oldColor = mainColor;
            foreach (ColorMainMenuParts c in colors)
            {
                // Each part keeps the hue and saturation of mainColor but takes its own brightness
                // from hsvV, at full alpha.
                ColorHSV hsv = new ColorHSV(mainColor);
                hsv.v = c.hsvV;
                hsv.a = 1f;
                c.SetColors(hsv.ToColor());
            }
        }
    }

    public void Close()
    {
        foreach (MainMenuItem item in items)
        {
            // Keeps open the item whose name matches the object under the current touch, so
            // UICamera.currentTouch must be set, as it is during a press.
            if (!UICamera.currentTouch.pressed.name.Equals(item.name))
            {
                item.Close();
                UIGroupOnScreenControls groupControls = item.GetComponent<UIGroupOnScreenControls>();
                if (groupControls != null)
                {
                    groupControls.HideAll();
                }
                UIOnScreenControls controls = item.GetComponent<UIOnScreenControls>();
                if (controls != null)
                {
                    controls.HideAll();
                }
            }
        }
    }
	
	public void Close(string name)
    {
        foreach (MainMenuItem item in items)
        {
            // Same as Close, but matched against the given name.
            if (!name.Equals(item.name))
            {
                item.Close();
                UIGroupOnScreenControls groupControls = item.GetComponent<UIGroupOnScreenControls>();
                if (groupControls != null)
                {
                    groupControls.HideAll();
                }
                UIOnScreenControls controls = item.GetComponent<UIOnScreenControls>();
                if (controls != null)
                {
                    controls.HideAll();
                }
            }
        }
    }
}
