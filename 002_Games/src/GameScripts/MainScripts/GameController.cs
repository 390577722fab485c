using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a game: starts the intro, moves from one challenge to the next when a challenge reports
/// it is over, and starts the end animation after the last one. Also switches the avatar and
/// counts the challenges completed with no mistake.
/// </summary>
public class GameController : MonoBehaviour
{
    [SerializeField] private GameData gameData = new GameData();
    /// <summary>Index 0 is shown after a wrong answer or prompt, the last one after a correct answer.</summary>
    [SerializeField] private List<GameObject> avatars = new List<GameObject>();
    private TimeLineManager timeLineManager;
    private AudioManager audioManager;
    private GameObject activeAvatar;

    /// <summary>Raised when a new challenge becomes current (also for challenge 1 after the intro).</summary>
    public static event Action OnUpdateChallengeData;
    /// <summary>A challenge is over; the flag tells whether it was passed.</summary>
    public event Action<bool> ChallengeUpdateDelegate;
    /// <summary>The new challenge's question is on; its options get set up.</summary>
    public event Action InitNextChallengeDelegate;
    /// <summary>Options and targets are shown or hidden for the current state.</summary>
    public event Action OptionVisibilityDelegate;
    /// <summary>The end animation of the game starts.</summary>
    public event Action OnEndAnimStartDelegate;
    public event Action<bool> OnInactivityStartDelegate;

    public GameData GameData { get => gameData; set => gameData = value; }
    /// <summary>1-based id of the current challenge; 0 during the intro.</summary>
    public int CurrentChallengeId { get; set; }
    public int SuccessfullCompleteChallenges { get; set; }
    public GameObject ActiveAvatar => activeAvatar;
    /// <summary>Set once the end animation has started.</summary>
    public bool IsGameEnding { get; private set; }
    /// <summary>Set when the end segment of the timeline has played out.</summary>
    public bool IsGameFinished { get; private set; }

    private void Awake()
    {
        timeLineManager = FindObjectOfType<TimeLineManager>();
        audioManager = FindObjectOfType<AudioManager>();
    }

    private void OnEnable()
    {
        ChallengeUpdateDelegate += UpdateChallenge;
    }

    private void OnDisable()
    {
        ChallengeUpdateDelegate -= UpdateChallenge;
    }

    /// <summary>
    /// The game starts with the intro: options hidden and closed, the timeline playing from its
    /// start. The intro's end signal calls ChallengeController.IntroFinished.
    /// </summary>
    private void Start()
    {
        CurrentChallengeId = 0;
        StaticGameValues.CanClickGameOptions = false;
        SwitchAvatar(false);
        CallOptionVisibilityDelegate();
        audioManager.ManageBgAudioDown();
        timeLineManager.Play();
    }

    /// <summary>
    /// Next challenge, or the end animation after the last one.
    /// </summary>
    private void UpdateChallenge(bool isChallengePassed)
    {
        if (CurrentChallengeId >= StaticGameValues.ChallengeCount)
        {
            CallOnEndAnimStartDelegate();
            return;
        }
        CurrentChallengeId++;
        OnUpdateChallengeData?.Invoke();
    }

    /// <summary>Shows the avatar for a correct answer (true) or the default one (false).</summary>
    public void SwitchAvatar(bool isCorrect = false)
    {
        int index = isCorrect ? avatars.Count - 1 : 0;
        for (int i = 0; i < avatars.Count; i++)
        {
            avatars[i].SetActive(i == index);
            if (i == index)
                activeAvatar = avatars[i];
        }
    }

    public void CallChallengeUpdateDelgate(bool isChallengePassed) => ChallengeUpdateDelegate?.Invoke(isChallengePassed);
    public void CallInitNextChallengeDelegate() => InitNextChallengeDelegate?.Invoke();
    public void CallOptionVisibilityDelegate() => OptionVisibilityDelegate?.Invoke();
    public void CallOnInactivityStartDelegate(bool isInactive) => OnInactivityStartDelegate?.Invoke(isInactive);

    public void CallOnEndAnimStartDelegate()
    {
        IsGameEnding = true;
        OnEndAnimStartDelegate?.Invoke();
    }

    /// <summary>
    /// Called by the signal at the end of the timeline's end segment: the game is over.
    /// </summary>
    public void EndGameFinished()
    {
        IsGameFinished = true;
        StaticGameValues.CanClickGameOptions = false;
        timeLineManager.Pause();
    }
}
