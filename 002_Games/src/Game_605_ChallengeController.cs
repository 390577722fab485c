/*
 * Runs each challenge of a counting game on a timeline. StartChallenge hides the answer options by
 * scaling their parents to zero and turns off the colliders of the current challenge's counting
 * objects. CountingOptionInteraction switches those colliders on or off together. An answer tap
 * reaches CheckForCorrectAnswer, which scores and reports it and updates counters shared with the
 * base class. CheckAnswer_OptionSelection then either skips the challenge after three penalised
 * wrong answers, destroying the sparkles that tapped counting objects left, or jumps the timeline
 * to the option's clip.
 */
using UnityEngine;

public class Game_605_ChallengeController : ChallengeController
{
    [SerializeField]
    private RewardController rewardController;
    /// <summary>
    /// Contains a parent of the challenges where there are multiple objects counting needed
    /// </summary>
    [SerializeField]
    private GameObject[] countingObjects;


    public override void StartChallenge()
    {
        base.StartChallenge();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count; i++)
        {
            // Scaling each option's parent to zero hides it while it stays active.
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[i].InteractionObject.transform.parent.localScale = Vector3.zero;
        }

        // Counting objects also start untappable.
        CountingOptionInteraction(false);
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // itemSeqId is the option's list index in the current challenge.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;

        OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();

        if (tempIsCorrect)
        {
            uniGameControllerInstance.SwitchAvatar(true);
            rewardController.PlayRewardsWithAsync(optionDataContainer.InteractionObject.transform.position);

            // In a first-opportunity tutorial, challenge 1 is not reported and later ids shift
            // down by one, so challenge 3 reports as 2. Option numbers are sent 1-based.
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

            correctAnsGivenForCurrentChallenge++;

            // With two correct options required, the second correct tap completes the challenge,
            // disables all option colliders and clears this option's TappedOnce.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // A challenge counts as successful only if no penalised wrong answer came first, and
            // the tutorial's challenge 1 never counts.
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
            // In EntryExit a wrong pick still completes the challenge with the success sound and a
            // celebration; elsewhere the option wiggles and the failure sound plays.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform));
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

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Wrong options fade only to the partial FadeValue, never in EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(optionDataContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // Guided practice counts a wrong answer only when the challenge sets a penalty; every
            // other set always counts it toward the skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);

        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once enough correct answers are in, the wrong options fade, or in EntryExit every option
        // except the picked one.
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


        // The skip runs only when the penalised wrong count is exactly 3.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack == true)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(optionDataContainer);
                }
            }

            // Every option that has an object fades to zero alpha, after an optional fade back in.
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
                {
                    OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    StartCoroutine(effectManagerInstance.FadeSprite(optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0));
                }
            }

            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(0.75f);
            // After the fades finish, sparkles from tapped counting objects are destroyed through
            // the sparkle manager's shared instance, which this call expects to be set.
            Game_605_SparkleManager._SparkleManagerInstance.DestroyAllSparkles();

            // Marks the timeout and sends an empty result, using the same tutorial id shift as a
            // normal answer.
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
            // Without a skip, the timeline jumps to this option's clip.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);

            if (tempIsCorrect)
            {
                timeLineControllerInstance.Pause();

                if (timeLineControllerInstance)
                {
                    timeLineControllerInstance.Play();
                }
            }
        }
    }

    /// <summary>
    /// Sets every option sprite of the current challenge to opaque white at once, which clears any
    /// partial fade left by a wrong answer.
    /// </summary>
    public void FadeOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    public void CountingOptionInteraction(bool onoff)
    {
        // j picks this challenge's parent in countingObjects, so challenge 2 uses entry 1. Each
        // child's collider is set to onoff, so every child needs a Collider2D.
        int j = uniGameControllerInstance.CurrentChallengeId - 1;
        for (int i = 0; i <= countingObjects[j].transform.childCount - 1; i++)
        {
            GameObject obj = countingObjects[j].transform.GetChild(i).gameObject;
            if (onoff)
            {
                obj.GetComponent<Collider2D>().enabled = true;
            }
            else
            {
                obj.GetComponent<Collider2D>().enabled = false;
            }
        }
    }
}
