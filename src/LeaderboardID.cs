/// <summary>
/// Leaderboard identifiers with implicit values from ExampleLeaderboard at 0 to empty_id at 12.
/// </summary>
public enum LeaderboardID {
    ExampleLeaderboard = 0,
    AllPerfectStarts,
    AllPerfectShifts,
    TotalDistance,
    TotalCashEarned,
    CollectedCars,
    Tier_1_BestTimeQuarterMile,
    Tier_2_BestTimeQuarterMile,
    Tier_3_BestTimeQuarterMile,
    Tier_4_BestTimeQuarterMile,
    Tier_5_BestTimeQuarterMile,
    PersonalBestTimeQuarterMile,
    empty_id
}
