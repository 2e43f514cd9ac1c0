using System.Xml.Serialization;

/// <summary>
/// Base of the XML-loaded data that is looked up by id.
/// </summary>
public class HasID
{
    [XmlElement("id")]
    public int id;
}
