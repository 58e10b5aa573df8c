using UnityEngine;
using System.IO;
using LitJson;

/* FileHandler.cs, reads and writes the save file in the persistent data path
 */
public static class FileHandler {
	public const string SAVE_FILE_NAME = "savedGame.json";

	// no save file yet gives a new player
	public static SavedGame readJsonSaveFile () {
		string path = Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME);
		if(!File.Exists(path)){
			return new SavedGame();
		}
		return JsonMapper.ToObject<SavedGame>(File.ReadAllText(path));
	}

	public static void writeJsonSaveFile (SavedGame savedGame) {
		File.WriteAllText(Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME), JsonMapper.ToJson(savedGame));
	}
}
