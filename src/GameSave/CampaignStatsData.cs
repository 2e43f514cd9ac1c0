/*
 * Save form of the campaign statistics, with each field written as an XML element.
 */
using System.Xml.Serialization;

namespace GameSave
{
	public class CampaignStatsData
	{
		[XmlElement]
		public int missionsWon;
		[XmlElement]
		public int missionsFailed;
		[XmlElement]
		public int roundsPlayed;
		[XmlElement]
		public bool isMissionInProgress;
	}
}
