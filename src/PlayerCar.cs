using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A car the player owns: its colour, decal and decal colour, the decals bought for it, its upgrades,
/// its best times and, while it is on its way from the dealer, the end of its delivery. CarManager
/// saves it as one comma-separated string.
/// </summary>
public class PlayerCar
{
	public static UpgradeType[] UpgradeTypes {
		get { return (UpgradeType[])Enum.GetValues(typeof(UpgradeType)); }
	}

	public readonly string carId;
	public int currentColorId;
	public int currentDecalColorId;
	/// <summary>
	/// Results count it down to the next prompt to get a decal.
	/// </summary>
	public int decalPromptCounter;
	public readonly Dictionary<UpgradeType, CarUpgradeStatus> upgradeStatuses = new Dictionary<UpgradeType, CarUpgradeStatus>();
	public DateTime? deliveryEnd;

	string currentDecalId;
	readonly List<string> boughtDecalIds = new List<string>();
	public BestTimePair bestTimes = new BestTimePair();

	/// <summary>
	/// A stock car in its first colour with its first, plain decal.
	/// </summary>
	public PlayerCar(string carId)
	{
		this.carId = carId;
		currentColorId = Data.colorIds[0];
		currentDecalId = Data.decals[0].decalId;
		foreach (UpgradeType type in UpgradeTypes)
			upgradeStatuses[type] = new CarUpgradeStatus();
	}

	/// <summary>
	/// Reads what ToSaveString writes: colour, decal, decal colour, prompt counter, best times,
	/// delivery end, the upgrade types in order, then the bought decals.
	/// </summary>
	public PlayerCar(string carId, string savedString) : this(carId)
	{
		string[] parts = savedString.Split(',');
		currentColorId = int.Parse(parts[0]);
		currentDecalId = parts[1];
		currentDecalColorId = int.Parse(parts[2]);
		decalPromptCounter = int.Parse(parts[3]);
		bestTimes = new BestTimePair(parts[4]);
		deliveryEnd = CarManager.ParseDate(parts[5]);
		foreach (UpgradeType type in UpgradeTypes)
			upgradeStatuses[type] = new CarUpgradeStatus(parts[6 + (int)type]);
		boughtDecalIds.AddRange(parts[6 + UpgradeTypes.Length].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
	}

	public CarData Data {
		get { return GameData.instance.GetCar(carId); }
	}

	public string ToSaveString()
	{
		return string.Join(",", new[] { currentColorId.ToString(), currentDecalId, currentDecalColorId.ToString(), decalPromptCounter.ToString(),
			bestTimes.ToSaveString(), CarManager.DateToString(deliveryEnd) }.Concat(UpgradeTypes.Select(type => upgradeStatuses[type].ToSaveString()))
			.Concat(new[] { string.Join(" ", boughtDecalIds) }));
	}

	public string GetCurrentDecalId()
	{
		return currentDecalId;
	}

	/// <summary>
	/// A decal without a price comes with the car.
	/// </summary>
	public bool OwnsDecal(string decalId)
	{
		return !Data.GetDecal(decalId).price.HasAnyPrice() || boughtDecalIds.Contains(decalId);
	}

	/// <summary>
	/// Puts on a decal that the car owns.
	/// </summary>
	public void SetDecal(string decalId)
	{
		currentDecalId = decalId;
		CarManager.Instance.Save();
	}

	/// <summary>
	/// Pays for a decal the car does not own yet and puts it on; false when it is owned or cannot be
	/// paid.
	/// </summary>
	public bool TryBuyDecal(string decalId)
	{
		if (OwnsDecal(decalId) || !PlayerData.TrySpendingResources(Data.GetDecal(decalId).price))
			return false;

		boughtDecalIds.Add(decalId);
		SetDecal(decalId);
		return true;
	}

	/// <summary>
	/// The car as it races now, with the upgrade levels fitted.
	/// </summary>
	public CarParams GetParams()
	{
		CarParams carParams = new CarParams { id = carId, colorId = currentColorId, decalId = currentDecalId, decalColorId = currentDecalColorId };
		foreach (UpgradeType type in UpgradeTypes)
			carParams.upgradeLevels[type] = upgradeStatuses[type].UsedLevel;
		return carParams;
	}

	public bool IsUpgradedToMax()
	{
		return upgradeStatuses.Values.All(status => status.UnlockedLevel >= UpgradeData.MaxLevel);
	}

	/// <summary>
	/// Whether the car still wears its plain decal, which earns no bonus.
	/// </summary>
	public bool NeedsCustomization()
	{
		return currentDecalId == Data.decals[0].decalId;
	}

	/// <summary>
	/// Fits a level up to the one delivered.
	/// </summary>
	public void SetUsedUpgradeStage(UpgradeType type, int level)
	{
		CarUpgradeStatus status = upgradeStatuses[type];
		status.UsedLevel = Math.Min(level, status.UnlockedLevel);
		CarManager.Instance.Save();
	}

	public bool TrySettingBestTime(RaceDistance distance, int time)
	{
		if (!bestTimes.TrySetBest(distance, time))
			return false;

		CarManager.Instance.Save();
		return true;
	}

	/// <summary>
	/// The price of the next level of the type, or null when the type is at its top level or a
	/// level is on its way.
	/// </summary>
	public Price? GetUpgradePrice(UpgradeType type)
	{
		CarUpgradeStatus status = upgradeStatuses[type];
		if (status.UnlockedLevel >= UpgradeData.MaxLevel || status.deliveryEnd.HasValue)
			return null;
		return GameData.instance.upgrades.GetPrice(Data.tier, status.UnlockedLevel + 1);
	}

	/// <summary>
	/// Pays for the next level of the type and starts its delivery; false when it cannot be bought
	/// or paid.
	/// </summary>
	public bool TryBuyUpgrade(UpgradeType type)
	{
		Price? price = GetUpgradePrice(type);
		if (!price.HasValue || !PlayerData.TrySpendingResources(price.Value))
			return false;

		ProfileData.AddUpgradeCashSpent(price.Value.Cash);
		CarUpgradeStatus status = upgradeStatuses[type];
		status.deliveryEnd = DateTime.UtcNow.AddSeconds(GameData.instance.upgrades.deliverySeconds[status.UnlockedLevel]);
		CarManager.Instance.Save();
		return true;
	}
}
