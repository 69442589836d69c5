/*
 * Exercises in-app purchases end to end: each test boots to the menu, buys through
 * StoreManager.PurchaseItem or presses the shop UI, and checks currencies, fuel, lifetime totals
 * and the summed reference cost of purchases. UnibillStandIn.PayPurchases decides whether a
 * purchase completes, and until it is set a purchase changes nothing, as the first test shows.
 * Other tests check that the shop, starter pack and results prefabs show data from GameData's shop
 * data, and that a restore works from the store account alone.
 */
using System;
using System.IO;
using System.Linq;
using Unibill;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class ShopTests : GameTest
{
	static ShopData Shop
	{
		get { return GameData.instance.shopData; }
	}

	// As the Loader scene starts the game, then on to the menu, where the shop lives.
	static void StartGame()
	{
		SceneManager.LoadScene("Loader");
		Global.Init();
		Global.LateInit();
		SceneManager.LoadScene("Menu");
		RunFrames(2);
	}

	static T Spawn<T>(string path) where T : Component
	{
		return Object.Instantiate(Resources.Load<T>(path));
	}

	[Fact]
	public void CashPackIsAwardedOnlyOnceTheStandInIsPaid()
	{
		StartGame();
		ShopData.Item pack = Shop.items["cash_2"];
		// Starting values are captured so every assert compares against them instead of fixed
		// numbers.
		int cash = PlayerData.Cash, premium = PlayerData.PremiumCurrency;
		long totalCash = ProfileData.TotalCash;

		// Without PayPurchases set the purchase does not complete, so no currency, total, premium
		// mode, purchase count or spent cost may change.
		StoreManager.PurchaseItem(pack.id);

		Assert.Equal(cash, (int)PlayerData.Cash);
		Assert.Equal(premium, (int)PlayerData.PremiumCurrency);
		Assert.Equal(totalCash, ProfileData.TotalCash);
		Assert.False(PlayerData.PremiumMode);
		Assert.Equal(0, GameSessionInfo.iapsBought);
		Assert.Equal(0f, StoreManager.totalPurchasedCost);

		UnibillStandIn.PayPurchases = true;
		StoreManager.PurchaseItem(pack.id);

		// Cash packs pay both the base and the free amount; the free part is checked to be above
		// zero so that the sum really tests it.
		int bought = pack.amount.Cash + pack.freeAmount.Cash;
		Assert.True(pack.freeAmount.Cash > 0);
		Assert.Equal(cash + bought, (int)PlayerData.Cash);
		Assert.Equal(premium, (int)PlayerData.PremiumCurrency);
		Assert.Equal(totalCash + bought, ProfileData.TotalCash);
		Assert.True(PlayerData.PremiumMode);
		Assert.Equal(1, GameSessionInfo.iapsBought);
		Assert.Equal(pack.referenceCost, StoreManager.totalPurchasedCost);

		// Zeroing the running cost and reloading proves the total spent is stored, not just held
		// in memory.
		StoreManager.totalPurchasedCost = 0f;
		StoreManager.Load();
		Assert.Equal(pack.referenceCost, StoreManager.totalPurchasedCost);
	}

	[Fact]
	public void FuelPurchasesExtendAndRefillTheTankOrMakeFuelUnlimited()
	{
		StartGame();
		UnibillStandIn.PayPurchases = true;
		// Spending 4 first shows that the extension fills the tank to its new max of 15 rather
		// than only raising the cap.
		Assert.True(PlayerData.TrySpendingFuel(4));

		StoreManager.PurchaseItem("ext_fuel");

		Assert.True(PlayerData.FuelTankExtension);
		Assert.Equal(15, PlayerData.MaxFuel);
		Assert.Equal(15, (int)PlayerData.Fuel);
		Assert.False(PlayerData.UnlimitedFuel);

		StoreManager.PurchaseItem("unlimited_fuel");

		Assert.True(PlayerData.UnlimitedFuel);
		// With unlimited fuel, spending leaves the tank at 15.
		Assert.True(PlayerData.TrySpendingFuel(5));
		Assert.Equal(15, (int)PlayerData.Fuel);
		Assert.Equal(2, GameSessionInfo.iapsBought);
		// Each fuel item has its own reference cost in the shop data; the sum is compared to three
		// decimal places.
		Assert.Equal(Shop.extFuelReferenceCost + Shop.unlFuelReferenceCost, StoreManager.totalPurchasedCost, 3);
	}

	[Fact]
	public void StarterPackGivesItsCarCurrenciesAndUnlimitedFuel()
	{
		StartGame();
		// Picks the first pack with a car, unlimited fuel and a first currency, so all three
		// rewards can be checked.
		StarterPackData pack = Shop.starterPacks.First(p => p.HasCar() && p.HasUnlimitedFuel() && p.HasCurrency1());
		int cash = PlayerData.Cash, premium = PlayerData.PremiumCurrency;
		Assert.Null(CarManager.Instance.GetPlayerCar(pack.carId));

		UnibillStandIn.PayPurchases = true;
		StoreManager.PurchaseItem(pack.id);

		Assert.NotNull(CarManager.Instance.GetPlayerCar(pack.carId));
		Assert.True(PlayerData.UnlimitedFuel);
		// A pack may carry one or two currencies of either type; the per-type totals skip a null
		// second currency.
		int addedCash = new[] { pack.currency1, pack.currency2 }.Where(c => c != null && c.type == CurrencyType.Cash).Sum(c => c.amount);
		int addedPremium = new[] { pack.currency1, pack.currency2 }.Where(c => c != null && c.type == CurrencyType.Premium).Sum(c => c.amount);
		Assert.Equal(cash + addedCash, (int)PlayerData.Cash);
		Assert.Equal(premium + addedPremium, (int)PlayerData.PremiumCurrency);
		Assert.Equal(1, AdditionalAnalyticsData.TotalStarterPacksPurchases);
		Assert.Equal(pack.referenceCost, StoreManager.totalPurchasedCost);

		// The counter is kept across runs.
		Engine.SendApplicationQuit();
		Engine.Reset();
		Assert.Equal(1, AdditionalAnalyticsData.TotalStarterPacksPurchases);
	}

	[Fact]
	public void SpecialGoldVariantGivesItsGoldAndRefillsTheTank()
	{
		StartGame();
		ShopData.SpecialItem special = Shop.specialItemList[0];
		int cash = PlayerData.Cash, premium = PlayerData.PremiumCurrency;
		Assert.True(PlayerData.TrySpendingFuel(3));

		UnibillStandIn.PayPurchases = true;
		// Appending "_gold" buys the gold variant of the first special item, whose cash and
		// premium amounts are added; spending 3 fuel first shows it also fills the tank.
		StoreManager.PurchaseItem(special.id + "_gold");

		Assert.Equal(cash + special.goldVariant.Cash, (int)PlayerData.Cash);
		Assert.Equal(premium + special.goldVariant.PremiumCurrency, (int)PlayerData.PremiumCurrency);
		Assert.True(special.goldVariant.PremiumCurrency > 0);
		Assert.Equal(PlayerData.MaxFuel, (int)PlayerData.Fuel);
		Assert.Equal(special.referenceCost, StoreManager.totalPurchasedCost);
	}

	// The store account outlives the saves: restoring from the options gives back its unlimited fuel,
	// not a consumable, counts no new purchase, and later purchases still count.
	[Fact]
	public void RestoreFromTheOptionsGivesBackTheAccountsUnlimitedFuel()
	{
		MenuControl menu = MenuTests.OpenMenu();
		menu.ShowOptions();
		// A restore with nothing bought on the account gives neither unlimited fuel nor premium
		// mode.
		menu.optionsPane.Invoke("RestoreAction", 0f);
		RunFrames(1);
		Assert.False(PlayerData.UnlimitedFuel || PlayerData.PremiumMode);

		UnibillStandIn.PayPurchases = true;
		StoreManager.PurchaseItem("unlimited_fuel");
		StoreManager.PurchaseItem("cash_1");
		Engine.SendApplicationQuit();
		// Deletes every save file and folder except UnibillAccount.txt, so after Restart only the
		// store account remembers the purchases.
		foreach (string path in Directory.GetFileSystemEntries(dataPath).Where(p => Path.GetFileName(p) != "UnibillAccount.txt"))
			if (File.Exists(path)) File.Delete(path); else Directory.Delete(path, true);
		Restart();

		menu = MenuTests.OpenMenu();
		int cash = PlayerData.Cash;
		Assert.False(PlayerData.UnlimitedFuel);
		menu.ShowOptions();
		menu.optionsPane.Invoke("RestoreAction", 0f);
		RunFrames(1);
		Assert.True(PlayerData.UnlimitedFuel);
		Assert.Equal(cash, (int)PlayerData.Cash);
		Assert.Equal(0, GameSessionInfo.iapsBought);

		// The spent total starts over as well: it holds only cash_1's cost, not the earlier
		// unlimited fuel's.
		UnibillStandIn.PayPurchases = true;
		StoreManager.PurchaseItem("cash_1");
		Assert.Equal(1, GameSessionInfo.iapsBought);
		Assert.Equal(Shop.items["cash_1"].referenceCost, StoreManager.totalPurchasedCost);
	}

	[Fact]
	public void ShopPaneShowsTheCashAndGoldItemsAndAPressedItemIsBought()
	{
		StartGame();
		CarManager.Instance.DebugSetPlayerCar();
		Spawn<Menu.PlayerInfo.InfoBar>("Prefabs/InfoBar");
		ShopPane pane = Spawn<ShopPane>("Prefabs/ShopPane");
		pane.Init();
		pane.Show();
		pane.FinishShow();
		RunFrames(1);

		ShopItem[] cashItems = pane.cashPage.GetComponentsInChildren<ShopItem>(true);
		// Items must appear in the order GetItemsByType returns them, inactive ones included,
		// since GetComponentsInChildren is called with true.
		Assert.Equal(Shop.GetItemsByType(CurrencyType.Cash).Select(i => i.id), cashItems.Select(i => i.itemId));
		Assert.Equal(Shop.GetItemsByType(CurrencyType.Premium).Select(i => i.id), pane.premiumPage.GetComponentsInChildren<ShopItem>(true).Select(i => i.itemId));
		ShopItem gold = pane.premiumPage.GetComponentsInChildren<ShopItem>(true).Last();
		Assert.Equal(StoreManager.GetPriceStringFor(gold.itemId), gold.priceDisplay.text);
		// Amounts are shown with the game's number formatter and no decimals.
		Assert.Equal(Shop.items[gold.itemId].amount.PremiumCurrency.ToString("n0", FormatHelper.numberFormatter), gold.amountDisplay.text);
		// Opening the pane counts one shop visit.
		Assert.Equal(1, AdditionalAnalyticsData.TotalShopVisits);

		int cash = PlayerData.Cash;
		// Pressing before PayPurchases is set leaves cash unchanged; afterwards the same press
		// adds the item's base cash amount.
		cashItems[0].Invoke("PressedAction", 0f);
		RunFrames(1);
		Assert.Equal(cash, (int)PlayerData.Cash);

		UnibillStandIn.PayPurchases = true;
		cashItems[0].Invoke("PressedAction", 0f);
		RunFrames(1);
		Assert.Equal(cash + Shop.items[cashItems[0].itemId].amount.Cash, (int)PlayerData.Cash);
	}

	[Fact]
	public void StarterPackWindowShowsThePackPriceDiscountAndTimeLeft()
	{
		StartGame();
		StarterPackData pack = Shop.starterPacks[0];
		StarterPackWindow window = Spawn<StarterPackWindow>("Prefabs/StarterPackWindow");

		window.SetupFor(pack.id);

		Assert.Equal(StoreManager.GetPriceStringFor(pack.id), window.priceDisplay.text);
		Assert.Equal("-" + pack.discountPercent + "%", window.discountDisplay.text);
		// The countdown never shows negative time: a pack already past its end shows zero seconds.
		Assert.Equal(FormatHelper.FormatSeconds(Math.Max(0, PromotionManager.Instance.SecondsUntilCurrentPackEnd)), window.countdown.timeDisplay.text);
	}

	[Fact]
	public void ResultsOfferShowsAPackOfTheShop()
	{
		StartGame();
		ResultsIAP offer = Spawn<ResultsIAP>("Prefabs/ResultsIAP");

		offer.SetRandom();

		// Exactly one of the cash and premium icons is on, and the amount shown must match a
		// formatted item amount of that currency.
		bool cash = offer.cashIcon.activeSelf;
		Assert.NotEqual(cash, offer.premiumIcon.activeSelf);
		Assert.Contains(offer.amountDisplay.text, Shop.GetItemsByType(cash ? CurrencyType.Cash : CurrencyType.Premium)
			.Select(i => (cash ? i.amount.Cash : i.amount.PremiumCurrency).ToString("n0", FormatHelper.numberFormatter)));
	}
}
