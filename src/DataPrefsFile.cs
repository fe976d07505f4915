using System.IO;
using UnityEngine;

/// <summary>
/// Saves [Serializable] classes as JSON files in Application.persistentDataPath.
/// </summary>
public class DataPrefsFile
{
    /// <summary>
    /// Returns the saved data. When the file is missing, the default is saved first and returned,
    /// so the file exists afterwards (MainMenu uploads stars.dat and player.dat as they are).
    /// </summary>
    public T LoadData<T>(T defaultData, string fileName)
    {
        string path = GetFilePath(fileName);

        if (!File.Exists(path))
        {
            SaveData<T>(defaultData, fileName);
            return defaultData;
        }

        return JsonUtility.FromJson<T>(File.ReadAllText(path));
    }

    public void SaveData<T>(T data, string fileName)
    {
        File.WriteAllText(GetFilePath(fileName), JsonUtility.ToJson(data));
    }

    public void DeleteFIle(string fileName)
    {
        string path = GetFilePath(fileName);

        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    string GetFilePath(string fileName)
    {
        return Application.persistentDataPath + "/" + fileName;
    }
}
