/// <summary>
/// State shared by the controller, the options and the keyboard scripts of the running game.
/// </summary>
public static class StaticGameValues
{
    public enum AVATAR_ANIMATIONS { celebration }

    /// <summary>Options take input only while this is true.</summary>
    public static bool CanClickGameOptions;
    /// <summary>Time.time of the last touch; idle prompts and timeouts count from it.</summary>
    public static float LastTouchTime;
    public static bool IsChallengeCompleted;
    public static bool ShouldWrongAnswerFade = true;
    public static bool ShouldCorrectObjMoveToTarget = true;
    /// <summary>Number of challenges of the game; set by ChallengeController.Start.</summary>
    public static int ChallengeCount;
    /// <summary>1-based option that auto-complete places next.</summary>
    public static int SeqToBeChecked = 1;
}
