/*
 * Checks a tapped option in one game's challenges and drives the feedback and timeline that
 * follow. CheckForCorrectAnswer reads the tapped option from the current challenge
 * (CurrentChallengeId is 1-based, hence the -1 index), plays feedback, reports the result, and
 * updates the shared counters correctAnsGivenForCurrentChallenge, wrongSelectedOnce and
 * wrongAnsGivenCount. It then always hands off to CheckAnswer_OptionSelection, which fades options
 * and either skips after three wrong answers or jumps the timeline to the option's own time. A
 * separate book path runs in order: AfterBookInteraction sets bookInteracted and jumps to the
 * failed-prompt time, and a later BookPrompt finishes the question only if that flag is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Game_625_ChallengeController : ChallengeController
{
    /// <summary>
    /// Looked up once in Awake and used on every correct answer, so a RewardController must exist
    /// in the scene before the first correct tap.
    /// </summary>
    RewardController rewardController;

    /// <summary>
    /// Set only by AfterBookInteraction and cleared by BookPrompt, so BookPrompt does nothing
    /// unless the book was used first.
    /// </summary>
    private bool bookInteracted;

    public override void Awake()
    {
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();
    }

    /// <summary>
    /// Starts one fade coroutine per option of the current challenge, all running in parallel
    /// toward alpha 1; each InteractionObject needs a SpriteRenderer.
    /// </summary>
    public void FadeInAllOptions()
    {
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer data = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            StartCoroutine(effectManagerInstance.FadeSprite(data.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 1));
        }
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // itemSeqId is a zero-based index into the option list, while results are reported as
        // itemSeqId + 1 (index 2 is sent as "3").
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool staysVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer dataObj = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();

        if (isCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);
            rewardController.PlayRewardsWithAsync(dataObj.InteractionObject.transform.position);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // In first-opportunity tutorial mode challenge 1 is not reported, and later challenges
            // are reported one lower, so challenge 3 is sent as 2.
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

            // Keeping TappedOnce set stops the same right option from being counted again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            correctAnsGivenForCurrentChallenge++;

            // With TotalCorrectOptionsInEachChallenge = 2, the second correct tap brings the count
            // to 2, marks the challenge complete and disables all option colliders.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;

                ManageOptionColliderActivation(false);

                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // A challenge counts as successful only if it completed with no penalized wrong pick,
            // and never for challenge 1 in tutorial mode.
            if (!wrongSelectedOnce && challengeCompleted && ((!uniGameControllerInstance.GameData.IsFirstOppTutorial) || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {

            StartCoroutine(effectManagerInstance.WiggleOption(dataObj.InteractionObject.transform, 0.4f, 2, false));
            audioManagerInstance.PlaySfxAudios(false);

            // In EntryExit mode a wrong answer still completes the challenge and plays the same
            // celebration as a correct one.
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
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
                }

            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }


            // Clearing TappedOnce on a wrong option lets it be tapped again when repeated taps are
            // allowed.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(dataObj, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // Every mode records a penalty except a GuidedPractice challenge whose
            // IncorrectAnswerHasPenlty is false; wrongAnsGivenCount feeds the three-wrong skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, staysVisible);
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    /// <summary>
    /// Being async void, callers do not wait for it; everything after the first await runs after
    /// CheckForCorrectAnswer has returned.
    /// </summary>
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Fading happens only once enough correct answers are in: outside EntryExit it uses the
        // answer's correctness, in EntryExit it uses the tapped index.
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

        // The timeline is paused and held 0.1 s before the next step is chosen.
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);

        // The skip fires only at exactly three wrong answers; a fourth wrong answer gives a count
        // of 4 and takes the jump branch instead.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {

            if(effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer data = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(data);
                }
            }

            CallOptionVisibilityDelegate();
            // Waiting FadeSpeed seconds lets the fade-in of all options play before
            // SkipAfter3WrongAns runs.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {
            // Each option carries its own InteractionTimeOnTimeline, so the tapped option picks
            // the timeline segment that plays next.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    /// <summary>
    /// Fades every option to alpha 0 over 0.5 s when ShouldAllOptionsFadeInSkip is set, waits 1 s,
    /// then reports the skip animation as finished.
    /// </summary>
    public async override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();

        CallOptionVisibilityDelegate();

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer data = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(data,0.5f,0);
            }
        }

        await WaitForSecondAsync(1f);

        SkipAnimFinished();
    }

    /// <summary>
    /// Stops waiting for an answer, pauses, and jumps to the challenge's failed-prompt time;
    /// bookInteracted lets BookPrompt finish the question later.
    /// </summary>
    public void AfterBookInteraction()
    {
        bookInteracted = true;
        canStartWaitForAnswer = false;
        PauseTimeline();
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeFailedPromptTime);
    }

    /// <summary>
    /// QuestionFinished runs only after AfterBookInteraction; the flag is cleared 0.1 s later.
    /// </summary>
    public async void BookPrompt()
    {
        if (bookInteracted)
        {
            QuestionFinished();
            await WaitForSecondAsync(0.1f);
            bookInteracted = false;
        }
    }
}
