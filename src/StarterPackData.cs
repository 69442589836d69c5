using System.Xml.Serialization;

/// <summary>
/// A starter pack offer: a car, unlimited fuel and up to two currency amounts, sold at a discount.
/// </summary>
public class StarterPackData
{
	[XmlAttribute]
	public string id;

	[XmlAttribute]
	public string carId;

	[XmlAttribute]
	public bool unlimitedFuel;

	[XmlAttribute]
	public float discountPercent;

	[XmlAttribute]
	public float referenceCost;

	public CurrencyPack currency1;

	public CurrencyPack currency2;

	public bool HasCar()
	{
		return !string.IsNullOrEmpty(carId);
	}

	public bool HasUnlimitedFuel()
	{
		return unlimitedFuel;
	}

	public bool HasCurrency1()
	{
		return HasAmount(currency1);
	}

	public bool HasCurrency2()
	{
		return HasAmount(currency2);
	}

	static bool HasAmount(CurrencyPack pack)
	{
		return pack != null && pack.amount > 0;
	}

	public class CurrencyPack
	{
		[XmlAttribute]
		public CurrencyType type;

		[XmlAttribute]
		public int amount;

		[XmlAttribute]
		public string picId;
	}
}
