using System;
using UnityEngine;

/// <summary>
/// Pauses the game after a stretch with no touch and resumes it on the next touch. Games listen
/// on the two static delegates to stop and restart their audio.
/// </summary>
public class GameInactivityController : MonoBehaviour
{
    public static event Action gamePauseDelegate;
    public static event Action gameResumeDelegate;

    [SerializeField] private float inactivityDuration = 60f;

    private bool isInactivityActive;
    private bool isPaused;
    private float lastTouchEndTime;

    /// <summary>
    /// Turns the idle watch on (from now) or off; turning it off resumes a game it paused.
    /// </summary>
    public void ActivateInactivity(bool activate)
    {
        isInactivityActive = activate;
        lastTouchEndTime = Time.time;
        if (!activate)
            Resume();
    }

    /// <summary>A touch (or key) ended: restart the idle time and resume if paused.</summary>
    public void TouchEndMethod(EventParam eventParam)
    {
        lastTouchEndTime = Time.time;
        Resume();
    }

    private void Update()
    {
        // A touch's end reaches here as a key's does through the keyboard script.
        if (Input.GetMouseButtonUp(0))
            TouchEndMethod(new EventParam { touchPosition = Input.mousePosition });
        if (isInactivityActive && !isPaused && Time.time - lastTouchEndTime > inactivityDuration)
        {
            isPaused = true;
            gamePauseDelegate?.Invoke();
        }
    }

    private void Resume()
    {
        if (!isPaused)
            return;
        isPaused = false;
        gameResumeDelegate?.Invoke();
    }
}

/// <summary>What the input layer tells GameInactivityController about a touch.</summary>
public struct EventParam
{
    public Vector3 touchPosition;
}
