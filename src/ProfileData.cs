using UnityEngine;
using System.Globalization;
using System.Collections.Generic;
using System;

/// <summary>
/// A time of 0 means no record is set. The record is stored as "quarter:half".
/// </summary>
public class BestTimePair
{
    public const char SaveSeparator = ':';

    public BestTimePair() { }

    /// <summary>
    /// A null or empty string gives an empty pair. Otherwise the string must hold two integers
    /// separated by ':', or parsing throws.
    /// </summary>
    public BestTimePair(string savedString)
    {
        if (!string.IsNullOrEmpty(savedString))
        {
            string[] split = savedString.Split(SaveSeparator);
            BestQuarterTime = int.Parse(split[0]);
            BestHalfTime = int.Parse(split[1]);
        }
    }

    public int BestQuarterTime { get; set; }
    public bool HasBestQuarterTime { get { return BestQuarterTime > 0; } }
    public int BestHalfTime { get; set; }
    public bool HasBestHalfTime { get { return BestHalfTime > 0; } }

    /// <summary>Sets time record of the given distance type. 
    /// Returns true if new record has been set, false if given time was slower than was the one on record.</summary>
    public bool TrySetBest(RaceDistance distance, int time)
    {
        if (distance == RaceDistance.Quarter)
        {
            // An unset record accepts any time.
            if (time < BestQuarterTime || !HasBestQuarterTime)
            {
                BestQuarterTime = time;
                return true;
            }
        }

        if (distance == RaceDistance.Half)
        {
            if (time < BestHalfTime || !HasBestHalfTime)
            {
                BestHalfTime = time;
                return true;
            }
        }

        return false;
    }

    public string ToSaveString()
    {
        // The separator must equal SaveSeparator so the constructor can split it back.
        return BestQuarterTime.ToString() + ":" + BestHalfTime;
    }
}

public class ProfileData
{
    private const string PrefsKey = "ProfileData";
    private const int SaveVersion = 1;
    private const char SaveSeparator = ';';

    public static BestTimePair overallBestTime = new BestTimePair();
    /// <summary>
    /// Tiers 1..5 map to indexes 0..4. The entries stay null until InitTierTimes or Load fills
    /// them.
    /// </summary>
    public static BestTimePair[] tierBestTimes = new BestTimePair[5]; //5 tiers.

    /// <summary>Returns total distance this profile has traveled.</summary>
    public static float TotalDistance { get; private set; }
    /// <summary>Returns total cash this profile has earned to date.</summary>
    public static long TotalCash { get; private set; }
    /// <summary>Returns total premium earned to date.</summary>
    public static long TotalPremium { get; private set; }

    /// <summary>Returns total fuel used to date.</summary>
    public static long TotalUsedFuel { get; private set; }

    /// <summary>Returns total amount of early shifts performed in races to date.</summary>
    public static long TotalEarlyShifts { get; private set; }
    /// <summary>
    /// Returns total amount of perfect shifts performed in races to date.
    /// </summary>
    public static long TotalPerfectShifts { get; private set; }
    /// <summary>Returns total amount of late shifts performed in races to date.</summary>
    public static long TotalLateShifts { get; private set; }
    /// <summary>Returns total amount of power boosts performed in races to date.</summary>
    public static long TotalUsedBoosts { get; private set; }

    /// <summary>Returns total acumulated cash on all car unlocks to date.</summary>
    public static long TotalCarCash { get; private set; }
    /// <summary>Returns total acumulated premium on all car unlocks to date.</summary>
    public static long TotalCarPremium { get; private set; }

    /// <summary>Returns total acumulated cash on all upgrades to date.</summary>
    public static long TotalUpgradeCash { get; private set; }
    /// <summary>Returns total acumulated premium on all upgrades to date.</summary>
    public static long TotalUpgradePremium { get; private set; }

    /// <summary>Launches "inital-state"-like sequence for tierBestTimes.</summary>
    private static void InitTierTimes()
    {
        for (int i = 0; i < tierBestTimes.Length; i++)
        {
            tierBestTimes[i] = new BestTimePair();
        }
    }

    public static void AddCash(int cash)
    {
        TotalCash += cash;
        TryReportTotalCash();
        TryReportTotalCashAchiev();
        Save();
    }

    public static void AddPremium(int premium)
    {
        TotalPremium += premium;
        Save();
    }

    public static void AddReward(Reward reward)
    {
        TotalCash += reward.Cash;
        TryReportTotalCash();
        TryReportTotalCashAchiev();

        TotalPremium += reward.PremiumCurrency;
        Save();
    }

    private static void TryReportTotalCash()
    {
        GameServices.TryReportTotalCash(TotalCash);
    }

    private static void TryReportTotalCashAchiev()
    {
        AchievementManager.Instance.CashEarned(TotalCash);
    }

    /// <summary>
    /// Simply adds distance to distance summary. Adds 0.25f if distance is quarter, add 0.5f if distance is half.
    /// </summary>
    public static void AddDistance(RaceDistance distance)
    {
        // Any distance other than Half counts as a quarter mile. Nothing is saved here;
        // RaceCompleted saves right after.
        if (distance == RaceDistance.Half)
            TotalDistance += 0.5f;
        else
            TotalDistance += 0.25f;
    }

    /// <summary>
    /// Not saved by itself; the totals persist on the next Save from another method.
    /// </summary>
    public static void AddShifts(int earlyShifts, int perfectShifts, int lateShifts)
    {
        TotalEarlyShifts += earlyShifts;
        TotalPerfectShifts += perfectShifts;
        TotalLateShifts += lateShifts;
    }

    public static void AddPowerBoost()
    {
        TotalUsedBoosts += 1;
    }

    /// <summary>
    /// Update best times for profile, cars and tiers, when a race is completed. Returns true if any best time was beaten.
    /// </summary>
    /// <param name="distance">Quarter or half?</param>
    /// <param name="time">Total time completed.</param>
    public static bool RaceCompleted(RaceDistance distance, int time, int tier, string carId)
    {
        AddDistance(distance);
        // Each call is evaluated in its own declaration, so all three records update even if an
        // earlier one was set. Tier must be between 1 and 5.
        bool newOverallBest = overallBestTime.TrySetBest(distance, time), newTierBest = tierBestTimes[tier - 1].TrySetBest(distance, time),
            newCarBest = CarManager.Instance.GetPlayerCar(carId).TrySettingBestTime(distance, time);
        Save();

        // The flag for a new overall best is passed so the services can decide what to submit.
        GameServices.TryReportTimeAndDistance(time, tier, carId, distance, TotalDistance, newOverallBest);

        return newOverallBest || newTierBest || newCarBest;
    }

    public static void RaceWonWithCar(string carId)
    {
        if (carId.Equals("51"))
            AchievementManager.Instance.HyperionRaceWon();
    }

    /// <summary>Adds value to total fuel used.</summary>
    public static void FuelUsed(int units)
    {
        TotalUsedFuel += units;
        Save();
    }

    /// <summary>Adds value to total car cash spent.</summary>
    public static void AddCarCashSpent(int cash)
    {
        TotalCarCash += cash;
        Save();
    }

    /// <summary>Adds value to total car premium spent.</summary>
    public static void AddCarPremiumSpent(int premium)
    {
        TotalCarPremium += premium;
        Save();
    }

    /// <summary>Adds value to total upgrade cash spent.</summary>
    public static void AddUpgradeCashSpent(int cash)
    {
        TotalUpgradeCash += cash;
        Save();
    }

    /// <summary>Adds value to total upgrade premium spent.</summary>
    public static void AddUpgradePremiumSpent(int premium)
    {
        TotalUpgradePremium += premium;
        Save();
    }

    public static void Save()
    {
        SaveManager.Instance.SetString(PrefsKey, GetSaveString());
    }

    public static string GetSaveString()
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("version", SaveVersion.ToString());
        // Invariant culture keeps '.' as the decimal mark, matching the invariant parse in Load
        // whatever the device locale.
        dictionary.Add("totalDist", TotalDistance.ToString(CultureInfo.InvariantCulture));
        dictionary.Add("totalCash", TotalCash.ToString());
        dictionary.Add("totalPremium", TotalPremium.ToString());
        dictionary.Add("bestOverall", overallBestTime.ToSaveString());

        for (int i = 0; i < tierBestTimes.Length; i++)
        {
            // Keys are tierBest1..tierBest5, read back under the same names.
            dictionary.Add("tierBest" + (i + 1).ToString(), tierBestTimes[i].ToSaveString());
        }

        dictionary.Add("totalFuel", TotalUsedFuel.ToString());
        dictionary.Add("totalEarly", TotalEarlyShifts.ToString());
        dictionary.Add("totalPerfects", TotalPerfectShifts.ToString());
        dictionary.Add("totalLates", TotalLateShifts.ToString());
        dictionary.Add("totalBoosts", TotalUsedBoosts.ToString());
        dictionary.Add("totalCarCash", TotalCarCash.ToString());
        dictionary.Add("totalCarPremium", TotalCarPremium.ToString());
        dictionary.Add("totalUpgradeCash", TotalUpgradeCash.ToString());
        dictionary.Add("totalUpgradePremium", TotalUpgradePremium.ToString());

        return Helper.DictionaryToString(dictionary, SaveSeparator);
    }

    /// <summary>
    /// The premium total is seeded with the current premium balance, so PlayerData must be loaded
    /// first. AddPremium also saves.
    /// </summary>
    private static void Reset()
    {
        InitTierTimes();

        AddPremium(PlayerData.PremiumCurrency);
    }

    public static void Load()
    {
        string savedString = SaveManager.Instance.GetString(PrefsKey);
        Load(savedString);
    }

    public static void Load(string savedString)
    {
        if (!string.IsNullOrEmpty(savedString))
        {
            try
            {
                Dictionary<string, string> dictionary = Helper.ParseStringToDictionary(savedString, SaveSeparator);

                // These keys are required; if any is missing or malformed, the catch below runs.
                TotalDistance = float.Parse(dictionary["totalDist"], CultureInfo.InvariantCulture);
                TotalCash = long.Parse(dictionary["totalCash"]);
                TotalPremium = long.Parse(dictionary["totalPremium"]);

                overallBestTime = new BestTimePair(dictionary["bestOverall"]);

                for (int i = 0; i < tierBestTimes.Length; i++)
                {
                    tierBestTimes[i] = new BestTimePair(dictionary["tierBest" + (i + 1)]);
                }

                // Keys added later are optional so older saves still load, and any missing ones
                // keep their current values.
                if (dictionary.ContainsKey("totalFuel"))
                    TotalUsedFuel = long.Parse(dictionary["totalFuel"]);

                if (dictionary.ContainsKey("totalEarly"))
                    TotalEarlyShifts = long.Parse(dictionary["totalEarly"]);

                if (dictionary.ContainsKey("totalPerfects"))
                    TotalPerfectShifts = long.Parse(dictionary["totalPerfects"]);

                if (dictionary.ContainsKey("totalLates"))
                    TotalLateShifts = long.Parse(dictionary["totalLates"]);

                if (dictionary.ContainsKey("totalBoosts"))
                    TotalUsedBoosts = long.Parse(dictionary["totalBoosts"]);

                if (dictionary.ContainsKey("totalCarCash"))
                    TotalCarCash = long.Parse(dictionary["totalCarCash"]);

                if (dictionary.ContainsKey("totalCarPremium"))
                    TotalCarPremium = long.Parse(dictionary["totalCarPremium"]);

                if (dictionary.ContainsKey("totalUpgradeCash"))
                    TotalUpgradeCash = long.Parse(dictionary["totalUpgradeCash"]);

                if (dictionary.ContainsKey("totalUpgradePremium"))
                    TotalUpgradePremium = long.Parse(dictionary["totalUpgradePremium"]);
            }
            catch (Exception)
            {
                // The values parsed before the failure are kept; only the tier records are reset
                // so none is left null.
                InitTierTimes();
            }
        }
        else
        {
            // An empty save gives a new profile with blank tier records.
            Reset();
        }
    }
}
