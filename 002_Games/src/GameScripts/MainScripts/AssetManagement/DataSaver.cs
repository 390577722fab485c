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

        // Nothing saved yet gives an empty T, as JsonUtility reads it from an empty object.
        public static T LoadData<T>(string fileName)
        {
            string path = DataPath(fileName);
            return JsonUtility.FromJson<T>(File.Exists(path) ? File.ReadAllText(path) : "{}");
        }

        private static string DataPath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName + ".json");
        }
    }
}
