/// <summary>
/// Race lifecycle: new and started, then a win, a loss or a forfeit.
/// </summary>
public enum RaceState {
    New,
    Started,
    PlayerWin,
    PlayerLoss,
    Forfeit
}
