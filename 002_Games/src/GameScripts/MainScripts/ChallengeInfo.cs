using System;
using System.Collections.Generic;

/// <summary>
/// One challenge: its options, its timeline times and its guided-practice settings.
/// </summary>
[Serializable]
public class ChallengeInfo
{
    public List<OptionDataContainer> OptionInfoHolder = new List<OptionDataContainer>();
    public ChallangeData ChallangeData = new ChallangeData();
    public GuidedPracticeData GuidedPracticeData = new GuidedPracticeData();
}
