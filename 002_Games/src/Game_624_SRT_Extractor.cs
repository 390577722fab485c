/*
 * Reads extra subtitle files for one-shot audios: each TextAsset is parsed as JSON into an
 * SRTParser with Unity's JsonUtility and added to ExtraAudioToPlayParsedSRT. A file that fails to
 * parse is logged and skipped, so the parsed list can be shorter than the list of text assets.
 */
using System.Collections.Generic;
using UnityEngine;
using IgniteAccessibilityOptions.ClosedCaptioning;
using System;
public class Game_624_SRT_Extractor : SRTExtractor
{

    /// <summary>
    /// Starts empty with room for five entries; calling ParseExtraOneShotAudios again appends a
    /// second set of entries after the first.
    /// </summary>
    [HideInInspector]public List<SRTParser> ExtraAudioToPlayParsedSRT = new List<SRTParser>(5);
    [SerializeField] private List<TextAsset> extraAudiosText;

    public List<TextAsset> ExtraAudiosText { get => extraAudiosText; set => extraAudiosText = value; }

    public SRTParser ParseFileContentsNew(string fileContents)
    {
        return JsonUtility.FromJson<SRTParser>(fileContents);
    }

    public void ParseExtraOneShotAudios()
    {
        // If a file fails, later entries move up; when the second of three fails, the third is
        // stored at index 1.
        for (int i = 0; i < extraAudiosText.Count; i++)
        {
           string text = extraAudiosText[i].text;
            try
            {
                ExtraAudioToPlayParsedSRT.Add(ParseFileContentsNew(text));
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            
        }
    }
}
