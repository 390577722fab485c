/*
 * Parses the inspector-assigned text assets as JSON into SRTParser objects and appends each result
 * to ExtraAudioToPlayParsedSRT.
 */
using IgniteAccessibilityOptions.ClosedCaptioning;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Game_622_new_SRTController : SRTExtractor
{
    [HideInInspector]
    public List<SRTParser> ExtraAudioToPlayParsedSRT = new List<SRTParser>(5);

    [SerializeField] private List<TextAsset> extraAudiosText;
    public SRTParser ParseFileContentsNew(string fileContents)
    {
        return JsonUtility.FromJson<SRTParser>(fileContents);
    }
    public void ParseExtraOneShotAudios()
    {
        // Each call appends again without clearing, so calling it twice duplicates the entries.
        for (int i = 0; i < extraAudiosText.Count; i++)
        {
            string file = extraAudiosText[i].text;
            // A file that fails to parse is logged and skipped, so later files still load and the
            // list can end up shorter than extraAudiosText.
            try
            {
                var parsedSRT = ParseFileContentsNew(file);
                ExtraAudioToPlayParsedSRT.Add(parsedSRT);
            }
            catch(Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
