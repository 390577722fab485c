/*
 * Handles answer taps for another option-picking game built on ChallengeController. Before each
 * answer it stops the last wrong-answer wiggle and straightens every option; it then scores the
 * tap, updates the shared counters and flags, reports the result and gives feedback.
 * CheckAnswer_OptionSelection then fades options once enough correct answers are in and pauses the
 * timeline. After that it either skips after three penalised wrong answers or jumps to the tapped
 * option's time, waiting longer after a correct answer. The skip path fades the options and
 * signals the end of the skip after a fixed delay.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

public class Game_584_ChallangeController : ChallengeController
{
    #region Variables

    /// <summary>
    /// Plays the reward effect at a correctly tapped option's position.
    /// </summary>
    [SerializeField] private RewardController reward;

    /// <summary>
    /// Handle of the latest wrong-answer wiggle, kept so that ResetCoroutine can stop it on the
    /// next tap.
    /// </summary>
    Coroutine WiggleCoroutine;

    #endregion

    #region Option Selection

    /// <summary>
    /// itemSeqId is 0-based within the current challenge; CurrentChallengeId is 1-based, hence the
    /// - 1 on ChallengeInfoHolder.
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempData = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();
        // Resetting before scoring means a quick second tap does not leave the previous option
        // tilted partway through its wiggle.
        ResetCoroutine();
        if (tempIsCorrect)
        {
            reward.PlayRewardsWithAsync(tempData.InteractionObject.transform.position);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            // Tutorial mode skips reporting challenge 1 and reports later challenges one lower, so
            // challenge 4 is sent as 3. The option number goes out 1-based.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            correctAnsGivenForCurrentChallenge++;
            // With a target of 3 correct options, the third correct tap completes the challenge
            // and turns the option colliders off.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            if (!wrongSelectedOnce && challengeCompleted)
            {
                // This reduces to "not the tutorial's first challenge", so that challenge never
                // raises the clean-success count.
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || !(uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId == 1))
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // Only the tapped wrong option wiggles, and its handle replaces any earlier one.
            WiggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(tempData.InteractionObject.transform, 0.4f, 2, false));
            // EntryExit treats a wrong tap as the end of the challenge, with positive audio and
            // the celebrating avatar.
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
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                    FadeOutOptionSprites(tempData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // The penalty applies except in GuidedPractice challenges without
            // IncorrectAnswerHasPenlty. Penalised taps raise wrongAnsGivenCount and block the
            // success count.
            if ((uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice)
                || ((uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                    && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// async void, so CheckForCorrectAnswer returns before the waits. Fading here depends only on
    /// the correct-answer count, not on challengeCompleted.
    /// </summary>
    public virtual async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // An EntryExit wrong tap sets challengeCompleted but not the count, so it does not reach
        // this fade.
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
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns)
        {
            // Equality check: the skip path runs only when the penalised count is exactly 3.
            if (wrongAnsGivenCount == 3)
            {
                if (effectManagerInstance.ShouldWrongAnswerShowBack)
                {
                    for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                    {
                        OptionDataContainer tempData = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                        FadeInOptionSprites(tempData);
                    }
                }
                CallOptionVisibilityDelegate();
                // Waiting FadeSpeed seconds gives the fade-in time before SkipAfter3WrongAns.
                await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
                SkipAfter3WrongAns();
            }
            else
            {
                // A correct tap waits another 0.5 s, so its jump comes 0.6 s after the pause in
                // total. A wrong tap jumps after 0.1 s.
                if (tempIsCorrect)
                    await WaitForSecondAsync(0.5f);
                JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }
        }
        else
        {
            if (tempIsCorrect)
                await WaitForSecondAsync(0.5f);
            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    #endregion

    #region Skip Animation

    /// <summary>
    /// Skip sequence: sets the skip state, refreshes visibility and, if enabled, fades every option
    /// to 0 over 0.75 s. It then waits 0.8 s, so the fade is done before SkipAnimFinished.
    /// </summary>
    public async override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer currentOption = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(currentOption, 0.75f, 0);
            }
        }
        await WaitForSecondAsync(0.8f);
        SkipAnimFinished();
    }

    #endregion

    /// <summary>
    /// Stops the stored wiggle if there is one and sets every option's rotation back to identity,
    /// so no option keeps a tilt from a wiggle stopped midway.
    /// </summary>
    public void ResetCoroutine()
    {
        if (WiggleCoroutine != null)
            StopCoroutine(WiggleCoroutine);

        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
        }
    }
}
