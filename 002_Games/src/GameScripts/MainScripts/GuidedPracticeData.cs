using System;

[Serializable]
public class GuidedPracticeData
{
    /// <summary>In GuidedPractice a wrong answer counts as a mistake only when this is set.</summary>
    public bool IncorrectAnswerHasPenlty;
}
