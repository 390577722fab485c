/*
 * Runs each challenge of a timeline-driven game and ties its answers, rewards, prompts and avatar
 * swaps together. StartChallenge hides the options and jumps the timeline to the challenge start.
 * QuestionFinished pauses it and opens input. Taps go through CheckForCorrectAnswer and
 * CheckAnswer_OptionSelection, and drops go through CheckForDDCorrectAnswer and
 * CorrectAnsReactionAfterDrag. CorrectAnswerFinished or SkipAnimFinished then records progress and
 * moves on. These methods share the correct and wrong counters, challengeCompleted and the static
 * CanClickGameOptions and LastTouchTime, which Update reads for prompts and timeouts. All
 * challenge data is indexed by CurrentChallengeId - 1, so challenge ids start at 1.
 */
using System;
using UnityEngine;

public class Game_579_ChallengeController : ChallengeController
{
    [SerializeField]
    private RewardController rewardManager;
    [SerializeField]
    private ParticleSystem[] fallingParticles;
    [SerializeField]
    private GameObject alienHandUmbrella;
    [SerializeField]
    private GameObject alienRewardPos;
    [SerializeField]
    private ParticleSystem[] alienHandUmberellaParticles;
    [SerializeField]
    private Game_579_KeyboardAccessibilityManager keyboardAccessibilityManager;
    [SerializeField]
    private GameObject AvatarSide;
    [SerializeField]
    private GameObject AvatarFront;

    [SerializeField] private GameObject host;
    [SerializeField] private GameObject umbrellaOption;

    /// <summary>
    /// Exposed so the interaction manager can tell when the dragged object is the umbrella and
    /// restore its Animator.
    /// </summary>
    public GameObject Umbrella { get { return umbrellaOption; } set { umbrellaOption = value; } }
    /// <summary>
    /// Runs the idle prompt and the timeout once a challenge is open for answers and not yet
    /// completed.
    /// </summary>
    public override void Update()
    {
        if (uniGameControllerInstance?.CurrentChallengeId > 0 && !challengeCompleted && canStartWaitForAnswer)
        {
            // If GameData is null, the lifted comparison against a null float is false, so no
            // prompt fires.
            if (Time.time - StaticGameValues.LastTouchTime > uniGameControllerInstance?.GameData?.FirstPromptDuration && !PromptOnce)
            {
                // Resetting the touch time here makes the timeout measure from the prompt rather
                // than from the last touch. For example, with a 10 s prompt delay and a 20 s
                // maximum, the timeout fires after 30 s of idling.
                StaticGameValues.LastTouchTime = Time.time;
                SetVariablesForPromptTime();
                CallOptionVisibilityDelegate();
                PlayMessagePrompt();
            }
            else if (PromptOnce)
            {
                if (Time.time - StaticGameValues.LastTouchTime > uniGameControllerInstance?.GameData?.MaxDurationForChallenge)
                {
                    isChallengeTimeOut = true;
                    // With IsFirstOppTutorial, challenge 1 is not reported and later ids are
                    // shifted down by one, so challenge 3 is reported as 2. The same rule recurs
                    // in each answer report below.
                    if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                    {
                        if (uniGameControllerInstance.CurrentChallengeId != 1)
                        {
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
                        }
                    }
                    else
                    {
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
                    }
                    // The timeout behaviour is looked up by the configured TimeoutType and runs
                    // before the avatar is switched back.
                    timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType]();
                    //after timeout completed
                    uniGameControllerInstance?.SwitchAvatar(false);
                }
            }
        }
    }

    /// <summary>
    /// async void, so callers do not wait for the fades or the init delegate below.
    /// </summary>
    public override async void StartChallenge()
    {
        // Puts the umbrella's parent back at a fixed spot at the start of every challenge, so a
        // dragged umbrella never carries its position into the next one.
        umbrellaOption.transform.parent.transform.position=new Vector3(0.11f,0.64f,0f);

        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionDetailHolder = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            // A target alpha and duration of 0 hide every option at once before the challenge is
            // set up.
            StartCoroutine(effectManagerInstance.FadeSprite(optionDetailHolder.InteractionObject.GetComponent<SpriteRenderer>(), 0f, 0f));
        }
        // Gives the fade coroutines started above a moment to apply before the init delegate runs.
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer optionDetailHolder = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(optionDetailHolder);
            }
        }
        // The side avatar is shown while the challenge plays.
        ReplaceAvtar(true);
    }

    /// <summary>
    /// Runs when the question segment of the timeline ends and opens the challenge for answers.
    /// </summary>
    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);
        ReplaceAvtar(false);

        // When the prompt reuses the question clip, only the first call, with QuestionNotPrompt
        // set, is the question. Later calls are a replayed prompt, which PromptFinished handles
        // without reopening input here.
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
        // Pausing holds the timeline on the question. canStartWaitForAnswer lets Update begin its
        // prompt and timeout checks.
        timeLineControllerInstance.Pause();
        StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = true;

        //hand demostrating
        if (uniGameControllerInstance.CurrentChallengeId == 1)
        {
            // Only challenge 1 shows the tutorial hand.
            TutHandSwitch(true);
        }
        
    }

    /// <summary>
    /// itemSeqId is the zero-based position of the tapped option in the current challenge's option
    /// list.
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // The result is reported 1-based further down, so the third option is sent as "3".
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldOptionStayActive = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer currentIndex = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        // The shared pre-check state is set before either branch so that both see it.
        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            rewardManager.PlayRewardsWithAsync(currentIndex.InteractionObject.transform.position);
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            // Marking a correct option as tapped makes the tap handler ignore it from then on.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            //correct answer
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                // The challenge closes only when the correct count reaches
                // TotalCorrectOptionsInEachChallenge. With 2 needed, the first correct tap leaves
                // it open and the second closes it and disables the colliders.
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // The challenge counts as successful only if no penalised wrong answer happened before
            // completion.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                    {
                        uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
                    }
                }
                else
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
                }
            }
        }
        else
        {
            // In EntryExit a wrong pick still completes the challenge and is celebrated like a
            // correct one, but it is reported with "0".
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                audioManagerInstance?.PlaySfxAudios(false);
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2, false));
            }
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }

            // Clearing the flag keeps a wrong option tappable again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // EntryExit never fades the wrong pick, because that pick has just completed the
            // challenge.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(currentIndex, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // Wrong answers count toward the penalty and the three-strike skip unless this is
            // GuidedPractice with no penalty configured.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;                
            }
        }
        // Visibility is settled first. The follow-up then decides between a skip and the option's
        // reaction segment.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId,shouldOptionStayActive);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// Shared tap follow-up. It fades options once the challenge is complete, then either skips or
    /// plays the chosen option's reaction.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // EntryExit keeps only the selected option. Other sets fade the options that were not
        // correct.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(.1f);

        // The equality test fires only on the third penalised wrong answer, not on later ones.
        if(uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Options faded after wrong picks are brought back before the skip animation plays.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionDetailHolder = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(optionDetailHolder);
                }
            }
            CallOptionVisibilityDelegate();
            // Waiting FadeSpeed lets those fade-ins finish before the skip begins.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            PlaySkipAnimation();
            PlayFallingParticles();
            uniGameControllerInstance.SwitchAvatar(false);
            ReplaceAvtar(true);
            SkipAfter3WrongAns();
        }
        else
        {
            // Otherwise the timeline jumps to the selected option's reaction segment, correct or
            // wrong.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        } 
    }

    /// <summary>
    /// Handles a drop of optionObj onto collidingObj. sequenceId picks the dragged option, whose
    /// target list decides the result.
    /// </summary>
    public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {

        // Stays -1 when the drop lands on nothing in the option's target list. If several targets
        // match, the last one wins.
        int interactingObjIndex = -1;
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
        {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
            {
                interactingObjIndex = i;
            }
        }

        if(interactingObjIndex > -1)
        {
            // Whether this target is right for this option comes from the option data, not from
            // IsCorrect.
            bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(interactingObjIndex);
            //correct answer
            if (tempIsCorrect)
            {
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                PlayReward();
                // Reaching the required correct count closes the challenge and fades the other
                // options at once, since the drag path has no separate follow-up step.
                if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
                {
                    challengeCompleted = true;
                    ManageOptionColliderActivation(false);
                    if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                    {
                        FadeWrongOptions(tempIsCorrect);
                    }
                    else
                    {
                        FadeOtherOptions(sequenceId);
                    }
                }
            }
            else
            {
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
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                    (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
                {
                    wrongSelectedOnce = true;
                    ++wrongAnsGivenCount;
                }
                if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    OptionDataContainer currentIndex = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId];
                    FadeOutOptionSprites(currentIndex, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
            }
            if(uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                // EntryExit treats any drop as correct from here on, so the object settles on the
                // target instead of going back.
                tempIsCorrect = true;
            }
            if (tempIsCorrect)
            {
                // With move-to-target on, the target sprite and reaction wait for the move
                // animation's callback, which passes the moved object on.
                if (StaticGameValues.ShouldCorrectObjMoveToTarget)
                {
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(collidingObj.transform.position, true, (e) =>
                    {
                        if(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                        {
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
                        }
                        CorrectAnsReactionAfterDrag(e, sequenceId);
                    });
                }
                else
                {
                    if(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                    {
                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);   
                    }
                    CorrectAnsReactionAfterDrag(optionObj, sequenceId);
                }
            }
            else
            {
                // A wrong drop sends the object back. CanClickDuringWrongAnswerPrompt decides
                // whether input stays open meanwhile.
                MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, uniGameControllerInstance.GameData.CanClickDuringWrongAnswerPrompt);
                // A TargetObjIntTime of 0 means the target has no reaction segment, so the object
                // only returns without sound or a jump.
                if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime != 0)
                {
                    audioManagerInstance?.PlaySfxAudios(false);
                    await WaitForSecondAsync(.5f);
                    JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime);
                }
            }
         
        }
        else
        {
            // A drop on no known target just returns the object and keeps input open.
            MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, true);    
        }
    }

    /// <summary>
    /// Settles a correct drop and starts its reaction segment on the timeline.
    /// </summary>
    public override void CorrectAnsReactionAfterDrag(GameObject optionObj, int objID)
    {
        effectManagerInstance.ResetLayerOfOption(optionObj);
        // ShouldStayVisible decides whether the dropped object remains shown after the reaction.
        optionObj.SetActive(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].InteractionOptionData.ShouldStayVisible);
        effectManagerInstance.SetInitialTransformValueOfOption(optionObj);
        // Marking it tapped keeps it from being answered again.
        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TappedOnce = true;
        audioManagerInstance?.PlaySfxAudios(true);
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].InteractionOptionData.InteractionTimeOnTimeline);
        // The timeline was paused for input, so it must be resumed for the reaction to play.
        timeLineControllerInstance.Play();

        // The background audio is lowered while the reaction plays and raised again in
        // CorrectAnswerFinished.
        audioManagerInstance.ManageBgAudioDown();
    }

    /// <summary>
    /// Runs when a reaction segment ends and either ends the challenge or hands control back to the
    /// player.
    /// </summary>
    public override async void CorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            //fade option if needed
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionDetailHolder = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    if (optionDetailHolder.InteractionOptionData.IsCorrect)
                    {
                        FadeOutOptionSprites(optionDetailHolder, effectManagerInstance.FadeSpeed, 0);
                    }
                }
            }

            // Pause briefly before the challenge wraps up.
            await WaitForSecondAsync(.8f);
            // Without a special animation the challenge ends here: progress is recorded and the
            // update delegate is called.
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
                CallChallengeUpdateDelgate(false);
            }
            else
            {
                // A special animation that needs input only pauses here, and the next step waits
                // for the player.
                if (uniGameControllerInstance.GameData.IsInputRequiredForSpecialAnimation)
                {
                    PauseTimeline();
                }
                else
                {
                    SetVariablesForSkipTime();
                    CallOptionVisibilityDelegate();
                    // The special animation can reuse the skip segment with its particles and side
                    // avatar, or jump to its own start time.
                    if (uniGameControllerInstance.GameData.IsSpecialAnimSameAsSkip)
                    {
                        PlayFallingParticles();
                        uniGameControllerInstance.SwitchAvatar(false);
                        ReplaceAvtar(true);
                        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
                    }
                    else
                    {
                        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);
                    }
                }
            }
        }
        else
        {
            // Not yet enough correct answers: input reopens, and both timers restart so Update's
            // prompt and timeout count from now.
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }

    /// <summary>
    /// Hides the options and jumps the timeline to the challenge's skip segment.
    /// </summary>
    public override async void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionDetailHolder = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                // Every option fades fully out over 0.75 s when fading in skips is enabled.
                FadeOutOptionSprites(optionDetailHolder, 0.75f, 0);
            }
        }

        // The jump happens partway into that fade.
        await WaitForSecondAsync(.37f);

        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
    }

    /// <summary>
    /// Closes a challenge after its skip segment: input and colliders are disabled before the
    /// progress record and update delegate.
    /// </summary>
    public override void SkipAnimFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.CanClickGameOptions = false;
        ManageOptionColliderActivation(false);
        AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
        CallChallengeUpdateDelgate(false);
    }

    /// <summary>
    /// Plays the particle system of the current challenge. The index throws if the array has fewer
    /// entries than challenges.
    /// </summary>
    void PlayFallingParticles()
    {
        fallingParticles[uniGameControllerInstance.CurrentChallengeId - 1].Play();
    }

    /// <summary>
    /// Stop plus Clear also removes particles already emitted, not just future emission.
    /// </summary>
    public void StopFallingParticles()
    {
        foreach (ParticleSystem item in fallingParticles)
        {
            if (item.isPlaying)
            {
                item.Stop();
                item.Clear();
            }
        }
    }

    public void PlayReward()
    {
        rewardManager.PlayRewardsWithAsync(alienRewardPos.transform.position);
    }

    /// <summary>
    /// true replaces the front avatar with the side one, and false does the reverse. State is reset
    /// first in both cases.
    /// </summary>
    public async void ReplaceAvtar(bool replaceWithSideAvatar)
    {
        if (keyboardAccessibilityManager != null)
        {
            keyboardAccessibilityManager.ResetVariables();
        }
        if (replaceWithSideAvatar && keyboardAccessibilityManager != null)
        {
            keyboardAccessibilityManager.ReplaceGameObject(AvatarFront, AvatarSide, replaceWithSideAvatar);
        }
        else if (keyboardAccessibilityManager != null)
        {
            keyboardAccessibilityManager.ReplaceGameObject(AvatarSide, AvatarFront, replaceWithSideAvatar);
        }
        await WaitForSecondAsync(0.05f);
    }

    /// <summary>
    /// Sets the umbrella to plain white at full alpha at once, with no fade.
    /// </summary>
    public void FadeInUmbrellaOption()
    {
        if (umbrellaOption.GetComponent<SpriteRenderer>() != null)
        {
            umbrellaOption.GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    public void StopInteraction()
    {
        StaticGameValues.CanClickGameOptions = false;
    }

    public void ResetAccessibilityVariables()
    {
        if (keyboardAccessibilityManager != null)
        {
            keyboardAccessibilityManager.ResetVariables2();
        }
    }

    /// <summary>
    /// Fades every option of the current challenge in over 0.5 s.
    /// </summary>
    public void FadeInOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionDetailHolder = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            StartCoroutine(effectManagerInstance.FadeInSprite(optionDetailHolder.InteractionObject.GetComponent<SpriteRenderer>(), 0.5f));
        }
    }
}
