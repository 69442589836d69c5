// Stand-in for the device plug-in of the watch glance: it keeps the fuel timer, texts and tier that the game
// sets; Save writes them to WatchGlance.json under persistentDataPath, where the watch would read them.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class WatchGlanceBinding
{
    public static DateTime FuelStartTime { get; private set; }
    public static double FuelReloadDuration { get; private set; }
    public static int MaxFuel { get; private set; }
    public static string Text1 { get; private set; }
    public static string Text2 { get; private set; }
    public static int Tier { get; private set; }
    public static string TierLabel { get; private set; }

    public static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "WatchGlance.json"); }
    }

    public static void SetFuelTimer(DateTime startTime, double reloadDuration, int maxFuel)
    {
        FuelStartTime = startTime;
        FuelReloadDuration = reloadDuration;
        MaxFuel = maxFuel;
    }

    public static void SetLocalizedTexts(string text1, string text2)
    {
        Text1 = text1;
        Text2 = text2;
    }

    public static void SetTier(int tier, string tierLabel)
    {
        Tier = tier;
        TierLabel = tierLabel;
    }

    public static void Save()
    {
        File.WriteAllText(SavePath, JsonSerializer.Serialize(new
        {
            FuelStartTime, FuelReloadDuration, MaxFuel, Text1, Text2, Tier, TierLabel
        }));
    }
}
