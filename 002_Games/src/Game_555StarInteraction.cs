/*
 * Lets a star be clicked while options are clickable and the challenge is unfinished; the click
 * records the touch time, sets prompt-time variables and jumps the timeline to JumpTime.
 */
using TMPro;
using UnityEngine;

public class Game_555StarInteraction : MonoBehaviour
{
    /// <summary>
    /// Timeline time to jump to, set in the inspector.
    /// </summary>
    [SerializeField]
    private float JumpTime;

    private TimeLineManager timeLineManager;

    private Game_555ChallengeController game_555ChallengeController;

    // Start is called before the first frame update
    void Start()
    {
        timeLineManager = FindObjectOfType<TimeLineManager>();
        // The first matching instance in the scene is looked up once at Start.
        game_555ChallengeController = FindObjectOfType<Game_555ChallengeController>();
    }

    /// <summary>
    /// When the user touches the sprite
    /// </summary>
    public void OnMouseDown()
    {
        if (StaticGameValues.CanClickGameOptions && !game_555ChallengeController.ChallengeCompleted)
        {
            StaticGameValues.LastTouchTime = Time.time;
            game_555ChallengeController.SetVariablesForPromptTime();
            game_555ChallengeController.JumpToSpecificTime(JumpTime);
        }
    }
}
