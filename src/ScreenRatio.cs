/// <summary>
/// Aspect-ratio buckets with implicit values; RatioUnset is 4, after Ratio169 at 3.
/// </summary>
public enum ScreenRatio {
    Ratio43 = 0,
    Ratio32,
    Ratio1610,
    Ratio169,
    RatioUnset
}
