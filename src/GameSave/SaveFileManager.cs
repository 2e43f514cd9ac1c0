/*
 * Manages manual saves indexed under "Saved Games", with one Save and one Restore method per
 * section so that callers pick which parts of the game to capture or reapply. Each Save method
 * copies one controller's output into fileData, and each Restore passes one section back to its
 * controller. Nothing reaches PlayerPrefs until the inherited Write, and Read must load fileData
 * before restoring. Unlike AutoFile, SaveFile carries a board layout and no runtime state.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using static ScenarioPlayer;

namespace GameSave
{
	public class SaveFileManager : GameFileManager<SaveFile>
	{
		private const int SAVE_FILE_VERSION = 1;
		
		private const string PREFS_SAVED_GAMES = "Saved Games";

		/// <summary>
		/// Works like the autosave SetFile but uses the "Saved Games" index. Entries themselves are
		/// stored under the bare name, so the index key is what keeps the two managers' lists
		/// apart.
		/// </summary>
		public SaveFile SetFile(string name)
		{
			fileLocation = PREFS_SAVED_GAMES;
			fileName = name;
			fileData = new SaveFile();
			fileData.version = SAVE_FILE_VERSION;
			fileData.name = name;
			return fileData;
		}

		public void SavePlayers()
		{
			fileData.players = PlayerController.instance.Save();
		}

		public void SaveCampaign()
		{
			// Created on demand so that SaveCampaign and SaveScenario can run in either order;
			// each one fills only its own half of ApplicationData.
			if(fileData.application == null){
				fileData.application = new ApplicationData();
			}
			fileData.application.campaign = CampaignController.instance.Save();
		}

		public void SaveScenario()
		{
			if(fileData.application == null){
				fileData.application = new ApplicationData();
			}
			fileData.application.scenario = ScenarioPlayer.instance.Save();
		}

		public void SaveCampaignStats()
		{
			fileData.campaignStats = CampaignStats.instance.Save();
		}

		public void SaveBoard()
		{
			fileData.board = BoardSetupController.instance.Save();
		}

		public void RestorePlayers()
		{
			PlayerController.instance.Restore(fileData.players);
		}

		public void RestoreCampaign()
		{
			// Skipped when the file has no application section, which leaves the controller
			// untouched.
			if(fileData.application!=null){
				CampaignController.instance.Restore(fileData.application.campaign);
			}
		}

		public void RestoreScenario()
		{
			if(fileData.application!=null){
				ScenarioPlayer.instance.Restore(fileData.application.scenario);
			}
		}

		public void RestoreCampaignStats()
		{
			// Passes campaignStats exactly as Read produced it, with no null check, unlike the
			// campaign and scenario restores.
			CampaignStats.instance.Restore(fileData.campaignStats);
		}

		public void RestoreBoard()
		{
			BoardSetupController.instance.Restore(fileData.board);
		}

	}

	/// <summary>
	/// Root object that XmlSerializer writes for manual saves; it has the same first five fields as
	/// AutoFile, with board in place of applicationState.
	/// </summary>
	public class SaveFile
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
		public BoardData board;
	}

	public class PlayerData
	{
		[XmlElement]
		public int id;
		[XmlElement]
		public string name;
		[XmlElement]
		public bool isFirstPlayer;
		[XmlElement]
		public Player.Profession profession;
	}

	public class ApplicationData
	{
		[XmlElement]
		public CampaignData campaign;
		[XmlElement]
		public ScenarioData scenario;
	}

	public class CampaignData {
		[XmlElement]
		public int campaignId;
		[XmlElement]
		public MartianDate currentCampaignDate;
		[XmlElement]
		public int scenarioNumber;
		[XmlElement]
		public DifficultyLevel difficulty;
	}

	public class ScenarioData {
		[XmlElement]
		public int scenarioId;
		[XmlElement]
		public DifficultyLevel difficulty;
		[XmlElement]
		public int MCEIStatus;

	}

	public class BonusScenarioData : ScenarioData {
	}

	public class BoardData
	{
		[XmlArray]
		public List<BoardElementData> elements;
	}


	/// <summary>
	/// One entry in BoardData.elements, written as its own element inside the array container.
	/// </summary>
	public class BoardElementData
	{
		[XmlElement]
		public int elementId;
		[XmlElement]
		public int visibleSide;
		[XmlElement]
		public float positionX;
		[XmlElement]
		public float positionY;
		[XmlElement]
		public int count;
		[XmlElement]
		public bool hidden;
		[XmlElement]
		public bool removed;
	}
}
