/*
 * Keeps a single autosave-style record in PlayerPrefs. SetFile names the entry and starts an empty
 * AutoFile, and SaveGameState pulls every section from the game's singleton controllers into it.
 * The inherited Write then serializes it as XML under that name and lists the name in the "Saved
 * Stats" index. On load, Read replaces fileData with the deserialized copy, and RestoreGameState
 * pushes each section back into the same controllers. The data classes below define the XML shape;
 * a section absent from the XML comes back null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace GameSave
{
	/// <summary>
	/// Every entry this manager writes is indexed under "Saved Stats", a different index key from
	/// the one SaveFileManager uses.
	/// </summary>
	public class AutoFileManager : GameFileManager<AutoFile>
	{
		/// <summary>
		/// Stamped into each new AutoFile; Read in GameFileManager does not compare it when
		/// loading.
		/// </summary>
		private const int SAVE_FILE_VERSION = 1;

		private const string PREFS_SAVED_GAMES = "Saved Stats";

		/// <summary>
		/// Resets the manager to a fresh, empty file, and must run before SaveGameState or any
		/// inherited method, since those need fileData, fileName and fileLocation set. The returned
		/// object is the same instance held in fileData, so edits to it are what Write saves.
		/// </summary>
		public AutoFile SetFile(string name)
		{
			fileLocation = PREFS_SAVED_GAMES;
			fileName = name;
			fileData = new AutoFile();
			fileData.version = SAVE_FILE_VERSION;
			fileData.name = name;
			return fileData;
		}

		/// <summary>
		/// Deletes the entry and drops its line from the index. Does nothing unless the index lists
		/// the name.
		/// </summary>
		public void RemoveGameState()
		{
			// The remaining pieces, including the empty one after a trailing '\n', are rejoined
			// unchanged, so the index "a\nb\n" minus "a" becomes "b\n".
			string autoStatsString = PlayerPrefs.GetString(fileLocation, "");
			List<string> autoStats = new List<string>(autoStatsString.Split('\n'));
			if(autoStats.Remove(fileName)){
				PlayerPrefs.DeleteKey(fileName);
				autoStatsString = string.Join("\n", autoStats);
				PlayerPrefs.SetString(fileLocation, autoStatsString);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Only fills fileData in memory; nothing reaches PlayerPrefs until Write is called.
		/// fileData must already exist from SetFile or Read, and each section object is created on
		/// demand so that an entry read from XML that lacked it can still be filled.
		/// </summary>
		public void SaveGameState()
		{
			//save players
			fileData.players = PlayerController.instance.Save();

			if(fileData.application == null){
				fileData.application = new ApplicationData();
			}

			if(fileData.campaignStats==null){
				fileData.campaignStats = new CampaignStatsData();
			}

			if(fileData.applicationState==null){
				fileData.applicationState = new ApplicationStateData();
			}

			fileData.application.scenario = ScenarioPlayer.instance.Save();
			fileData.application.campaign = CampaignController.instance.Save();
			fileData.campaignStats = CampaignStats.instance.Save();

			// This second group records the runtime state of six controllers alongside the setup
			// data above; RestoreGameState reads both groups back in the same order.
			fileData.applicationState.scenario = ScenarioPlayer.instance.SaveState();
			fileData.applicationState.campaign = CampaignController.instance.SaveState();
			fileData.applicationState.adventure = AdventuresController.instance.SaveState();
			fileData.applicationState.questLog = QuestsController.instance.SaveState();
			fileData.applicationState.actionLog = LogController.instance.SaveState();
			fileData.applicationState.followups = FollowupsController.instance.SaveState();
		}

		/// <summary>
		/// Players are restored unconditionally. Each other section is restored only when present,
		/// so controllers whose section was missing from the XML are not called at all. Within each
		/// group the scenario is handled before the campaign, matching SaveGameState.
		/// </summary>
		public void RestoreGameState()
		{
			PlayerController.instance.Restore(fileData.players);

			if(fileData.application!=null){
				//campaign and scenario
				ScenarioPlayer.instance.Restore(fileData.application.scenario);
				CampaignController.instance.Restore(fileData.application.campaign);
			}

			if(fileData.campaignStats!=null){
				//campaign statistics
				CampaignStats.instance.Restore(fileData.campaignStats);
			}

			if(fileData.applicationState!=null){
				//campaign and scenario state
				ScenarioPlayer.instance.RestoreState(fileData.applicationState.scenario);
				CampaignController.instance.RestoreState(fileData.applicationState.campaign);
				AdventuresController.instance.RestoreState(fileData.applicationState.adventure);
				QuestsController.instance.RestoreState(fileData.applicationState.questLog);
				LogController.instance.RestoreState(fileData.applicationState.actionLog);
				FollowupsController.instance.RestoreState(fileData.applicationState.followups);
			}
		}
	}

	/// <summary>
	/// Root object that XmlSerializer writes for autosave entries; public fields become elements,
	/// and lists marked XmlArray are wrapped in a container element.
	/// </summary>
	public class AutoFile
	{
		[XmlElement]
		public int version;
		[XmlElement]
		public string name;
		[XmlArray]
		public List<PlayerData> players;
		[XmlElement]
		public ApplicationData application;
		[XmlElement]
		public CampaignStatsData campaignStats;
		[XmlElement]
		public ApplicationStateData applicationState;
	}

	/// <summary>
	/// Runtime state of each controller, filled by SaveGameState and replayed by RestoreGameState.
	/// </summary>
	public class ApplicationStateData{
		[XmlElement]
		public CampaignStateData campaign;
		[XmlElement]
		public ScenarioStateData scenario;
		[XmlElement]
		public AdventureStateData adventure;
		[XmlElement]
		public QuestLogStateData questLog;
		[XmlElement]
		public ActionLogStateData actionLog;
		[XmlElement]
		public FollowupStateData followups;
	}

	public class CampaignStateData{
		[XmlElement]
		public int campaignId;
	}

	public class ScenarioStateData{
		[XmlElement]
		public int restorePoint;
		[XmlElement]
		public int scenarioId;
		[XmlElement]
		public int isCampaign;
		[XmlElement]
		public bool isTimeEvent;
		[XmlArray]
		public List<int> eventDeck;
		[XmlArray]
		public List<ScenarioCard> scenarioDeck;
		[XmlElement]
		public int activeCardId;
		[XmlElement]
		public int roundNumber;
		[XmlElement]
		public int maxRoundNumber;
		[XmlElement]
		public int hideTotalRounds;
		[XmlElement]
		public MartianDate currentScenariodate;
		[XmlElement]
		public int skipMalfunctionPhase;
		[XmlElement]
		public int hardcoreEventRound;
	}

	public class FollowupStateData{
		[XmlArray]
		public List<Followup> followups;
	}

	public class AdventureStateData{
		[XmlArray]
		public List<int> discards;
		[XmlArray]
		public List<string> tags;
	}

	public class QuestLogStateData{
		[XmlElement]
		public int logState;
		[XmlArray]
		public List<QuestStateData> quests;
	}

	public class QuestStateData{
		[XmlElement]
		public int questId;
		[XmlElement]
		public bool isLocked;
		[XmlElement]
		public bool isHighlighted;
		/// <summary>
		/// Marked XmlElement rather than XmlArray, so each objective is written as its own repeated
		/// element with no wrapping container.
		/// </summary>
		[XmlElement]
		public List<QuestObjectiveStateData> objectives;
	}

	public class QuestObjectiveStateData{
		[XmlElement]
		public int objectiveId;
		[XmlElement]
		public bool isOptional;
		[XmlElement]
		public bool isCompleted;
		[XmlElement]
		public bool isLocked;
	}

	public class ActionLogStateData{
		[XmlArray]
		public List<ActionLogNotificationData> notifications;
		[XmlArray]
		public List<ActionLogRecordData> records;
	}

	public class ActionLogNotificationData{
		[XmlElement]
		public int roundNumber;
		[XmlElement]
		public int cardId;
		[XmlElement]
		public string threatText;
		[XmlElement]
		public Player.Profession playerProfession;
		[XmlElement]
		public MartianDate eventStartDate;
		[XmlElement]
		public int roundsToWaitCounter;
	}

	public class ActionLogRecordData{
		[XmlElement]
		public int cardId;
		[XmlElement]
		public int numberOfRounds;
		[XmlElement]
		public int numberOfRoundsLeft;
		[XmlElement]
		public bool isHighLighted;
		[XmlElement]
		public Player.Profession playerProfession;
		[XmlElement]
		public MartianDate eventStartDate;

	}
}
