using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cars the player owns and the one in use, saved through SaveManager. A bought car or upgrade
/// arrives when its delivery ends (a free car at once); the deliveries are checked every frame, and
/// one that ends is shown in the DeliveryWindow when the menu holds it.
/// </summary>
public class CarManager : MonoBehaviour
{
	const string PrefsKey = "Cars";
	const string CurrentKey = "current";
	const char SaveSeparator = ';';

	public static CarManager Instance { get; private set; }

	/// <summary>
	/// The current car's fitted levels as RecordPreRaceUpgrades found them, until they are restored.
	/// </summary>
	public UpgradeLevels? preRacePlayerUpgrades { get; private set; }

	/// <summary>
	/// While set, a delivered upgrade is not fitted at once.
	/// </summary>
	public bool suppressAutomaticFitting { get; set; }

	readonly List<PlayerCar> cars = new List<PlayerCar>();
	string currentCarId;

	public static void Create()
	{
		GameObject go = new GameObject("CarManager");
		DontDestroyOnLoad(go);
		Instance = go.AddComponent<CarManager>();
		Instance.Load();
		AppStateEventDispatcher.WillPause += ReportDeliveries;
		AppStateEventDispatcher.WillQuit += ReportDeliveries;
	}

	/// <summary>
	/// Only a car the player owns can be chosen.
	/// </summary>
	public string CurrentPlayerCarId {
		get { return currentCarId; }
		set {
			if (GetPlayerCar(value) != null) {
				currentCarId = value;
				Save();
			}
		}
	}

	public PlayerCar CurrentPlayerCar {
		get { return GetPlayerCar(currentCarId); }
	}

	public CarData CurrentPlayerCarData {
		get { return GetCar(currentCarId); }
	}

	public CarData GetCar(string id)
	{
		return GameData.instance.GetCar(id);
	}

	public PlayerCar GetPlayerCar(string carId)
	{
		return cars.Find(car => car.carId == carId);
	}

	/// <summary>
	/// A free car is neither paid nor delivered: it is there at once. A bought one is paid and comes
	/// after its tier's delivery time, if any. A car already owned is not added again; the first car that
	/// is there becomes the current one.
	/// </summary>
	public void BuyCar(string carId, bool free)
	{
		CarData data = GetCar(carId);
		if (GetPlayerCar(carId) != null || (!free && !PlayerData.TrySpendingResources(data.price)))
			return;

		PlayerCar car = new PlayerCar(carId);
		if (!free) {
			ProfileData.AddCarCashSpent(data.price.Cash);
			ProfileData.AddCarPremiumSpent(data.price.PremiumCurrency);
			int seconds = GameData.instance.upgrades.carDeliverySeconds[data.tier - 1];
			if (seconds > 0)
				car.deliveryEnd = DateTime.UtcNow.AddSeconds(seconds);
		}
		cars.Add(car);
		if (CurrentPlayerCar == null && !car.deliveryEnd.HasValue)
			currentCarId = carId;
		Save();
	}

	/// <summary>
	/// For a player with no car: the game data's first car, made current.
	/// </summary>
	public void DebugSetPlayerCar()
	{
		string carId = GameData.instance.cars[0].id;
		BuyCar(carId, true);
		CurrentPlayerCarId = carId;
	}

	public CarColorPreset GetColor(int colorId)
	{
		return GameData.instance.GetColor(colorId);
	}

	/// <summary>
	/// The car's colour preset at the index in its own list.
	/// </summary>
	public CarColorPreset GetColor(string currentCarId, int colorIndex)
	{
		return GetColor(GetCar(currentCarId).colorIds[colorIndex]);
	}

	public DecalData GetDecal(string decalId)
	{
		return GameData.instance.GetDecal(decalId);
	}

	public Color GetDecalColor(int colorId)
	{
		return GameData.instance.GetDecalColor(colorId);
	}

	public void RecordPreRaceUpgrades()
	{
		preRacePlayerUpgrades = CurrentPlayerCar.GetParams().upgradeLevels;
	}

	/// <summary>
	/// Fits the recorded levels again, once.
	/// </summary>
	public void RestorePreRaceUpgrades()
	{
		if (!preRacePlayerUpgrades.HasValue)
			return;

		foreach (UpgradeType type in PlayerCar.UpgradeTypes)
			CurrentPlayerCar.upgradeStatuses[type].UsedLevel = preRacePlayerUpgrades.Value[type];
		preRacePlayerUpgrades = null;
		Save();
	}

	/// <summary>
	/// Asks in the DeliveryWindow whether to wait for the car, or the upgrade of the type, or to pay
	/// premium to have it now; nothing to ask when it is there already.
	/// </summary>
	public void ShowDeliveryConfirmation(PlayerCar car, UpgradeType? type)
	{
		DeliveryWindow window = DeliveryWindow.instance;
		CarUpgradeStatus status = type.HasValue ? car.upgradeStatuses[type.Value] : null;
		int seconds = SecondsLeft(status != null ? status.deliveryEnd : car.deliveryEnd);
		if (seconds <= 0)
			return;

		if (status != null)
			window.SetSprite(MenuSprites.GetUpgradeSprite(type.Value, status.UnlockedLevel + 1));
		else
			window.SetForCar(car.Data);
		window.SetDeliveryConfirmation(seconds, GameData.instance.upgrades.GetSkipPrice(seconds), () => {
			if (status != null)
				status.deliveryEnd = DateTime.UtcNow;
			else
				car.deliveryEnd = DateTime.UtcNow;
		});
		window.Show();
	}

	/// <summary>
	/// Deliveries wait for the menu's DeliveryWindow, which shows each one delivered.
	/// </summary>
	void Update()
	{
		if (DeliveryWindow.instance == null)
			return;

		DateTime now = DateTime.UtcNow;
		foreach (PlayerCar car in cars) {
			if (car.deliveryEnd <= now)
				CarDelivered(car);

			foreach (UpgradeType type in PlayerCar.UpgradeTypes) {
				CarUpgradeStatus status = car.upgradeStatuses[type];
				if (status.deliveryEnd <= now)
					UpgradeDelivered(car, type, status);
			}
		}
	}

	/// <summary>
	/// Sends the pending wait event of the car's tier, which DeliveryWindow.WaitAction starts.
	/// </summary>
	void CarDelivered(PlayerCar car)
	{
		car.deliveryEnd = null;
		if (CurrentPlayerCar == null)
			currentCarId = car.carId;
		Save();

		string eventName = "tier" + car.Data.tier + "_wait_start";
		Analytics.AddPendingEvent(eventName, new Dictionary<string, object> { { "end", 1 } });
		Analytics.ReportPendingEvent(eventName);

		DeliveryWindow window = DeliveryWindow.instance;
		if (window != null) {
			window.SetForCar(car.Data);
			window.SetDeliveredCar(car.carId);
			window.Show();
		}
	}

	void UpgradeDelivered(PlayerCar car, UpgradeType type, CarUpgradeStatus status)
	{
		status.deliveryEnd = null;
		status.UnlockedLevel++;
		if (!suppressAutomaticFitting)
			status.UsedLevel = status.UnlockedLevel;
		Save();

		DeliveryWindow window = DeliveryWindow.instance;
		if (window != null) {
			window.SetSprite(MenuSprites.GetUpgradeSprite(type, status.UnlockedLevel));
			window.SetDeliveredUpgrade(car.carId, type, status.UnlockedLevel);
			window.Show();
		}
	}

	/// <summary>
	/// One event per car on its way, with the seconds left.
	/// </summary>
	public void ReportCarDeliveriesToAnalytics()
	{
		foreach (PlayerCar car in cars) {
			if (car.deliveryEnd.HasValue) {
				Analytics.ReportEvent("car_delivery", new Dictionary<string, object> {
					{ "car_id", "c" + car.carId },
					{ "seconds_left", SecondsLeft(car.deliveryEnd) }
				});
			}
		}
	}

	/// <summary>
	/// Each car and upgrade on its way gets a widget timer and a notification at its end. The
	/// notifications keep one per kind, so the latest go first and the earliest of each kind stays.
	/// </summary>
	static void ReportDeliveries()
	{
		List<KeyValuePair<string, DateTime>> deliveries = new List<KeyValuePair<string, DateTime>>();
		foreach (PlayerCar car in Instance.cars) {
			if (car.deliveryEnd.HasValue)
				deliveries.Add(new KeyValuePair<string, DateTime>("carnotif" + car.carId, car.deliveryEnd.Value));
			foreach (UpgradeType type in PlayerCar.UpgradeTypes) {
				DateTime? end = car.upgradeStatuses[type].deliveryEnd;
				if (end.HasValue)
					deliveries.Add(new KeyValuePair<string, DateTime>("upgnotif" + car.carId + type, end.Value));
			}
		}
		deliveries.Sort((a, b) => b.Value.CompareTo(a.Value));
		foreach (KeyValuePair<string, DateTime> delivery in deliveries) {
			bool isCar = delivery.Key.StartsWith("carnotif");
			GraphicalNotifications.SetTimer(delivery.Key, isCar ? "New car" : "Upgrade", isCar ? "Car delivered" : "Upgrade ready", SecondsLeft(delivery.Value));
			if (Options.NotificationsEnabled)
				Notifications.Instance.CreateNotification(delivery.Key, delivery.Value.ToLocalTime(), isCar ? "Your new car has arrived" : "Your upgrade is ready", "Start your Engine and Race!");
		}
	}

	public static int SecondsLeft(DateTime? end)
	{
		return end.HasValue ? Mathf.Max(0, Mathf.CeilToInt((float)(end.Value - DateTime.UtcNow).TotalSeconds)) : 0;
	}

	public static DateTime? ParseDate(string ticks)
	{
		long value = long.Parse(ticks);
		return value > 0 ? new DateTime(value, DateTimeKind.Utc) : (DateTime?)null;
	}

	public static string DateToString(DateTime? date)
	{
		return date.HasValue ? date.Value.Ticks.ToString() : "0";
	}

	/// <summary>
	/// The current car's id, then each car's id with its save string.
	/// </summary>
	public void Save()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(CurrentKey, currentCarId ?? "");
		foreach (PlayerCar car in cars)
			dictionary.Add(car.carId, car.ToSaveString());
		SaveManager.Instance.SetString(PrefsKey, Helper.DictionaryToString(dictionary, SaveSeparator));
	}

	public void Load()
	{
		Dictionary<string, string> dictionary = Helper.ParseStringToDictionary(SaveManager.Instance.GetString(PrefsKey), SaveSeparator);
		cars.Clear();
		foreach (KeyValuePair<string, string> pair in dictionary) {
			if (pair.Key != CurrentKey)
				cars.Add(new PlayerCar(pair.Key, pair.Value));
		}
		dictionary.TryGetValue(CurrentKey, out currentCarId);
		preRacePlayerUpgrades = null;
	}
}
