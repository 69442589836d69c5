/*
 * Race lengths, written to XML by XmlEnum as "quarter" and "half".
 */
using System;
public enum RaceDistance {
    [System.Xml.Serialization.XmlEnum("quarter")]
    Quarter,
    [System.Xml.Serialization.XmlEnum("half")]
    Half
}
