/*
 * Tests of the car game's garage, dealer, upgrade, delivery, customization and mechanic flows,
 * driven through the real managers and prefabs with frames stepped by hand. Most tests start from
 * Boot, which loads the menu scene and runs the global init, or from OpenMenu, which also spawns
 * the menu with car "1" owned and current. The money checks rest on the balances these setups
 * leave, adjusted with AddCash, AddPremium or DebugSet. Two tests reload the saved state with
 * Global.ForceReload, and one restarts the whole program with Program.Boot, to check what
 * survives.
 */
using System;
using Nightingale.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class CarTests : GameTest
{
	static CarManager Cars {
		get { return CarManager.Instance; }
	}

	static void Boot()
	{
		SceneManager.LoadScene("Menu");
		Global.Init();
		Global.LateInit();
	}

	/// <summary>
	/// Instantiates a copy of the loaded prefab, so each test works on its own object, not the
	/// resource itself.
	/// </summary>
	static T Spawn<T>(string path) where T : Component
	{
		return Object.Instantiate(Resources.Load<T>(path));
	}

	// The menu as the scene holds it, past the tutorial, with car "1" as the current car.
	static MenuControl OpenMenu()
	{
		Boot();
		TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
		Cars.BuyCar("1", true);
		MenuControl menu = Spawn<MenuControl>("Prefabs/Menu");
		RunFrames(2);
		return menu;
	}

	static void Press(ButtonListItem item)
	{
		// Invoke with zero delay is queued rather than run at once, so a frame is run for the
		// press to take effect.
		item.Invoke("PressedAction", 0f);
		RunFrames(1);
	}

	/// <summary>
	/// Sets every upgrade type to the same unlocked level and fits that level, skipping purchase
	/// and delivery.
	/// </summary>
	static void Unlock(PlayerCar car, int level)
	{
		foreach (UpgradeType type in PlayerCar.UpgradeTypes)
		{
			car.upgradeStatuses[type].UnlockedLevel = level;
			car.SetUsedUpgradeStage(type, level);
		}
	}

	[Fact]
	public void CarUpgradesAndBestTimesSurviveASaveAndReload()
	{
		OpenMenu();
		PlayerData.AddCash(1000);
		PlayerCar car = Cars.CurrentPlayerCar;
		// The first purchase is delivered by the following frame, while the second stays in
		// delivery; the checks after the reload expect this.
		Assert.True(car.TryBuyUpgrade(UpgradeType.Engine));
		RunFrames(1);
		Assert.True(car.TryBuyUpgrade(UpgradeType.Engine));
		RunFrames(1);
		car.currentColorId = 2;
		// The call returns true because no quarter-mile time is stored yet; the later checks show
		// that 15100 does not beat this time, while the half distance, still without a time,
		// accepts one.
		Assert.True(ProfileData.RaceCompleted(RaceDistance.Quarter, 15000, 1, "1"));
		int rating = car.GetParams().Rating;

		Global.ForceReload(true);

		PlayerCar loaded = Cars.CurrentPlayerCar;
		Assert.NotSame(car, loaded);
		Assert.Equal("1", Cars.CurrentPlayerCarId);
		CarUpgradeStatus engine = loaded.upgradeStatuses[UpgradeType.Engine];
		// Only the first engine level counts as unlocked and fitted; the second is still on its
		// way, with more than 50 seconds of delivery left.
		Assert.Equal(1, engine.UnlockedLevel);
		Assert.Equal(1, engine.UsedLevel);
		Assert.True(engine.deliveryEnd > DateTime.UtcNow.AddSeconds(50));
		Assert.Equal(2, loaded.currentColorId);
		Assert.Equal(rating, loaded.GetParams().Rating);
		Assert.True(rating > new CarParams { id = "1" }.Rating);
		Assert.False(loaded.TrySettingBestTime(RaceDistance.Quarter, 15100));
		Assert.True(loaded.TrySettingBestTime(RaceDistance.Half, 30000));
		// The 1000 added pays 200 for the first engine level and 400 for the second, leaving 400.
		Assert.Equal(1000 - 200 - 400, (int)PlayerData.Cash);
	}

	[Fact]
	public void QuickUpgradesChangeTheParamsUntilRestored()
	{
		Boot();
		Cars.BuyCar("1", true);
		PlayerCar car = Cars.CurrentPlayerCar;
		Unlock(car, 3);
		int rating = car.GetParams().Rating;
		var window = Spawn<QuickUpgradesWindow>("Prefabs/QuickUpgradesWindow");
		// A required rating 10 below the car's rating and a target time 600 above its simulated
		// time make the window rate the race easy.
		window.SetReqRating(rating - 10);
		window.SetTargetTime(car.GetParams().GetSimTime() + 600, 1);
		window.Show();
		Assert.Equal("difficulty_easy", window.difficultyDisplay.id);

		window.items[UpgradeType.Engine][0].Invoke("ClickAction", 0f);
		// Turbo's sixth item is beyond the level of 3 that Unlock set, and the test expects the
		// turbo to stay at 3, while the engine drops to its first item, level 0.
		window.items[UpgradeType.Turbo][5].Invoke("ClickAction", 0f);
		RunFrames(1);
		CarParams changed = car.GetParams();
		Assert.Equal(0, changed.upgradeLevels.engine);
		Assert.Equal(3, changed.upgradeLevels.turbo);
		Assert.True(changed.Rating < rating);
		Assert.Equal("difficulty_medium", window.difficultyDisplay.id);
		Assert.True(Cars.preRacePlayerUpgrades.HasValue);

		// Hiding the window puts back the upgrades stored in preRacePlayerUpgrades and clears
		// them, so the params return to the earlier rating.
		window.Hide();
		Assert.Equal(3, car.GetParams().upgradeLevels.engine);
		Assert.Equal(rating, car.GetParams().Rating);
		Assert.False(Cars.preRacePlayerUpgrades.HasValue);
	}

	[Fact]
	public void SkippingADeliverySpendsPremiumOrOpensTheFundsPopup()
	{
		Boot();
		var window = Spawn<DeliveryWindow>("Prefabs/DeliveryWindow");
		window.Init();
		PlayerData.AddCash(18000);
		Cars.BuyCar("11", false);
		PlayerCar car = Cars.GetPlayerCar("11");
		// An undelivered car is not yet current, so CurrentPlayerCar stays null until the skip
		// finishes the delivery.
		Assert.Null(Cars.CurrentPlayerCar);
		Cars.ShowDeliveryConfirmation(car, null);
		Assert.True(window.IsActive());

		window.SkipAction();
		// The skip takes 3 of the 5 premium the test expects after Boot.
		Assert.Equal(5 - 3, (int)PlayerData.PremiumCurrency);
		RunFrames(1);
		Assert.Null(car.deliveryEnd);
		Assert.Equal("11", Cars.CurrentPlayerCarId);
		Assert.True(window.IsActive());

		window.Hide();
		Unlock(car, 1);
		PlayerData.AddCash(10000);
		Assert.True(car.TryBuyUpgrade(UpgradeType.Nitro));
		Cars.ShowDeliveryConfirmation(car, UpgradeType.Nitro);
		// With both balances at zero the skip fails: the window closes, the funds popup opens, and
		// the nitro stays in delivery.
		PlayerData.DebugSet(0, 0);
		window.SkipAction();
		Assert.False(window.IsActive());
		Assert.NotNull(Object.FindObjectOfType<CharacterPopup>());
		RunFrames(1);
		Assert.Equal(0, (int)PlayerData.PremiumCurrency);
		Assert.Equal(1, car.upgradeStatuses[UpgradeType.Nitro].UnlockedLevel);
		Assert.NotNull(car.upgradeStatuses[UpgradeType.Nitro].deliveryEnd);
	}

	// The dealer and the upgrades pane share the menu's one delivery window, closed until a car bought
	// at the dealer asks about its delivery over the dealer.
	[Fact]
	public void BuyingATierTwoCarAsksAboutItsDeliveryOverTheDealer()
	{
		Boot();
		TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
		Cars.BuyCar("1", true);
		// Moving the tier-one boss group to its last race and winning it is the setup that lets
		// the dealer offer the tier-two car "11".
		BossRaceGroup bosses = RaceManager.Instance.GetTierData(1).bossRaceGroup;
		bosses.CurrentTotalStep = bosses.races.Length - 1;
		RaceManager.Instance.RaceCompleted(bosses.GetCurrentRace(), true);
		MenuControl menu = Spawn<MenuControl>("Prefabs/Menu");
		RunFrames(2);
		Assert.Same(menu.dealerPane.deliveryWindow, DeliveryWindow.instance);
		Assert.False(DeliveryWindow.instance.IsActive());

		PlayerData.AddCash(18000);
		menu.ShowPane(PaneType.CarShop, false);
		RunFrames(10);
		// The second filter button at the dealer selects the tier whose car the following
		// BuyAction buys for the 18000 just added.
		Press(menu.dealerPane.filterParent.GetComponentsInChildren<ButtonListItem>()[1]);
		menu.dealerPane.Invoke("BuyAction", 0f);
		RunFrames(1);
		Assert.NotNull(Cars.GetPlayerCar("11").deliveryEnd);
		Assert.Same(DeliveryWindow.instance, Object.FindObjectOfType<DeliveryWindow>());
		Assert.True(DeliveryWindow.instance.confirmationGroup.activeSelf);
	}

	// A delivery that ends while the game is closed waits for the next run's menu, which shows it delivered.
	[Fact]
	public void CarDeliveredWhileClosedIsShownWhenTheMenuOpens()
	{
		Boot();
		PlayerData.AddCash(18000);
		Cars.BuyCar("11", false);
		// A delivery end of now is already due, yet the following frames are expected not to
		// deliver the car while no menu is open.
		Cars.GetPlayerCar("11").deliveryEnd = DateTime.UtcNow;
		Cars.Save();
		RunFrames(5);
		Assert.NotNull(Cars.GetPlayerCar("11").deliveryEnd);
		// Quitting and restarting starts a fresh run from the save, so the delivery has to be
		// finished by the next boot.
		Engine.SendApplicationQuit();
		Restart();

		Program.Boot(tip => { });
		Assert.Null(Cars.GetPlayerCar("11").deliveryEnd);
		Assert.Same(DeliveryWindow.instance, Object.FindObjectOfType<DeliveryWindow>());
		Assert.True(DeliveryWindow.instance.deliveredGroup.activeSelf);
	}

	[Fact]
	public void BossCarPurchaseGivesTheCarOnce()
	{
		Boot();
		StoreManager.AwardItem("bosscar_1");
		// Awarding the boss car a second time must neither buy it again nor add another entry.
		StoreManager.AwardItem("bosscar_1");

		Assert.Equal("66", Cars.CurrentPlayerCarId);
		Assert.Null(Cars.CurrentPlayerCar.deliveryEnd);
		Cars.Save();
		// The saved string is read as two ';'-separated fields per entry, and the check expects
		// two entries in all after the double award.
		Assert.Equal(2, SaveManager.Instance.GetString("Cars").Split(';').Length / 2);
	}

	[Fact]
	public void BoughtCarsArePaidAndDeliveredOnlyWhenAffordableAndNew()
	{
		Boot();
		// With no cash the purchase does nothing, so no player car "2" exists.
		Cars.BuyCar("2", false);
		Assert.Null(Cars.GetPlayerCar("2"));

		PlayerData.AddCash(8000);
		Cars.BuyCar("1", false);
		// The second purchase of a car already owned is ignored: car "1" costs 2000 once, leaving
		// 6000 of the 8000.
		Cars.BuyCar("1", false);
		Assert.Equal(6000, (int)PlayerData.Cash);
		Assert.Equal("1", Cars.CurrentPlayerCarId);

		Cars.BuyCar("2", false);
		// Setting the current car to an id the player does not own is ignored.
		Cars.CurrentPlayerCarId = "12";
		Assert.Equal("1", Cars.CurrentPlayerCarId);
		Assert.Equal(0, (int)PlayerData.Cash);
		// Car "2" takes the remaining 6000, and the total spent on cars comes to 2000 + 6000 =
		// 8000.
		Assert.Equal(8000, ProfileData.TotalCarCash);
	}

	[Fact]
	public void DeliveredUpgradesAreFittedUnlessSuppressed()
	{
		OpenMenu();
		PlayerCar car = Cars.CurrentPlayerCar;
		PlayerData.AddCash(100000);
		Assert.True(car.TryBuyUpgrade(UpgradeType.Tires));
		// A second tires purchase is refused while the first level is still in delivery.
		Assert.False(car.TryBuyUpgrade(UpgradeType.Tires));
		RunFrames(1);
		Assert.Equal(1, car.upgradeStatuses[UpgradeType.Tires].UsedLevel);

		// While this flag is set, a delivered upgrade is unlocked but not fitted, so the used
		// level stays behind the unlocked one.
		Cars.suppressAutomaticFitting = true;
		Assert.True(car.TryBuyUpgrade(UpgradeType.Tires));
		car.upgradeStatuses[UpgradeType.Tires].deliveryEnd = DateTime.UtcNow;
		RunFrames(1);
		Assert.Equal(2, car.upgradeStatuses[UpgradeType.Tires].UnlockedLevel);
		Assert.Equal(1, car.upgradeStatuses[UpgradeType.Tires].UsedLevel);

		// The used level is capped at the unlocked level, so asking for 5 fits 2.
		car.SetUsedUpgradeStage(UpgradeType.Tires, 5);
		Assert.Equal(2, car.upgradeStatuses[UpgradeType.Tires].UsedLevel);
		Assert.False(car.IsUpgradedToMax());
		Unlock(car, UpgradeData.MaxLevel);
		Assert.True(car.IsUpgradedToMax());
		// At the top level an upgrade has no price, and buying it is refused.
		Assert.Null(car.GetUpgradePrice(UpgradeType.Engine));
		Assert.False(car.TryBuyUpgrade(UpgradeType.Engine));
	}

	[Fact]
	public void ColorPickerFocusesAndHighlightsTheSelectedColor()
	{
		Boot();
		var picker = Spawn<ColorPicker>("Prefabs/ColorPicker");
		picker.SetActive(true);
		picker.Init();
		picker.LoadColors(new[] { Color.red, Color.white, Color.black }, 2);
		RunFrames(20);

		Transform list = picker.scrollList.transform;
		Assert.Equal(3, list.childCount);
		// The list offsets fit 100 per index: selected index 2 gives -200, and after the reload
		// index 0 gives 0.
		Assert.Equal(-200f, list.localPosition.x, 3);
		// The selected item is drawn at 1.2 times the scale of the others.
		Assert.Equal(1.2f, list.GetChild(2).localScale.x, 3);
		Assert.Equal(1f, list.GetChild(0).localScale.x, 3);

		picker.LoadColors(new[] { Color.white }, 0);
		RunFrames(20);
		Assert.Equal(0f, list.localPosition.x, 3);
	}

	[Fact]
	public void CustomizingPaintsTheCarAndBuysADecalOnce()
	{
		MenuControl menu = OpenMenu();
		PlayerCar car = Cars.CurrentPlayerCar;
		Assert.True(car.NeedsCustomization());
		menu.ShowCustomize();
		RunFrames(20);

		HorizontalScrollList colors = menu.customizePane.colorPicker.scrollList;
		colors.Pressed(Vector2.zero);
		// A leftward drag of one item spacing, given as a fraction of the screen width, is
		// expected to settle on the color at index 2 once released.
		colors.Dragged(new Vector2(-Screen.width * colors.spacing, 0f));
		RunFrames(30);
		colors.Released();
		Assert.Equal(car.Data.colorIds[2], car.currentColorId);

		ButtonListItem[] decals = menu.customizePane.decalList.GetComponentsInChildren<ButtonListItem>();
		Assert.Equal(car.Data.decals.Length, decals.Length);
		// With 600 cash the decal at index 1, whose id is "2", costs 500, leaving 100.
		PlayerData.DebugSet(600, 0);
		Press(decals[1]);
		// Pressing a decal only previews it, so the car still needs customization until BuyAction
		// pays for it.
		Assert.True(car.NeedsCustomization());
		Assert.True(menu.customizePane.buyButton.gameObject.activeSelf);
		menu.customizePane.Invoke("BuyAction", 0f);
		RunFrames(1);
		Assert.Equal("2", car.GetCurrentDecalId());
		Assert.Equal(100, (int)PlayerData.Cash);
		Assert.False(menu.customizePane.buyButton.gameObject.activeSelf);
		Press(decals[0]);
		// Going back to an owned decal costs nothing, so the cash stays at 100.
		Press(decals[1]);
		Assert.Equal(100, (int)PlayerData.Cash);

		Press(decals[2]);
		// The decal at index 2 costs more than the 100 left, so the funds popup opens and decal
		// "2" stays fitted.
		menu.customizePane.Invoke("BuyAction", 0f);
		RunFrames(1);
		Assert.NotNull(Object.FindObjectOfType<CharacterPopup>());
		Assert.Equal("2", car.GetCurrentDecalId());

		Global.ForceReload(true);
		PlayerCar loaded = Cars.CurrentPlayerCar;
		Assert.Equal(car.Data.colorIds[2], loaded.currentColorId);
		Assert.Equal("2", loaded.GetCurrentDecalId());
		Assert.True(loaded.OwnsDecal("2"));
		Assert.False(loaded.OwnsDecal("3"));
		Assert.False(loaded.NeedsCustomization());
	}

	[Fact]
	public void GarageListsTheCarsThereAndSwitchesTheCurrentOne()
	{
		MenuControl menu = OpenMenu();
		Cars.BuyCar("2", true);
		PlayerData.DebugSet(18000, 0);
		Cars.BuyCar("11", false);
		menu.ShowPane(PaneType.Garage, false);

		ButtonListItem[] cars = menu.garagePane.carList.GetComponentsInChildren<ButtonListItem>();
		// Only delivered cars are listed, so "11", still in delivery, is missing.
		Assert.Equal(new[] { "1", "2" }, Array.ConvertAll(cars, item => item.itemId));
		Press(cars[1]);
		Assert.Equal("2", Cars.CurrentPlayerCarId);

		// A drag across the 1280 pixel screen counts as scaled to the 1024 pixel reference.
		CarShowcase showcase = menu.garagePane.showcase;
		var dragger = new GameObject("Dragger").AddComponent<CarShowcaseDragger>();
		dragger.carShowcase = showcase;
		// The mouse moves 100 pixels to the right, which is 80 pixels at the 1024 reference width,
		// since 100 × 1024 / 1280 = 80.
		Engine.SetMouse(new Vector2(600f, 300f), true);
		dragger.OnTouchDown();
		Engine.SetMouse(new Vector2(700f, 300f), true);
		float speed = showcase.rotationSpeed.x;
		dragger.OnTouchDrag();
		Assert.Equal(80f * showcase.rotationSpeedFactor * Time.deltaTime, showcase.rotationSpeed.x - speed, 3);
	}

	[Fact]
	public void MechanicSellsBoostedRacesForPremiumOnly()
	{
		MenuControl menu = OpenMenu();
		menu.ShowPane(PaneType.Mechanic, false);
		Assert.Equal("FREE", menu.mechanicPane.helpButtons[0].costDisplay.text);
		// The first help is free, and the second costs 10 premium.
		Assert.Equal("10", menu.mechanicPane.helpButtons[1].costDisplay.text);

		menu.mechanicPane.Invoke("SecondHelpAction", 0f);
		RunFrames(1);
		// With only 5 premium the purchase opens the funds popup and grants no races.
		Assert.NotNull(Object.FindObjectOfType<CharacterPopup>());
		Assert.Equal(5, (int)PlayerData.PremiumCurrency);
		Assert.Equal(0, (int)PlayerData.MechanicRaces);

		PlayerData.AddPremium(5);
		menu.mechanicPane.Invoke("SecondHelpAction", 0f);
		RunFrames(1);
		Assert.Equal(0, (int)PlayerData.PremiumCurrency);
		// Ten premium buys three boosted races, and starting a race uses one, leaving 2.
		Assert.Equal(3, (int)PlayerData.MechanicRaces);
		menu.GoRace(RaceManager.Instance.GetTierData(1).zoneRaceGroup.GetRace(ZoneRaceData.Rank.Amateur));
		Assert.True(Race.current.isPlayerBoosted);
		Assert.Equal(2, (int)PlayerData.MechanicRaces);
	}
}
