/*
 * Runs one challenge of this game on top of ChallengeController. CheckForCorrectAnswer scores a
 * tap: a correct answer plays the reward, sound and the Av_F_Celebration_3 animation, and a wrong
 * one wiggles the option. Counters and tracking are updated, then control passes to
 * CheckAnswer_OptionSelection. That method pauses the timeline and either skips after three
 * penalised wrong answers or seeks to the option's interaction time. After a correct answer it
 * first waits an extra 0.7 s. The current challenge is read as
 * challengeInfoHolder[CurrentChallengeId - 1].
 */
using UnityEngine;
using Scripts.ProjectSpecific.Reward;

public class Game_567_ChallengeController : ChallengeController
{
    /// <summary>
    /// Played at the tapped option's position on a correct answer; assigned in the Inspector.
    /// </summary>
    [SerializeField] RewardController rewardController;
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // itemSeqId is the 0-based index of the tapped option in the current challenge.
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldOptionStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer SelectedOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();

        if (isCorrect)
        {
            rewardController.PlayRewardsWithAsync(SelectedOptionData.InteractionObject.transform.position);
            audioManagerInstance.PlaySfxAudios(true);
            uniGameControllerInstance.SwitchAvatar(true);
            // The correct branch uses this animation; the EntryExit wrong branch plays
            // "celebration" instead.
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("Av_F_Celebration_3");

            //FOR TRACKING
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                // With a first-opportunity tutorial, challenge 1 is not tracked and later ids are
                // reported one lower. The answer number is itemSeqId + 1.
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

            // The challenge completes when the correct count reaches
            // TotalCorrectOptionsInEachChallenge; colliders are then disabled to stop further
            // taps.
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
                // Successful only if no penalised wrong tap came first; tutorial challenge 1 is
                // left out.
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

            // Each wrong tap starts a new wiggle on the interaction object without stopping an
            // earlier one.
            WiggleObject(SelectedOptionData.InteractionObject);
            // EntryExit ends the challenge even on a wrong tap, with positive feedback; other
            // groups play negative feedback.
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

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }


            // The wrong option fades only outside EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    FadeOutOptionSprites(SelectedOptionData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
            }


            // Penalised unless this is a GuidedPractice challenge with the penalty off; the count
            // feeds the three-wrong skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        //Mainting visibility for those optins that are locked specifically
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldOptionStayVisible);
        // Async void: returns at its first await.
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // After completion, EntryExit fades every option except itemSeqId; other groups fade the
        // wrong options.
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

        // The skip runs only when wrongAnsGivenCount is exactly 3.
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
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {
            // A correct tap waits 0.7 s before the timeline seek; a wrong tap seeks straight after
            // the 0.1 s wait.
            if (tempIsCorrect)
            {
               await WaitForSecondAsync(0.7f);
            }

            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    /// <summary>
    /// With ShouldAllOptionsFadeInSkip set, each option fades to 0 with 0.75; the 0.8 s wait before
    /// SkipAnimFinished is slightly longer.
    /// </summary>
    public override async void PlaySkipAnimation()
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


    /// <summary>
    /// Starts a wiggle on the object's own transform with 0.4 and 2; the coroutine handle is not
    /// kept.
    /// </summary>
    public void WiggleObject(GameObject Obj)
    {
        StartCoroutine(effectManagerInstance.WiggleOption(Obj.transform, 0.4f,2));
    }

    /// <summary>
    /// Fades only the first correct option found, to 0 with 0.35, and returns; any later correct
    /// options are left as they are.
    /// </summary>
    public void FadeCorrectOptions()
    {
        int numOfOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
        for (int i = 0; i < numOfOptions; i++)
        {
            OptionDataContainer Data = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (Data.InteractionOptionData.IsCorrect)
            {
                FadeOutOptionSprites(Data, 0.35f, 0f);
                return;
            }
        }
    }
}
