/*
 * Clears the download cache of each listed game by deleting its whole folder, subfolders and files
 * included, through one shared instance.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Ignite.AssetManagement
{
    /// <summary>
    /// Each game's downloaded content is cached in its own folder,
    /// persistentDataPath/DownloadCache/&lt;game name&gt;.
    /// </summary>
    public class CacheManager
    {
        public static CacheManager Instance { get; } = new CacheManager();

        public void ClearDownloadChace(List<string> gameNames)
        {
            foreach (string gameName in gameNames)
            {
                string folder = Path.Combine(Application.persistentDataPath, "DownloadCache", gameName);
                // Names without a folder are skipped, so repeated or unknown names do nothing.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
