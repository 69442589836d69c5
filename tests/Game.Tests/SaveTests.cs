/*
 * Checks persistence: each test loads the Loader scene and calls Global.Init by hand, changes
 * state through PlayerData, RaceManager, SaveManager or Options, then checks it either in memory
 * after a reload or in the JSON written under the "Main" PlayerPrefs key. The tests cover
 * round-trips of progress and options, held saves, the choice between a cloud snapshot and local
 * progress, timed fuel refills, and what pause and quit pass on.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// Reads the save back as it was written: one JSON object of string values under "Main".
    /// </summary>
    static Dictionary<string, string> Stored()
    {
        return JsonMapper.ToObject<Dictionary<string, string>>(PlayerPrefs.GetString("Main"));
    }

    // As the Loader scene does at start-up, then on to the menu.
    static void StartGame()
    {
        SceneManager.LoadScene("Loader");
        Global.Init();
        Global.LateInit();
        SceneManager.LoadScene("Menu");
    }

    [Fact]
    public void ProgressAndOptionsComeBackFromStorage()
    {
        StartGame();
        // Gives exactly enough XP for a level plus 15, so after AwardLevel the player is level 2
        // with 15 XP left, as asserted after the reload.
        PlayerData.AddExp(PlayerData.NextLevelXP() + 15);
        Assert.NotNull(PlayerData.AwardLevel());
        PlayerData.AddCash(1000);
        Assert.True(PlayerData.TrySpendingCash(400));
        PlayerData.AddPremium(20);
        Assert.True(PlayerData.TrySpendingPremium(7));
        // From the starting tank of 10, spending 6 and adding 2 leaves the 6 asserted below.
        Assert.True(PlayerData.TrySpendingFuel(6));
        PlayerData.AddFuel(2);
        CarManager.Instance.BuyCar("1", true);
        Assert.True(ProfileData.RaceCompleted(RaceDistance.Half, 23456, 1, CarManager.Instance.CurrentPlayerCarId));
        RaceManager.Instance.RaceCompleted(GameData.instance.tiers[0].zoneRaceGroup.GetRace(ZoneRaceData.Rank.Rookie), true);
        Options.MusicEnabled = false;
        Options.NotificationsEnabled = false;

        // Clears memory so the asserts below can only pass if ForceReload and Options.Load bring
        // the values back from storage.
        PlayerData.DebugSet(0, 0);
        Options.Reset();
        Global.ForceReload(true);
        Options.Load();

        Assert.Equal(600, (int)PlayerData.Cash);
        Assert.Equal(18, (int)PlayerData.PremiumCurrency);
        Assert.Equal(6, (int)PlayerData.Fuel);
        Assert.Equal(2, (int)PlayerData.Level);
        Assert.Equal(15, (int)PlayerData.Xp);
        Assert.Equal(23456, ProfileData.overallBestTime.BestHalfTime);
        Assert.Equal(23456, ProfileData.tierBestTimes[0].BestHalfTime);
        Assert.False(Options.MusicEnabled);
        Assert.True(Options.SoundEnabled);
        Assert.False(Options.NotificationsEnabled);

        Dictionary<string, string> stored = Stored();
        // The dot-separated record holds the asserted cash, premium, level, XP and fuel in that
        // order.
        Assert.Equal("1.600.18.2.15.0.0.6.0.0", stored["player"]);
        Assert.Contains("bestOverall", stored["ProfileData"]);
        Assert.Equal("1", stored["totalraces"]);
        Assert.Equal("1", PlayerPrefs.GetString("TMP_PROGRESS"));
    }

    [Fact]
    public void HeldSavesAreWrittenWhenReleasedOrForced()
    {
        SceneManager.LoadScene("Loader");
        Global.Init();
        PlayerData.AddCash(100);
        // While saves are held, cash reads 150 but storage keeps the 100 written before; releasing
        // the hold writes the change at once.
        SaveManager.Instance.SuppressSaves = true;
        PlayerData.AddCash(50);
        Assert.Equal(150, (int)PlayerData.Cash);
        Assert.StartsWith("1.100.", Stored()["player"]);

        SaveManager.Instance.SuppressSaves = false;
        Assert.StartsWith("1.150.", Stored()["player"]);

        SaveManager.Instance.SuppressSaves = true;
        PlayerData.AddCash(25);
        // ForceDelayedSave writes even while saves are held, and sets its flag.
        SaveManager.Instance.ForceDelayedSave();
        Assert.True(SaveManager.isForcedDelayedSave);
        Assert.StartsWith("1.175.", Stored()["player"]);
    }

    [Fact]
    public void CloudSaveIsTakenUnlessLocalProgressIsAhead()
    {
        SceneManager.LoadScene("Loader");
        Global.Init();
        RaceData street = GameData.instance.tiers[0].zoneRaceGroup.GetRace(ZoneRaceData.Rank.Rookie);
        // Two completed races put local progress ahead of a snapshot progress of 1 but behind one
        // of 3.
        RaceManager.Instance.RaceCompleted(street, false);
        RaceManager.Instance.RaceCompleted(street, false);
        PlayerData.AddCash(300);
        string epoch = Prime31.DateTimeExtensions.toEpochTime(DateTime.Now.AddMinutes(1)).ToString();
        PlayerPrefs.SetString("GPSSNAP_DATE", epoch);
        // The snapshot's cash of 9 differs from the local 300, so the cash after Load shows which
        // side won.
        DistributedPrefs.loadedAndSnapshot = "{\"player\":\"1.9.9.1.0.0.0.10.0.0\",\"totalraces\":\"3\"}";

        GameServices.snapProgress = "3";
        SaveManager.Instance.Load();
        PlayerData.Load();
        Assert.Equal(9, (int)PlayerData.Cash);
        Assert.False(SaveManager.isForcedDelayedSave);

        // With the snapshot behind, local data is kept and written back at once by a forced
        // delayed save.
        GameServices.snapProgress = "1";
        SaveManager.Instance.Load();
        PlayerData.Load();
        Assert.Equal(300, (int)PlayerData.Cash);
        Assert.True(SaveManager.isForcedDelayedSave);
        Assert.StartsWith("1.300.", Stored()["player"]);
    }

    [Fact]
    public void FuelComesBackAfterRefillInterval()
    {
        StartGame();
        Assert.True(PlayerData.TrySpendingFuel(3));
        RunFrames(1);
        // Nineteen 30-second frames make 570 seconds, short of the 600-second refill, so fuel
        // stays at 7; two more make 630 and add one.
        RunFrames(19, 30f);
        Assert.Equal(7, (int)PlayerData.Fuel);
        RunFrames(2, 30f);
        Assert.Equal(8, (int)PlayerData.Fuel);

        // Pausing schedules one widget timer with the max fuel and refill time; resuming clears
        // it, and pausing again makes one, not two.
        Engine.SendApplicationPause(true);
        Assert.Single(WidgetBinding.Timers);
        Assert.Equal(10, WatchGlanceBinding.MaxFuel);
        Assert.Equal(600, WatchGlanceBinding.FuelReloadDuration);
        Engine.SendApplicationPause(false);
        Assert.Empty(WidgetBinding.Timers);
        Engine.SendApplicationPause(true);
        Assert.Single(WidgetBinding.Timers);
    }

    [Fact]
    public void TimeAwayCountsAndFullTankStopsTheTimer()
    {
        SceneManager.LoadScene("Loader");
        Global.Init();
        Assert.True(PlayerData.TrySpendingFuel(5));
        Global.LateInit();
        // Backdated 25 minutes: 1500 seconds hold two 600-second refills, 5 to 7, with 300 seconds
        // left, which the minutes:seconds format below shows as "5:0".
        DateTimeStore.Set("FreeFuelStart", DateTime.UtcNow.AddMinutes(-25));
        FuelCountdownDisplay countdown = UnityEngine.Object.Instantiate(Resources.Load<Menu.PlayerInfo.InfoBar>("Prefabs/InfoBar")).fuelCountdown;
        countdown.display.id = "{0}:{1}";
        RunFrames(1);
        Assert.Equal(7, (int)PlayerData.Fuel);
        Assert.Equal("5:0", countdown.display.GetComponent<TextMesh>().text);

        // A full tank hides the countdown at once; the stored start time is dropped on the next
        // frame.
        PlayerData.RefillFuel();
        Assert.False(countdown.gameObject.activeSelf);
        RunFrames(1);
        Assert.Null(DateTimeStore.Get("FreeFuelStart"));
        // From 10, spending 1 leaves 9, and 570 seconds later no refill has come.
        Assert.True(PlayerData.TrySpendingFuel(1));
        RunFrames(1);
        RunFrames(19, 30f);
        Assert.Equal(9, (int)PlayerData.Fuel);
    }

    [Fact]
    public void PauseIsNotPassedOnInTheLoaderButQuitIs()
    {
        SceneManager.LoadScene("Loader");
        Global.Init();
        Global.LateInit();
        // In the Loader scene pause schedules no local notification, but quit schedules one.
        Engine.SendApplicationPause(true);
        Assert.Empty(LocalNotificationBinding.Notifications);

        Engine.SendApplicationQuit();
        Assert.Single(LocalNotificationBinding.Notifications);
    }
}
