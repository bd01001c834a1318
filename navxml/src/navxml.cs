/// <summary>
/// Three enums map XML text in the given namespace to C# members for XmlSerializer. Each member's
/// XmlEnum attribute sets the text that is written and read, so the member name never appears in
/// the XML. For example, szlatipus_tipus.Item3 is written as 3, and reading text with no matching
/// XmlEnum, such as 7 here, makes deserialization fail.
/// </summary>
[global::System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.nav.gov.hu/2013/szamla")]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[global::System.SerializableAttribute()]
public enum szlatipus_tipus
{
    [global::System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,

    [global::System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,

    [global::System.Xml.Serialization.XmlEnumAttribute("3")]
    Item3,

    [global::System.Xml.Serialization.XmlEnumAttribute("4")]
    Item4,

    [global::System.Xml.Serialization.XmlEnumAttribute("5")]
    Item5,

    [global::System.Xml.Serialization.XmlEnumAttribute("6")]
    Item6,
}

/// <summary>
/// Only the strings 1 through 4 are accepted. The integer values start at zero, so Item1 is 0 when
/// cast but is serialized as 1.
/// </summary>
[global::System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.nav.gov.hu/2013/szamla")]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[global::System.SerializableAttribute()]
public enum kulonb_szer_szab_tipus
{
    [global::System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,

    [global::System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,

    [global::System.Xml.Serialization.XmlEnumAttribute("3")]
    Item3,

    [global::System.Xml.Serialization.XmlEnumAttribute("4")]
    Item4,
}

/// <summary>
/// Only 1 and 2 are valid. A field of this type left at its default holds Item1 and is written as
/// 1.
/// </summary>
[global::System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.nav.gov.hu/2013/szamla")]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[global::System.SerializableAttribute()]
public enum eloleg_tipus
{
    [global::System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,

    [global::System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,
}
