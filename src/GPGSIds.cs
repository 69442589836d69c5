/// <summary>
/// Holds string constants for achievement and leaderboard identifiers, one per name, with the
/// prefix achievement_ or leaderboard_. Because they are const fields, the compiler copies their
/// values into each caller, so a changed value reaches callers in other assemblies only after those
/// assemblies are rebuilt. The leaderboard names include per-tier best quarter-mile times, perfect
/// starts and shifts, total distance, silver earned, collected cars and personal best.
/// </summary>
public static class GPGSIds {
    public const string achievement_i_know_how_to_shift = "ACHIEVEMENT_I_KNOW_HOW_TO_SHIFT_ID";
    public const string achievement_tier_3__boss_battles_completed = "ACHIEVEMENT_TIER_3_BOSS_BATTLES_COMPLETED_ID";
    public const string leaderboard_tier_3_best_time_14_mile = "LEADERBOARD_TIER_3_BEST_TIME_14_MILE_ID";
    public const string achievement_tier_4__all_races_completed = "ACHIEVEMENT_TIER_4_ALL_RACES_COMPLETED_ID";
    public const string achievement_serial_winner = "ACHIEVEMENT_SERIAL_WINNER_ID";
    public const string achievement_tier_2_king = "ACHIEVEMENT_TIER_2_KING_ID";
    public const string leaderboard_tier_5_best_time_14_mile = "LEADERBOARD_TIER_5_BEST_TIME_14_MILE_ID";
    public const string achievement_loyal_player = "ACHIEVEMENT_LOYAL_PLAYER_ID";
    public const string achievement_car_collector = "ACHIEVEMENT_CAR_COLLECTOR_ID";
    public const string achievement_tier_2__boss_battles_completed = "ACHIEVEMENT_TIER_2_BOSS_BATTLES_COMPLETED_ID";
    public const string achievement_tier_1__boss_battles_completed = "ACHIEVEMENT_TIER_1_BOSS_BATTLES_COMPLETED_ID";
    public const string leaderboard_all_perfect_starts = "LEADERBOARD_ALL_PERFECT_STARTS_ID";
    public const string achievement_tier_1_king = "ACHIEVEMENT_TIER_1_KING_ID";
    public const string achievement_tier_3__all_races_completed = "ACHIEVEMENT_TIER_3_ALL_RACES_COMPLETED_ID";
    public const string achievement_body_tweaker = "ACHIEVEMENT_BODY_TWEAKER_ID";
    public const string achievement_upgrades_maniac = "ACHIEVEMENT_UPGRADES_MANIAC_ID";
    public const string achievement_tier_5_king = "ACHIEVEMENT_TIER_5_KING_ID";
    public const string achievement_starting_master = "ACHIEVEMENT_STARTING_MASTER_ID";
    public const string achievement_tier_4__boss_battles_completed = "ACHIEVEMENT_TIER_4_BOSS_BATTLES_COMPLETED_ID";
    public const string achievement_exhaust_tweaker = "ACHIEVEMENT_EXHAUST_TWEAKER_ID";
    public const string achievement_skilled_driver = "ACHIEVEMENT_SKILLED_DRIVER_ID";
    public const string achievement_lucky_driver = "ACHIEVEMENT_LUCKY_DRIVER_ID";
    public const string achievement_engine_tweaker = "ACHIEVEMENT_ENGINE_TWEAKER_ID";
    public const string leaderboard_tier_4_best_time_14_mile = "LEADERBOARD_TIER_4_BEST_TIME_14_MILE_ID";
    public const string achievement_millionaire = "ACHIEVEMENT_MILLIONAIRE_ID";
    public const string achievement_nitrous_tweaker = "ACHIEVEMENT_NITROUS_TWEAKER_ID";
    public const string achievement_i_know_how_to_start = "ACHIEVEMENT_I_KNOW_HOW_TO_START_ID";
    public const string achievement_this_is_your_day = "ACHIEVEMENT_THIS_IS_YOUR_DAY_ID";
    public const string achievement_turbo_tweaker = "ACHIEVEMENT_TURBO_TWEAKER_ID";
    public const string achievement_just_one_more_race = "ACHIEVEMENT_JUST_ONE_MORE_RACE_ID";
    public const string achievement_tier_2__all_races_completed = "ACHIEVEMENT_TIER_2_ALL_RACES_COMPLETED_ID";
    public const string achievement_shifting_master = "ACHIEVEMENT_SHIFTING_MASTER_ID";
    public const string achievement_master_driver = "ACHIEVEMENT_MASTER_DRIVER_ID";
    public const string achievement_car_of_your_dreams = "ACHIEVEMENT_CAR_OF_YOUR_DREAMS_ID";
    public const string leaderboard_collected_cars = "LEADERBOARD_COLLECTED_CARS_ID";
    public const string achievement_tires_tweaker = "ACHIEVEMENT_TIRES_TWEAKER_ID";
    public const string achievement_master = "ACHIEVEMENT_MASTER_ID";
    public const string achievement_shopping_maniac = "ACHIEVEMENT_SHOPPING_MANIAC_ID";
    public const string achievement_unlimited_racer = "ACHIEVEMENT_UNLIMITED_RACER_ID";
    public const string achievement_loyal_customer = "ACHIEVEMENT_LOYAL_CUSTOMER_ID";
    public const string leaderboard_total_distance = "LEADERBOARD_TOTAL_DISTANCE_ID";
    public const string leaderboard_tier_1_best_time_14_mile = "LEADERBOARD_TIER_1_BEST_TIME_14_MILE_ID";
    public const string achievement_tier_5__all_races_completed = "ACHIEVEMENT_TIER_5_ALL_RACES_COMPLETED_ID";
    public const string achievement_tier_5__boss_battles_completed = "ACHIEVEMENT_TIER_5_BOSS_BATTLES_COMPLETED_ID";
    public const string achievement_tier_4_king = "ACHIEVEMENT_TIER_4_KING_ID";
    public const string achievement_tier_3_king = "ACHIEVEMENT_TIER_3_KING_ID";
    public const string achievement_gearbox_tweaker = "ACHIEVEMENT_GEARBOX_TWEAKER_ID";
    public const string leaderboard_personal_best_time_14 = "LEADERBOARD_PERSONAL_BEST_TIME_14_ID";
    public const string leaderboard_total_silver_earned = "LEADERBOARD_TOTAL_SILVER_EARNED_ID";
    public const string achievement_tier_1__all_races_completed = "ACHIEVEMENT_TIER_1_ALL_RACES_COMPLETED_ID";
    public const string leaderboard_all_perfect_shifts = "LEADERBOARD_ALL_PERFECT_SHIFTS_ID";
    public const string leaderboard_tier_2_best_time_14_mile = "LEADERBOARD_TIER_2_BEST_TIME_14_MILE_ID";
}
