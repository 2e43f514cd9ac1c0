/*
 * Holds one adventure record that XmlSerializer reads and writes through the field attributes: a
 * type, tags, title, fluff and rule texts, a decision flag, consequence texts and a follow-up
 * quest ID. Two methods format the adventure and consequence text for display.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

public class Adventure : HasID
{
    [XmlElement("type")]
    public Type type;

    [XmlArray]
    public List<string> tags;

    [XmlElement("title")]
    public string title;

    [XmlElement("fluff")]
    public string fluff;

    [XmlElement("fluff2")]
    public string fluff2;

    [XmlElement("rule")]
    public string rule;

    [XmlElement("decision")]
    public bool decision;

    [XmlElement("consequenceTitle")]
    public string consequenceTitle;

    [XmlElement("consequenceRule")]
    public string consequenceRule;

    [XmlElement("followupQuest")]
    public int followupQuestID;

    public string ToStringAdventure()
    {
        // fluff is wrapped in <i> tags for italics, and rule follows on the next line; title and
        // fluff2 are not part of this string.
        return "<i>" + fluff + "</i>\n" + rule;
    }

    public string ToStringConsequence()
    {
        return consequenceTitle + "\n" + consequenceRule;
    }

    public int GetTagsCount()
    {
        // Only tags that are neither null nor empty are counted; e.g. ["a", "", null] gives 1.
        var c = 0;
        foreach (var t in tags)
        {
            if (!string.IsNullOrEmpty(t))
                c++;
        }

        return c;
    }

    public enum Type
    {
        Exploration,
        Gathering,
        Building,
        Research
    }
}
