/*
 * Runs one challenge type: Update plays a prompt and then a timeout based on time since the last
 * touch. QuestionFinished opens the options for answering, CheckForCorrectAnswer scores a tap and
 * updates shared counters, and CheckAnswer_OptionSelection moves the timeline or runs the
 * three-wrong skip. Public helpers fade in options, wiggle objects, switch the avatar and play the
 * celebration.
 */
using UnityEngine;

public class Game_560_ChallengeController : ChallengeController
{
    /// <summary>
    /// Assigned in the inspector; CheckForCorrectAnswer skips rewards when it is unset.
    /// </summary>
    [SerializeField] private  RewardController rewardController;
    
    public override void Update()
    {
        // The null-conditional makes the comparison false when the controller is missing, so
        // nothing runs before challenge 1 starts or after completion.
        if (uniGameControllerInstance?.CurrentChallengeId > 0 && !challengeCompleted)
        {
            if (canStartWaitForAnswer)
            {
            
                // The first prompt plays once idle time exceeds FirstPromptDuration, and the clock
                // is reset there. With FirstPromptDuration 5 and MaxDurationForChallenge 10, the
                // prompt comes at 5 s and the timeout at 15 s without a touch.
                if ((Time.time - StaticGameValues.LastTouchTime) > uniGameControllerInstance?.GameData?.FirstPromptDuration && !PromptOnce)
                {
                    StaticGameValues.LastTouchTime = Time.time;
                    SetVariablesForPromptTime();
                    CallOptionVisibilityDelegate();
                    PlayMessagePrompt();
                }
                else if(PromptOnce)
                {
                    // After the prompt, going past MaxDurationForChallenge records a blank result
                    // and runs the action that timeoutActionMap holds for the game's TimeoutType.
                    if ((Time.time - StaticGameValues.LastTouchTime) > uniGameControllerInstance?.GameData?.MaxDurationForChallenge)
                    {
                        isChallengeTimeOut = true;
                        if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                        {
                            if(uniGameControllerInstance.CurrentChallengeId != 1)
                            {
                                // Same tutorial offset as scoring: challenge 1 is not reported and
                                // later ids are reported one lower.
                                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
                            }
                        }
                        else
                        {
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
                        }
                        timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType].Invoke();
                    }
                }
            }
        }
    }

    public override void StartChallenge()
    {
        base.StartChallenge();

        // Only the first challenge switches the avatar on when it starts.
        if (uniGameControllerInstance.CurrentChallengeId == 1)
        {
            SwitchAvtar(true);
        }
    }
    
    /// <summary>
    /// Restores background audio and restarts the idle clock used by Update.
    /// </summary>
    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;

        // When the prompt reuses the question, the first finish is treated as the question because
        // it consumes QuestionNotPrompt. A later finish goes to PromptFinished and returns before
        // the options are opened again.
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
        // Pauses on the question, enables option clicks and lets Update start timing; challenge 1
        // also shows the tutorial hand.
        timeLineControllerInstance.Pause();
        StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = true;

        if (uniGameControllerInstance.CurrentChallengeId == 1)
        {
            TutHandSwitch(true);
        }
    }



    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        var isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        var shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer interactionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // Resets the option's rotation to identity before any feedback is applied.
        interactionObject.InteractionObject.transform.localRotation = Quaternion.identity;
        SetVariablesBeforeAnswerCheck();

        if (isCorrect)
        {
            // A correct option is enlarged to 1.1 scale.
            interactionObject.InteractionObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            if (rewardController)
            {
                rewardController.PlayRewardsWithAsync(interactionObject.InteractionObject.transform.position);
            }

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult((uniGameControllerInstance.CurrentChallengeId - 1), "1", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            
            correctAnsGivenForCurrentChallenge++;
            
            // Completion disables all option colliders and clears TappedOnce on the finishing
            // option, as in the shared scoring rules.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // The challenge counts as a success only when it completes with no penalised wrong
            // tap, leaving out tutorial challenge 1.
            if (!wrongSelectedOnce && challengeCompleted && ( //if none wrong id seletced and challeng was completed and (
                    !uniGameControllerInstance.GameData.IsFirstOppTutorial || //this game is not first opp tutotial or
                    (   uniGameControllerInstance.GameData.IsFirstOppTutorial && //this game is first opp tutorial and
                        uniGameControllerInstance.CurrentChallengeId != 1)
                    )
               )
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // In EntryExit a wrong option still ends the challenge with success feedback but is
            // reported as "0".
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                // Wiggles the wrong option's own transform, not its parent.
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2,false));
                audioManagerInstance?.PlaySfxAudios(false);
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

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(interactionObject,effectManagerInstance.FadeSpeed,effectManagerInstance.FadeValue );
            }

            // GuidedPractice penalises a wrong tap only when the challenge's data sets
            // IncorrectAnswerHasPenlty; the count feeds the three-wrong skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                 challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData
                     .IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }
    
    /// <summary>
    /// Declared async void, so the caller does not wait for it. It fades options on completion,
    /// pauses the timeline, waits 0.1 s, then runs the skip or jumps to the option's timeline time.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if(correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if(uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }

        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f);

        // Starts only when the penalised wrong count is exactly 3.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    var interactionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(interactionObject);
                }
            }
            
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                // Options without an InteractionObject are skipped, because the fade needs its
                // SpriteRenderer.
                if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
                {
                    OptionDataContainer interactionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                        .OptionInfoHolder[i];
                    StartCoroutine(effectManagerInstance.FadeSprite(
                        interactionObject.InteractionObject.GetComponent<SpriteRenderer>(),
                        effectManagerInstance.FadeSpeed, 0f));
                }
            }
            
            CallOptionVisibilityDelegate();

            // Waits 0.75 s for the fades, then marks the challenge as timed out and records a
            // blank result, matching Update's timeout path, before SkipAnimFinished.
            await WaitForSecondAsync(0.75f);
            isChallengeTimeOut = true;
            if(uniGameControllerInstance.GameData.IsFirstOppTutorial)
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
            SkipAnimFinished();
        }
        else
        {
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);

            // A correct answer holds the timeline for 1.5 s after the jump and resumes it only if
            // the controller still exists.
            if (tempIsCorrect)
            {
                timeLineControllerInstance.Pause();
                await WaitForSecondAsync(1.5f);
                if (timeLineControllerInstance != null)
                {
                    timeLineControllerInstance.Play();
                }
            }
        }    
    }

    /// <summary>
    /// Fades every option of the current challenge back in without changing whether options can be
    /// clicked.
    /// </summary>
    public void FadeInOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
             i++)
        {
            var interactionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            FadeInOptionSprites(interactionObject);
        }
    }
    
    /// <summary>
    /// Wiggles any given object with this game's 0.35 setting.
    /// </summary>
    public void WiggleOption(GameObject obj)
    {
        StartCoroutine(this.effectManagerInstance.WiggleOption(obj.transform, 0.35f, 2,false));
    }
    
    public void SwitchAvtar(bool yesno)
    {
        uniGameControllerInstance.SwitchAvatar(yesno);
    }

    /// <summary>
    /// Plays the celebration on the active avatar when it has an AvatarController.
    /// </summary>
    public async void PlayAvatarCelebration()
    {
        activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
        await WaitForSecondAsync(1.0f);
    }
}
