/*
 * Runs one challenge of this game on top of ChallengeController. StartChallenge seeks the timeline
 * to the challenge's start, resets option scale and fades the options in. CheckForCorrectAnswer
 * scores a tap, plays the feedback and updates the shared counters, then hands off to
 * CheckAnswer_OptionSelection. That method pauses the timeline and either seeks to the tapped
 * option's interaction time or skips once penalised wrong answers reach three. Every read of the
 * current challenge indexes challengeInfoHolder with CurrentChallengeId - 1, so challenge ids are
 * 1-based. The wiggleCoroutine field is shared by CheckForCorrectAnswer, WiggleOption and
 * ResetAngle.
 */
using UnityEngine;
using Source.Scripts.Audio;
using Scripts.ProjectSpecific.Reward;

public class Game_561ChallangeController : ChallengeController
{
    /// <summary>
    /// Played at the tapped option's world position on a correct answer; assigned in the Inspector.
    /// </summary>
    [SerializeField] RewardController reward;

    /// <summary>
    /// Handle to the wiggle started for the last wrong tap, so a later tap can stop it and reset
    /// rotations first; null until the first wrong answer.
    /// </summary>
    Coroutine wiggleCoroutine;
    /// <summary>
    /// Declared async void, so the caller regains control at the first await; the option reset and
    /// fades run 0.05 s after the timeline jump.
    /// </summary>
    public async override void StartChallenge()
    {
        // Challenge ids are 1-based, so id 3 reads list element 2; an id of 0 would index -1.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);

        await WaitForSecondAsync(0.05f);
       
        CallInitNextChallengeDelegate();
        int numOfOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
        for(int i=0;i<numOfOptions;i++)
        {
            // Resets the option's parent, the same transform the correct-answer ScaleObject call
            // grows, so an option enlarged in an earlier challenge starts at size one again.
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.gameObject.transform.localScale = Vector3.one;
           
        }

        //OptionWithHideAndFadeIn
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            // Fade-in is per option and only when the effect manager enables it; FadeAllOptions
            // below runs either way.
            int numOfOptionsFade = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
            for (int i = 0; i < numOfOptionsFade; i++)
            {
                OptionDataContainer Data = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(Data);
            }

        }


        FadeAllOptions(0.75f);



    }
    /// <summary>
    /// itemSeqId is the 0-based index of the tapped option in the current challenge. Its
    /// correctness and stay-visible flag are read before any state changes; the stay-visible flag
    /// is used after scoring.
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldOptionStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer SelectedOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();

        // A wiggle from an earlier wrong tap is stopped and rotations are zeroed before new
        // feedback, so a correct tap does not leave an option tilted.
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);
            ResetAngle();
        }


       

        if (isCorrect)
        {
            // Grows the option's parent, which StartChallenge sets back to Vector3.one for the
            // next challenge.
            StartCoroutine(effectManagerInstance.ScaleObject(SelectedOptionData.InteractionObject.transform.parent.gameObject, 0.3f, 1.1f, 1.1f));


            //Playreward
            reward.PlayRewardsWithAsync(SelectedOptionData.InteractionObject.transform.position);


            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            //FOR TRACKING
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                // With a first-opportunity tutorial, challenge 1 is not reported and later ids
                // shift down by one, so challenge 2 is recorded as 1. "1" marks correct, and the
                // answer number is 1-based, so itemSeqId 0 is sent as "1".
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // With TotalCorrectOptionsInEachChallenge = 2, the first correct tap leaves the count
            // at 1 and the challenge open. The second reaches 2, completes it and disables the
            // option colliders so no further taps arrive.
            correctAnsGivenForCurrentChallenge++;
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }


            //If not tutorial
            if (!wrongSelectedOnce && challengeCompleted)
            {
                // A completed challenge counts as successful only with no penalised wrong tap
                // before it. Tutorial challenge 1 is excluded, the same as in tracking.
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                        uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
                else
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }


        }
        else
        {

            // In EntryExit a wrong tap still completes the challenge with the positive sound and
            // celebration; other groups get the negative sound and avatar.
            WiggleOption(SelectedOptionData.InteractionObject);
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


            //FOR TRACKING
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }

            // Clears the tapped flag so a wrong option can be tapped again when repeated taps are
            // allowed.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }


            // The wrong option fades to FadeValue only outside EntryExit, where the challenge has
            // already ended.
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    FadeOutOptionSprites(SelectedOptionData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
            }


            // A wrong tap is penalised in every group except GuidedPractice, where it counts only
            // if that challenge's data enables the penalty. wrongAnsGivenCount feeds the
            // three-wrong skip check.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        //Mainting visibility for those optins that are locked specifically
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldOptionStayVisible);
        // Not awaited: being async void, it returns at its first await, after the fades and the
        // timeline pause.
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    /// <summary>
    /// With ShouldAllOptionsFadeInSkip set, each option fades out to 0 with 0.75. The 0.8 s wait
    /// before SkipAnimFinished is a little longer than that.
    /// </summary>
    public async override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();

        CallOptionVisibilityDelegate();

        int numOfOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
        for (int i = 0; i < numOfOptions; i++)
        {
            OptionDataContainer Data = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(Data, 0.75f, 0f);
            }
        }

        await WaitForSecondAsync(0.8f);

        SkipAnimFinished();
    }

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Option fading waits until the correct count reaches its target. EntryExit fades the
        // options other than itemSeqId; other groups call FadeWrongOptions.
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

        // Equality with 3, not >=, so the skip runs only on the call where the count is exactly 3.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                int numOfOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
                for (int i = 0; i < numOfOptions; i++)
                {
                    OptionDataContainer Data = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(Data);
                }
            }


            CallOptionVisibilityDelegate();
            // Waits FadeSpeed seconds so the fade-in can play before SkipAfter3WrongAns.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {
            // Otherwise the timeline seeks to the tapped option's own interaction time, so each
            // option can lead to its own feedback segment.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }
    
    /// <summary>
    /// Only one wiggle runs at a time: a running one is stopped and rotations reset first. The new
    /// wiggle acts on the option's parent with 0.4 and 2.
    /// </summary>
    public void WiggleOption(GameObject option)
    {
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);
            ResetAngle();
        }
        wiggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(option.transform.parent.gameObject.transform,0.4f,2));

    }
    /// <summary>
    /// Sets the world rotation of every option's interaction object in the current challenge to
    /// identity.
    /// </summary>
    public void ResetAngle()
    {
        int numOfOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
        for (int i = 0; i < numOfOptions; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;

        }
    }


}
