using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Upgrades and deliveries: the power that each level of an upgrade type adds (a fraction of the
/// car's base power, by UpgradeType), the cash price of each level for a tier-1 car with the factor
/// of each tier, and the delivery times of upgrade levels and of cars by tier. Skipping a delivery
/// costs one premium per started skipSeconds left.
/// </summary>
public class UpgradeData
{
	public const int MaxLevel = 5;

	[XmlAttribute]
	public float[] powerGains;

	[XmlAttribute]
	public int[] prices;

	[XmlAttribute]
	public int[] tierPriceFactors;

	[XmlAttribute]
	public int[] deliverySeconds;

	[XmlAttribute]
	public int[] carDeliverySeconds;

	[XmlAttribute]
	public int skipSeconds;

	public float GetPower(CarData car, UpgradeLevels levels)
	{
		float gain = 0;
		for (int i = 0; i < powerGains.Length; i++)
			gain += powerGains[i] * levels[(UpgradeType)i];
		return car.stats.Power * (1 + gain);
	}

	public Price GetPrice(int tier, int level)
	{
		return new Price(prices[level - 1] * tierPriceFactors[tier - 1], 0);
	}

	public int GetSkipPrice(int secondsLeft)
	{
		return Mathf.CeilToInt(secondsLeft / (float)skipSeconds);
	}
}
