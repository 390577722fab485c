/*
 * Runs the tap-to-answer flow for one option-selection game on top of the shared
 * ChallengeController. Every lookup indexes the challenge list with CurrentChallengeId - 1,
 * because the id is 1-based. A tap goes to CheckForCorrectAnswer. It gives feedback and updates
 * the inherited counters (correct answers, wrong answers, the penalty flag, completion). It then
 * passes control to CheckAnswer_OptionSelection, which fades options, pauses the timeline and
 * either skips the challenge or jumps the timeline to the tapped option's time. StartChallenge and
 * ResetAllRotations undo the scale and rotation changes that answering leaves on option objects.
 */
using Gallarex.DesignPatterns;
using UnityEngine;

public class Game_586_ChallengeController : ChallengeController
{
    /// <summary>
    /// Located once in Awake and used to spawn the reward effect at a correctly tapped option.
    /// </summary>
    private RewardController rewardController;
    public override void Awake()
    {
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();
    }
        
    public override void StartChallenge()
    {
        base.StartChallenge();
        // Restores every option to unit scale so that an option enlarged by a correct tap does not
        // keep that size when the challenge starts again.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[i].InteractionObject.transform.localScale = Vector3.one;
        }
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Correctness, the stay-visible flag and the container are read once from the tapped
        // option, at index itemSeqId in the current challenge, and reused by both branches and the
        // calls at the end.
        bool tempCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOptionDataContainer= challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        // This stops every coroutine on this component, including any wiggle or fade still running
        // from an earlier tap, and levels all options before new feedback starts.
        ResetAllRotations();

        if (tempCorrect)
        {
            // Scales relative to the current size, so repeated correct taps on the same option
            // compound: 1 becomes 1.1, then 1.21. StartChallenge resets it to 1.
            tempOptionDataContainer.InteractionObject.transform.localScale = tempOptionDataContainer.InteractionObject.transform.localScale * 1.1f;
            rewardController.PlayRewardsWithAsync(tempOptionDataContainer.InteractionObject.transform.position); //Reward For Every Correct Touch
            audioManagerInstance.PlaySfxAudios(true);

            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // When the first challenge is a tutorial, challenge 1 is not reported and later ids
            // shift down by one. Challenge 3 reports as 2. Otherwise the id is reported as is. "1"
            // marks a correct answer, and the option number is 1-based, so itemSeqId 0 is sent as
            // "1".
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

            // The TappedOnce mark on a correct option is set only when the game allows incorrect
            // options to be touched more than once.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            correctAnsGivenForCurrentChallenge++;
            // The challenge completes once enough correct taps are counted. For example, with
            // TotalCorrectOptionsInEachChallenge = 2, the second correct tap brings the count to
            // 2, sets challengeCompleted and disables all option colliders.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce=false;
            }
            // A completed challenge counts as a success only if no penalised wrong answer was
            // given during it. The tutorial challenge 1 is excluded, matching the reporting rule
            // above.
            if(!wrongSelectedOnce)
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
            // Wrong answer: the option wiggles for 0.4 with a count of 2, and the failure sound
            // plays.
            StartCoroutine(effectManagerInstance.WiggleOption(tempOptionDataContainer.InteractionObject.transform, 0.4f, 2, false));           
            audioManagerInstance.PlaySfxAudios(false);

            // In the EntryExit experience a wrong answer still ends the challenge, with the
            // success sound and celebration, after the failure sound above.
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
                    // "0" marks an incorrect answer, reported with the same tutorial id shift as
                    // the correct branch.
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId-1, "0", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce=false;
            }
            // Wrong options fade only when the global flag is on and the experience is not
            // EntryExit, so EntryExit keeps the tapped option at full opacity.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOptionDataContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // A wrong answer is penalised in every experience except GuidedPractice. There it is
            // penalised only if the challenge's guided-practice data enables it. Penalising sets
            // wrongSelectedOnce, which blocks the success count above, and raises
            // wrongAnsGivenCount toward the three-wrong skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || 
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && 
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        // Visibility is applied before the timeline handling, using the flag captured at the
        // start.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempCorrect);
    }

    /// <summary>
    /// Declared async void, so callers continue immediately. The timeline pause and jump happen
    /// after the await, not before CheckForCorrectAnswer returns.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once the required correct answers are reached, the remaining options are faded.
        // EntryExit fades by excluding the tapped option, and other experiences fade the wrong
        // options.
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
        // The comparison is an equality check, so the skip fires exactly when the third penalised
        // wrong answer is counted. All options are shown back, and the code waits one fade
        // duration before skipping.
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
            await WaitForSecondAsync( effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {
            // Otherwise playback jumps to the tapped option's own timeline position, where that
            // option's response sequence is expected.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    /// <summary>
    /// Hides every option at speed 0.75 toward 0 when the effect manager enables it, then waits 1
    /// second before reporting the skip animation finished.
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
        await WaitForSecondAsync(1f);

        SkipAnimFinished();
    }

    /// <summary>
    /// Fades every option's SpriteRenderer toward 1 at speed 0.3. Each option object needs a
    /// SpriteRenderer.
    /// </summary>
    public void FadeInAllOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            GameObject tempObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject;
            StartCoroutine(effectManagerInstance.FadeSprite(tempObject.GetComponent<SpriteRenderer>(), 0.3f,1));
        }
    }

    /// <summary>
    /// Only options marked correct are faded, toward 0 at speed 0.5. Wrong options keep their
    /// current look.
    /// </summary>
    public void FadeOutCorrectAnswer()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (optionDataContainer.InteractionOptionData.IsCorrect)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>(), 0.5f, 0));
            }
        }
    }

    /// <summary>
    /// Coroutines are stopped before rotations are reset, so no running coroutine can rotate an
    /// option after it is levelled. This also cancels fades started by FadeInAllOptions or
    /// FadeOutCorrectAnswer.
    /// </summary>
    public void ResetAllRotations()
    {
        StopAllCoroutines();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
        }
    }
}
