using System;

/// <summary>
/// Timeline times (seconds) of one challenge's segments. 0 means the segment does not exist.
/// </summary>
[Serializable]
public class ChallangeData
{
    public float ChallangeStartTime;
    public float ChallangePromptTime;
    public float ChallangeFailedPromptTime;
    public float ChallangeSkiptTime;
    public float ChallengeSpecialAnimTime;
    public float ChallangeAutoCompleteTime;
}
