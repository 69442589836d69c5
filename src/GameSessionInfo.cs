/*
 * Keeps per-process race statistics in static fields and counts app sessions through PlayerPrefs.
 * RaceCompleted is the single entry point for results. It bumps the totals and routes to RaceWon
 * or RaceLost. Those adjust the win balance and streak, then write the outcome into a ten-slot
 * ring buffer. GetWonRaceCountIn and IsLastRaceWon read that buffer backwards from lastRaceIndex.
 * Load and Save touch only sessionNumber, and IsFirst is meaningful only after Init has run.
 */
using UnityEngine;

public class GameSessionInfo
{
    public static int GameBalance = 0;
    public static int WonInARow = 0;
    const string PrefsKey = "SessionCount";
    public static int sessionNumber;
    public static bool askedAboutLowFuel;
    public static RaceData lastRaceData;
    public static int timesLostLastRace;

    public static bool isViewingPromotion;

    public static int winCount;
    public static int totalWinCount;
    public static int totalLoseCount;
    public static int totalGameCount;

    /// <summary>
    /// Store the last races data.
    /// </summary>
    public static bool?[] lastRaceStates = new bool?[10];
    /// <summary>
    /// Next slot to write in lastRaceStates. It wraps to 0 after the last slot, so the buffer holds
    /// the latest ten outcomes, and null marks a slot never written.
    /// </summary>
    static int lastRaceIndex;

    // results offer data
    public static int resultsOfferShownTimes;
    public static int resultsOfferClicks;
    public static bool resultsOfferIAPClicked;

    public static bool manuallyEnteredIntoStarter;

    public static int iapsBought;

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 when the key is missing, so the first launch stores 1 and
    /// IsFirst then reports true.
    /// </summary>
    public static void Init()
    {
        Load();
        sessionNumber++;
        Save();
    }



    public static void RaceCompleted(RaceData raceData, bool playerWon)
    {
        totalGameCount++;
        if (playerWon)
        {
            RaceWon(raceData);
        }
        else
        {
            RaceLost(raceData);
        }
    }

    static void RaceWon(RaceData raceData)
    {
        winCount++;
        totalWinCount++;
        ResetLostRaces();

        GameBalance++;
        WonInARow++;

        lastRaceStates[lastRaceIndex] = true;
        lastRaceIndex++;
        if (lastRaceIndex >= lastRaceStates.Length)
        {
            lastRaceIndex = 0;
        }
    }

    static void RaceLost(RaceData raceData)
    {   
        GameBalance--;
        // Balance rises by one per win and falls by one per loss, but never goes below zero.
        if (GameBalance < 0)
        {
            GameBalance = 0;
        }

        WonInARow = 0;

        totalLoseCount++;

        // A repeated loss on the same race (compared with !=) counts up, e.g. three losses in a
        // row on one race give 3. A different race restarts the count at 1, and any win clears it
        // through ResetLostRaces.
        if (lastRaceData == null || lastRaceData != raceData)
        {
            lastRaceData = raceData;
            timesLostLastRace = 1;
        }
        else
        {
            timesLostLastRace++;
        }

        lastRaceStates[lastRaceIndex] = false;
        lastRaceIndex++;
        if (lastRaceIndex >= lastRaceStates.Length)
        {
            lastRaceIndex = 0;
        }
    }

    /// <summary>
    /// Walks back itemCount slots from the newest result, passing each index through
    /// Helper.ClampRepeat with bounds 0 and Length-1, and counts the wins among written slots.
    /// Returns null unless every visited slot held a result. Example: after win, loss, win
    /// (lastRaceIndex 3), a call with 3 reads slots 2, 1, 0 and returns 2.
    /// </summary>
    public static int? GetWonRaceCountIn(int itemCount)
    {
        int validCount = 0;
        int wonCount = 0;
        for (int i = 0; i < itemCount; i++)
        {
            var j = Helper.ClampRepeat(lastRaceIndex - i - 1, 0, lastRaceStates.Length - 1);
            if (lastRaceStates[j].HasValue)
            {
                validCount++;
                if (lastRaceStates[j].Value)
                {
                    wonCount++;
                }
            }
        }

        return validCount >= itemCount ? wonCount : new int?();
    }

    public static bool IsFirst()
    {
        return sessionNumber == 1;
    }

    /// <summary>
    /// An empty slot counts as not won, so this returns false before any race.
    /// </summary>
    public static bool IsLastRaceWon()
    {
        int i = Helper.ClampRepeat(lastRaceIndex - 1, 0, lastRaceStates.Length - 1);
        return lastRaceStates[i] ?? false;
    }

    public static void ResetLostRaces()
    {
        lastRaceData = null;
        timesLostLastRace = 0;
    }
       

    static void Load()
    {
        sessionNumber = PlayerPrefs.GetInt(PrefsKey);
    }

    static void Save()
    {
        PlayerPrefs.SetInt(PrefsKey, sessionNumber);
    }
}
