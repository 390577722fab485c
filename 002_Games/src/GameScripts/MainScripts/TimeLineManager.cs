using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Plays, pauses and moves the game's timeline (the PlayableDirector that holds the intro, the
/// questions, the feedback clips and the end).
/// </summary>
public class TimeLineManager : MonoBehaviour
{
    [SerializeField] private PlayableDirector playableDirector;
    public bool isTimelinePaused;

    private void Awake()
    {
        if (playableDirector == null)
            playableDirector = FindObjectOfType<PlayableDirector>();
    }

    public void Play()
    {
        playableDirector.Play();
        isTimelinePaused = false;
    }

    public void Pause()
    {
        playableDirector.Pause();
        isTimelinePaused = true;
    }

    /// <summary>Moves the timeline to time (seconds); it keeps playing or stays paused.</summary>
    public void JumpToSpecificTime(double time)
    {
        playableDirector.time = time;
        playableDirector.Evaluate();
    }

    public void PauseAndJumpToTime(double time, bool shouldPlay)
    {
        Pause();
        JumpToSpecificTime(time);
        if (shouldPlay)
            Play();
    }
}
