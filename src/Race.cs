/*
 * Holds the race in progress in the static current field, together with its data, the player's car
 * parameters, the opponent, the state and both results. Static helpers replace current for a new
 * race, a daily race run with the opponent's car, a restart, or debug races with fixed results.
 * After the race the results feed HasPlayerWon, which the reward getters use to pick the win or
 * lose base reward. They then add bonuses for perfect shifts, a perfect start and the car's decal
 * or part group.
 */
using UnityEngine;
using System;

public class Race
{    
    public static Race current;

    public RaceData raceData;
    public CarParams playerCarParams;
    public Opponent opponent;
    public RaceState state;
    public Result playerResult;
    public Result opponentResult;
    public bool isDebug;
    public bool forfeited;
    public bool quitToShop;
    public bool isPlayerBoosted;

    /// <summary>
    /// -1 means no override; SetNewDailyRace sets it to the opponent's rating and SetRestart
    /// carries it over.
    /// </summary>
    public int playerRatingOverride = -1;


    public Race(RaceData raceData, CarParams playerCarParams)
    {
        this.raceData = raceData;
        this.playerCarParams = playerCarParams;
        // The opponent may be null; the refresh calls are then skipped, and HasPlayerWon treats
        // the race as won unless it was forfeited.
        this.opponent = raceData.GetOpponent();

        if (this.opponent != null) {
            opponent.RefreshColor();
            opponent.RefreshName();
            opponent.RefreshDecal();
        }
    }

    public bool UsePlayerCar {
        get {
            // Daily and tutorial races do not use the player's own car; every other variant does.
            return (raceData.Variant != RaceVariant.Daily && raceData.Variant != RaceVariant.Tutorial);
        }
    }

    public RaceVariant RaceVariant {
        get {
            return raceData.Variant;
        }
    }

    public static void SetNew(RaceData raceData, CarParams carParams)
    {
        current = new Race(raceData, carParams);
    }

    public static void SetNewDailyRace(RaceData raceData)
    {
        // Requires DailyRaceData; the player drives the opponent's car parameters and is rated at
        // the opponent's rating.
        DailyRaceData data = raceData as DailyRaceData;
        current = new Race(raceData, data.opponent.carParams);
        current.playerRatingOverride = raceData.opponent.rating;
    }

    public static void SetRestart()
    {
        // Rebuilds from the same data and car, so results, forfeit and boost flags are reset to
        // defaults; the rating override is kept.
        Race tempRace = current;

        SetNew(tempRace.raceData, tempRace.playerCarParams);
        current.playerRatingOverride = tempRace.playerRatingOverride;
    }

    public void SetState(RaceState state)
    {
        this.state = state;
    }

    public void SetPlayerResult(Result result)
    {
        playerResult = result;
    }

    public void SetOpponentResult(Result result)
    {
        opponentResult = result;
    }

    /// <summary>
    /// Example: player 10000 ms against opponent 11000 ms is a win, while equal times are a loss
    /// because the comparison is strict. A missing player result is also a loss.
    /// </summary>
    public bool HasPlayerWon()
    {
        // need opponent result as well for cases comparing equal times
        return !forfeited && (opponent == null || (playerResult != null && playerResult.timeMillis < opponentResult.timeMillis));
    }

    public RaceDifficulty GetRaceDifficulty()
    {
        // Relates the tier and target time to the player's simulated time, which takes the boost
        // flag into account.
        return RaceManager.Instance.CalcRelativeDifficultyByTime(raceData.Tier, raceData.targetTime, playerCarParams.GetSimTime(false, isPlayerBoosted));
    }

    public int GetTimeDifference()
    {
        // Positive when the player was slower; both results must be set.
        return playerResult.timeMillis - opponentResult.timeMillis;
    }

    public Reward GetBaseReward()
    {
        return HasPlayerWon() ? raceData.winReward : raceData.loseReward;
    }

    public Reward GetIdealShiftReward()
    {
        // Example: 3 perfect shifts with a shift bonus of 50 give a cash reward of 150; without a
        // player result the default reward is returned.
        return playerResult == null ? default(Reward) : new Reward(playerResult.perfectShifts * raceData.idealShiftCashBonus, 0, 0);
    }

    public Reward GetIdealStartReward()
    {
        return playerResult == null ? default(Reward) : new Reward((playerResult.perfectStart ? raceData.idealStartCashBonus : 0), 0, 0);
    }

    public Reward GetDecalReward()
    {
        CarDecalData decalData = playerCarParams.GetCarDecal();
        CarPartGroupData partGroupData = playerCarParams.GetCarPartGroup();

        // A part group takes precedence: its win reward is used when present, otherwise the
        // decal's cash bonus, or 0 when there is no decal.
        return partGroupData == null ? new Reward(decalData == null ? 0: decalData.cashBonus, 0, 0) : partGroupData.winReward;
    }

    public Reward GetTotalReward(bool awardDecals)
    {
        // Sums the parts with Reward's + operator; when decals are not awarded, the default reward
        // stands in for the decal part.
        return GetBaseReward() + GetIdealShiftReward() + GetIdealStartReward() + (awardDecals ? GetDecalReward() : default(Reward));
    }

    /// <summary>
    /// Builds a debug race on tier 1's Amateur zone race with the current player car, assigning a
    /// debug car first if none is set.
    /// </summary>
    public static void SetDebug()
    {
        string carId = CarManager.Instance.CurrentPlayerCarId;

        if (String.IsNullOrEmpty(carId)) {
            CarManager.Instance.DebugSetPlayerCar();
            carId = CarManager.Instance.CurrentPlayerCarId;
        }

        current = new Race(RaceManager.Instance.GetTierData(1).zoneRaceGroup.GetRace(ZoneRaceData.Rank.Amateur), CarManager.Instance.CurrentPlayerCar.GetParams());
        current.isDebug = true;
    }

    /// <summary>
    /// Same debug setup on the Rookie race, with preset results of 10000 ms for the player and
    /// 11000 ms for the opponent, so HasPlayerWon returns true.
    /// </summary>
    public static void SetDebugWithWinResult()
    {
        string carId = CarManager.Instance.CurrentPlayerCarId;

        if (String.IsNullOrEmpty(carId)) {
            CarManager.Instance.DebugSetPlayerCar();
            carId = CarManager.Instance.CurrentPlayerCarId;
        }

        current = new Race(RaceManager.Instance.GetTierData(1).zoneRaceGroup.GetRace(ZoneRaceData.Rank.Rookie), CarManager.Instance.CurrentPlayerCar.GetParams());
        current.isDebug = true;

        Result playerResult = new Result();
        playerResult.timeMillis = 10000;
        playerResult.perfectShifts = 1;
        playerResult.perfectStart = true;
        playerResult.finishSpeed = 99f;
        playerResult.timeTo60Millis = 6606;
        playerResult.timeTo100Millis = 9909;
        current.playerResult = playerResult;

        Result opponentResult = new Result();
        opponentResult.timeMillis = 11000;
        opponentResult.perfectShifts = 1;
        opponentResult.perfectStart = true;
        opponentResult.finishSpeed = 99f;
        opponentResult.timeTo60Millis = 6606;
        opponentResult.timeTo100Millis = 9909;
        current.opponentResult = opponentResult;
    }

    /// <summary>
    /// Mirror of the win case: 11000 ms against 10000 ms makes HasPlayerWon return false.
    /// </summary>
    public static void SetDebugWithLoseResult()
    {
        string carId = CarManager.Instance.CurrentPlayerCarId;

        if (String.IsNullOrEmpty(carId)) {
            CarManager.Instance.DebugSetPlayerCar();
            carId = CarManager.Instance.CurrentPlayerCarId;
        }

        current = new Race(RaceManager.Instance.GetTierData(1).zoneRaceGroup.GetRace(ZoneRaceData.Rank.Rookie), CarManager.Instance.CurrentPlayerCar.GetParams());
        current.isDebug = true;

        Result playerResult = new Result();        
        playerResult.timeMillis = 11000;
        playerResult.perfectShifts = 1;
        playerResult.perfectStart = true;
        playerResult.finishSpeed = 99f;
        playerResult.timeTo60Millis = 6606;
        playerResult.timeTo100Millis = 9909;
        current.playerResult = playerResult;

        Result opponentResult = new Result();
        opponentResult.timeMillis = 10000;
        opponentResult.perfectShifts = 1;
        opponentResult.perfectStart = true;
        opponentResult.finishSpeed = 99f;
        opponentResult.timeTo60Millis = 6606;
        opponentResult.timeTo100Millis = 9909;
        current.opponentResult = opponentResult;
    }

    public override string ToString()
    {
        return string.Format("[Race:\nraceData={0},\nplayerCarParams={1},\nplayerRatingOverride={2},\nopponent={3},\nstate={4},\nplayerResult={5},\nopponentResult={6},\nisDebug={7},\nforfeited={8},\nUsePlayerCar={9},\nRaceVariant={10}]", raceData, playerCarParams, playerRatingOverride, opponent, state, playerResult, opponentResult, isDebug, forfeited, UsePlayerCar, RaceVariant);
    }

    public class Result
    {
        public int timeMillis;
        public int perfectShifts, goodShifts;
        public bool perfectStart;
        public int earlyShifts, lateShifts;
        public float finishSpeed;

        /// <summary>
        /// These split times stay null unless they are set.
        /// </summary>
        public int? timeTo60Millis = null;
        public int? timeTo100Millis = null;
    }
}
