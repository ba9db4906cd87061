/*
 * Runs the in-app store panel. It builds a button for each consumable currency and multiplier item
 * from Unibiller, adds a video ad button, and pulses the glow on those buttons' labels every
 * frame. OpenIAPs shows the panel when the first item can be bought and reruns InitIE, which shows
 * the biller state for one frame before Init fills the grids. CloseIAPs hides everything and runs
 * a one-shot callback that OpenIAPs(Action) can set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class InAppPurchaseGUI : MonoBehaviour
{
	static InAppPurchaseGUI instance;
	public static InAppPurchaseGUI Instance 
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<InAppPurchaseGUI>();
			}
			return instance;
		}
	}
	
	float timer;
	bool isConnectedToInternet;
	
	public GameObject videoButton;
	public GameObject videoAdPrefab;
	public GameObject multiplierPrefab;
	public GameObject currencyPrefab;
	public GameObject IapPanel;
	public GameObject pleaseWaitMessage;
	public GameObject noInternetMessage;
	public GameObject errorMessage;
	public UIButton restorePurchases;
	public UIButton backButton;
	
	public List<IAPButton> multiplierButtons = new List<IAPButton>();
	public List<IAPButton> currencyButtons = new List<IAPButton>();
	public List<IAPButton> socialButtons = new List<IAPButton>();
	
	public Dictionary<IAPButton, PurchasableItem> multiplierItems = new Dictionary<IAPButton, PurchasableItem>();
	public Dictionary<IAPButton, PurchasableItem> currencyItems = new Dictionary<IAPButton, PurchasableItem>();
	
	public UIGrid multiplierGrid;
	public UIGrid currencyGrid;
	public UIGrid socialGrid;
	
	public float normalSpeed = 1;
	public float fastSpeed = 1.5f;
	
	public float maxNormalBrightness = 0.75f;
	public float maxFastBrightness = 0.85f;
	public float currencyBrightness = 0.75f;
	
	bool hasBeenInit;
	
	public UILabel yay;
	
	void Start()
	{
		instance = this;
		restorePurchases.onClick.Add(new EventDelegate(Unibiller.restoreTransactions));
		
		backButton.onClick.Add(new EventDelegate(CloseIAPs));
		instance = this;
		// StartCoroutine runs InitIE up to its first yield at once. The CloseIAPs call that
		// follows deactivates the object, which stops the coroutine, so Init runs only when
		// OpenIAPs starts InitIE again.
		StartCoroutine(InitIE());
		CloseIAPs();
	}
	
	IEnumerator InitIE()
	{
		// The label shows "+" while the biller is uninitialised and the state name otherwise, for
		// the one frame before Init hides it.
		errorMessage.SetActive(true);
		
		if (UnibillImplementation.Instance.billerState == UnibillState.UNINITIALISED)
		{
			errorMessage.GetComponent<UILabel>().text = "+";
		}
		else
		{
			errorMessage.GetComponent<UILabel>().text = UnibillImplementation.Instance.billerState.ToString();
		}
		yield return  0;
		Init();
	}
	
	/// <summary>
	/// Sets isConnectedToInternet from whether the web request returns an error; the flag stays
	/// false while the request is pending.
	/// </summary>
	IEnumerator AreWeConnectedToInternet()
	{
		isConnectedToInternet = false;
		
		WWW www = new WWW("http://google.com");
		yield return www;
		
		if (www.error != null)
		{
			isConnectedToInternet = false;
		}
		else
		{
			isConnectedToInternet = true;
		}
	}
	
	/// <summary>
	/// One-shot callback that CloseIAPs invokes and then clears.
	/// </summary>
	public Action method;
	public void CloseIAPs()
	{
		gameObject.SetActive(false);
		IapPanel.SetActive(false);
		pleaseWaitMessage.SetActive(false);
		noInternetMessage.SetActive(false);
		if (method != null)
		{
			method();
		}
		method = null;
	}
	
	public void OpenIAPs (bool isInGameplay = false)
	{
		// When the first purchasable item is not available, nothing here runs.
		if (Unibiller.AllPurchasableItems[0].AvailableToPurchase)
		{
			if (isInGameplay)
			{
				GameplaySounds.Instance.PlayIap();
			}
			else
			{
				MenuSounds.Instance.PlayIap();
			}
			gameObject.SetActive(true);
			if (VideoAdImplementation.IsAdReady() == VideoAdImplementation.AdPlatform.UnityAds
				 || VideoAdImplementation.IsAdReady() == VideoAdImplementation.AdPlatform.Vungle)
			{
				if (videoButton != null)
				{
					videoButton.SetActive(true);
					currencyGrid.Reposition();
				}
			}
			else if (videoButton != null)
			{
				videoButton.SetActive(false);
				currencyGrid.Reposition();
			}
			
			StartCoroutine(InitIE());
		}
	}
	
	public void OpenIAPs (Action method)
	{
		OpenIAPs(true);
		// Stored even when the panel did not open, in which case it runs at the next CloseIAPs.
		this.method = method;
	}
	
	public void Init()
	{
		IapPanel.SetActive(true);
		pleaseWaitMessage.SetActive(false);
		errorMessage.SetActive(false);
		
		foreach (IAPButton IB in socialButtons)
		{
			if (SaveManager.LoadSocialIAP(IB.gameObject.name))
			{
				NGUITools.SetActive(IB.gameObject, false);
			}
		}
		
		bool hasVideoAd = false;
		foreach (IAPButton button in currencyButtons)
		{
			if (button.iapType == IAPButton.IAPType.VideoAd)
			{
				hasVideoAd = true;
			}
		}
		
		// A video ad button is added only when none is already in currencyButtons, so repeated
		// Init calls reuse it. Its currencyItems entry has a null item.
		if (!hasVideoAd)
		{
			videoButton = NGUITools.AddChild(currencyGrid.gameObject, videoAdPrefab);
			videoButton.transform.localScale = new Vector3(.7f, .7f, 1);
			currencyItems.Add(videoButton.GetComponent<IAPButton>(), null);
			currencyButtons.Add(videoButton.GetComponent<IAPButton>());
		}
		
		int i = 1;
		int j = 1;
		// On the first Init the video entry alone makes the count 1, so the store buttons are
		// built. Once at least one currency item has been added, the count is 2 or more and later
		// Init calls skip this loop.
		if (currencyItems.Count < 2)
		{
			foreach (PurchasableItem h in Unibiller.AllConsumablePurchasableItems)
			{
				// Items are sorted by a substring of their Id, and those matching neither word get
				// no button. Button names get a running number per grid, starting at 1.
				if (h.Id.Contains("currency"))
				{
					GameObject currencyButton = NGUITools.AddChild(currencyGrid.gameObject, currencyPrefab);
				
					currencyButton.name += i++;
					currencyButton.GetComponent<IAPButton>().UnibillItem = h;
					currencyButton.transform.localScale = new Vector3(.7f, .7f, 1);
					currencyItems.Add(currencyButton.GetComponent<IAPButton>(), h);
					currencyButtons.Add(currencyButton.GetComponent<IAPButton>());
				}
				else if (h.Id.Contains("multiplier"))
				{
					GameObject multiplierButton = NGUITools.AddChild(multiplierGrid.gameObject, multiplierPrefab);
				
					multiplierButton.name += j++;
					multiplierButton.GetComponent<IAPButton>().UnibillItem = h;
					multiplierButton.transform.localScale = new Vector3(.7f, .7f, 1);
					multiplierItems.Add(multiplierButton.GetComponent<IAPButton>(), h);
					multiplierButtons.Add(multiplierButton.GetComponent<IAPButton>());
				}
			}
		}
		
		socialGrid.Reposition();
		currencyGrid.Reposition();
		multiplierGrid.Reposition();
		hasBeenInit = true;
	}
	
	void Update()
	{
		// (sin + 1) * 0.5 runs from 0 to 1. With the defaults, normalTween therefore swings
		// between 0 and 0.75, and fastTween between 0 and 0.85 at 1.5 times the rate.
		float normalTween = ((Mathf.Sin(Time.time * normalSpeed) + 1) * ( 0.5f)) * maxNormalBrightness;
		float fastTween = ((Mathf.Sin(Time.time * fastSpeed) + 1) * ( 0.5f)) * maxFastBrightness;
		
		for (int i = 0; i < currencyButtons.Count; i++)
		{
			// needsCustomerFocus picks the faster, brighter pulse. The currency glow is green
			// only, reaching at most 0.75 * 0.75 = 0.5625 on the normal pulse.
			if (currencyButtons[i].needsCustomerFocus)
			{
				currencyButtons[i].currency.effectColor = new Color(0, fastTween * currencyBrightness, 0);
			}
			else
			{
				currencyButtons[i].currency.effectColor = new Color(0, normalTween * currencyBrightness, 0);
			}
		}
		
		for (int i = 0; i < multiplierButtons.Count; i++)
		{
			if (multiplierButtons[i].needsCustomerFocus)
			{
				// The multiplier glow keeps red, green and blue at 0.18 : 0.5 : 1, a blue tint
				// scaled by the pulse.
				multiplierButtons[i].multiplier.effectColor = new Color(fastTween * 0.18f, fastTween * 0.5f, fastTween);
			}
			else
			{
				multiplierButtons[i].multiplier.effectColor = new Color(normalTween * 0.18f, normalTween * 0.5f, normalTween);
			}
		}
	}
	
}
