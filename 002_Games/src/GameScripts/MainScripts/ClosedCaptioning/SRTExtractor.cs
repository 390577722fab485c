using UnityEngine;

namespace IgniteAccessibilityOptions.ClosedCaptioning
{
    /// <summary>
    /// Base of the per-game caption loaders. Each game's extractor declares its own list, parse and
    /// load members (ExtraAudioToPlayParsedSRT, ParseFileContentsNew, ParseExtraOneShotAudios), so
    /// the base declares none of them.
    /// </summary>
    public class SRTExtractor : MonoBehaviour
    {
    }
}
