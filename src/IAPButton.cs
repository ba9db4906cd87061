/*
 * Drives one store button. Assigning a purchasable item fills its price and description labels. A
 * click plays a video ad, opens a sponsor page or starts a purchase, depending on iapType, and
 * each of these paths then closes the store panel through InAppPurchaseGUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPButton : MonoBehaviour 
{
	private PurchasableItem unibillItem;
	public UILabel cost;
	public UILabel multiplier;
	public UILabel currency;
	public bool needsCustomerFocus;
	
	public Dictionary<string, string> urls = new Dictionary<string, string>();
	
	public PurchasableItem UnibillItem
	{
		get
		{
			return unibillItem;
		}
		// The setter fills the labels at once, so the label references must be set before an item
		// is assigned.
		set
		{
			unibillItem = value;
			SetupButton();
		}
	}
	
	void Start()
	{
		if (iapType == IAPType.SocialLink)
		{
			urls.Add("GigabitIAP", "https://www.facebook.com/116500511864361");
			urls.Add("MethodIAP", "https://www.facebook.com/189914616058");
			urls.Add("KCIAP", "https://www.facebook.com/110403060218");
			urls.Add("TeraflexIAP", "https://www.facebook.com/192073837619");
			urls.Add("AxialIAP", "https://www.facebook.com/164885970872");
			urls.Add("BartactIAP", "https://www.facebook.com/387705964632638");
			urls.Add("Factor55IAP", "https://www.facebook.com/159844307380084");
			urls.Add("IconIAP", "https://www.facebook.com/199042353493120");
		}
	}
	
	public void SetupButton ()
	{
		cost.text = unibillItem.localizedPriceString;
		if (iapType == IAPType.Currency)
		{
			currency.text = unibillItem.description;
		}
		else if (iapType == IAPType.Multiplier)
		{
			// Multiplier descriptions hold two parts separated by '|': "x2|500" puts "x2" in the
			// multiplier label and "500" in the currency label. With no '|', only the multiplier
			// label changes.
			string[] names = unibillItem.description.Split('|');
			multiplier.text = names[0];
			
			if (names.Length > 1)
			{
				currency.text = names[1];
			}
		}
		else if (iapType == IAPType.VideoAd)
		{
			// N00 formats with digit grouping and no decimals, so 2500 shows as 2,500 in an
			// English culture.
			currency.text = string.Format("{0:N00}", UpdateManager.Instance.adMoney);
		}
	}
	
	public void Clicked()
	{
		if (iapType == IAPType.VideoAd)
		{
			VideoAdImplementation.PlayAd();
			InAppPurchaseGUI.Instance.CloseIAPs();
		}
		else if (iapType == IAPType.SocialLink)
		{
			OpenSocial();
		}
		else
		{
			Unibiller.initiatePurchase(unibillItem, string.Empty);
			InAppPurchaseGUI.Instance.CloseIAPs();
		}
	}
	
	void OpenSocial()
	{
		// InAppPurchaseGUI.Init reads this saved flag and hides the button the next time the store
		// opens. One specific button name earns ten times sponsorClickMoney.
		SaveManager.SaveSocialIAP(gameObject.name, "1");
		AnalyticsManager.Instance.ReportSponsorClicked(gameObject.name);
		if (gameObject.name.Equals("GigabitIAP"))
		{
			MoneyManager.AddMoney(UpdateManager.Instance.sponsorClickMoney * 10);
		}
		else
		{
			MoneyManager.AddMoney(UpdateManager.Instance.sponsorClickMoney);
		}
		// Throws if the GameObject name is not one of the keys added in Start.
		Application.OpenURL(urls[gameObject.name]);
		InAppPurchaseGUI.Instance.CloseIAPs();
	}
	
	public IAPType iapType;
	public enum IAPType
	{
		Multiplier,
		Currency,
		VideoAd,
		SocialLink
	}
}
