/// <summary>
/// UI pane identifiers, with Main as zero and the rest counting up implicitly.
/// </summary>
public enum PaneType {
    Main = 0,
    Gallery,
    Profile,
    Options,
    CarShop,
    Upgrades,
    Customize,
    Garage,
    Map,
    Shop,
    Mechanic,
    Results,
    Daily,
    BossCar,
    SocialRewards
}
