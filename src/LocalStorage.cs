using System.IO;
using UnityEngine;

public class LocalStorage {

    /// <summary>
    /// Gets the save file full path
    /// </summary>
    /// <returns>Return the save file path</returns>
    public static string GetDocumentsFile() {
        // persistentDataPath is kept between runs; the file name comes from
        // AppConfigurationScript.
        return Application.persistentDataPath + "/" + AppConfigurationScript.LocalStorageFileName;
    }

    /// <summary>
    /// Save player data string to save file.
    /// </summary>
    /// <param name="playerData">Player data string</param>
    public static void SavePlayerData(string playerData) {
        try {
            // Each save replaces the whole file. Only IOException is caught; other exceptions
            // reach the caller.
            StreamWriter writer = new StreamWriter(GetDocumentsFile());
            writer.WriteLine(playerData);
            writer.Close();
        }
        catch (IOException ex) {
            Debug.LogError("Error saving data (" + ex.Message + ")");
        }
    }

    /// <summary>
    /// Delete the player data file
    /// </summary>
    public static void DeletePlayerData() {
        // Does nothing if the file is missing.
        File.Delete(GetDocumentsFile());
    }

    /// <summary>
    /// Loads the player data.
    /// </summary>
    /// <returns>The player data.</returns>
    public static string LoadPlayerData() {
        string buffer = string.Empty;
        if (isFileExists()) {
            Debug.Log("Loading player data from file");
            StreamReader reader = new StreamReader(LocalStorage.GetDocumentsFile());
            while (!reader.EndOfStream) {
                // ReadLine drops line breaks, so multi-line data comes back joined on a single
                // line.
                buffer += reader.ReadLine();
            }
            reader.Close();
        } else {
            Debug.Log("Data file does not exists");
        }
        // A missing file yields an empty string, never null.
        return buffer;
    }

    /// <summary>
    /// Determines if local storage file exists
    /// </summary>
    /// <returns><c>true</c> if is file exists; otherwise, <c>false</c>.</returns>
    static bool isFileExists() {
        return File.Exists(LocalStorage.GetDocumentsFile());
    }
}
