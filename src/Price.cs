/*
 * Keeps cash and premium currency amounts in anti-cheat obscured ints and exposes them as plain
 * ints for XML attributes and a dot-separated save string. The Has checks count only positive
 * amounts, so zero or negative values mean no price.
 */
using System;
using System.Xml.Serialization;

using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
[XmlType("price")]
public struct Price {

    /// <summary>
    /// The XML serializer skips the obscured fields, and the int properties below carry their
    /// values instead.
    /// </summary>
    [XmlIgnore]
    public ObscuredInt cash;

    [XmlIgnore]
    public ObscuredInt premiumCurrency;

    public Price(int cash, int premiumCurrency) {
        this.cash = cash;
        this.premiumCurrency = premiumCurrency;
    }

    [XmlAttribute("cash")]
    public int Cash {
        get { return (int)cash; }
        set { cash = value; }
    }

    [XmlAttribute("premium")]
    public int PremiumCurrency {
        get { return (int)premiumCurrency; }
        set { premiumCurrency = value; }
    }

    // MARKER: Business Logic

    public bool HasBothPrices() {
        return Cash > 0 && PremiumCurrency > 0;
    }

    public bool HasAnyPrice() {
        return Cash > 0 || PremiumCurrency > 0;
    }

    public bool HasCashPrice() {
        return Cash > 0;
    }

    public bool HasPremiumPrice() {
        return PremiumCurrency > 0;
    }

    /// <summary>
    /// The parsed array must hold at least two values, with cash first.
    /// </summary>
    public static Price LoadFrom(string data) {
        var priceValues = Helper.ParseStringToIntArray(data, '.');
        return new Price(priceValues[0], priceValues[1]);
    }

    /// <summary>
    /// For Price(100, 5), this yields "100.5", which LoadFrom reads back.
    /// </summary>
    public string GetSave() {
        return Cash.ToString() + '.' + PremiumCurrency;
    }

    public override string ToString() {
        return string.Format("[Price: cash={0}, premium={1}]", 
            Cash, PremiumCurrency);
    }

}
