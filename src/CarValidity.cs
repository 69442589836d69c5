/// <summary>
/// Gives a car check result: valid, or which field (tier, ID, manufacturer, rating) failed.
/// </summary>
public enum CarValidity {
    Valid = 0,
    InvalidTier,
    InvalidId,
    InvalidManufacturer,
    InvalidRating
}
