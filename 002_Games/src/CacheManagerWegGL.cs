/*
 * Asks the page's JavaScript for storage usage, which comes back later through a static callback;
 * it records on AddressablesManager whether usage is under the threshold, then flags the check
 * finished, even when usage is unavailable.
 */
using System.Runtime.InteropServices;
using AOT;
using Ignite.AssetManagement;
using UnityEngine;

public class CacheManagerWegGL
{
    // .NET marshals no generic delegate to native code, so the callback has a type of its own.
    private delegate void StorageEstimateCallback(int usage);

    [DllImport("__Internal")]
    private static extern void JsGetStorageEstimate(StorageEstimateCallback callback);

    public static void GetStorageEstimate()
    {
        JsGetStorageEstimate(CSSharpCallback);
    }
    
    [MonoPInvokeCallback(typeof(System.Action<int>))]
    private static void CSSharpCallback(int usage)
    {
        if (usage >= 0)
        {
            Debug.Log($"Storage Usage: {usage} bytes");
            // With 1000 MB the cutoff is 1,000,000,000 bytes, so 400,000,000 gives true.
            AddressablesManager.Instance.isBelow10GB = usage < _storageThresholdMB * 1000*1000;
        }
        else
        {
            Debug.Log("Storage API not available.");
        }

        // Set after the size flag so waiting code reads a final result.
        AddressablesManager.Instance.finishedCallbackFunction = true;
    }

    private static int _storageThresholdMB=1000;
}
