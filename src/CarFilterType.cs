/// <summary>
/// Filters cars by tier, manufacturer or single car, with Tier as zero.
/// </summary>
public enum CarFilterType {
    Tier = 0,
    Manufacturer,
    Car
}
