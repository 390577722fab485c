/*
 * Runs a drag-and-drop counting challenge driven by a Unity timeline. Each challenge id selects an
 * animal group, an equation box and a set of draggable options, and the timeline jumps to
 * per-challenge times for start, prompt, skip and special animations. A dropped option is checked
 * against its target slots. A correct drop claims the slot, closes it for the other correct
 * options and counts toward the required total. A wrong drop wiggles the option, sends it back and
 * replays the prompt, or after the third penalised mistake jumps to the skip time. Per-challenge
 * lists are indexed with CurrentChallengeId - 1, so they need one entry per challenge in id order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Holds the animals of one challenge's equation. StartChallenge triggers their "Ideal" state,
/// FadeOutNumberAndAnswerBoxes fades them, and StopWiggleCoroutine resets their rotation.
/// </summary>
[Serializable]
public class CalculationBox_Game_613
{
    [SerializeField] List<GameObject> animals;
    public List<GameObject> Animals { get => animals; set => animals = value; }
}
/// <summary>
/// Splits one challenge's animals into left and right groups so a wrong answer can wiggle just one
/// side.
/// </summary>
[Serializable]
public class AnimalsData
{
    [SerializeField] List<GameObject> leftAnimals;
    [SerializeField] List<GameObject> rightAnimals;
    public List<GameObject> LeftAnimals { get => leftAnimals; set => leftAnimals = value; }
    public List<GameObject> RightAnimals { get => rightAnimals; set => rightAnimals = value; }
}
public class Game_613_ChallangeController : ChallengeController
{
    /// <summary>
    /// SwitchAvatar and PlaySparkle read indexes 0 and 1, so at least two avatars must be assigned.
    /// </summary>
    [SerializeField] List<GameObject> Avatars;
    /// <summary>
    /// One animal root per challenge. StartChallenge shows the current one and the finish handlers
    /// hide it again.
    /// </summary>
    [SerializeField] List<GameObject> animalsP;
    /// <summary>
    /// Dimmed after the challenge is completed or skipped, and fully faded only in challenge 5.
    /// </summary>
    [SerializeField] List<SpriteRenderer> NumberSpriteRenderer;
    [SerializeField] List<SpriteRenderer> ExtraNumberSpriteRenderer;
    [SerializeField] List<SpriteRenderer> AnswerBoxSpriteRenderer;
    [SerializeField] List<SpriteRenderer> AnswerBoxNumberSpriteRenderer;
    /// <summary>
    /// Indexed per challenge, like animalsP and AnimalData.
    /// </summary>
    [SerializeField] List<CalculationBox_Game_613> equationBox;
    [SerializeField] List<AnimalsData> AnimalData;
    [SerializeField] Animator poofObject;
    [SerializeField] RewardController rewardController;
    /// <summary>
    /// Timeline time that PjJumpTimeCall jumps to.
    /// </summary>
    [SerializeField] float PJJumpTime;
    [SerializeField] ParticleSystem endGameSparkle;
    bool touchHostOnce;
    bool startPJTouch;
    public bool StartPJTouch { get => startPJTouch; set => startPJTouch = value; }
    /// <summary>
    /// Target slot index of the latest correct drop, which sets where rewards play. The value -1
    /// means none has been recorded in this challenge yet.
    /// </summary>
    int targetObjectIndex;
    [SerializeField] public GameObject hammer;
    /// <summary>
    /// Rate for Mathf.PingPong over a range of 12. At 60, a sweep from -6 to +6 degrees takes 0.2
    /// s, so a full swing takes 0.4 s.
    /// </summary>
    public float rotationSpeed = 60f;
    public float duration = 2f;
    Transform initialTransform;
    /// <summary>
    /// Clears the touch flags and the stored target slot once, after the base setup has run.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        touchHostOnce = false;
        startPJTouch = false;
        targetObjectIndex = -1;
    }
    public void HandGestureTurnOff()
    {
        gameObject.GetComponent<CharacterAnimator>().IsHandGestureRequired = false;
    }
    public override void StartEndGameAnimation()
    {
        base.StartEndGameAnimation();
        // Hides the animal root at CurrentChallengeId - 4. For challenge 5 that is index 1.
        animalsP[uniGameControllerInstance.CurrentChallengeId - 4].SetActive(false);
        gameObject.GetComponent<CharacterAnimator>().IsHandGestureRequired = true;
    }
    public override async void StartChallenge()
    {
        // Jumps to this challenge's start time. The short wait lets that jump begin before the
        // next-challenge delegate runs.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(.05f);
        CallInitNextChallengeDelegate();
        // Options are faded back in only when the effect manager asks for it at the start.
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(optionDataContainer);
            }
        }
        // Shows this challenge's animals and puts each equation animal's first child animator into
        // its "Ideal" state.
        var index = uniGameControllerInstance.CurrentChallengeId - 1;
        animalsP[index].SetActive(true);
        foreach (var animal in equationBox[index].Animals)
        {
            animal.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Ideal");
        }
        // Clears the slot index and every option's AnswerGiven flag, so no drop from an earlier
        // attempt is taken as a repeat.
        targetObjectIndex = -1;
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {

            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Game_613_InteractionMnager>().AnswerGiven = false;
        }
        // Sets the required number of correct drops to 3, replacing any count UpdateChallengeData
        // computed. Whichever of the two runs later decides the value.
        uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = 3;
    }
    /// <summary>
    /// Pauses the timeline and resets state. When the override flag is set, it recounts the
    /// required answers from each option's IsCorrect flag: five options with three marked correct
    /// give 3 correct and 2 incorrect.
    /// </summary>
    public override void UpdateChallengeData()
    {
        timeLineControllerInstance.Pause();
        ResetValuesBeforeChallengeStarted();
        if (uniGameControllerInstance.GameData.OverrideCorrectIncorrectOptionCount)
        {
            uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = 0;
            uniGameControllerInstance.GameData.TotalIncorrectOptionsInEachChallenge = 0;
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect)
                {
                    uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge++;
                }
                else
                {
                    uniGameControllerInstance.GameData.TotalIncorrectOptionsInEachChallenge++;
                }
            }
        }
    }
    /// <summary>
    /// Timeline hook that pauses playback, raises background audio and records the touch time for
    /// idle tracking.
    /// </summary>
    public void PauseTimeline()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        timeLineControllerInstance.Pause();
    }
    /// <summary>
    /// At the end of the intro, pauses playback, fires the update delegate with false and stores
    /// the local start time as a string.
    /// </summary>
    public override void IntroFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        timeLineControllerInstance.Pause();
        CallChallengeUpdateDelgate(false);
        challengeStartTime = System.DateTime.Now.ToString();
    }
    /// <summary>
    /// Prepares each option of the current challenge. The option's list index becomes SequanceId,
    /// but only for a non-negative OptionId. A configured sprite is applied, and any 2D collider is
    /// enabled so the option can be dragged.
    /// </summary>
    public override void UpdateInteractionOptionData()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionDataContainerTemp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (optionDataContainerTemp.InteractionOptionData.OptionId >= 0)
            {
                optionDataContainerTemp.InteractionObject.GetComponent<Game_613_InteractionMnager>().SequanceId = i;
            }
            if (optionDataContainerTemp.InteractionOptionData.OptionSprite != null)
            {
                optionDataContainerTemp.InteractionObject.GetComponent<SpriteRenderer>().sprite = optionDataContainerTemp.InteractionOptionData.OptionSprite;
            }
            if (optionDataContainerTemp.InteractionObject.GetComponent<Collider2D>() != null)
            {
                optionDataContainerTemp.InteractionObject.GetComponent<Collider2D>().enabled = true;
            }
        }
    }
    /// <summary>
    /// Judges one drop. It finds which target slot of the dropped option was hit, then takes the
    /// correct path (claim the slot, count, report, place the option) or the wrong path (penalise,
    /// report, wiggle, return, prompt or skip). A drop that hits no slot just sends the option
    /// back.
    /// </summary>
    public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        // Scans every slot of this option. If more than one matches the colliding object, the last
        // match wins. The value stays -1 when nothing matches.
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
            // The per-slot result decides correctness. It also becomes the flag for fading wrong
            // options and for placing the option below.
            bool shouldDisableWrongOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(interactingObjIndex);
            if (shouldDisableWrongOptions)
            {
                // An option already answered only replays the correct reaction and returns, so it
                // is never counted twice.
                if (optionObj.GetComponent<Game_613_InteractionMnager>().AnswerGiven)
                {
                    CorrectAnsReactionAfterDrag(optionObj, sequenceId);
                    return;
                }
                optionObj.GetComponent<Game_613_InteractionMnager>().AnswerGiven = true;
                // Closes this option's other still-correct slots by marking them not correct and
                // occupied, so it cannot claim a second place.
                for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
                {
                    if (collidingObj != ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
                    {
                        if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].IsCorrectTarget)
                        {
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].IsCorrectTarget = false;
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].IsOccupied = true;
                        }
                    }
                }
                // For every other correct option, marks the slot at this same target object as not
                // correct. Two options therefore cannot claim one place.
                for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    if (optionObj != ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject)
                    {
                        if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect)
                        {
                            for (int j = 0; j < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData.Length; j++)
                            {
                                if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].TargetObject == collidingObj)
                                {
                                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].IsCorrectTarget = false;
                                    break;
                                }
                            }
                        }
                    }
                }
                targetObjectIndex = interactingObjIndex;
                // Pre-increment, so with the required total of 3, the third correct drop makes the
                // count 3 and completes the challenge. Completion disables all colliders and fades
                // either the wrong options or, in EntryExit, the other options.
                if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
                {
                    challengeCompleted = true;
                    ManageOptionColliderActivation(false);
                    if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                    {
                        FadeWrongOptions(shouldDisableWrongOptions);
                    }
                    else
                    {
                        FadeOtherOptions(sequenceId);
                    }
                }
                // A challenge counts as successful only if it finished with no penalised mistake.
                // In first-opportunity tutorial mode, challenge 1 is never counted.
                if (!wrongSelectedOnce && challengeCompleted)
                {
                    if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                    {
                        uniGameControllerInstance.SuccessfullCompleteChallenges++;
                    }
                }
                // In tutorial mode, result ids shift down by one and challenge 1 is not reported,
                // so challenge 3 is reported as 2. "1" marks a correct answer and the option
                // number is reported 1-based.
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                    {
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (sequenceId + 1).ToString());
                    }
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (sequenceId + 1).ToString());
                }
            }
            else
            {
                // Wrong drop: clicks are blocked at once. A penalty is recorded unless this is
                // guided practice whose data sets no penalty.
                StaticGameValues.CanClickGameOptions = false;
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
                {
                    wrongSelectedOnce = true;
                    wrongAnsGivenCount++;
                }
                // The wrong option fades out only when fading is enabled and the experience is not
                // EntryExit.
                if (StaticGameValues.ShouldWrongAnswerFade)
                {
                    if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                    {
                        OptionDataContainer optionDataContainerTemp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId];
                        FadeOutOptionSprites(optionDataContainerTemp, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                    }
                }
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                    {
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (sequenceId + 1).ToString());
                    }
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (sequenceId + 1).ToString());
                }
            }
            // In EntryExit, even a wrong drop takes the placement path below, so it is placed on
            // the target with no wiggle, prompt or skip.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                shouldDisableWrongOptions = true;
            }
            if (shouldDisableWrongOptions)
            {
                // The option moves onto the target, then the slot's sprite object takes the
                // option's sprite and is shown. Without movement, the sprite is copied at once and
                // faded in.
                if (StaticGameValues.ShouldCorrectObjMoveToTarget)
                {
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(collidingObj.transform.position, true, (a) =>
                    {
                        if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                        {
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.GetComponent<SpriteRenderer>().sprite = a.GetComponent<SpriteRenderer>().sprite;
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
                        }
                        CorrectAnsReactionAfterDrag(a, sequenceId);
                        return;
                    });
                }
                else
                {
                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                    {
                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.GetComponent<SpriteRenderer>().sprite = optionObj.GetComponent<SpriteRenderer>().sprite;
                        StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.GetComponent<SpriteRenderer>(), 0f, 1f));
                    }
                    CorrectAnsReactionAfterDrag(optionObj, sequenceId);
                }
            }
            else
            {
                // Plays the wrong sound and wiggles the option. After 0.3 s it sends the option
                // back without resetting drag state, and after another 0.5 s it hides the helper
                // child of the option's parent.
                audioManagerInstance?.PlaySfxAudios(false);
                //to wiggle the opt
                StartCoroutine(effectManagerInstance.WiggleOption(optionObj.transform, .4f, 2, false));
                await WaitForSecondAsync(.3f);
                MoveObjToAPositionNew(effectManagerInstance.InitialObjPos, optionObj, false);

                await WaitForSecondAsync(.5f);
                optionObj.transform.parent.GetChild(1).gameObject.SetActive(false);

                //PJ time jump start here
                if (wrongAnsGivenCount > 2)
                {
                    isChallengeTimeOut = true;
                    StaticGameValues.CanClickGameOptions = false; //added here to stop option clicking while fade
                    if (!uniGameControllerInstance.GameData.IsFirstOppTutorial)
                    {
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
                    }
                    else if (uniGameControllerInstance.CurrentChallengeId != 1)
                    {
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
                    }
                    StopWiggleCoroutine(); // to stop rotating obj
                    for (int i = 0; i < NumberSpriteRenderer.Count; i++)
                    {
                        StartCoroutine(effectManagerInstance.FadeSprite(NumberSpriteRenderer[i], .35f, .3f));
                    }
                    JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
                }
                else
                {
                    PromptOnce = true;
                    JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeFailedPromptTime);
                }
            }
        }
        else
        {
            // Dropped on no slot of this option: the option goes back and the drag variables are
            // reset.
            MoveObjToAPositionNew(effectManagerInstance.InitialObjPos, optionObj, true);
        }
    }
    /// <summary>
    /// Finishes a correct placement. Once the required count is reached, it stops the animal
    /// wiggles and plays rewards at the slot stored in targetObjectIndex. For a repeat drop, that
    /// is the slot kept from the earlier correct drop. The option is then reset, shown or hidden
    /// per ShouldStayVisible, marked tapped, and the timeline is paused after a short delay.
    /// </summary>
    public override async void CorrectAnsReactionAfterDrag(GameObject optionObj, int objID)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            StopWiggleCoroutine(); // to stop rotating objs after the challenge end
            rewardController.PlayRewardsWithAsync(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TargetObjData[targetObjectIndex].TargetObject.transform.position);
        }
        effectManagerInstance.ResetLayerOfOption(optionObj);
        optionObj.SetActive(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].InteractionOptionData.ShouldStayVisible);
        effectManagerInstance.SetInitialTransformValueOfOption(optionObj);
        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TappedOnce = true;
        audioManagerInstance?.PlaySfxAudios(true);
        optionObj.transform.parent.GetChild(1).gameObject.SetActive(false);
        await WaitForSecondAsync(.05f);
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(.1f);
        // The completed challenge dims the numbers, waits 0.7 s and then plays the special
        // animation with lowered background audio. An unfinished one resumes input through
        // PromptFinished.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            for (int i = 0; i < NumberSpriteRenderer.Count; i++)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(NumberSpriteRenderer[i], .25f, .3f));
            }
            await WaitForSecondAsync(.7f);
            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);

            timeLineControllerInstance.Play();
            audioManagerInstance.ManageBgAudioDown();
        }
        else
        {
            PromptFinished();
        }
    }
    /// <summary>
    /// Starts intro playback with background audio lowered.
    /// </summary>
    public void StartIntro()
    {
        audioManagerInstance.ManageBgAudioDown();
        timeLineControllerInstance.Play();
    }
    /// <summary>
    /// Every timeline jump lowers background audio, pauses, moves to the time and resumes playback.
    /// </summary>
    public void JumpToSpecificTime(double jumpTime)
    {
        audioManagerInstance.ManageBgAudioDown();
        timeLineControllerInstance.PauseAndJumpToTime(jumpTime, false);
        timeLineControllerInstance.Play();
    }
    /// <summary>
    /// When the prompt shares the question clip, the first end after QuestionNotPrompt was set
    /// clears the flag and opens input. Later ends are handled as a finished prompt. The tutorial
    /// hand is switched on only in challenge 1.
    /// </summary>
    public override void QuestionFinished()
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
        {
            TutHandSwitch(true);
        }
    }
    /// <summary>
    /// Hides the current challenge's animals before the base handling of a correct answer.
    /// </summary>
    public override void CorrectAnswerFinished()
    {
        animalsP[uniGameControllerInstance.CurrentChallengeId - 1].SetActive(false);
        base.CorrectAnswerFinished();
    }
    /// <summary>
    /// Hides the current challenge's animals before the base skip handling.
    /// </summary>
    public override void SkipAnimFinished()
    {
        animalsP[uniGameControllerInstance.CurrentChallengeId - 1].SetActive(false);
        base.SkipAnimFinished();
    }
    /// <summary>
    /// After the wrong-answer clip, options are optionally faded back and visibility refreshed.
    /// With a prompt after wrong answers, clicks are enabled but answer waiting stays off while the
    /// unique or general prompt plays. Otherwise input resumes and the challenge timer restarts.
    /// </summary>
    public override void IncorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        if (effectManagerInstance.ShouldWrongAnswerShowBack)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(optionDataContainer);
            }
        }
        CallOptionVisibilityDelegate();
        if (uniGameControllerInstance.GameData.IsPromptAfterWrongAnswer)
        {
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = false;
            if (uniGameControllerInstance.GameData.UniqueWrongAnswerPrompt)
            {
                PlayFailedOptionPrompt();
            }
            else
            {
                PlayMessagePrompt();
            }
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
    /// Common resume point: pauses the timeline, shows options, enables clicks and answer waiting,
    /// and restarts the idle and challenge timers from now.
    /// </summary>
    public override void PromptFinished()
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
    /// True wiggles the current challenge's left animals and false the right ones, each for 1
    /// second.
    /// </summary>
    public void WiggleAnimalesOnWringAnswer(bool sideCheck)
    {
        var animalIndex = uniGameControllerInstance.CurrentChallengeId - 1;
        if (sideCheck)
        {
            foreach (var animal in AnimalData[animalIndex].LeftAnimals)
            {
                StartCoroutine(WiggleAnimalOnWrongAnswerCall(animal, 1));
            }
        }
        else
        {
            foreach (var animal in AnimalData[animalIndex].RightAnimals)
            {
                StartCoroutine(WiggleAnimalOnWrongAnswerCall(animal, 1));
            }
        }
    }
    /// <summary>
    /// Wiggles both groups of the current challenge's animals, each for 1 second.
    /// </summary>
    public void WiggleAllAnimals()
    {
        var animalIndex = uniGameControllerInstance.CurrentChallengeId - 1;
        foreach (var animal in AnimalData[animalIndex].LeftAnimals)
        {
            StartCoroutine(WiggleAnimalOnWrongAnswerCall(animal, 1));
        }
        foreach (var animal in AnimalData[animalIndex].RightAnimals)
        {
            StartCoroutine(WiggleAnimalOnWrongAnswerCall(animal, 1));
        }
    }
    /// <summary>
    /// Records the touch time and jumps the timeline to PJJumpTime.
    /// </summary>
    public void PjJumpTimeCall()
    {
        StaticGameValues.LastTouchTime = Time.time;
        timeLineControllerInstance.Pause();
        JumpToSpecificTime(PJJumpTime);
    }
    /// <summary>
    /// Starts fade-ins with 0.25 for every number sprite and answer box.
    /// </summary>
    public void FadeInNumberAndANswerBoxes()
    {
        for (int i = 0; i < NumberSpriteRenderer.Count; i++)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(NumberSpriteRenderer[i], .25f));
        }
        for (int i = 0; i < AnswerBoxSpriteRenderer.Count; i++)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(AnswerBoxSpriteRenderer[i], .25f));
        }
    }
    /// <summary>
    /// In challenge 1 (index 0), the whole animal root is hidden at the first animal and the loop
    /// stops. If that list is empty, the root stays visible. Other challenges trigger "Fade_Out" on
    /// each equation animal.
    /// </summary>
    public void FadeOutNumberAndAnswerBoxes()
    {

        var index = uniGameControllerInstance.CurrentChallengeId - 1;
        foreach (var animal in equationBox[index].Animals)
        {
            if(index == 0)
            {
                animalsP[index].SetActive(false);
                break;
            }
            animal.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Fade_Out");
        }
        foreach (var answerBox in AnswerBoxSpriteRenderer)
        {
            // Challenge 5 passes 0 instead of 0.3 as the last fade argument for answer boxes, and
            // it is the only challenge that also fades the number sprites.
            StartCoroutine(uniGameControllerInstance.CurrentChallengeId != 5 ? effectManagerInstance.FadeSprite(answerBox, .35f, .3f) : effectManagerInstance.FadeSprite(answerBox, .35f, 0));
        }
        AnswerBoxSpriteHandler();

        if (uniGameControllerInstance.CurrentChallengeId != 5)
        {
            return;
        }
        foreach (var number in NumberSpriteRenderer)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(number, .35f, 0f));
        }
    }
    /// <summary>
    /// Starts fades with 0.33 on the answer-box numbers, waits 0.34 s, just past that value, and
    /// then clears their sprites.
    /// </summary>
    async void AnswerBoxSpriteHandler()
    {
        foreach (var answerBoxNum in AnswerBoxNumberSpriteRenderer)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(answerBoxNum, .33f, 0));
        }
        await WaitForSecondAsync(.34f);
        foreach (var answerBoxNum in AnswerBoxNumberSpriteRenderer)
        {
            answerBoxNum.sprite = null;
        }
    }
    /// <summary>
    /// After a 0.1 s wait, animates the object to the position. On arrival it hides the helper
    /// child, re-enables any animator, restores layer and transform, and resets drag variables only
    /// when setOppVariable is true. Without a TransformAnimation, nothing moves and the callback
    /// never runs.
    /// </summary>
    public async void MoveObjToAPositionNew(Vector2 pos, GameObject objToMove, bool setOppVariable)
    {
        await WaitForSecondAsync(.1f);
        objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos, (a) =>
        {
            a.transform.parent.GetChild(1).gameObject.SetActive(false);
            if (a.GetComponent<Animator>() != null)
            {
                a.GetComponent<Animator>().enabled = true;
            }
            effectManagerInstance.ResetLayerOfOption(a);
            effectManagerInstance.SetInitialTransformValueOfOption(a);
            if (setOppVariable)
            {
                ResetVerablesAfterDragDrop();
            }
            return;
        });
    }
    /// <summary>
    /// Wiggles an object through the effect manager with 0.4 and 2 cycles.
    /// </summary>
    public void WiggleObject(GameObject obj)
    {
        StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, 0.4f, 2, false));
    }
    public void HandGestureRequiredbool(bool handGestureRequired)
    {
        gameObject.GetComponent<CharacterAnimator>().IsHandGestureRequired = handGestureRequired;
    }
    /// <summary>
    /// For each equation animal with a recorded coroutine, stops that coroutine through this
    /// component and resets the animal's rotation.
    /// </summary>
    public void StopWiggleCoroutine()
    {
        for (int i = 0; i < equationBox[uniGameControllerInstance.CurrentChallengeId - 1].Animals.Count; i++)
        {
            if (equationBox[uniGameControllerInstance.CurrentChallengeId - 1].Animals[i].gameObject.GetComponent<Game_613_AnimalInteraction>().LastCoroutine != null)
            {
                StopCoroutine(equationBox[uniGameControllerInstance.CurrentChallengeId - 1].Animals[i].gameObject.GetComponent<Game_613_AnimalInteraction>().LastCoroutine);
                equationBox[uniGameControllerInstance.CurrentChallengeId - 1].Animals[i].gameObject.GetComponent<Game_613_AnimalInteraction>().ResetRotation();
            }
        }
    }
    /// <summary>
    /// True shows Avatars[1] and hides Avatars[0]. False does the reverse.
    /// </summary>
    public void SwitchAvatar(bool activate)
    {
        if (activate)
        {
            Avatars[0].SetActive(false);
            Avatars[1].SetActive(true);
        }
        else
        {
            Avatars[0].SetActive(true);
            Avatars[1].SetActive(false);
        }
    }
    /// <summary>
    /// Plays the success sound, the "celebration" animation on Avatars[0], the hammer fade with 0.2
    /// and 0, and the end sparkle.
    /// </summary>
    public void PlaySparkle()
    {
        audioManagerInstance.PlaySfxAudios(true);
        Avatars[0]?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
        StartCoroutine(effectManagerInstance.FadeSprite(hammer.GetComponent<SpriteRenderer>(), .2f, 0f));
        endGameSparkle.Play();
    }
    /// <summary>
    /// Swings the z rotation between -6 and +6 degrees and keeps x and y. At Time.time 0.2, the
    /// value 60 × 0.2 = 12 ping-pongs to 12, minus 6 gives +6. A cycle counts only when a frame
    /// lands within 0.01 of +6. With infiniteLoop true, nothing is counted and the loop runs until
    /// stopped.
    /// </summary>
    public IEnumerator WiggleOption(GameObject obj, bool infiniteLoop, int numCycles)
    {
        int cyclesCompleted = 0;

        while (cyclesCompleted < numCycles)
        {
            float rotationAmount = Mathf.PingPong(Time.time * rotationSpeed, 2 * 6f) - 6f;
            Quaternion newRotation = Quaternion.Euler(obj.transform.rotation.eulerAngles.x, obj.transform.rotation.eulerAngles.y, rotationAmount);
            obj.transform.rotation = newRotation;

            yield return null;

            if (Mathf.Abs(rotationAmount - 6f) < 0.01f && !infiniteLoop)
            {
                cyclesCompleted++;
            }
        }
        yield return null;
    }
    /// <summary>
    /// Applies the same -6 to +6 degree swing every frame for the given number of seconds, where
    /// the duration parameter hides the field of the same name. The object keeps the angle of its
    /// last frame.
    /// </summary>
    public IEnumerator WiggleAnimalOnWrongAnswerCall(GameObject obj, float duration)
    {
        // Stores a reference to the object's transform in the shared field, so each wiggle started
        // overwrites the one before.
        initialTransform = obj.transform;
        float startTime = Time.time;
        float endTime = startTime + duration;

        while (Time.time < endTime)
        {
            float rotationAmount = Mathf.PingPong(Time.time * rotationSpeed, 2 * 6f) - 6f;

            Quaternion newRotation = Quaternion.Euler(obj.transform.rotation.eulerAngles.x, obj.transform.rotation.eulerAngles.y, rotationAmount);
            obj.transform.rotation = newRotation;

            yield return null;
        }

    }
}
