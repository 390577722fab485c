/*
 * Checks a tapped option and drives the feedback that follows. CheckForCorrectAnswer reads the
 * option's correctness and visibility flags, plays audio and avatar reactions, reports the result
 * and updates the base-class counters. It then hands off to CheckAnswer_OptionSelection, which
 * fades options, pauses briefly and either skips the challenge after three wrong answers or jumps
 * the timeline to the option's time. QuestionFinished reopens clicking and fades all options back
 * in. The counters correctAnsGivenForCurrentChallenge and wrongAnsGivenCount, and the flag
 * wrongSelectedOnce, are only increased or set here, never reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game_IGN_24099_ChallengeController : ChallengeController
{
    /// <summary>
    /// Objects that ToggleFifthFloorWindows switches on; nothing here switches them off.
    /// </summary>
    [SerializeField] private List<GameObject> fifthFloorWindows;

    private RewardController rewardController;
    public override void Awake()
    {
        base.Awake();
        // Can be null; the correct-answer path checks it before playing rewards.
        rewardController = FindObjectOfType<RewardController>();
    }
    public override void StartChallenge()
    {
        base.StartChallenge();
    }
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Challenge ids are 1-based, and itemSeqId is a 0-based index into that challenge's
        // options.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer opt = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        // Needs a PulseAnimation on this object; without one this line throws.
        GetComponent<PulseAnimation>().TerminatePulse();

        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);

            if (rewardController)
            {
                rewardController.PlayRewardsWithAsync(opt.InteractionObject.transform.position);
            }

            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // In first-opportunity tutorial mode challenge 1 is not reported, and later ids are
            // reported one lower; options are reported 1-based. Example: with tutorial mode on,
            // challenge 3 and option index 0, the call is QuestionAnswerResult(2, "1", "1").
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

            // A correct option is counted once: TappedOnce stays set, so a second tap on it is ignored.
            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;

            // Example: with two correct options per challenge, the second correct tap completes
            // it, turns option colliders off and clears TappedOnce on that last option.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Counts as a success only if no penalised wrong answer came first in this challenge
            // and it is not the tutorial challenge 1.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
            }
        }
        else
        {
            // In the EntryExit experience a wrong option still completes the challenge with a
            // celebration, though correctAnsGivenForCurrentChallenge does not grow.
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

            // Clearing TappedOnce lets the same wrong option be tapped again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(opt, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // Penalised in every experience except GuidedPractice, and there only when the
            // challenge sets IncorrectAnswerHasPenlty; unpenalised answers do not count towards
            // the three-answer skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    /// <summary>
    /// This is async void, so CheckForCorrectAnswer returns before the waits below end and cannot
    /// observe their exceptions.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once all correct options are found, EntryExit calls FadeOtherOptions with the chosen
        // index, and every other experience calls FadeWrongOptions.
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

        // The skip fires only when the count is exactly 3, and the wait for FadeSpeed lets the
        // options finish fading back in before SkipAfter3WrongAns.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer opt = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(opt);
                }
            }

            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }

        if (!tempIsCorrect)
        {
            // Only the first two wrong answers wiggle the option's parent; the third and later
            // ones get no wiggle.
            if (wrongAnsGivenCount < 3)
            {
                StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent.transform, 0.4f, 2, false));
            }
        }
        else
        {
            // After a correct answer the timeline is held for 1.5 s and then resumed.
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(1.5f);
            timeLineControllerInstance.Play();
        }
    }
    public override void QuestionFinished()
    {
        // Reopens option clicks and fades every option of the current challenge back in.
        StaticGameValues.CanClickGameOptions = true;

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer opt = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            FadeInOptionSprites(opt);
        }
    }
    public override void PromptFinished()
    {
        base.PromptFinished();
    }

    public void ToggleFifthFloorWindows()
    {
        foreach(GameObject window in fifthFloorWindows)
        {
            window.SetActive(true);
        }
    }
}
