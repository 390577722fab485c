/*
 * Runs the game 607 drag-and-drop challenges: each challenge sets how many correct drops it needs,
 * and the player drags options onto targets. The first correct drop fades the green button in and
 * marks it interactive. Update drives a per-challenge timeout measured from timeSinceOppStart and
 * an idle prompt measured from the last touch; after the end-game pause it drives a single timed
 * jump instead. CheckForDDCorrectAnswer scores each drop and GreenButtonClicked compares the
 * running count with the challenge's target. Both report through QuestionAnswerResult and move the
 * timeline with JumpToSpecificTime, and the keyboard helper is reset at each challenge start.
 */
using Debug = UnityEngine.Debug;
using System.Collections.Generic;
using TMPro;
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

/// <summary>
/// this is the major class that controls the challenge/optons stats and gamepley of the game
/// </summary>
public class Game_607ChallangeController : ChallengeController
{
    #region [Serialize Fields]

    #region [Private Serialize Felds]

    /// <summary>
    /// Indexed by challenge id minus one; the sprites under each outline's parent are faded out on
    /// skip or after the third wrong submit.
    /// </summary>
    [SerializeField] private List<GameObject> targerOutline;
    /// <summary>
    /// GreenButtonFade fades all of these sprites together.
    /// </summary>
    [SerializeField] private List<GameObject> greenButton;
    [SerializeField] private RewardController reward;
    [SerializeField] private AudioClip socketSound;

    #endregion

    #endregion

    #region [Private Member Fields]

    /// <summary>
    /// Zero means this challenge's timeout clock hasn't started; QuestionFinished and
    /// AcceptOptionInputNew set it to Time.time only while it is still zero.
    /// </summary>
    private float timeSinceOppStart;
    /// <summary>
    /// Set by EndGamePause; Update counts the end-game countdown from it.
    /// </summary>
    private float timeSinceOppEnd;
    /// <summary>
    /// Shared by all Game_607EndOptionInteraction drags, and each drop lowers it by 0.001, so every
    /// later drop gets a smaller z than the one before.
    /// </summary>
    private float overAll_Z_Position = 0;

    /// <summary>
    /// Exposed through ButtonInteraction; set by the first correct drop or by EndGamePause, cleared
    /// at each challenge start.
    /// </summary>
    private bool buttonInteraction = false;
    private bool endGameStarted = false;
    #endregion

    #region [Public Member Fields]
    [SerializeField] private float counterJumpTime;
    [SerializeField] private float EndJumpTime;
    /// <summary>
    /// Makes sure the end-game timed jump in Update happens only once.
    /// </summary>
    private bool countDownStarted;
    #endregion

    #region [Public Properties]

    public bool ButtonInteraction { get => buttonInteraction; set => buttonInteraction = value; }
    public bool EndGameStarted { get => endGameStarted; set => endGameStarted = value; }
    public float OverAll_Z_Position { get => overAll_Z_Position; set => overAll_Z_Position = value; }

    /// <summary>
    /// Sorting order handed to dropped options; it starts at 30 and each drop increments it before
    /// use, so the first drop gets 31.
    /// </summary>
    private int overallIndexNumber = 30;
    public int OverallIndexNumber { get => overallIndexNumber; set => overallIndexNumber = value; }


    private Game_607KeyboardAccessibility game_607KeyboardAccessibility;
    #endregion

    #region [Unity Methods]
    public override void Awake()
    {
        game_607KeyboardAccessibility = FindObjectOfType<Game_607KeyboardAccessibility>();
        base.Awake();
    }
    /// it checks  the challenge wait time and skips the challenge on certain conditions

    public override void Update()
    {
        // Before the end-game pause this checks the challenge timeout and the idle prompt; after
        // it, only the end countdown.
        if(!endGameStarted)
        {
            // The timeout needs a running challenge (id above 0) that is not completed and has
            // clickable options. Example: a clock started at 40 s with MaxDurationForChallenge 60
            // times out once Time.time passes 100.
            if (uniGameControllerInstance?.CurrentChallengeId > 0 && !challengeCompleted && StaticGameValues.CanClickGameOptions)
            {
                if (Time.time - timeSinceOppStart > uniGameControllerInstance?.GameData?.MaxDurationForChallenge)
                {
                    isChallengeTimeOut = true;
                    // With a tutorial first challenge, the reported id is one lower and challenge
                    // 1 is never reported; the same rule recurs at every QuestionAnswerResult call
                    // below.
                    if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                    {
                        if (uniGameControllerInstance.CurrentChallengeId != 1)
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
                    }
                    else
                    {
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
                    }
                    // The timeout reaction is chosen by the game's TimeoutType in
                    // timeoutActionMap.
                    timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType]();
                    uniGameControllerInstance?.SwitchAvatar(false);
                }
            }
            if (uniGameControllerInstance?.CurrentChallengeId > 0 && !challengeCompleted && canStartWaitForAnswer)
            {
                // The prompt fires while PromptOnce is false once the gap since the last touch
                // exceeds FirstPromptDuration; resetting LastTouchTime restarts that gap.
                if (Time.time - StaticGameValues.LastTouchTime > uniGameControllerInstance?.GameData?.FirstPromptDuration && !PromptOnce)
                {
                    StaticGameValues.LastTouchTime = Time.time;
                    SetVariablesForPromptTime();
                    CallOptionVisibilityDelegate();
                    PlayMessagePrompt();
                    uniGameControllerInstance?.SwitchAvatar(false);
                }
            }
        }
        else
        {
            // 85 seconds after EndGamePause, if the end button hasn't cleared endGameStarted, the
            // timeline jumps once to counterJumpTime.
            if (Time.time - timeSinceOppEnd > 85f && !countDownStarted)
            {
                countDownStarted = true;
                JumpToSpecificTime(counterJumpTime);
            }
        }
    }
    #endregion

    #region [Public Methods]

    /// it activates the outline  of the current questions and and the timer for the next question
    public override void StartChallenge()
    {
        // Resets the timeout clock to zero, so the first QuestionFinished or AcceptOptionInputNew
        // of this challenge starts it.
        buttonInteraction = false;
        game_607KeyboardAccessibility.ResetAfterSkip();
        base.StartChallenge();
        timeSinceOppStart = 0f;
        // Dims the green button to 0.35 and fades in the outline of the current challenge.
        GreenButtonFade(0.35f,0.25f);
        StartCoroutine(effectManagerInstance.FadeSprite(targerOutline[uniGameControllerInstance.CurrentChallengeId - 1].GetComponent<SpriteRenderer>(),0.4f,1f));
        // Required correct drops: challenge 1 needs 2, challenge 2 needs 3, challenges 3 and 4
        // need 2, challenge 5 needs 6; any other id leaves the previous value.
        switch (uniGameControllerInstance.CurrentChallengeId)
        {
            case 1:
                uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = 2;
                break;
            case 2:
                uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = 3;
                break;
            case 3:
                uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = 2;
                break;
            case 4:
                uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = 2;
                break;
            case 5:
                uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = 6;
                break;
            default:
                return;
        }
    }
    /// it handles th challenge finishprocess
    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);
        // When the prompt reuses the question audio, QuestionNotPrompt marks the first finish as
        // the question. Later finishes count as prompts and end through PromptFinished without
        // reopening input.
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
        // Pauses the timeline and opens input; the tutorial hand appears only in challenge 1.
        timeLineControllerInstance.Pause();
        StaticGameValues.CanClickGameOptions = true;


        canStartWaitForAnswer = true;
        if (uniGameControllerInstance.CurrentChallengeId == 1)
            TutHandSwitch(true);
        // Only the first finish after StartChallenge sets the start time, so later finishes don't
        // push the timeout back.
        if (timeSinceOppStart == 0f)
            timeSinceOppStart = Time.time;
    }

    /// <summary>
    /// it checks for correct answers when the player drags an option onto a target
    /// </summary>
    /// <param name="optionObj"></param>
    /// <param name="collidingObj"></param>
    /// <param name="sequenceId"></param>

    public override void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        // Finds which of this option's targets was hit. The loop doesn't stop at a match, so with
        // duplicates the last index wins, and -1 means no target.
        int interactingObjIndex = -1;
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
        {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
            {
                interactingObjIndex = i;
            }
        }
        if (interactingObjIndex > -1)
        {
            var value = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(interactingObjIndex);
            if (value)
            {
                audioManagerInstance.PlayAudioClip(socketSound);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                optionObj.GetComponent<Collider2D>().enabled = false;
                // Counts correct drops toward TotalCorrectOptionsInEachChallenge, which
                // GreenButtonClicked checks.
                correctAnsGivenForCurrentChallenge += 1;
                // The filled target stops counting as correct for every other correct option.
                // Outside challenge 5 only the first matching entry of each option is cleared; in
                // challenge 5 every matching entry is.
                if(uniGameControllerInstance.CurrentChallengeId != 5)
                { 
                    for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                    {
                        var tempData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                        if (tempData.InteractionObject != optionObj && tempData.InteractionOptionData.IsCorrect)
                        {
                            for (int j = 0; j < tempData.TargetObjData.Length; j++)
                            {
                                if (tempData.TargetObjData[j].TargetObject == collidingObj && tempData.TargetObjData[j].IsCorrectTarget)
                                {
                                    tempData.TargetObjData[j].IsCorrectTarget = false;
                                    break;
                                }

                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                    {
                        var tempData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                        if (tempData.InteractionObject != optionObj && tempData.InteractionOptionData.IsCorrect)
                        {
                            for (int j = 0; j < tempData.TargetObjData.Length; j++)
                            {
                                if (tempData.TargetObjData[j].TargetObject == collidingObj && tempData.TargetObjData[j].IsCorrectTarget)
                                {
                                    tempData.TargetObjData[j].IsCorrectTarget = false;
                                }
                            }
                        }
                    }
                }
                // The first correct drop of the challenge makes the green button interactive and
                // fully opaque.
                if (correctAnsGivenForCurrentChallenge == 1)
                {
                    buttonInteraction = true;
                    GreenButtonFade(1f, 0.25f);
                }

                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (sequenceId + 1).ToString());
                }
                else
                {
                    // Result "1" with the option's 1-based number, sequenceId plus one.
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (sequenceId + 1).ToString());
                }
            }
            else
            {

                // In the EntryExit experience a wrong drop still completes the challenge with a
                // celebration, and value is forced true below so the option is placed like a
                // correct one; otherwise SwitchAvatar(false) is called.
                if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
                {
                    challengeCompleted = true;
                    uniGameControllerInstance.SwitchAvatar(true);
                    activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                }
                else
                {
                    uniGameControllerInstance.SwitchAvatar(false);
                }
                // Fades the wrong option only when ShouldWrongAnswerFade is set and the experience
                // isn't EntryExit.
                if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    var tempData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId];
                    FadeOutOptionSprites(tempData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (sequenceId + 1).ToString());
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (sequenceId + 1).ToString());
                }
            }
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                value = true;
            }
            if (value)
            {
                // With ShouldCorrectObjMoveToTarget the option animates to the target, and the
                // target's SpriteObject is shown in the completion callback; otherwise both happen
                // at once. The callback captures interactingObjIndex and sequenceId.
                if (StaticGameValues.ShouldCorrectObjMoveToTarget)
                {
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(
                    collidingObj.transform.position, true, (a) =>
                    {
                        if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
                        CorrectAnsReactionAfterDrag(a, sequenceId);
                    });
                }
                else
                {
                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
                    CorrectAnsReactionAfterDrag(optionObj, sequenceId);
                }
            }
            else
            {
                // A wrong drop plays the failure sound and moves back to
                // effectManagerInstance.InitialObjPos.
                audioManagerInstance?.PlaySfxAudios(false);
                MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, true);
            }
        }
        else
        {
            // A drop that hits none of this option's targets also moves back.
            MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, true);
        }
    }
    /// performs task which needd to be completed  after dragging is complete
    public override async void CorrectAnsReactionAfterDrag(GameObject optionObj, int objID)
    {
        {
            // Hides the placed option, restores its transform, and sets TappedOnce to mark it as
            // used.
            effectManagerInstance.ResetLayerOfOption(optionObj);
            optionObj.SetActive(false);
            {
                effectManagerInstance.SetInitialTransformValueOfOption(optionObj);
            }
            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].
                OptionInfoHolder[objID].TappedOnce = true;
            // After a 0.05 s wait it pauses the timeline and reopens input for the next drop; the
            // method is async void, so callers continue without waiting.
            await WaitForSecondAsync(0.05f);
            timeLineControllerInstance.Pause();
            audioManagerInstance.ManageBgAudioUp();
            StaticGameValues.LastTouchTime = Time.time;
            StaticGameValues.CanClickGameOptions = true;
            
            canStartWaitForAnswer = true;
        }
    }

    /// it handles the end of an incorrect answer
    public override void IncorrectAnswerFinished()
    {
        base.IncorrectAnswerFinished();
    }
    /// it fades the options, the green button and the targets before finishing the skip

    public override async void PlaySkipAnimation()
    {
        // Optionally fades every option, dims the green button to 0.35 and fades all outline
        // siblings to 0 over 0.75 s. It then waits 0.8 s, just longer than those fades, before
        // SkipAnimFinished.
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            var tempData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(tempData, 0.75f, 0f);
            }
        }

        GreenButtonFade(0.35f,0.75f);
        for (int i = 0; i < targerOutline[uniGameControllerInstance.CurrentChallengeId - 1].gameObject.transform.parent.gameObject.transform.childCount; i++)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(targerOutline[uniGameControllerInstance.CurrentChallengeId - 1].gameObject.transform.parent.gameObject.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>(), 0.75f, 0f));
        }
        await WaitForSecondAsync(0.8f);
        SkipAnimFinished();
    }
    /// it jumps the timeline to the end game animation
    public override void StartEndGameAnimation()
    {
        // Dims the green button and hides options before jumping the timeline to the game's
        // end-game start time.
        GreenButtonFade(0.35f , 0.75f);
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(uniGameControllerInstance.GameData.EndGameStartTimeOnTimeline);
    }

    /// it perform functions when the player clicks/touch base on the green button
    public void GreenButtonClicked()
    {
        // Example: challenge 2 needs 3, so after three correct drops a click completes it; with
        // two, the click counts as wrong.
        SetVariablesBeforeAnswerCheck();
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            challengeCompleted = true;
            reward.PlayRewardsWithAsync(targerOutline[uniGameControllerInstance.CurrentChallengeId - 1].transform.position);
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", "1");
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", "1");
            }
            ManageOptionColliderActivation(false);
            FadeAllOptions(0.35f);
            // The successful-challenge count grows only if no wrong submit happened while
            // wrongSelectedOnce was clear.
            if (!wrongSelectedOnce)
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
            }
            // A completed challenge jumps to its special animation time.
            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);
        }
        else
        {
            wrongSelectedOnce = true;
            wrongAnsGivenCount += 1;
            audioManagerInstance?.PlaySfxAudios(false);
            // Exactly the third wrong submit fades options, the green button and the outlines,
            // then skips the challenge. Earlier wrong submits report 0 and jump to the
            // failed-prompt time.
            if (wrongAnsGivenCount == 3)
            {
                FadeAllOptions(0.75f);
                GreenButtonFade(0.35f , 0.75f);
                for (int i = 0; i < targerOutline[uniGameControllerInstance.CurrentChallengeId - 1].gameObject.transform.parent.gameObject.transform.childCount; i++)
                {
                    StartCoroutine(effectManagerInstance.FadeSprite(targerOutline[uniGameControllerInstance.CurrentChallengeId - 1].gameObject.transform.parent.gameObject.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>(), 0.75f, 0f));
                }
                SkipAfter3WrongAns();
            }
            else
            {
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", "0");
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", "0");
                }
                JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeFailedPromptTime);
            }
        }
    }

    /// changes the fade value of the green button
    public void GreenButtonFade(float FadeValue, float fadeTime = 0.25f)
    {
        // Forwards fadeTime before FadeValue to FadeSprite for each green button sprite.
        foreach (GameObject obj in greenButton)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(obj.GetComponent<SpriteRenderer>(), fadeTime, FadeValue));
        }
    }

    /// it activates the player can give input and also activated timer for the next question if its first question

    public void AcceptOptionInputNew()
    {
        // Starts the timeout clock if it isn't running yet, then opens input through the base
        // AcceptOptionInput.
        if (timeSinceOppStart == 0f)
            timeSinceOppStart = Time.time;
        AcceptOptionInput();
    }

    /// it pauses the timeline  so that the end game interaction button appears

    public void EndGamePause()
    {
        // Pausing the timeline and setting endGameStarted switches Update to the end countdown
        // measured from timeSinceOppEnd.
        PauseTimeline();
        buttonInteraction = true;
        GreenButtonFade(1f, 0.75f);
        timeSinceOppEnd = Time.time;
        endGameStarted = true;
    }

    /// performs actions after player has pressed/touched the end game button
    public void EndGreenButtonJump()
    {
        // Locks options and clears endGameStarted, which stops the 85 s countdown check in Update,
        // before jumping to EndJumpTime.
        game_607KeyboardAccessibility.EndChallenegeCompletedNew();
        game_607KeyboardAccessibility.ManageCollider();
        StaticGameValues.CanClickGameOptions = false;
        endGameStarted = false;
        JumpToSpecificTime(EndJumpTime);
    }

    public void WiggleOptions(Transform WiggleOption)
    {
        StartCoroutine(effectManagerInstance.WiggleOption(WiggleOption, 0.4f, 2, false));
    }

    public void PlaySFX()
    {
        audioManagerInstance?.PlaySfxAudios(true);
    }
    #endregion
}
