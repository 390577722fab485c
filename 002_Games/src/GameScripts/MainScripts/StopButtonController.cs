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
    // The sources the stop paused, for the next press to resume.
    private AudioSource[] stoppedSources = new AudioSource[0];

    public void OnStopButtonClick()
    {
        isStopped = !isStopped;
        StopStopButtonAnimation(isStopped);
        if (isStopped)
        {
            stoppedSources = Array.FindAll(FindObjectsOfType<AudioSource>(), source => source.isPlaying);
            foreach (AudioSource source in stoppedSources)
                source.Pause();
            stopButtonGamePauseDelegate?.Invoke();
        }
        else
        {
            foreach (AudioSource source in stoppedSources)
                source.UnPause();
            stopButtonGameResumeDelegate?.Invoke();
        }
    }

    /// <summary>Plays (true) or stops (false) the button's Animator.</summary>
    public void StopStopButtonAnimation(bool isPlaying)
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
            animator.enabled = isPlaying;
    }
}
