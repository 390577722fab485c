using System;
using System.Collections.Generic;

namespace IgniteAccessibilityOptions.ClosedCaptioning
{
    /// <summary>
    /// One caption file as JsonUtility reads it from a TextAsset:
    /// {"subtitles":[{"startTime":0.0,"endTime":1.8,"text":"..."}]}, times in seconds from the
    /// start of the clip.
    /// </summary>
    [Serializable]
    public class SRTParser
    {
        public List<SRTSubtitle> subtitles = new List<SRTSubtitle>();
    }

    [Serializable]
    public class SRTSubtitle
    {
        public float startTime;
        public float endTime;
        public string text;
    }
}
