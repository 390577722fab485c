using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The device's local store of challenge results: one record per answer (or skip) of a challenge,
/// kept as JSON under Application.persistentDataPath.
/// </summary>
public static class LocalDB
{
    [Serializable]
    public class ChallengeRecord
    {
        public string GameName;
        public int ChallengeId;
        /// <summary>"1" correct, "0" wrong, "" skipped (timeout or skip).</summary>
        public string Result;
        /// <summary>1-based option number; "" when skipped.</summary>
        public string Option;
        public string StartTime;
        public string EndTime;
    }

    [Serializable]
    class Store
    {
        public List<ChallengeRecord> Records = new List<ChallengeRecord>();
    }

    static List<ChallengeRecord> records;

    public static string FilePath => Path.Combine(Application.persistentDataPath, "LocalDB.json");

    /// <summary>All records, loaded from the file on first use.</summary>
    public static List<ChallengeRecord> Records
    {
        get
        {
            if (records == null)
                Load();
            return records;
        }
    }

    public static void Load()
    {
        records = File.Exists(FilePath) ? JsonUtility.FromJson<Store>(File.ReadAllText(FilePath)).Records : new List<ChallengeRecord>();
    }

    public static void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllText(FilePath, JsonUtility.ToJson(new Store { Records = Records }, true));
    }

    public static void Add(IEnumerable<ChallengeRecord> newRecords)
    {
        Records.AddRange(newRecords);
        Save();
    }
}
