/// <summary>
/// Customize tutorial progress, in steps of 10 from 0 to 40.
/// </summary>
public enum CustomizeTutorialStep {
    NotStarted = 0,
    Started = 10,
    ChangedColor = 20,
    ChangedDecal = 30,
    Finished = 40
}
