/*
 * XML-serialized campaign record: a title, intro and outro texts that may be written as nil, and
 * its scenario IDs.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

    public class Campaign : HasID
    {
        [XmlElement("title")]
        public string title;

        [XmlElement(IsNullable = true)]
        public string intro;

        [XmlElement(IsNullable = true)]
        public string outro;

        [XmlArray]
        public List<int> scenarioIDs;
    }
