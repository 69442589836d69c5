using System.Xml.Serialization;

/// <summary>
/// The bosses of a tier, each with its picture, its car and its races; races lists the races of
/// all bosses in the order they are run.
/// </summary>
public class BossRaceGroup
{
	[XmlAttribute("mapPicId")]
	public string MapPicId;

	[XmlAttribute("mapNameId")]
	public string MapNameId;

	[XmlAttribute]
	public string[] bossPicIds;

	[XmlAttribute]
	public string[] bossCarIds;

	[XmlElement("race")]
	public BossRaceData[] races;

	[XmlIgnore]
	public int Tier;

	/// <summary>
	/// The number of boss races the player has won in this tier, which is the index of the next one.
	/// </summary>
	[XmlIgnore]
	public int CurrentTotalStep {
		get { return RaceManager.Instance.GetStep(RaceVariant.Boss, Tier); }
		set { RaceManager.Instance.SetStep(RaceVariant.Boss, Tier, value); }
	}

	/// <summary>
	/// The boss being raced; the number of bosses once all are beaten.
	/// </summary>
	public int CurrentBoss {
		get {
			BossRaceData race = GetCurrentRace();
			return race != null ? race.boss : bossPicIds.Length;
		}
	}

	public string CarIdFromBoss(int bossIndex)
	{
		return bossCarIds[bossIndex];
	}

	/// <summary>
	/// Null once every boss is beaten.
	/// </summary>
	public BossRaceData GetCurrentRace()
	{
		return CurrentTotalStep < races.Length ? races[CurrentTotalStep] : null;
	}

	public BossCompletion GetCurrentBossCompletion()
	{
		BossRaceData race = GetCurrentRace();
		int boss = race != null ? race.boss : bossPicIds.Length - 1;
		int total = 0;
		foreach (BossRaceData r in races)
		{
			if (r.boss == boss)
				total++;
		}

		return new BossCompletion {
			currentStep = race != null ? race.step : total,
			totalSteps = total,
			isLast = boss == bossPicIds.Length - 1
		};
	}
}
