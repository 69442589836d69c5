using System.Collections.Generic;

/// <summary>
/// The achievements of AchievID, unlocked by the player's totals and career: total cash, perfect
/// races, a race won with the dream car and each tier's ranking ladder and bosses. An unlocked
/// achievement is reported at once, or after the next sign-in if signed out. Saved through
/// SaveManager as the ids unlocked and reported, with the perfect race count.
/// </summary>
public class AchievementManager
{
	const string PrefsKey = "Achievements";
	const char SaveSeparator = ';';
	const char ListSeparator = ',';
	const long MillionaireCash = 1000000;
	const int LuckyDriverRaces = 1, SkilledDriverRaces = 10, MasterDriverRaces = 50;

	public static AchievementManager Instance { get; private set; }

	public readonly Dictionary<AchievID, Achievement> achievements = new Dictionary<AchievID, Achievement>();

	int perfectRaces;

	AchievementManager()
	{
		for (AchievID id = 0; id < AchievID.LAST_ACHIEV; id++)
			achievements[id] = new Achievement { id = ((int)id).ToString() };
	}

	public static void Create()
	{
		Instance = new AchievementManager();
		Instance.Load();
	}

	public void CashEarned(long totalCash)
	{
		if (totalCash >= MillionaireCash)
			Unlock(AchievID.Millionare);
	}

	public void HyperionRaceWon()
	{
		Unlock(AchievID.CarOfYourDreams);
	}

	public void AddPerfectRace()
	{
		perfectRaces++;
		if (perfectRaces >= LuckyDriverRaces)
			Unlock(AchievID.LuckyDriver);
		if (perfectRaces >= SkilledDriverRaces)
			Unlock(AchievID.SkilledDriver);
		if (perfectRaces >= MasterDriverRaces)
			Unlock(AchievID.MasterDriver);
		Save();
	}

	/// <summary>
	/// Tiers 1 to 5 are the Docks, Suburbs, Highway, Little Asia and Downtown: the ranking ladder
	/// climbed makes the player king there, and with the bosses beaten too all its races are done.
	/// </summary>
	public void TierProgress(int tier, bool rankingDone, bool bossesDone)
	{
		if (rankingDone)
			Unlock(AchievID.DocksKing + (tier - 1));
		if (bossesDone)
			Unlock(AchievID.DocksBossBattlesCompleted + 2 * (tier - 1));
		if (rankingDone && bossesDone)
			Unlock(AchievID.DocksAllRacesCompleted + 2 * (tier - 1));
	}

	void Unlock(AchievID id)
	{
		Achievement achievement = achievements[id];
		if (!achievement.unlocked)
		{
			achievement.unlocked = true;
			achievement.TryReportToGameServices();
			Save();
		}
	}

	public void Save()
	{
		List<string> unlocked = new List<string>(), reported = new List<string>();
		foreach (Achievement achievement in achievements.Values)
		{
			if (achievement.unlocked)
				unlocked.Add(achievement.id);
			if (achievement.reportedToServices)
				reported.Add(achievement.id);
		}

		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("unlocked", string.Join(ListSeparator.ToString(), unlocked));
		dictionary.Add("reported", string.Join(ListSeparator.ToString(), reported));
		dictionary.Add("perfectRaces", perfectRaces.ToString());
		SaveManager.Instance.SetString(PrefsKey, Helper.DictionaryToString(dictionary, SaveSeparator));
	}

	public void Load()
	{
		Dictionary<string, string> dictionary = Helper.ParseStringToDictionary(SaveManager.Instance.GetString(PrefsKey), SaveSeparator);
		string unlocked, reported, count;
		dictionary.TryGetValue("unlocked", out unlocked);
		dictionary.TryGetValue("reported", out reported);
		List<string> unlockedIds = new List<string>((unlocked ?? "").Split(ListSeparator));
		List<string> reportedIds = new List<string>((reported ?? "").Split(ListSeparator));

		foreach (Achievement achievement in achievements.Values)
		{
			achievement.unlocked = unlockedIds.Contains(achievement.id);
			achievement.reportedToServices = reportedIds.Contains(achievement.id);
		}
		dictionary.TryGetValue("perfectRaces", out count);
		int.TryParse(count, out perfectRaces);
	}
}
