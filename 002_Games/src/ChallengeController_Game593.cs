/*
 * Handles a tap on an option in a single-select challenge: it reads the tapped option's data for
 * the current challenge, gives correct or wrong feedback, reports the result and updates the
 * counters the base ChallengeController keeps. A correct tap plays the reward at the option and
 * counts toward TotalCorrectOptionsInEachChallenge; reaching that total completes the challenge
 * and disables the option colliders. A wrong tap wiggles the option, may fade it, and sets the
 * penalty state that later stops the challenge from counting as a success. Both paths end by
 * updating option visibility and calling the base CheckAnswer_OptionSelection.
 */
using UnityEngine;

public class ChallengeController_Game593 : ChallengeController
{
    RewardController rewardController;
    public override void Awake()
    {
        base.Awake();
        this.rewardController = FindObjectOfType<RewardController>();
    }
    

    /// <summary>
    /// Every lookup indexes challengeInfoHolder with CurrentChallengeId - 1 because the id is
    /// 1-based, so challenge 1 is element 0, and itemSeqId must be a valid index into that
    /// challenge's OptionInfoHolder.
    /// </summary>
    public override async void CheckForCorrectAnswer(int itemSeqId)
    {
        bool currentOptionCorrectness =
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                .OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;

        bool shouldStayVisible =
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                .OptionInfoHolder[itemSeqId]
                .InteractionOptionData.ShouldStayVisible;

        OptionDataContainer optionInfHolder =
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                .OptionInfoHolder[itemSeqId];

        // The base preparation step runs before any counters or flags change, so it sees the state
        // from before this tap.
        SetVariablesBeforeAnswerCheck();
        if (currentOptionCorrectness)
        {
            audioManagerInstance.PlaySfxAudios(true);

            rewardController.PlayRewardsWithAsync(optionInfHolder.InteractionObject.transform.position);

            // In first-opportunity tutorial mode challenge 1 is not reported, and later challenges
            // are reported one lower. For example, challenge 3 with option index 0 is reported as
            // challenge 2, option "1". The option number is always 1-based.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1",
                    (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1",
                                (itemSeqId + 1).ToString());
            }

            // Keeping TappedOnce set stops the same right option from being counted again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
   
            correctAnsGivenForCurrentChallenge++;

            // With TotalCorrectOptionsInEachChallenge = 2, the first correct tap leaves the count
            // at 1 and the challenge open. The second tap reaches 2 and completes it.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                // Once the challenge is complete, TappedOnce is cleared on the option that
                // finished it, which undoes the mark set above.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            }
            // A challenge counts as a success only if it was finished without any penalised wrong
            // tap. The tutorial challenge 1 is never counted.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial ||
                    (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
                }
            }
        }
        else
        {
            // In EntryExit mode a wrong tap ends the challenge with the correct sound, as a right one does.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
            }
            else
                audioManagerInstance.PlaySfxAudios(false);

            StartCoroutine(effectManagerInstance.WiggleOption(optionInfHolder.InteractionObject.transform, 0.4f, 2, false));
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0",
                    (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0",
                                (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                // A wrong option has TappedOnce cleared so it can be tapped again when the game
                // allows repeated wrong touches.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(optionInfHolder, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // A wrong tap is penalised in every experience except guided practice, where it is
            // penalised only if that challenge's IncorrectAnswerHasPenlty is set.
            if (uniGameControllerInstance.GameData.ExperianceSet !=
                GameData.ExperianceGroup.GuidedPractice
                || (uniGameControllerInstance.GameData.ExperianceSet ==
                    GameData.ExperianceGroup.GuidedPractice &&
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData
                        .IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount += 1;
            }
        }

        // Visibility is updated after all feedback, so options with ShouldStayVisible keep showing
        // whichever way the check came out.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, currentOptionCorrectness);
    }


}
