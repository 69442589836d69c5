/*
 * Init must run before any popup is opened, since the prefab table stays empty until then and
 * Open's lookup would throw. Open instantiates a prefab and tracks the instance; the caller then
 * calls Init, SetLabel, SetBody and SetButtons on it in that order. The plain messages all go
 * through CreateMessage, which gives a single green OK button that only closes. The
 * insufficient-funds popup uses the character prefab instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Spawns popups from their prefabs, loaded once by Init, and keeps the open ones so that ClearAll
/// can close them; the common messages of the game are built here.
/// </summary>
public static class PopupManager
{
	private static readonly Dictionary<PopupType, string> PrefabPaths = new Dictionary<PopupType, string>
	{
		{ PopupType.Normal, "Prefabs/Popups/Popup" },
		{ PopupType.Character, "Prefabs/Popups/CharacterPopup" }
	};

	private static readonly Dictionary<PopupType, Popup> prefabs = new Dictionary<PopupType, Popup>();
	private static readonly List<Popup> openPopups = new List<Popup>();

	public static void Init()
	{
		prefabs[PopupType.Normal] = Resources.Load<Popup>(PrefabPaths[PopupType.Normal]);
		// Loaded as CharacterPopup so that the cast in GetCleanCharPopup holds for what Open
		// instantiates.
		prefabs[PopupType.Character] = Resources.Load<CharacterPopup>(PrefabPaths[PopupType.Character]);
	}

	private static Popup Open(PopupType type)
	{
		// A popup destroys itself on Close without leaving this list, and Unity's == reports
		// destroyed objects as null, so closed popups are pruned here before the new one is added.
		openPopups.RemoveAll(p => p == null);
		Popup popup = Object.Instantiate(prefabs[type]);
		openPopups.Add(popup);
		return popup;
	}

	public static Popup GetCleanPopup()
	{
		return Open(PopupType.Normal);
	}

	public static CharacterPopup GetCleanCharPopup()
	{
		return (CharacterPopup)Open(PopupType.Character);
	}

	public static void ClearAll()
	{
		foreach(Popup popup in openPopups)
		{
			if(popup != null)
			{
				popup.Close();
			}
		}
		// Close never touches openPopups, so the list is emptied here once, after the loop.
		openPopups.Clear();
	}

	private static void CreateMessage(string labelId, string bodyId, params string[] bodyParams)
	{
		Popup popup = GetCleanPopup();
		// With no close action, the back key only closes the message.
		popup.Init();
		popup.SetLabel(labelId);
		popup.SetBody(bodyId, bodyParams);
		popup.SetButtons(new PopupButtonParams(PopupButton.Variant.Green, null, true, "popup_ok"));
	}

	public static void CreateNoNetPopup()
	{
		CreateMessage("popup_no_net_label", "popup_no_net");
	}

	public static void CreateNoFuelPopup()
	{
		CreateMessage("popup_no_fuel_label", "popup_no_fuel");
	}

	public static void CreateNoVideoPopup()
	{
		CreateMessage("popup_no_video_label", "popup_no_video");
	}

	public static void CreateIAPSuccessPopup(Reward reward)
	{
		// The body string takes the cash first, then the premium amount.
		CreateMessage("popup_iap_success_label", "popup_iap_success", reward.Cash.ToString(), reward.PremiumCurrency.ToString());
	}

	public static void CreateIAPTankSuccessPopup()
	{
		CreateMessage("popup_iap_success_label", "popup_iap_tank");
	}

	public static void CreateInsufficientFundsPopup(CurrencyType currencyType)
	{
		CreateInsufficientFundsPopup(currencyType, null);
	}

	/// <summary>
	/// Offers the shop page of the missing currency; hide runs however the popup is left.
	/// </summary>
	public static void CreateInsufficientFundsPopup(CurrencyType currencyType, Action hide)
	{
		CharacterPopup popup = GetCleanCharPopup();
		popup.Init(hide);
		popup.SetPic("seller");
		popup.SetLabel("popup_insufficient_label");
		popup.SetBody(currencyType == CurrencyType.Cash ? "popup_insufficient_cash" : "popup_insufficient_premium");
		popup.SetButtons(
			new PopupButtonParams(PopupButton.Variant.Grey, hide, true, "popup_no_thanks"),
			new PopupButtonParams(PopupButton.Variant.Orange, () => {
				// The grey button can hand hide straight to ButtonAction, which skips a null
				// action; this lambda has to check for null itself.
				if(hide != null)
				{
					hide();
				}
				// ButtonAction closes the popup before running this action, so the shop opens with
				// the popup already gone.
				MenuControl.instance.ShowShop(currencyType);
			}, true, "popup_shop"));
	}
}
