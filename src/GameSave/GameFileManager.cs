/*
 * Stores one serialized object of type T in PlayerPrefs and keeps a newline-separated index of
 * stored names under a second key. Subclasses set fileLocation (the index key), fileName (the
 * entry key) and fileData first, and every public method returns false when any of them is unset
 * or empty. Write adds the name to the index and stores the XmlSerializer output under the name,
 * while Read does the reverse. Exists checks the index, and Delete removes both the index line and
 * the entry.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace GameSave
{
	
	public class GameFileManager<T>
	{
		public T fileData;
		
		protected string fileLocation;
		protected string fileName;

		public bool Exists(){
			// fileData must be non-null even for this check, so a manager needs SetFile before it
			// can query.
			if(fileData == null || fileName == null || fileName.Length == 0 || fileLocation == null || fileLocation.Length == 0){
				return false;
			}

			string savedGamesString = PlayerPrefs.GetString(fileLocation, "");
			List<string> savedGames = new List<string>(savedGamesString.Split('\n'));

			// A name of "*" matches any non-empty index, so callers can ask whether anything is
			// stored at all.
			if((fileName == "*" && savedGamesString.Length > 0) || savedGames.Contains(fileName)){
				return true;
			}

			return false;
		}

		public bool Delete(){
			if(fileData == null || fileName == null || fileName.Length == 0 || fileLocation == null || fileLocation.Length == 0){
				return false;
			}

			string savedGamesString = PlayerPrefs.GetString(fileLocation, "");
			List<string> savedGames = new List<string>(savedGamesString.Split('\n'));

			// With the index "a\nb\n", removing "b" leaves ["a", ""], which the loop below
			// rebuilds as "a\n".
			if(!savedGames.Remove(fileName)){
				return false;
			}

			string newSavedGamesString = "";
			// Each remaining entry is written back followed by '\n'; the empty piece after the last
			// '\n' is not an entry.
			foreach(string SaveFileName in savedGames){
				if(SaveFileName.Length > 0) newSavedGamesString += SaveFileName + "\n";
			}

			PlayerPrefs.SetString(fileLocation, newSavedGamesString);
			PlayerPrefs.DeleteKey(fileName);
			PlayerPrefs.Save();

			return true;
		}

		public bool Write(){
			if(fileData == null || fileName == null || fileName.Length == 0 || fileLocation == null || fileLocation.Length == 0){
				return false;
			}

			string savedGamesString = PlayerPrefs.GetString(fileLocation, "");
			List<string> savedGames = new List<string>(savedGamesString.Split('\n'));

			// After a write the index ends in '\n', so "a\n" plus "b" becomes "a\nb\n", and
			// splitting it yields an empty last piece that no non-empty name matches.
			if(!savedGames.Contains(fileName)){
				savedGamesString += fileName + "\n";
			}

			XmlSerializer serialize = new XmlSerializer(typeof(T));
			string serializedData = "";

			using(StringWriter textWriter = new StringWriter()){
				serialize.Serialize(textWriter, fileData);
				serializedData = textWriter.ToString();
			}

			PlayerPrefs.SetString(fileLocation, savedGamesString);
			PlayerPrefs.SetString(fileName, serializedData);
			PlayerPrefs.Save();

			return true;
		}

		public bool Read(){
			if(fileData == null || fileName == null || fileName.Length == 0 || fileLocation == null || fileLocation.Length == 0){
				return false;
			}

			string savedGamesString = PlayerPrefs.GetString(fileLocation, "");
			List<string> savedGames = new List<string>(savedGamesString.Split('\n'));

			if(!savedGames.Contains(fileName)){
				return false;
			}

			string serializedData = PlayerPrefs.GetString(fileName, "");
			if(serializedData.Length == 0){
				return false;
			}

			XmlSerializer serialize = new XmlSerializer(typeof(T));
			// On success this replaces the object SetFile created, so a reference kept from
			// SetFile's return value no longer points at fileData.
			fileData = (T)serialize.Deserialize(new StringReader(serializedData));

			if(serializedData.Length == 0 || fileData == null){
				return false;
			}

			return true;
		}
	}
}
