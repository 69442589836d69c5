/// <summary>
/// Events reported to the tutorial: naming, solo race steps, race outcomes by race kind, purchases,
/// mechanic and daily visits, nitro, customize and upgrade actions, with implicit values starting
/// at NameChosen 0.
/// </summary>
public enum TutorialEvent {
    NameChosen = 0,
    SoloRacePedalRevved,
    SoloRaceTimeToShift,
    SoloRaceShifted,
    SoloRaceFinished,
    FirstRaceFinishedWin,
    FirstRaceFinishedLoss,
    CarBought,
    ZoneRaceWon,
    ZoneRaceLost,
    BossRaceWon,
    BossRaceLost,
    InfluenceRaceWon,
    InfluenceRaceLost,
    InfluenceRaceCongratulated,
    MechanicVisited,
    DailyRaceFinished,
    FinishedRaceAfterRanking,
    NitroBought,
    NitroUsed,
    FreeMechanicUsed,
    CustomizeColorChanged,
    CustomizeDecalChanged,
    CustomizeLeft,
    CustomizeDecalBought,
    LostARace,
    UpgradesEntered,
    UpgradeBought,
    UpgradeChanged
}
