using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Runs the challenges of a game on its timeline: starts each challenge's question, checks the
/// answers given on its options (tap or drag-drop), plays the feedback, prompt, skip and
/// auto-complete segments, times out an idle child, records the answers and reports the end of
/// each challenge to the GameController. Games use it as it is or override parts of it.
/// The timeline's signals call IntroFinished, QuestionFinished, PromptFinished,
/// CorrectAnswerFinished, IncorrectAnswerFinished and SkipAnimFinished.
/// </summary>
public class ChallengeController : MonoBehaviour
{
    [SerializeField] protected List<ChallengeInfo> challengeInfoHolder = new List<ChallengeInfo>();
    /// <summary>Shown on challenge 1 to show the child what to do.</summary>
    [SerializeField] protected GameObject tutorialHand;

    protected GameController uniGameControllerInstance;
    protected VisualEffetManager effectManagerInstance;
    protected AudioManager audioManagerInstance;
    protected TimeLineManager timeLineControllerInstance;
    protected UniChallengeView uniChallengeViewInstance;

    protected bool challengeCompleted;
    protected bool canStartWaitForAnswer;
    protected int correctAnsGivenForCurrentChallenge;
    protected int wrongAnsGivenCount;
    /// <summary>A penalised mistake was made, so the challenge does not count as a success.</summary>
    protected bool wrongSelectedOnce;
    protected bool isChallengeTimeOut;
    protected int hostTouchCount;
    /// <summary>Local time the current challenge started, as recorded with its answers.</summary>
    protected string challengeStartTime;
    /// <summary>What a timeout does, by GameData.TimeoutType; filled in Start.</summary>
    protected Dictionary<GameData.TimeoutCategory, Action> timeoutActionMap = new Dictionary<GameData.TimeoutCategory, Action>();
    // Answers of the current challenge, written to the LocalDB when the challenge ends.
    private readonly List<LocalDB.ChallengeRecord> challengeRecords = new List<LocalDB.ChallengeRecord>();

    public List<ChallengeInfo> ChallengeInfoHolder { get => challengeInfoHolder; set => challengeInfoHolder = value; }
    public bool ChallengeCompleted => challengeCompleted;
    public bool CanStartWaitForAnswer { get => canStartWaitForAnswer; set => canStartWaitForAnswer = value; }
    public int CorrectAnsGivenForCurrentChallenge { get => correctAnsGivenForCurrentChallenge; set => correctAnsGivenForCurrentChallenge = value; }
    public bool WrongSelectedOnce { get => wrongSelectedOnce; set => wrongSelectedOnce = value; }
    public bool IsChallengeTimeout { get => isChallengeTimeOut; set => isChallengeTimeOut = value; }
    /// <summary>The idle prompt has played; the next idle period times the challenge out.</summary>
    public bool PromptOnce { get; set; }
    /// <summary>With IsPromptSameAsQustion: the next QuestionFinished ends the question, not a prompt.</summary>
    protected bool QuestionNotPrompt { get; set; }
    /// <summary>Time.time the child's current wait started.</summary>
    protected float CurrentChallengeStartTime { get; set; }
    protected GameObject activeAvatar => uniGameControllerInstance.ActiveAvatar;
    protected VisualEffetManager VisualEffetManager => effectManagerInstance;

    private ChallengeInfo CurrentChallenge => challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1];

    #region Unity messages

    public virtual void Awake()
    {
        uniGameControllerInstance = FindObjectOfType<GameController>();
        effectManagerInstance = FindObjectOfType<VisualEffetManager>();
        audioManagerInstance = FindObjectOfType<AudioManager>();
        timeLineControllerInstance = FindObjectOfType<TimeLineManager>();
        uniChallengeViewInstance = new UniChallengeView(this, uniGameControllerInstance);
    }

    protected virtual void OnEnable()
    {
        GameController.OnUpdateChallengeData += OnChallengeDataUpdated;
        uniGameControllerInstance.InitNextChallengeDelegate += UpdateInteractionOptionData;
        uniGameControllerInstance.InitNextChallengeDelegate += uniChallengeViewInstance.UpdateOptionVisibility;
        uniGameControllerInstance.OptionVisibilityDelegate += uniChallengeViewInstance.UpdateOptionVisibility;
        uniGameControllerInstance.OnEndAnimStartDelegate += StartEndGameAnimation;
    }

    protected virtual void OnDisable()
    {
        GameController.OnUpdateChallengeData -= OnChallengeDataUpdated;
        uniGameControllerInstance.InitNextChallengeDelegate -= UpdateInteractionOptionData;
        uniGameControllerInstance.InitNextChallengeDelegate -= uniChallengeViewInstance.UpdateOptionVisibility;
        uniGameControllerInstance.OptionVisibilityDelegate -= uniChallengeViewInstance.UpdateOptionVisibility;
        uniGameControllerInstance.OnEndAnimStartDelegate -= StartEndGameAnimation;
    }

    protected virtual void Start()
    {
        StaticGameValues.ChallengeCount = challengeInfoHolder.Count;
        timeoutActionMap.Add(GameData.TimeoutCategory.Skip, PlaySkipAnimation);
        timeoutActionMap.Add(GameData.TimeoutCategory.AutoComplete, AutoCompleteChallenge);
        timeoutActionMap.Add(GameData.TimeoutCategory.NoTimeout, NoTimeoutChallenge);
    }

    /// <summary>
    /// Idle handling while the child is to answer: after FirstPromptDuration without a touch the
    /// prompt plays once; after MaxDurationForChallenge more the challenge times out, is recorded
    /// as skipped and the TimeoutType action runs.
    /// </summary>
    public virtual void Update()
    {
        if (uniGameControllerInstance.CurrentChallengeId > 0 && !challengeCompleted && canStartWaitForAnswer)
        {
            if (Time.time - StaticGameValues.LastTouchTime > uniGameControllerInstance.GameData.FirstPromptDuration && !PromptOnce)
            {
                StaticGameValues.LastTouchTime = Time.time;
                SetVariablesForPromptTime();
                CallOptionVisibilityDelegate();
                PlayMessagePrompt();
                uniGameControllerInstance.SwitchAvatar(false);
            }
            else if (PromptOnce && Time.time - StaticGameValues.LastTouchTime > uniGameControllerInstance.GameData.MaxDurationForChallenge)
            {
                isChallengeTimeOut = true;
                RecordAnswer(-1, "");
                timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType]();
                uniGameControllerInstance.SwitchAvatar(false);
            }
        }
    }

    #endregion

    #region Challenge flow

    // A new challenge is current: its data is reset and it starts.
    private void OnChallengeDataUpdated()
    {
        UpdateChallengeData();
        StartChallenge();
    }

    public virtual void UpdateChallengeData()
    {
        timeLineControllerInstance.Pause();
        ResetValuesBeforeChallengeStarted();
        if (uniGameControllerInstance.GameData.OverrideCorrectIncorrectOptionCount)
        {
            uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = CurrentChallenge.OptionInfoHolder.Count(o => o.InteractionOptionData.IsCorrect);
            uniGameControllerInstance.GameData.TotalIncorrectOptionsInEachChallenge = CurrentChallenge.OptionInfoHolder.Count(o => !o.InteractionOptionData.IsCorrect);
        }
    }

    protected void ResetValuesBeforeChallengeStarted()
    {
        challengeCompleted = false;
        canStartWaitForAnswer = false;
        correctAnsGivenForCurrentChallenge = 0;
        wrongAnsGivenCount = 0;
        wrongSelectedOnce = false;
        isChallengeTimeOut = false;
        hostTouchCount = 0;
        PromptOnce = false;
        QuestionNotPrompt = true;
        StaticGameValues.CanClickGameOptions = false;
        StaticGameValues.IsChallengeCompleted = false;
        StaticGameValues.SeqToBeChecked = 1;
        challengeStartTime = DateTime.Now.ToString();
        StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        ResetInteractionOptionTapValue();
    }

    /// <summary>
    /// Plays the challenge's question from its start time; a moment later (once the jump has
    /// applied) the options are set up for it.
    /// </summary>
    public virtual async void StartChallenge()
    {
        JumpToSpecificTime(CurrentChallenge.ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            foreach (OptionDataContainer option in CurrentChallenge.OptionInfoHolder)
                FadeInOptionSprites(option);
        }
    }

    /// <summary>
    /// Each option gets its index as SequanceId (unless its OptionId is negative), its sprite
    /// for this challenge and an enabled collider.
    /// </summary>
    public virtual void UpdateInteractionOptionData()
    {
        for (int i = 0; i < CurrentChallenge.OptionInfoHolder.Count; i++)
        {
            OptionDataContainer option = CurrentChallenge.OptionInfoHolder[i];
            if (option.InteractionOptionData.OptionId >= 0)
                option.InteractionObject.GetComponent<InteractionManager>().SequanceId = i;
            if (option.InteractionOptionData.OptionSprite != null)
                option.InteractionObject.GetComponent<SpriteRenderer>().sprite = option.InteractionOptionData.OptionSprite;
            if (option.InteractionObject.GetComponent<Collider2D>() != null)
                option.InteractionObject.GetComponent<Collider2D>().enabled = true;
        }
    }

    /// <summary>Intro over: the first challenge starts.</summary>
    public virtual void IntroFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        timeLineControllerInstance.Pause();
        CallChallengeUpdateDelgate(false);
        challengeStartTime = DateTime.Now.ToString();
    }

    /// <summary>
    /// Question over: the timeline waits and the options take input. When the prompt reuses the
    /// question clip, only the first end after a question counts as the question.
    /// </summary>
    public virtual void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        if (uniGameControllerInstance.GameData.IsPromptSameAsQustion)
        {
            if (QuestionNotPrompt)
            {
                QuestionNotPrompt = false;
            }
            else
            {
                PromptFinished();
                return;
            }
        }
        timeLineControllerInstance.Pause();
        StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = true;
        if (uniGameControllerInstance.CurrentChallengeId == 1)
            TutHandSwitch(true);
    }

    /// <summary>Prompt over: back to waiting for the answer, the idle clock restarted.</summary>
    public virtual void PromptFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        uniGameControllerInstance.SwitchAvatar(true);
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();
        StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = true;
        StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
    }

    /// <summary>
    /// Feedback of a correct answer over. With all correct answers given, the challenge ends
    /// (through its special animation when there is one); otherwise input opens again.
    /// </summary>
    public virtual async void CorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                foreach (OptionDataContainer option in CurrentChallenge.OptionInfoHolder.Where(o => o.InteractionOptionData.IsCorrect))
                    FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, 0);
            }
            await WaitForSecondAsync(0.8f);
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
                CallChallengeUpdateDelgate(false);
            }
            else if (uniGameControllerInstance.GameData.IsInputRequiredForSpecialAnimation)
            {
                PauseTimeline();
            }
            else
            {
                SetVariablesForSkipTime();
                CallOptionVisibilityDelegate();
                JumpToSpecificTime(uniGameControllerInstance.GameData.IsSpecialAnimSameAsSkip
                    ? CurrentChallenge.ChallangeData.ChallangeSkiptTime
                    : CurrentChallenge.ChallangeData.ChallengeSpecialAnimTime);
            }
        }
        else
        {
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }

    /// <summary>
    /// Feedback of a wrong answer over: the options show again and input opens, after a prompt
    /// when the game plays one after a wrong answer. In EntryExit the challenge ends instead.
    /// </summary>
    public virtual void IncorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        if (challengeCompleted)
        {
            // EntryExit: the wrong answer ended the challenge too.
            timeLineControllerInstance.Pause();
            AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
            CallChallengeUpdateDelgate(false);
            return;
        }
        // Controllers that only read wrongSelectedOnce count on this: a penalised wrong pick keeps
        // the challenge from counting as successful.
        if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || CurrentChallenge.GuidedPracticeData.IncorrectAnswerHasPenlty)
            wrongSelectedOnce = true;
        if (effectManagerInstance.ShouldWrongAnswerShowBack)
        {
            foreach (OptionDataContainer option in CurrentChallenge.OptionInfoHolder)
                FadeInOptionSprites(option);
        }
        CallOptionVisibilityDelegate();
        if (uniGameControllerInstance.GameData.IsPromptAfterWrongAnswer)
        {
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = false;
            if (uniGameControllerInstance.GameData.UniqueWrongAnswerPrompt)
                PlayFailedOptionPrompt();
            else
                PlayMessagePrompt();
            return;
        }
        uniGameControllerInstance.SwitchAvatar(true);
        timeLineControllerInstance.Pause();
        StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = true;
        PromptOnce = false;
        StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
    }

    /// <summary>
    /// Skip (or special animation) over: input closes, the challenge's answers are logged and the
    /// game moves on.
    /// </summary>
    public virtual void SkipAnimFinished()
    {
        isChallengeTimeOut = false;
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.CanClickGameOptions = false;
        ManageOptionColliderActivation(false);
        AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
        CallChallengeUpdateDelgate(false);
    }

    /// <summary>All challenges done: the end segment of the timeline plays.</summary>
    public virtual void StartEndGameAnimation()
    {
        StaticGameValues.CanClickGameOptions = false;
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(uniGameControllerInstance.GameData.EndGameStartTimeOnTimeline);
    }

    #endregion

    #region Answers

    /// <summary>
    /// An option was tapped: scores it, records it, fades it when wrong, then hands off to
    /// CheckAnswer_OptionSelection for the feedback segment.
    /// </summary>
    public virtual void CheckForCorrectAnswer(int itemSeqId)
    {
        OptionDataContainer option = CurrentChallenge.OptionInfoHolder[itemSeqId];
        bool isCorrect = option.InteractionOptionData.IsCorrect;
        option.TappedOnce = true;
        SetVariablesBeforeAnswerCheck();
        if (isCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            RecordAnswer(itemSeqId, "1");
            correctAnsGivenForCurrentChallenge++;
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                option.TappedOnce = false;
            }
            CountSuccess();
        }
        else
        {
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                // EntryExit has no wrong answers to retry: any answer ends the challenge.
                challengeCompleted = true;
                audioManagerInstance.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance.PlaySfxAudios(false);
            }
            RecordAnswer(itemSeqId, "0");
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                option.TappedOnce = false;
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            CountMistake();
        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, option.InteractionOptionData.ShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    /// <summary>
    /// After a tap was scored: fades the other options once the challenge is complete, then
    /// plays the option's feedback segment, or skips after the third wrong answer.
    /// </summary>
    public virtual async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeWrongOptions(tempIsCorrect);
            else
                FadeOtherOptions(itemSeqId);
        }
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            await ShowBackAndSkip();
            return;
        }
        JumpToSpecificTime(CurrentChallenge.OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
    }

    /// <summary>
    /// An option was dropped on collidingObj. A correct target takes it (with the option's
    /// feedback segment); a wrong one sends it back with the target's wrong-drop segment or the
    /// failed prompt; a drop outside its targets only sends it back.
    /// </summary>
    public virtual async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        OptionDataContainer option = CurrentChallenge.OptionInfoHolder[sequenceId];
        int targetIndex = -1;
        for (int i = 0; i < option.TargetObjData.Length; i++)
        {
            if (collidingObj == option.TargetObjData[i].TargetObject)
                targetIndex = i;
        }
        if (targetIndex < 0)
        {
            MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, true);
            return;
        }
        TargetObjData target = option.TargetObjData[targetIndex];
        bool isCorrect = option.GetObjDropResult(targetIndex);
        bool isEntryExit = uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit;
        if (isCorrect)
        {
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                if (!isEntryExit)
                    FadeWrongOptions(true);
                else
                    FadeOtherOptions(sequenceId);
            }
            CountSuccess();
            RecordAnswer(sequenceId, "1");
        }
        else
        {
            if (isEntryExit)
            {
                // EntryExit has no retry: a wrong drop ends the challenge and is placed as if correct.
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance.PlaySfxAudios(false);
                if (StaticGameValues.ShouldWrongAnswerFade)
                    FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            CountMistake();
            RecordAnswer(sequenceId, "0");
        }
        if (isCorrect || isEntryExit)
        {
            target.IsOccupied = true;
            if (StaticGameValues.ShouldCorrectObjMoveToTarget)
            {
                optionObj.GetComponent<TransformAnimation>()?.MoveTo(collidingObj.transform.position, false, placed =>
                {
                    if (target.SpriteObject)
                        target.SpriteObject.SetActive(true);
                    CorrectAnsReactionAfterDrag(placed, sequenceId);
                });
            }
            else
            {
                if (target.SpriteObject)
                    target.SpriteObject.SetActive(true);
                CorrectAnsReactionAfterDrag(optionObj, sequenceId);
            }
            return;
        }
        MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, uniGameControllerInstance.GameData.CanClickDuringWrongAnswerPrompt);
        // Lets the wrong sound and the return start before the timeline moves.
        await WaitForSecondAsync(0.5f);
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
            await ShowBackAndSkip();
        else if (target.TargetObjIntTime != 0)
            JumpToSpecificTime(target.TargetObjIntTime);
        else if (CurrentChallenge.ChallangeData.ChallangeFailedPromptTime != 0)
            PlayFailedOptionPrompt();
        else
            ResetVerablesAfterDragDrop();
    }

    /// <summary>
    /// A correctly dropped option has arrived: it is put down, marked used, and the option's
    /// feedback segment plays (ending in CorrectAnswerFinished).
    /// </summary>
    public virtual async void CorrectAnsReactionAfterDrag(GameObject optionObj, int objID)
    {
        OptionDataContainer option = CurrentChallenge.OptionInfoHolder[objID];
        effectManagerInstance.ResetLayerOfOption(optionObj);
        optionObj.SetActive(option.InteractionOptionData.ShouldStayVisible);
        effectManagerInstance.SetInitialTransformValueOfOption(optionObj);
        option.TappedOnce = true;
        audioManagerInstance.PlaySfxAudios(true);
        await WaitForSecondAsync(0.05f);
        timeLineControllerInstance.Pause();
        JumpToSpecificTime(option.InteractionOptionData.InteractionTimeOnTimeline);
    }

    /// <summary>
    /// Moves an option back to pos (where it was picked up); on arrival its animation, layer and
    /// transform are restored and, when setOppVariable is set, input opens again.
    /// </summary>
    public virtual void MoveObjToAPosition(Vector2 pos, GameObject objToMove, bool setOppVariable)
    {
        objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos, moved =>
        {
            if (moved.GetComponent<Animator>() != null)
                moved.GetComponent<Animator>().enabled = true;
            effectManagerInstance.ResetLayerOfOption(moved);
            effectManagerInstance.SetInitialTransformValueOfOption(moved);
            if (setOppVariable)
                ResetVerablesAfterDragDrop();
        });
    }

    /// <summary>Input closes while an answer is checked.</summary>
    public void SetVariablesBeforeAnswerCheck()
    {
        StaticGameValues.LastTouchTime = Time.time;
        StaticGameValues.CanClickGameOptions = false;
        canStartWaitForAnswer = false;
        TutHandSwitch(false);
    }

    /// <summary>Input opens again after a drag-drop, with the idle clock restarted.</summary>
    public void ResetVerablesAfterDragDrop()
    {
        StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = true;
        StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
    }

    public void ResetInteractionOptionTapValue()
    {
        foreach (OptionDataContainer option in CurrentChallenge.OptionInfoHolder)
            option.TappedOnce = false;
    }

    /// <summary>Input opens at once, the idle clock restarted.</summary>
    protected void AcceptOptionInput()
    {
        StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = true;
        StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
    }

    // A completed challenge with no penalised mistake is a success (never the tutorial challenge).
    private void CountSuccess()
    {
        if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1))
            uniGameControllerInstance.SuccessfullCompleteChallenges++;
    }

    // In GuidedPractice only challenges marked with a penalty count mistakes.
    private void CountMistake()
    {
        if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || CurrentChallenge.GuidedPracticeData.IncorrectAnswerHasPenlty)
        {
            wrongSelectedOnce = true;
            wrongAnsGivenCount++;
        }
    }

    // Records an answer of the current challenge (option -1: none), with the tutorial rule.
    private void RecordAnswer(int itemSeqId, string result)
    {
        int id = uniGameControllerInstance.CurrentChallengeId;
        string option = itemSeqId < 0 ? "" : (itemSeqId + 1).ToString();
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial)
            QuestionAnswerResult(id, result, option);
        else if (id != 1)
            QuestionAnswerResult(id - 1, result, option);
    }

    /// <summary>
    /// Records one answer of the challenge: result "1" correct, "0" wrong; empty result and option
    /// strings mark the challenge as skipped. Written to the LocalDB by AddChallengeProgressData.
    /// </summary>
    public void QuestionAnswerResult(int challengeId, string result = "", string option = "")
    {
        challengeRecords.Add(new LocalDB.ChallengeRecord { GameName = GetType().Name, ChallengeId = challengeId, Result = result, Option = option });
    }

    /// <summary>Adds the records of the challenge to the localDB, with its start and end times.</summary>
    protected void AddChallengeProgressData(string startTime, string endTime)
    {
        foreach (LocalDB.ChallengeRecord record in challengeRecords)
        {
            record.StartTime = startTime;
            record.EndTime = endTime;
        }
        LocalDB.Add(challengeRecords);
        challengeRecords.Clear();
    }

    #endregion

    #region Prompts, skip and timeout

    /// <summary>The host was tapped while the game waits: it replays the prompt, twice at most.</summary>
    public virtual void PlayHostPrompt()
    {
        if (timeLineControllerInstance.isTimelinePaused && StaticGameValues.CanClickGameOptions)
        {
            hostTouchCount++;
            if (hostTouchCount <= 2)
            {
                canStartWaitForAnswer = false;
                if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                    PlayHostCharacterPrompt();
                else
                    PlayMessagePrompt();
            }
        }
    }

    /// <summary>Plays the challenge's prompt segment (ending in PromptFinished).</summary>
    public virtual void PlayMessagePrompt()
    {
        JumpToSpecificTime(CurrentChallenge.ChallangeData.ChallangePromptTime);
    }

    // In guided practice the host speaks the prompt with the avatar back at rest.
    protected void PlayHostCharacterPrompt()
    {
        uniGameControllerInstance.SwitchAvatar(false);
        PlayMessagePrompt();
    }

    /// <summary>Plays the challenge's failed-answer prompt (ending in PromptFinished).</summary>
    protected void PlayFailedOptionPrompt()
    {
        PromptOnce = true;
        JumpToSpecificTime(CurrentChallenge.ChallangeData.ChallangeFailedPromptTime);
    }

    /// <summary>The idle prompt is about to play: it plays once, the wait pauses meanwhile.</summary>
    public void SetVariablesForPromptTime()
    {
        PromptOnce = true;
        canStartWaitForAnswer = false;
    }

    /// <summary>The challenge is over without further input (skip, special animation).</summary>
    protected void SetVariablesForSkipTime()
    {
        StaticGameValues.CanClickGameOptions = false;
        canStartWaitForAnswer = false;
        challengeCompleted = true;
        StaticGameValues.IsChallengeCompleted = true;
        TutHandSwitch(false);
    }

    /// <summary>Plays the challenge's skip segment (ending in SkipAnimFinished).</summary>
    public virtual void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
        {
            foreach (OptionDataContainer option in CurrentChallenge.OptionInfoHolder)
                FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed);
        }
        JumpToSpecificTime(CurrentChallenge.ChallangeData.ChallangeSkiptTime);
    }

    /// <summary>Third wrong answer: the challenge is skipped.</summary>
    protected void SkipAfter3WrongAns()
    {
        PlaySkipAnimation();
    }

    // The options show again (when the game shows them back), then the challenge is skipped.
    private async Task ShowBackAndSkip()
    {
        if (effectManagerInstance.ShouldWrongAnswerShowBack)
        {
            foreach (OptionDataContainer option in CurrentChallenge.OptionInfoHolder)
                FadeInOptionSprites(option);
        }
        CallOptionVisibilityDelegate();
        await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
        SkipAfter3WrongAns();
    }

    /// <summary>
    /// Timeout with AutoComplete: the correct options are placed one after another
    /// (StaticGameValues.SeqToBeChecked), then the auto-complete segment plays.
    /// </summary>
    protected void AutoCompleteChallenge()
    {
        StaticGameValues.CanClickGameOptions = false;
        canStartWaitForAnswer = false;
        if (StaticGameValues.SeqToBeChecked <= CurrentChallenge.OptionInfoHolder.Count)
        {
            StartCoroutine(StartAutoCompleteForOption());
            return;
        }
        challengeCompleted = true;
        StaticGameValues.IsChallengeCompleted = true;
        ManageOptionColliderActivation(false);
        if (CurrentChallenge.ChallangeData.ChallangeAutoCompleteTime != 0)
            JumpToSpecificTime(CurrentChallenge.ChallangeData.ChallangeAutoCompleteTime);
        else
            SkipAnimFinished();
    }

    /// <summary>
    /// Places option SeqToBeChecked when it is a correct one not yet given: onto its first free
    /// correct target (drag-drop) or just marked (tap). Then goes on with the next option.
    /// </summary>
    protected virtual IEnumerator StartAutoCompleteForOption()
    {
        OptionDataContainer option = CurrentChallenge.OptionInfoHolder[StaticGameValues.SeqToBeChecked - 1];
        StaticGameValues.SeqToBeChecked++;
        if (option.InteractionOptionData.IsCorrect && !option.TappedOnce)
        {
            option.TappedOnce = true;
            TargetObjData target = option.TargetObjData.FirstOrDefault(t => t.IsCorrectTarget && !t.IsOccupied);
            if (target != null)
            {
                target.IsOccupied = true;
                bool arrived = false;
                option.InteractionObject.GetComponent<TransformAnimation>().MoveTo(target.TargetObject.transform.position, true, _ => arrived = true);
                while (!arrived)
                    yield return null;
                if (target.SpriteObject)
                    target.SpriteObject.SetActive(true);
            }
            option.InteractionObject.SetActive(option.InteractionOptionData.ShouldStayVisible);
            correctAnsGivenForCurrentChallenge++;
        }
        AutoCompleteChallenge();
    }

    /// <summary>Timeout with NoTimeout: nothing ends; the idle prompt cycle starts over.</summary>
    protected void NoTimeoutChallenge()
    {
        isChallengeTimeOut = false;
        PromptOnce = false;
        StaticGameValues.LastTouchTime = Time.time;
    }

    /// <summary>The tutorial hand (challenge 1 only, by the callers) on or off.</summary>
    public void TutHandSwitch(bool on)
    {
        tutorialHand.SetActive(on);
    }

    #endregion

    #region Options: visibility, fades, colliders

    protected void ManageOptionColliderActivation(bool TurnInteractionON)
    {
        foreach (OptionDataContainer option in CurrentChallenge.OptionInfoHolder)
        {
            if (option.InteractionObject.GetComponent<Collider2D>() != null)
                option.InteractionObject.GetComponent<Collider2D>().enabled = TurnInteractionON;
        }
    }

    /// <summary>Fades the option (or its OverrideFadingSprites) to alpha over duration seconds.</summary>
    protected void FadeOutOptionSprites(OptionDataContainer option, float duration, float alpha = 0f)
    {
        foreach (SpriteRenderer sr in OptionSprites(option))
            StartCoroutine(effectManagerInstance.FadeSprite(sr, duration, alpha));
    }

    protected void FadeInOptionSprites(OptionDataContainer option)
    {
        foreach (SpriteRenderer sr in OptionSprites(option))
            StartCoroutine(effectManagerInstance.FadeInSprite(sr, effectManagerInstance.FadeSpeed));
    }

    private IEnumerable<SpriteRenderer> OptionSprites(OptionDataContainer option)
    {
        if (!uniGameControllerInstance.GameData.OptionHasMultipleSprites)
            return new[] { option.InteractionObject.GetComponent<SpriteRenderer>() };
        return option.InteractionOptionData.OverrideFadingSprites.Select(s => s.GetComponent<SpriteRenderer>());
    }

    /// <summary>After a correct answer every option but this one fades out.</summary>
    protected void FadeOtherOptions(int itemSeqId)
    {
        if (!effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer)
            return;
        for (int i = 0; i < CurrentChallenge.OptionInfoHolder.Count; i++)
        {
            if (i != itemSeqId)
                FadeOutOptionSprites(CurrentChallenge.OptionInfoHolder[i], effectManagerInstance.FadeSpeed, 0f);
        }
    }

    /// <summary>After a correct answer the wrong options fade out.</summary>
    protected void FadeWrongOptions(bool isCorrect)
    {
        if (!effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer || !isCorrect)
            return;
        foreach (OptionDataContainer option in CurrentChallenge.OptionInfoHolder.Where(o => !o.InteractionOptionData.IsCorrect))
            FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, 0f);
    }

    /// <summary>Every option of the challenge fades out over duration seconds.</summary>
    protected void FadeAllOptions(float duration)
    {
        foreach (OptionDataContainer option in CurrentChallenge.OptionInfoHolder)
            FadeOutOptionSprites(option, duration, 0f);
    }

    /// <summary>Every option of the challenge fades in over duration seconds.</summary>
    protected void ShowSpriteImmediately(float duration)
    {
        foreach (OptionDataContainer option in CurrentChallenge.OptionInfoHolder)
        {
            foreach (SpriteRenderer sr in OptionSprites(option))
                StartCoroutine(effectManagerInstance.FadeInSprite(sr, duration));
        }
    }

    #endregion

    #region Timeline and GameController

    /// <summary>Plays the timeline from time (background music lowered under the voice).</summary>
    public void JumpToSpecificTime(double time)
    {
        audioManagerInstance.ManageBgAudioDown();
        timeLineControllerInstance.PauseAndJumpToTime(time, false);
        timeLineControllerInstance.Play();
    }

    /// <summary>Stops the timeline to wait for the child.</summary>
    public void PauseTimeline()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        timeLineControllerInstance.Pause();
    }

    protected void CallChallengeUpdateDelgate(bool isChallengePassed = false) => uniGameControllerInstance.CallChallengeUpdateDelgate(isChallengePassed);
    protected void CallInitNextChallengeDelegate() => uniGameControllerInstance.CallInitNextChallengeDelegate();
    protected void CallOptionVisibilityDelegate() => uniGameControllerInstance.CallOptionVisibilityDelegate();

    protected async Task WaitForSecondAsync(float seconds)
    {
        await UniTask.Delay(TimeSpan.FromSeconds(seconds));
    }

    #endregion
}
