using System.Xml.Serialization;

/// <summary>
/// Cash, premium currency and XP given together; rewards add up with +.
/// </summary>
public struct Reward
{
	public Reward(int cash, int premiumCurrency, int xp)
	{
		Cash = cash;
		PremiumCurrency = premiumCurrency;
		Xp = xp;
	}

	[XmlAttribute("cash")]
	public int Cash { get; set; }

	[XmlAttribute("premium")]
	public int PremiumCurrency { get; set; }

	[XmlAttribute("xp")]
	public int Xp { get; set; }

	public static Reward operator +(Reward a, Reward b)
	{
		return new Reward(a.Cash + b.Cash, a.PremiumCurrency + b.PremiumCurrency, a.Xp + b.Xp);
	}
}
