/*
 * Runs the asset-management calls on the game names given as arguments. It records a load of each
 * game in the addressable use log, saves the log and reloads it, then deletes the least-used game
 * and reports whether that game's cache folder is still there. It ends by asking for a storage
 * estimate and opening a help page. Host.Step drives pending asynchronous work, so each log add is
 * stepped until it completes before the next name is added.
 */
using System;
using System.IO;
using System.Threading;
using Ignite.AssetManagement;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// The asset calls no game reaches: dotnet run --project examples/Assets -- &lt;game name&gt; [&lt;game name&gt; ...]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: Assets <game name> [<game name> ...]");
            return 2;
        }
        Host.Reset();
        var log = new AddressableUseLog();
        log.LoadAddressableUseLog();
        DateTime now = DateTime.Now;
        for (int i = 0; i < args.Length; i++)
        {
            // A load leaves the game's content in its cache folder.
            Directory.CreateDirectory(Cache(args[i]));
            // Each load time is now plus the argument's index in seconds, so the first name gets
            // the earliest time and no two names tie.
            var adding = log.AddInAddressableLoadLog(new AddressableLoadData { name = args[i], lastLoadTime = now.AddSeconds(i) });
            // The add sorts the log before it completes.
            SpinWait.SpinUntil(() => { Host.Step(); return adding.IsCompleted; });
        }
        log.SaveLogToDisk();
        // A fresh log read from disk shows what the save wrote, not what the old object held in
        // memory.
        log = new AddressableUseLog();
        log.LoadAddressableUseLog();
        Print("log", log);
        string least = log.loadLog.loadlog[0].name;
        log.DeleteLeastUsedGames();
        log.SaveLogToDisk();
        Console.WriteLine($"deleted {least}; cache folder left: {Directory.Exists(Cache(least))}");
        Print("log after the deletion", log);

        CacheManagerWegGL.GetStorageEstimate();
        Console.WriteLine($"below the threshold: {AddressablesManager.Instance.isBelow10GB} (answered: {AddressablesManager.Instance.finishedCallbackFunction})");
        NativePlugin.OpenURL("https://example.com/help");
        return 0;
    }

    static string Cache(string name) => Path.Combine(Application.persistentDataPath, "DownloadCache", name);

    static void Print(string title, AddressableUseLog log)
    {
        Console.WriteLine(title + ":");
        foreach (AddressableLoadData entry in log.loadLog.loadlog)
            Console.WriteLine($"  {entry.name}  {entry.lastLoadTimeString}");
    }
}
