/*
 * Race data whose variant is always RaceVariant.Tutorial.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class TutorialRaceData : RaceData {
    
    public TutorialRaceData() {}

    public override RaceVariant Variant {
        get { return RaceVariant.Tutorial; }
    }

}
