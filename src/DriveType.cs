/// <summary>
/// Drive layouts RWD, FWD and AWD, fixed at 0, 1 and 2.
/// </summary>
public enum DriveType {
    RWD = 0,
    FWD = 1,
    AWD = 2
}
