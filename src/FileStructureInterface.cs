using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The game data, read once from the XML text assets in Resources/Data.
/// </summary>
public class FileStructureInterface : MonoBehaviour
{
    public static FileStructureInterface instance;

    public List<Scenario> scenarios;
    public List<Card> cards;
    public List<Campaign> campaigns;
    public List<Quest> quests;
    public List<Adventure> adventures;

    private void Awake()
    {
        instance = this;
        scenarios = LoadList<Scenario>("Data/Scenarios");
        cards = LoadList<Card>("Data/Cards");
        campaigns = LoadList<Campaign>("Data/Campaigns");
        quests = LoadList<Quest>("Data/Quests");
        adventures = LoadList<Adventure>("Data/Adventures");
    }

    /// <summary>
    /// Reads a Resources text asset holding a serialized List&lt;T&gt; (root "ArrayOfT").
    /// </summary>
    public static List<T> LoadList<T>(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        var serializer = new XmlSerializer(typeof(List<T>));
        using (var reader = new StringReader(asset.text))
        {
            return (List<T>)serializer.Deserialize(reader);
        }
    }
}
