using System;

/// <summary>
/// Settings of one game: its experience set, counts, prompt and timeout timing and flags that the
/// challenge flow reads. Held by GameController.
/// </summary>
[Serializable]
public class GameData
{
    public enum ExperianceGroup { EntryExit, GuidedPractice }
    // OptionSelection: options are tapped; DragDrop: options are dragged onto targets.
    public enum GameCategory { OptionSelection, DragDrop }
    public enum TimeoutCategory { Skip, AutoComplete, NoTimeout }

    public ExperianceGroup ExperianceSet;
    public GameCategory GameType;
    public TimeoutCategory TimeoutType;
    /// <summary>Challenge 1 is a practice round: never logged nor counted as a success.</summary>
    public bool IsFirstOppTutorial;
    public int TotalCorrectOptionsInEachChallenge = 1;
    public int TotalIncorrectOptionsInEachChallenge;
    /// <summary>Rebuild both totals from the option flags at each challenge start.</summary>
    public bool OverrideCorrectIncorrectOptionCount;
    public bool TouchIncorrectOptionsMultipleTimes;
    public bool ShouldSkipAfter3WrongAns;
    public bool IsPromptSameAsQustion;
    public bool IsPromptAfterWrongAnswer;
    public bool UniqueWrongAnswerPrompt;
    public bool CanClickDuringWrongAnswerPrompt;
    public bool IsSpecialAnimAfterChallenge;
    public bool IsInputRequiredForSpecialAnimation;
    public bool IsSpecialAnimSameAsSkip;
    public bool OptionHasMultipleSprites;
    /// <summary>Idle seconds before the prompt replays.</summary>
    public float FirstPromptDuration = 10f;
    /// <summary>Idle seconds after the prompt before the challenge times out.</summary>
    public float MaxDurationForChallenge = 20f;
    public float EndGameStartTimeOnTimeline;
}
