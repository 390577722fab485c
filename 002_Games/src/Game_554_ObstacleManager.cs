/*
 * Turns a quick tap on an obstacle into a jump of the shared timeline to audioTineOnTineline, with
 * background audio lowered and the challenge's PromptOnce set. OnMouseDown stores the press time
 * and a flag, which OnMouseUpAsButton checks and OnMouseUp clears.
 */
using GameScripts.OtherScripts.Game_554;
using UnityEngine;

public class Game_554_ObstacleManager : MonoBehaviour
{
    [SerializeField] private double audioTineOnTineline;
    private bool isTapOnOption;
    private bool playAudio;
    private float tapTime;

    protected TimeLineManager timeLineControllerInstance;
    private AudioManager audiomanagerInstance;
    private Game_554_ChallenegeController challengeController;

    private void Awake()
    {
        timeLineControllerInstance = FindObjectOfType<TimeLineManager>();
        challengeController = FindObjectOfType<Game_554_ChallenegeController>();
        audiomanagerInstance = FindObjectOfType<AudioManager>();
    }

    public void OnMouseDown() {
        tapTime = Time.time;
        isTapOnOption = true;
    }

    public void OnMouseUp() => isTapOnOption = false;
    public void OnMouseUpAsButton()
    {
        // A valid tap must be released less than 0.35 s after the press (0.2 s passes, 0.5 s does
        // not) and before the challenge is completed.
        if (isTapOnOption && Time.time - tapTime < 0.35f && !challengeController.ChallengeCompleted)
        {
            challengeController.PromptOnce = true;
            timeLineControllerInstance.Pause();
            timeLineControllerInstance.JumpToSpecificTime(audioTineOnTineline);
            audiomanagerInstance.ManageBgAudioDown();
            timeLineControllerInstance.Play();
        }
    }
}
