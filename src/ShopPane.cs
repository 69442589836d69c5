/*
 * A shop menu pane with main, cash and premium windows, of which ShowWindow keeps one active at a
 * time. Init fills the cash and premium pages from the shop data and follows Tapjoy offer
 * availability for the free-gold window. ForceWindow chooses the window the next StartShow opens,
 * after which the choice is cleared. The pane can hide only from the main window, and
 * PrepareToHide switches back there. Each show sets up the unlimited-fuel button: hidden when
 * already owned, otherwise showing the store price or a reference price until the store
 * initializes.
 */
using UnityEngine;

public class ShopPane : Pane {
	
	public GameObject mainWindow;
	public GameObject cashWindow;
	public GameObject premiumWindow;
	public GameObject freeGoldWindow;
	public GameObject verticalSeparator_01;
	public GameObject verticalSeparator_02;
	
	GameObject currentWindow;
	/// <summary>
	/// A one-shot choice: StartShow uses it once and then resets it to null.
	/// </summary>
	GameObject forcedWindow;
	bool isInMain;
	
	public ShopPage cashPage;
	public ShopPage premiumPage;

	public GameObject unlimitedFuelButton;
	public TextMesh unlimitedFuelPriceDisplay;



	public override void Init ()
	{
		base.Init ();


		ShopData shopData = GameData.instance.shopData;

		cashPage.InitItems(shopData.GetItemsByType(CurrencyType.Cash));
		premiumPage.InitItems(shopData.GetItemsByType(CurrencyType.Premium));

		TapjoyManager.actionCanShowOffer += CanShowOfferChanged;

		mainWindow.SetActive(false);
		cashWindow.SetActive(false);
		premiumWindow.SetActive(false);
	}
	
	void CanShowOfferChanged()
	{
		freeGoldWindow.SetActive(TapjoyManager.CanShowOffers());
	}

	void OnDestroy()
	{
		TapjoyManager.actionCanShowOffer -= CanShowOfferChanged;
	}

	public void ForceWindow(CurrencyType currencyType)
	{
		if (currencyType == CurrencyType.Cash)
			forcedWindow = cashWindow;
		else
			forcedWindow = premiumWindow;
	}
	
	protected override void StartShow ()
	{
		// A null or destroyed forced window falls back to the main window.
		ShowWindow(forcedWindow ? forcedWindow : mainWindow);
		forcedWindow = null;

		freeGoldWindow.SetActive(TapjoyManager.CanShowOffers());
	}

	protected override void ShowFinished()
	{
		base.ShowFinished();

		AdditionalAnalyticsData.TotalShopVisits++;

		if (!TutorialManager.Instance.IsDone())
		{
			TutorialStep step = TutorialManager.Instance.Step;
			
			if (step == TutorialStep.BuyCar ||
				step == TutorialStep.BuyCarReceivedMoney)
				Analytics.ReportFirebaseEvent("shop_enter_tutorial");
		}
	}
	
	public void ItemClicked(ShopItem item)
	{
		if (Device.IsConnected())
			StoreManager.PurchaseItem(item.itemId);
		else
			PopupManager.CreateNoNetPopup();
	}

	void ShowWindow(GameObject window)
	{
		// On the first call currentWindow is null, so there is nothing to deactivate.
		if (currentWindow != null)
			currentWindow.SetActive(false);
			
		currentWindow = window;
		currentWindow.SetActive(true);
	}
	
	bool IsInMain
	{
		get
		{
			return currentWindow == mainWindow;
		}
	}

	protected override void WillShow ()
	{
		base.WillShow ();

		Menu.PlayerInfo.InfoBar.instance.SetBackButtonActionName("escape_shop");

		PlayerData.UnlimitedFuelBoughtEvent += UnlimitedFuelPurchased;

		if (PlayerData.UnlimitedFuel)
		{
			unlimitedFuelButton.SetActive(false);
		}
		else
		{
			unlimitedFuelPriceDisplay.text = StoreManager.GetPriceStringFor("unlimited_fuel");
			
			// An empty price string means the store cannot price the item yet; the reference cost
			// in USD is shown until StoreInitialized replaces it.
			if (string.IsNullOrEmpty(unlimitedFuelPriceDisplay.text))
			{
				unlimitedFuelPriceDisplay.text = GameData.instance.shopData.unlFuelReferenceCost + " USD";

				StoreManager.Initd += StoreInitialized;
			}
		
		}
	}
	
	protected override void WillHide()
	{
		base.WillHide();

		Menu.PlayerInfo.InfoBar.instance.SetBackButtonActionName("escape");

		PlayerData.UnlimitedFuelBoughtEvent -= UnlimitedFuelPurchased;
		// Also removed here in case the store never initialized while the pane was shown.
		StoreManager.Initd -= StoreInitialized;
	}

	/// <summary>
	/// Returns false while the cash or premium window is open; PrepareToHide switches to main so
	/// the next check passes.
	/// </summary>
	public override bool CanHide ()
	{
		return IsInMain;
	}

	public override void PrepareToHide ()
	{
		ShowWindow(mainWindow);
	}

	void UnlimitedFuelPurchased()
	{
		unlimitedFuelButton.SetActive(false);
	}

	public void ShowCashAction()
	{
		ShowWindow(cashWindow);
	}
	
	public void ShowPremiumAction()
	{
		ShowWindow(premiumWindow);
	}

	void StoreInitialized()
	{
		unlimitedFuelPriceDisplay.text = StoreManager.GetPriceStringFor("unlimited_fuel");

		StoreManager.Initd -= StoreInitialized;
	}

	void FreeGoldAction()
	{
		if (Device.IsConnected())
		{
			if (TapjoyManager.CanShowOffers())
				TapjoyManager.ShowOffers();
		}
		else {
			PopupManager.CreateNoNetPopup();
		}
	}
	
	void UnlimitedFuelAction()
	{
		if (Device.IsConnected())
			StoreManager.PurchaseItem("unlimited_fuel");
		else
			PopupManager.CreateNoNetPopup();
	}

	/// <summary>
	/// Hides the free-gold window and both separators, and moves the unlimited-fuel button to local
	/// x -8.
	/// </summary>
	public void InitForIos()
	{
		freeGoldWindow.SetActive(false);
		verticalSeparator_01.SetActive(false);
		verticalSeparator_02.SetActive(false);
		
		unlimitedFuelButton.transform.SetLocalPositionX(-8f);
	}
}
