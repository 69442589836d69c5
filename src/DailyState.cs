/// <summary>
/// Daily states with fixed values, from Inactive at 0 to Failed at 4.
/// </summary>
public enum DailyState {
    Inactive = 0,
    Active = 1,
    ActiveFailed = 2,
    Completed = 3,
    Failed = 4
}
