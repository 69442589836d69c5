/// <summary>
/// XmlEnum maps Cash and Premium to "cash" and "premium" in XML.
/// </summary>
public enum CurrencyType {
    [System.Xml.Serialization.XmlEnum("cash")]
    Cash,
    [System.Xml.Serialization.XmlEnum("premium")]
    Premium
}
