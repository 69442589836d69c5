/// <summary>
/// Holds tutorial retry limits, each defaulting to one, plus a duration.
/// </summary>
public class TutorialData {

    public int maxPerfectRetries = 1;

    public int maxStreetRaceRetries = 1;

    public float changedTooFastDuration = 4.0f;

    public TutorialData() {}

}
