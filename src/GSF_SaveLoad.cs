/*
 * Keeps SaveData.Instance in one JSON file, SaveData.json under Application.persistentDataPath.
 * SaveProgress overwrites the file with the serialized instance, and LoadProgress replaces the
 * instance with one read back from it. DeleteProgress removes the file, so the next load writes
 * the current instance out again.
 */
using System.IO;
using UnityEngine;

public static class GSF_SaveLoad
{
    private static string FilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, "SaveData.json");
        }
    }

    public static void SaveProgress()
    {
        File.WriteAllText(FilePath, JsonUtility.ToJson(SaveData.Instance));
    }

    /// <summary>
    /// Reads the file into SaveData.Instance; without a file the fresh SaveData.Instance is saved.
    /// </summary>
    public static void LoadProgress()
    {
        if (File.Exists(FilePath))
        {
            SaveData.Instance = JsonUtility.FromJson<SaveData>(File.ReadAllText(FilePath));
        }
        else
        {
            SaveProgress();
        }
    }

    public static void DeleteProgress()
    {
        File.Delete(FilePath);
    }
}
