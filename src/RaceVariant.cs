/// <summary>
/// Race kinds, from influence and zone races to boss, daily and tutorial races.
/// </summary>
public enum RaceVariant {
    Influence,
    Zone,
    Boss,
    Daily,
    Modified,
    Limited,
    Brand,
    Master,
    Tutorial
}
