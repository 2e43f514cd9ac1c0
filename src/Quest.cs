using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// XML-loaded quest with its objectives in order.
/// </summary>
public class Quest : HasID
{
    public string title;

    [XmlArray]
    public List<QuestObjective> objectives;
}
