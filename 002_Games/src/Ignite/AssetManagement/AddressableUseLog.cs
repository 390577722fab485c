/*
 * Keeps a persisted record of when each addressable was last loaded and clears the download cache
 * of the least recently loaded one. LoadAddressableUseLog reads the record through DataSaver and
 * restores each lastLoadTime from its stored string. AddInAddressableLoadLog replaces any entry
 * with the same name and re-sorts oldest first. DeleteLeastUsedGames evicts the first entry, and
 * SaveLogToDisk writes the record back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ignite.AssetManagement
{

	
	[Serializable]
	public class AddressableLoadData
	{
		public string name;
		public DateTime lastLoadTime;
		/// <summary>
		/// Written from lastLoadTime when an entry is added, and parsed back on load.
		/// </summary>
		public string lastLoadTimeString;
	}

	[Serializable]
	public class GameLoadLog
	{
		public List<AddressableLoadData> loadlog;
	}

	public class AddressableUseLog
	{
		public GameLoadLog loadLog;
		private readonly string logFileName = "AddressableUseLog";


		public void LoadAddressableUseLog()
		{
			loadLog = DataSaver.LoadData<GameLoadLog>(logFileName);
			if (loadLog != null && loadLog.loadlog != null)
			{
				SetDateTimeFromStrings();
			}
		}

		private void SetDateTimeFromStrings()
		{
			
			for (int i = 0; i < loadLog.loadlog.Count; i++)
			{
                // A string that fails to parse yields DateTime.MinValue, which sorts first and is
                // deleted next.
                DateTime.TryParse(loadLog.loadlog[i].lastLoadTimeString, out DateTime parsedDate);
                loadLog.loadlog[i].lastLoadTime = parsedDate;
			}

            AppLogs.Debug("Huh?");
        }

		public async Task AddInAddressableLoadLog(AddressableLoadData data)
		{
			try
			{
				// Needs loadLog loaded. Otherwise the exception is logged here and sorting logs a
				// warning.
				AddressableLoadData temp = loadLog.loadlog.Find(item => item.name.Equals(data.name));
				if (temp != null)
				{
					loadLog.loadlog.Remove(temp);
				}
				data.lastLoadTimeString = data.lastLoadTime.ToString();
				loadLog.loadlog.Add(data);
			}
			catch (Exception ex)
			{
				Settings.DebugLog(Settings.EnableDebug, "|| Exception handled" + ex.ToString());
			}
			// Sorting runs on the caller's thread so the list is not touched concurrently.
			SortAddressableLoadLog();
			await Task.CompletedTask;
		}

		public void SortAddressableLoadLog()
		{
			try
			{
				// Ascending order, so index 0 is the oldest load.
				loadLog.loadlog.Sort(delegate (AddressableLoadData x, AddressableLoadData y) { return DateTime.Compare(x.lastLoadTime, y.lastLoadTime); });
			}
			catch (Exception)
			{
				AppLogs.WarningWithTimestamp("Can not sort Load log: unable to load");
			}
		}

		public void DeleteLeastUsedGames()
		{
			// Needs a non-empty list, and evicts the oldest entry after sorting.
			AddressableLoadData temp = loadLog.loadlog[0];

			List<string> PlatformGame = new List<string>
			{
				temp.name
			};
			CacheManager.Instance.ClearDownloadChace(PlatformGame);
			loadLog.loadlog.RemoveAt(0);
		}

		public void SaveLogToDisk()
		{
			DataSaver.SaveData(loadLog, logFileName);
		}
	}
}
