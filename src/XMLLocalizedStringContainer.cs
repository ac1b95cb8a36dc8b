/*
 * XmlSerializer shapes for a stringresources document: a list of string entries, each with an id
 * attribute.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("stringresources")]
public class XMLLocalizedStringContainer
{
    [XmlArray("strings"), XmlArrayItem("string")]
    public List<XMLLocalizedStringNode> xmlLocalizedStringNodes = new List<XMLLocalizedStringNode>();
}

public class XMLLocalizedStringNode
{
    [XmlAttribute("id")]
    public string id;

    /// <summary>
    /// Each field reads the child element of the same name.
    /// </summary>
    public string en, sk, es, pt, it, de, fr, ru, chn, chns;
}
