/*
 * Handles option taps for another option-selection game on the shared ChallengeController,
 * indexing the current challenge as CurrentChallengeId - 1. CheckForCorrectAnswer gives immediate
 * feedback, reports the result and updates the inherited counters. It then calls
 * CheckAnswer_OptionSelection, which fades options and moves the timeline. It also delays the
 * wrong-answer wiggle until the timeline is handled, and holds the timeline for 1.5 seconds after
 * a correct answer. IncorrectAnswerFinished restores options and input after a wrong-answer
 * sequence. It either plays a prompt or rewinds to the challenge's failed-prompt time. Unlike the
 * 586 controller, this one never changes option scale or rotation and does not stop coroutines
 * before feedback.
 */
using Gallarex.DesignPatterns;
using UnityEngine;
public class Game_589_ChallangeController : ChallengeController
{
    /// <summary>
    /// Found once in Awake. It may be absent, so the reward call below is skipped when no
    /// RewardController exists in the scene.
    /// </summary>
    private RewardController rewardController;
    public override void Awake()
    {
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Reads the tapped option's correctness, stay-visible flag and container once, for reuse
        // by both branches and by the final calls.
        bool tempCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOptionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();

        if (tempCorrect)
        {
            if (rewardController != null)
            {
                rewardController.PlayRewardsWithAsync(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.position); //Reward For Every Correct Touch
            }

            audioManagerInstance.PlaySfxAudios(true);

            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // A first-challenge tutorial is not reported, and later challenges report their id
            // minus one. The answer code is "1", and the option number is itemSeqId + 1, so the
            // first option is "1".
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId-1, "1", (itemSeqId + 1).ToString());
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
            // The challenge is complete when the correct-tap count reaches the configured total.
            // Completion disables every option collider, and the last tapped option's TappedOnce
            // mark is cleared.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // The success counter rises only for a challenge completed without any penalised wrong
            // answer, and never for the tutorial challenge 1.
            if (!wrongSelectedOnce)
            {
                if (challengeCompleted)
                {
                    if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                    {
                        if (uniGameControllerInstance.CurrentChallengeId != 1)
                        {
                            uniGameControllerInstance.SuccessfullCompleteChallenges++;
                        }
                    }
                    else
                    {
                        uniGameControllerInstance.SuccessfullCompleteChallenges++;
                    }
                }
            }
        }
        else
        {
            // Wrong answer: no wiggle here, because CheckAnswer_OptionSelection starts it after
            // the timeline jump. EntryExit treats a wrong answer as completing the challenge, with
            // the success sound and celebration.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;

                audioManagerInstance?.PlaySfxAudios(true);

                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
            }

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId-1, "0", (itemSeqId + 1).ToString());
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
                FadeOutOptionSprites(tempOptionDataContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            
            // Outside GuidedPractice every wrong answer is penalised. In GuidedPractice it is
            // penalised only when the challenge's guided data says so. The penalty blocks the
            // success count and advances toward the three-wrong skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempCorrect);
    }

    /// <summary>
    /// async void: callers resume right away, and the fades, pause, jump and wiggle happen over the
    /// following awaits.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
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
        await WaitForSecondAsync(0.1f);
        // The skip fires only when the penalised wrong count equals exactly 3. Options are shown
        // back and the code waits one fade duration before skipping.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(optionDataContainer);
                }
            }
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }

        // The wrong-option wiggle starts only after the pause and jump. It comes at least 0.1
        // seconds after the tap, or also after the fade wait in the skip path.
        if (!tempIsCorrect)
        {
            StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.4f, 2, false));
        }
        else
        {
            // After a correct tap has jumped the timeline, playback is paused again and held for
            // 1.5 seconds before resuming at the jumped-to position.
            if(timeLineControllerInstance != null)
            {
                timeLineControllerInstance.Pause();
                await WaitForSecondAsync(1.5f);
                timeLineControllerInstance.Play();
            }
        }
    }

    /// <summary>
    /// Runs when a wrong-answer sequence ends. It raises the background audio, resets the idle
    /// timer and shows options back before choosing the next step.
    /// </summary>
    public override void IncorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime=Time.time;
        if (effectManagerInstance.ShouldWrongAnswerShowBack)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(optionDataContainer);
            }
        }

        CallOptionVisibilityDelegate();
        // With prompts enabled, input is re-enabled but waiting for an answer is not restarted. A
        // unique failed-option prompt or the general prompt plays instead.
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
        }
        else
        {
            // Without prompts, the code resumes waiting on the spot. The chained assignment gives
            // the idle timer and the challenge start the same current time, then playback jumps to
            // the challenge's failed-prompt position.
            uniGameControllerInstance.SwitchAvatar(true);
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime=CurrentChallengeStartTime = Time.time;
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeFailedPromptTime);
        }
    }

    /// <summary>
    /// Hides all options at speed 0.75 toward 0 when enabled, and reports the skip finished after
    /// 0.8 seconds.
    /// </summary>
    public override async void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(optionDataContainer, 0.75f, 0);
            }
        }
        await WaitForSecondAsync(0.8f);
        SkipAnimFinished();
    }
}
