/// <summary>
/// Upgrade categories, each written to XML by XmlEnum as its lowercase name, such as Gearbox as
/// "gearbox"; implicit values run from Engine 0 to Gearbox 6.
/// </summary>
public enum UpgradeType {
    [System.Xml.Serialization.XmlEnum("engine")]
    Engine,
    [System.Xml.Serialization.XmlEnum("turbo")]
    Turbo,
    [System.Xml.Serialization.XmlEnum("intake")]
    Intake,
    [System.Xml.Serialization.XmlEnum("nitro")]
    Nitro,
    [System.Xml.Serialization.XmlEnum("body")]
    Body,
    [System.Xml.Serialization.XmlEnum("tires")]
    Tires,
    [System.Xml.Serialization.XmlEnum("gearbox")]
    Gearbox
}
