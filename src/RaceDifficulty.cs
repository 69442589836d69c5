/// <summary>
/// Race difficulty, from Easy at 0 up to Impossible at 3.
/// </summary>
public enum RaceDifficulty {
    Easy = 0,
    Challenging,
    Difficult,
    Impossible
}
