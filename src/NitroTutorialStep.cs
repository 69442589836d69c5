/// <summary>
/// Nitro tutorial progress, from NotStarted at 0 to Finished at 40 in steps of 10.
/// </summary>
public enum NitroTutorialStep {
    NotStarted = 0,
    Started = 10,
    Asked = 20,
    Bought = 30,
    Finished = 40
}
