/// <summary>
/// Race data whose variant is always Modified: a car rated over the opponent's rating races it on
/// lower upgrade levels, fitted in the quick upgrades window.
/// </summary>
public class ModifiedRaceData : RaceData {

    public ModifiedRaceData() {}

    public override RaceVariant Variant {
        get { return RaceVariant.Modified; }
    }

}
