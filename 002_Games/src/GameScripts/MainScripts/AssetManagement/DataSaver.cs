using System.IO;
using UnityEngine;

namespace Ignite.AssetManagement
{
    /// <summary>
    /// Saves and loads objects as JSON files named after their key under the app's persistent
    /// data path.
    /// </summary>
    public static class DataSaver
    {
        public static void SaveData(object data, string fileName)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(DataPath(fileName), JsonUtility.ToJson(data));
        }

        // Nothing saved yet gives default (null).
        public static T LoadData<T>(string fileName)
        {
            string path = DataPath(fileName);
            return File.Exists(path) ? JsonUtility.FromJson<T>(File.ReadAllText(path)) : default;
        }

        private static string DataPath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName + ".json");
        }
    }
}
