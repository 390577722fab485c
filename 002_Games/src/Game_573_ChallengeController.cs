/*
 * Runs each challenge of a timeline-driven option game on top of ChallengeController.
 * StartChallenge seeks the timeline to the current challenge's start and prepares its options.
 * Each selected option goes to CheckForCorrectAnswer, which judges it, plays feedback, reports the
 * result and updates the counters. It then hands off to CheckAnswer_OptionSelection, which fades
 * options and seeks, pauses or skips the timeline. Challenge ids are 1-based, so every lookup into
 * the challenge list uses CurrentChallengeId - 1, and the base-class counters are written before
 * they are read.
 */
using UnityEngine;

public class Game_573_ChallengeController : ChallengeController
{
    /// <summary>
    /// Optional: the correct-answer path plays rewards at the chosen option only when this is
    /// assigned, tested through Unity's implicit bool.
    /// </summary>
    [SerializeField] private RewardController rewardController;

    /// <summary>
    /// This is async void, so the caller continues at the first await and cannot observe when it
    /// finishes or whether it throws.
    /// </summary>
    public async override void StartChallenge()
    {
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        
        if(effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for(int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                var tempContainerData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                // Restores unit scale before fading in, because a correct answer leaves its option
                // at 1.1.
                tempContainerData.InteractionObject.transform.localScale = Vector3.one;
                FadeInOptionSprites(tempContainerData);
            }
        }
    }

    /// <summary>
    /// itemSeqId is the 0-based index of the chosen option in the current challenge; it is reported
    /// as itemSeqId + 1, so index 0 becomes "1".
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempContainerData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        if (isCorrect)
        {
            uniGameControllerInstance.SwitchAvatar(isCorrect);
            audioManagerInstance?.PlaySfxAudios(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            tempContainerData.InteractionObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            if (rewardController)
            {
                rewardController.PlayRewardsWithAsync(tempContainerData.InteractionObject.transform.position);
            }

            // With IsFirstOppTutorial, results for challenge 1 are not reported and later ids are
            // shifted down by one, so challenge 3 is reported as 2; "1" marks a correct pick and
            // "0" a wrong one.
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

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            correctAnsGivenForCurrentChallenge += 1;
            // Completion needs TotalCorrectOptionsInEachChallenge correct picks. With a target of
            // 2, the first pick leaves the count at 1 and the colliders on; the second completes
            // the challenge and turns the option colliders off.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // A challenge adds to SuccessfullCompleteChallenges only if it completed with no
            // penalized wrong pick, and challenge 1 never counts while IsFirstOppTutorial is set.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || 
                    (uniGameControllerInstance.GameData.IsFirstOppTutorial 
                    && uniGameControllerInstance.CurrentChallengeId != 1))
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
                }
            }
        }
        else
        {
            // In EntryExit a wrong pick completes the challenge with the same celebration as a
            // right one, yet it is still reported as "0" and does not raise the correct count.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2, false));
                uniGameControllerInstance.SwitchAvatar(isCorrect);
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
                FadeOutOptionSprites(tempContainerData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // A wrong pick is penalized in every experience except GuidedPractice, where the
            // challenge's IncorrectAnswerHasPenlty flag decides; the penalty blocks the success
            // count and feeds the three-wrong skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice
                && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount += 1;
            }
        }

        // These calls come after all counters are updated, because CheckAnswer_OptionSelection
        // reads the correct and wrong counts.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once the correct target is met the end-of-challenge fade runs: FadeWrongOptions
        // normally, FadeOtherOptions with the chosen index in EntryExit.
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
        // The skip fires only when the game enables it and the penalized wrong count is exactly 3;
        // it fades every option to alpha 0, reports an empty result, marks the challenge as timed
        // out and ends through SkipAnimFinished.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    var tempContainerData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempContainerData);
                }
            }
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
                {
                    var tempContainerData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    StartCoroutine(effectManagerInstance.FadeSprite(tempContainerData.InteractionObject.GetComponent<SpriteRenderer>(),
                    effectManagerInstance.FadeSpeed, 0));
                }
            }

            CallOptionVisibilityDelegate();

            await WaitForSecondAsync(0.75f);
            isChallengeTimeOut = true;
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
            SkipAnimFinished();
        }
        else
        {
            // Otherwise the timeline seeks to the chosen option's own interaction time; for a
            // correct pick it is then held for 1.5 s before it resumes.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            if (tempIsCorrect)
            {
                timeLineControllerInstance.Pause();
                await WaitForSecondAsync(1.5f);
                // Rechecked after the wait, since Unity's implicit bool is false for an object
                // destroyed in the meantime.
                if (timeLineControllerInstance)
                {
                    timeLineControllerInstance.Play();
                }
            }
        }
    }
}
