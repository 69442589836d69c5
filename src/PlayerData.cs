/*
 * Keeps the player's currencies, fuel, level, XP and purchase flags in static state shared by the
 * whole game. Each mutating method changes a property and then calls Save. Save writes most fields
 * as one dot-separated integer string under the "player" key, plus separate level and name keys.
 * Most of these methods then fire ChangedEvent so listeners can refresh. Fuel is the exception:
 * its setter clamps and writes straight to PlayerPrefs, and its getter reads it back from there.
 * Load, or Reset when nothing is saved, fills the state from storage, and level XP requirements
 * come from GameData.
 */
using System;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using EventExtensions;

public static class PlayerData
{
    private const string PrefsKey = "Player";
    private const string NamePrefsKey = "PlayerName";
    /// <summary>
    /// Written as the first field of the save string; Load reads it but does not branch on it.
    /// </summary>
    private const int version = 1;
    /// <summary>
    /// Backing value for the Fuel setter; reads of Fuel go to PlayerPrefs instead, so this field
    /// only holds the last value written.
    /// </summary>
    private static ObscuredInt cash;
    private static ObscuredInt premiumCurrency;
    private static ObscuredInt fuel;
    private static bool unlimitedFuel;

    /// <summary>
    /// Depends on FuelTankExtension, so the cap changes the moment that flag is set: 10 without the
    /// extension, 15 with it.
    /// </summary>
    public static int MaxFuel { get { return FuelTankExtension ? 15 : 10; } }
    public static bool PremiumMode { get; private set; }
    public static ObscuredInt Cash { get { return cash; } private set { cash = value; } }
    public static ObscuredInt PremiumCurrency { get { return premiumCurrency; } private set { premiumCurrency = value; } }
    public static ObscuredInt Level { get; private set; }
    public static ObscuredInt Xp { get; private set; }
    /// <summary>
    /// While UnlimitedFuel is set this reports MaxFuel, so every fuel check passes for amounts up
    /// to the cap. Otherwise it reads the stored value, and a missing key counts as a full tank.
    /// The setter clamps, for example 12 becomes 10 without the extension and -3 becomes 0, then
    /// saves at once.
    /// </summary>
    public static ObscuredInt Fuel { get { return UnlimitedFuel ? MaxFuel : PlayerPrefs.GetInt("NEW_LOCAL_FUEL_VAL", MaxFuel); } 
        private set 
        { 
            fuel = Mathf.Clamp(value, 0, MaxFuel);
            PlayerPrefs.SetInt("NEW_LOCAL_FUEL_VAL", fuel);
            PlayerPrefs.Save();
        }
    }
    public static bool FuelTankExtension { get; private set; }
    public static bool UnlimitedFuel { get { return unlimitedFuel; } private set { unlimitedFuel = value; } }
    public static ObscuredInt MechanicRaces { get; private set; }
    /// <summary>
    /// Example: with 50 XP and 200 needed, the bar shows 0.25. It is capped at 0.99 so the bar
    /// never looks full while a level is pending.
    /// </summary>
    public static float LevelProgress { get { return Mathf.Clamp((int)Xp / (float)NextLevelXP(), 0, 0.99f); } }
    public static string Name { get; private set; }
    public static event EventDelegate ChangedEvent, InsufficientCashEvent, InsufficientPremiumEvent,
        FuelTankExtendedEvent, UnlimitedFuelBoughtEvent;


    public static void Refresh()
    {
        EventExtensions.EventExtensions.Fire(ChangedEvent);
    }

    /// <summary>
    /// Pass refresh as false to batch several changes and fire ChangedEvent once yourself through
    /// Refresh.
    /// </summary>
    public static void AddReward(Reward reward, bool refresh = true)
    {
        Cash = (int)Cash + reward.Cash;
        PremiumCurrency = (int)PremiumCurrency + reward.PremiumCurrency;
        Xp = (int)Xp + reward.Xp;

        Save();
        if (refresh)
            EventExtensions.EventExtensions.Fire(ChangedEvent);
    }

    public static void AddCash(int cashToAdd)
    {
        Cash = (int)Cash + cashToAdd;

        Save();

        EventExtensions.EventExtensions.Fire(ChangedEvent);
    }

    public static void AddPremium(int premiumToAdd)
    {
        PremiumCurrency = (int)PremiumCurrency + premiumToAdd;
        Save();

        EventExtensions.EventExtensions.Fire(ChangedEvent);
    }

    public static void AddExp(int xpToAdd)
    {
        Xp = (int)Xp + xpToAdd;

        Save();

        EventExtensions.EventExtensions.Fire(ChangedEvent);
    }

    /// <summary>
    /// Does nothing when the tank is already full, which includes owning unlimited fuel. Overflow
    /// is cut by the clamp: 8 + 5 with a cap of 10 gives 10.
    /// </summary>
    public static void AddFuel(int fuelToAdd)
    {
        if (!IsFuelFull())
        {
            Fuel = (int)Fuel + fuelToAdd;
            Save();

            EventExtensions.EventExtensions.Fire(ChangedEvent);
        }
    }

    public static void RefillFuel()
    {
        Fuel = MaxFuel;
        Save();

        EventExtensions.EventExtensions.Fire(ChangedEvent);
    }

    /// <summary>
    /// Persists the count but fires no event, unlike the currency methods.
    /// </summary>
    public static void SetMechanicRaces(int races)
    {
        MechanicRaces = races;
        Save();
    }

    public static void SpendMechanicRace()
    {
        // Guards against going below zero, so calling this with no races left is a no-op.
        if ((int)MechanicRaces > 0)
        {
            MechanicRaces--;
            Save();
        }
    }

    public static void SetTankExtended()
    {
        // Must come before the refill so MaxFuel already reports the larger tank of 15.
        FuelTankExtension = true;
        Fuel = MaxFuel;

        Save();

        EventExtensions.EventExtensions.Fire(FuelTankExtendedEvent);
        EventExtensions.EventExtensions.Fire(ChangedEvent);
    }

    public static void SetUnlimitedFuel()
    {
        UnlimitedFuel = true;
        Fuel = MaxFuel;

        Save();

        EventExtensions.EventExtensions.Fire(UnlimitedFuelBoughtEvent);
        EventExtensions.EventExtensions.Fire(ChangedEvent);
    }

    /// <summary>
    /// With unlimited fuel, Fuel reads as MaxFuel, so the check passes for amounts up to the cap
    /// but nothing is deducted. The call still saves and fires the event.
    /// </summary>
    public static bool TrySpendingFuel(int fuelToSpend, bool refresh = true)
    {
        if ((int)Fuel >= fuelToSpend)
        {
            if (!UnlimitedFuel)
                Fuel = (int)Fuel - fuelToSpend;

            Save();

            if (refresh)
                EventExtensions.EventExtensions.Fire(ChangedEvent);

            return true;
        }

        return false;
    }

    public static bool TrySpendingCash(int cashToSpend)
    {
        if ((int)Cash >= cashToSpend)
        {
            Cash = (int)Cash-cashToSpend;
            Save();
            
            EventExtensions.EventExtensions.Fire(ChangedEvent);

            return true;
        }

        // Failure is announced, so callers usually need not show their own shortage message.
        EventExtensions.EventExtensions.Fire(InsufficientCashEvent);

        return false;
    }

    public static bool TrySpendingPremium(int premiumToSpend)
    {
        if ((int)PremiumCurrency >= premiumToSpend)
        {
            PremiumCurrency = (int)PremiumCurrency - premiumToSpend;
            Save();

            EventExtensions.EventExtensions.Fire(ChangedEvent);

            return true;
        }

        EventExtensions.EventExtensions.Fire(InsufficientPremiumEvent);

        return false;
    }

    public static bool TrySpendingResources(Price priceToSpend)
    {
        return TrySpendingResources(priceToSpend.Cash, priceToSpend.PremiumCurrency);
    }

    /// <summary>
    /// Both balances are checked before either is deducted, so a purchase never spends one currency
    /// and then fails on the other. When both are short, both insufficiency events fire.
    /// </summary>
    public static bool TrySpendingResources(int cashToSpend, int premiumToSpend)
    {
        bool premiumAvailable = ((int)PremiumCurrency >= premiumToSpend);
        bool cashAvailable = ((int)Cash >= cashToSpend);

        if (premiumAvailable && cashAvailable)
        {
            PremiumCurrency = (int)PremiumCurrency - premiumToSpend;
            Cash = (int)Cash - cashToSpend;

            Save();

            EventExtensions.EventExtensions.Fire(ChangedEvent);

            return true;
        }
        else
        {
            if (!cashAvailable)
                EventExtensions.EventExtensions.Fire(InsufficientCashEvent);
            if (!premiumAvailable)
                EventExtensions.EventExtensions.Fire(InsufficientPremiumEvent);
        }

        return false;
    }

    public static bool CanSpendFuel(int fuelToSpend)
    {
        return ((int)Fuel >= fuelToSpend);
    }

    public static bool CanSpendCash(int cashToSpend)
    {
        return ((int)Cash >= cashToSpend);
    }

    public static bool CanSpendPremium(int premiumToSpend)
    {
        return ((int)PremiumCurrency >= premiumToSpend);
    }

    public static bool CanSpendResources(Price priceToSpend)
    {
        return CanSpendResources(priceToSpend.Cash, priceToSpend.PremiumCurrency);
    }

    /// <summary>
    /// Unlike the single-currency Can methods, this check fires the insufficiency events when it
    /// fails, so calling it has side effects for listeners.
    /// </summary>
    public static bool CanSpendResources(int cashToSpend, int premiumToSpend)
    {
        bool premiumAvailable = ((int)PremiumCurrency >= premiumToSpend);
        bool cashAvailable = ((int)Cash >= cashToSpend);

        if (premiumAvailable && cashAvailable)
            return true;
        else
        {
            if (!cashAvailable)
                EventExtensions.EventExtensions.Fire(InsufficientCashEvent);
            if (!premiumAvailable)
                EventExtensions.EventExtensions.Fire(InsufficientPremiumEvent);
        }

        return false;
    }

    /// <summary>
    /// Sets the starting profile: 5 premium, level 1 and a full tank. It does not call Save,
    /// although the Fuel setter writes fuel to PlayerPrefs.
    /// </summary>
    public static void Reset()
    {
        Cash = 0;
        PremiumCurrency = 5;
        FuelTankExtension = false;
        UnlimitedFuel = false;
        Fuel = MaxFuel;
        Level = 1;
        Xp = 0;
        PremiumMode = false;
        MechanicRaces = 0;
        Name = string.Empty;
    }

    public static void Load(string loadedString)
    {
        try
        {
            // Field order matches GetSaveString: version, cash, premium, level, XP, premium flag,
            // tank flag, fuel, mechanic races, unlimited flag. Index 7, the fuel, is skipped here
            // because fuel is kept in PlayerPrefs.
            int[] array = Helper.ParseStringToIntArray(loadedString, '.');
            int v = array[0];

            Cash = array[1];
            PremiumCurrency = array[2];
            Level = array[3];
            Xp = array[4];
            PremiumMode = (array[5] == 1);
            FuelTankExtension = (array[6] == 1);
            MechanicRaces = (array[8]);

            // Strings written before the unlimited-fuel flag existed have only nine fields, and
            // for them the flag keeps its current value.
            if (array.Length > 9)
            {
                UnlimitedFuel = (array[9] == 1);
            }

            // A string shorter than nine fields, or with a bad number, throws. The catch then
            // leaves the fields assigned before the failure and keeps the older values for the
            // rest.
            Name = SaveManager.Instance.GetString("playername");
        }
        catch(Exception)
        {
        }
    }

    public static void Load()
    {
        string loadedString = SaveManager.Instance.GetString("player");

        if (!string.IsNullOrEmpty(loadedString))
        {
            Load(loadedString);
        }
        else
        {
            // Reset runs on an empty save but not on a malformed one, which goes through the catch
            // in Load(string) instead.
            Reset();
        }
    }

    /// <summary>
    /// Returns a string of encapsulated player data for saving into disk.
    /// </summary>
    public static string GetSaveString()
    {
        // Example result: "1.500.5.3.120.0.1.10.2.0". Flags are written as bits with ToBit, and
        // values must stay free of dots so the parser can split them.
        return new StringBuilder()
            .Append(version)
            .Append(".")
            .Append(Cash)
            .Append(".")
            .Append(PremiumCurrency)
            .Append(".")
            .Append(Level)
            .Append(".")
            .Append(Xp)
            .Append(".")
            .Append(PremiumMode.ToBit())
            .Append(".")
            .Append(FuelTankExtension.ToBit())
            .Append(".")
            .Append(Fuel)
            .Append(".")
            .Append(MechanicRaces)
            .Append(".")
            .Append(UnlimitedFuel.ToBit())
            .ToString();
    }

    /// <summary>
    /// Saves this activeData as a string.
    /// </summary>
    public static void Save()
    {
        SaveManager.Instance.SetString("player", GetSaveString());
        // The level and name also go under their own keys, so Load can take the name from
        // "playername" rather than from the dot string.
        SaveManager.Instance.SetString("playerlevel", Level.ToString());
        SaveManager.Instance.SetString("playername", Name);
    }

    public static bool IsPremium()
    {
        return PremiumMode;
    }

    public static void SetPremium()
    {
        PremiumMode = true;
        Save();
    }

    public static bool IsFuelFull()
    {
        // Exact equality is enough because the setter clamps fuel to MaxFuel.
        return ((int)Fuel == MaxFuel);
    }

    public static void SetName(string name)
    {
        Name = name;
        Save();
    }


    #region LevelUps

    /// <summary>
    /// Returns true is XP is more than required to trigger a level up.
    /// </summary>
    public static bool IsLevelPending()
    {
        return ((int)Xp >= NextLevelXP());
    }

    /// <summary>
    /// Level up to next level and consume xp.
    /// Returns null if no leveling up happened (less XP than requirement).
    /// Also fills up fuel if the level data says so, subtracts the required XP.
    /// </summary>
    /// <returns></returns>
    public static PlayerLevelData AwardLevel()
    {
        // The requirement belongs to the current level, and the leftover carries over: 250 XP
        // against 200 needed leaves 50.
        int requiredXp = NextLevelXP();

        if ((int)Xp >= requiredXp)
        {
            Xp = (int)Xp - requiredXp;

            // Fetched before Level is raised, so the returned data and its refillFuel flag
            // describe the level being completed.
            PlayerLevelData data = GameData.instance.GetLevelData(Level);

            // RefillFuel saves and fires ChangedEvent itself, so on such levels the event fires
            // twice.
            if (data.refillFuel)
                RefillFuel();

            // Saved with the new level, as a refill above saved the reduced XP.
            Level++;
            Save();
            EventExtensions.EventExtensions.Fire(ChangedEvent);

            return data;
        }

        return null;
    }

    /// <summary>
    /// Returns the amount of XP to next level.
    /// </summary>
    public static int NextLevelXP()
    {
        // Looks up the entry for the current Level, so Level must have a matching entry in
        // GameData.
        return GameData.instance.GetLevelData(Level).xpToNextLevel;
    }

    #endregion


    /// <summary>
    /// Returns "[PlayerData] "
    /// </summary>
    public static string GetTag()
    {
        return "[PlayerData] ";
    }

    /// <summary>
    /// Returns "[PlayerData/<paramref name="subtag"/>] "
    /// </summary>
    public static string GetTag(string subtag)
    {
        return "[PlayerData/" + subtag + "] ";
    }

    #region dbg

    /// <summary>
    /// Leaves level, XP and flags untouched, and Fuel set to 0 is written to PlayerPrefs right
    /// away.
    /// </summary>
    public static void DebugClear()
    {
        Cash = 0;
        PremiumCurrency = 0;
        Fuel = 0;
        UnlimitedFuel = false;
        EventExtensions.EventExtensions.Fire(ChangedEvent);
        Save();
    }

    /// <summary>
    /// Changes only memory and fires the event without calling Save, so the values stay until the
    /// next method that saves.
    /// </summary>
    public static void DebugSet(int cash, int premium)
    {
        Cash = cash;
        PremiumCurrency = premium;
        EventExtensions.EventExtensions.Fire(ChangedEvent);
    }

    #endregion
}
