/// <summary>
/// Mechanic tutorial progress; Explained at 20 is followed by Finished at 40.
/// </summary>
public enum MechanicTutorialStep {
    NotStarted = 0,
    Started = 10,
    Explained = 20,
    Finished = 40
}
