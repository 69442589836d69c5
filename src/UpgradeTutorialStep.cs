/// <summary>
/// Upgrade tutorial progress; NotStartedCompat takes the implicit value 1, and the rest are fixed
/// up to Finished at 40.
/// </summary>
public enum UpgradeTutorialStep {
    NotStarted = 0,
    NotStartedCompat,
    Started = 10,
    Explained = 20,
    Changed = 25,
    Upgraded = 30,
    Finished = 40
}
