using System;
using UnityEngine;

/// <summary>
/// The stop button: one press stops the game's audio, the next press resumes it. While stopped
/// the button's animation plays.
/// </summary>
public class StopButtonController : MonoBehaviour
{
    public static event Action stopButtonGamePauseDelegate;
    public static event Action stopButtonGameResumeDelegate;

    private bool isStopped;

    public void OnStopButtonClick()
    {
        isStopped = !isStopped;
        StopStopButtonAnimation(isStopped);
        if (isStopped)
            stopButtonGamePauseDelegate?.Invoke();
        else
            stopButtonGameResumeDelegate?.Invoke();
    }

    /// <summary>Plays (true) or stops (false) the button's Animator.</summary>
    public void StopStopButtonAnimation(bool isPlaying)
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
            animator.enabled = isPlaying;
    }
}
