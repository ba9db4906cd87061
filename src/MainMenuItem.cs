/*
 * One main menu entry that opens and closes by playing its tweens forward or in reverse. On
 * opening it closes the other entries through its MainMenuItems owner, moves the selection marker
 * to itself and shows its on-screen controls.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuItem : MonoBehaviour
{
    /// <summary>
    /// Assigned by MainMenuItems in its Start; both Open overloads rely on it.
    /// </summary>
    [HideInInspector]
    public MainMenuItems items;
    public Transform defaultSelectedItem;
    public float openDuration = 0.4f;
    public float closeDuration = 0.1f;
    List<UITweener> tweens = new List<UITweener>();
    private bool isOpen;
    public bool canBeBlockedByFullCart;

    // Use this for initialization
    void Start()
    {
        // Includes tweens on this object as well as on its children.
        tweens.AddRange(this.gameObject.GetComponentsInChildren<UITweener>());
    }

    public void Open()
    {
        if (!isOpen)
        {
			// With anything in the shopping cart, an item marked canBeBlockedByFullCart opens the
			// cart instead and stays closed.
			if (PurchaseManager.shoppingCart.totalCost > 00 && canBeBlockedByFullCart)
			{
				ShoppingCartGUI.Instance.OpenCart();
			}
			else
			{
				isOpen = true;
				foreach (UITweener t in tweens)
				{
					t.duration = openDuration;
					t.PlayForward();
				}
				// This Close finds the clicked item from the current touch's pressed object, so
				// this overload expects to be called from a UI press.
				items.Close();
				if (defaultSelectedItem != null)
				{
					if (SelectedMenuItem.instance == null)
					{
						Debug.Log("instance is null");
					}
					if (defaultSelectedItem == null)
					{
						Debug.Log("default is null");
					}
				}
				SelectedMenuItem.instance.SetPosition(transform);
				
				UIGroupOnScreenControls groupControls = gameObject.GetComponent<UIGroupOnScreenControls>();
				if (groupControls != null)
				{
					groupControls.Show(0);
				}
				
				UIOnScreenControls controls = gameObject.GetComponent<UIOnScreenControls>();
				if (controls != null)
				{
					controls.Show();
				}
			}
        }
    }
	
	/// <summary>
	/// Same as Open, but with no cart check, and it keeps the named item open instead of the
	/// pressed one, so it works without a touch.
	/// </summary>
	public void Open(string name)
    {
        if (!isOpen)
        {
            isOpen = true;
            foreach (UITweener t in tweens)
            {
                t.duration = openDuration;
                t.PlayForward();
            }
            items.Close(name);
            if (defaultSelectedItem != null)
            {
                if (SelectedMenuItem.instance == null)
                {
                    Debug.Log("instance is null");
                }
                if (defaultSelectedItem == null)
                {
                    Debug.Log("default is null");
                }
            }
            SelectedMenuItem.instance.SetPosition(transform);

            UIGroupOnScreenControls groupControls = gameObject.GetComponent<UIGroupOnScreenControls>();
            if (groupControls != null)
            {
                groupControls.Show(0);
            }

            UIOnScreenControls controls = gameObject.GetComponent<UIOnScreenControls>();
            if (controls != null)
            {
                controls.Show();
            }
        }
    }

    public void Close()
    {
        // Clearing isOpen lets the next Open run; the tweens reverse over the shorter
        // closeDuration.
        isOpen = false;
        foreach (UITweener t in tweens)
        {
            t.duration = closeDuration;
            t.PlayReverse();
        }
    }
}
