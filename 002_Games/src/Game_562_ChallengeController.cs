/*
 * Runs one challenge of this game on top of ChallengeController. StartChallenge defers to the base
 * class and then resets option scale. CheckForCorrectAnswer scores a tap: a correct answer grows
 * the interaction object by 10% and a wrong one wiggles it. It then hands off to
 * CheckAnswer_OptionSelection, which pauses the timeline and either seeks to the option's
 * interaction time or skips after three penalised wrong answers. The end-game animation restores
 * the character's mouth sprite and turns on hand gestures through the CharacterAnimator on the
 * same GameObject. The current challenge is read as challengeInfoHolder[CurrentChallengeId - 1].
 */
using UnityEngine;
using Scripts.ProjectSpecific.Reward;
using UnityEngine.U2D.Animation;

public class Game_562_ChallengeController : ChallengeController
{
    /// <summary>
    /// Passed to CharacterAnimator.ChangeMouthSprite when the end-game animation starts; set in the
    /// Inspector.
    /// </summary>
    [SerializeField] SpriteResolver normalMouthSprite;

    /// <summary>
    /// Found in the scene during Awake rather than assigned; a correct answer needs it to be
    /// non-null.
    /// </summary>
    RewardController rewardController;
    public override void Awake()
    {
        base.Awake();
        // Runs after base.Awake, so the base setup is done before the lookup.
        rewardController = FindObjectOfType<RewardController>();
    }

    public override void StartChallenge()
    {
        base.StartChallenge();
        // Runs after the base start, undoing any 1.1 growth a correct answer applied in an earlier
        // challenge.
        ResetScale();
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // itemSeqId is the 0-based index of the tapped option; its correctness and stay-visible
        // flag are read before scoring changes any state.
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldOptionStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer SelectedOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();

        if (isCorrect)
        {
            rewardController.PlayRewardsWithAsync(SelectedOptionData.InteractionObject.transform.position);
            // Multiplies the current scale, so a second application would give 1.21; ResetScale
            // sets it back to one.
            SelectedOptionData.InteractionObject.transform.localScale = SelectedOptionData.InteractionObject.transform.localScale * 1.1f;
            audioManagerInstance.PlaySfxAudios(true);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");


            //FOR TRACKING
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                // In tutorial mode challenge 1 is not reported and later ids shift down by one.
                // "1" means correct, and the answer number is itemSeqId + 1.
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

            // With a target of 2 correct options, the second correct tap completes the challenge
            // and turns off option colliders.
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
                // Counts as a success only when completed with no penalised wrong tap, skipping
                // tutorial challenge 1.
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
            // Wiggles the interaction object itself. The coroutine handle is not kept, so nothing
            // here stops it early or resets its rotation.
            StartCoroutine(effectManagerInstance.WiggleOption(SelectedOptionData.InteractionObject.transform, 0.4f, 2));
            // In EntryExit a wrong tap ends the challenge with positive feedback; elsewhere the
            // negative sound and avatar play.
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

            // Clears the tapped flag so the wrong option can be tapped again when that setting is
            // on.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }


            // The wrong option fades to FadeValue only outside EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    FadeOutOptionSprites(SelectedOptionData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
            }


            // Penalised everywhere except GuidedPractice challenges whose data disables the
            // penalty; the count drives the three-wrong skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        //Mainting visibility for those optins that are locked specifically
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldOptionStayVisible);
        // Async void call: returns at its first await, after any fades and the timeline pause.
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once enough correct answers are given, EntryExit fades the options other than itemSeqId
        // and other groups fade the wrong ones.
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

        // The skip runs only on the call where wrongAnsGivenCount is exactly 3.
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
            // Gives the restored options FadeSpeed seconds to fade in before the skip.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
           
        }
        else
        {
            // Otherwise seeks to the tapped option's interaction time.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    /// <summary>
    /// Fades each option to 0 with 0.75 when ShouldAllOptionsFadeInSkip is set, then waits 1 s
    /// before SkipAnimFinished.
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

        await WaitForSecondAsync(1f);

        SkipAnimFinished();
    }

    public override void StartEndGameAnimation()
    {
        base.StartEndGameAnimation();
        // GetComponent runs each time, so a CharacterAnimator must sit on this GameObject.
        GetComponent<CharacterAnimator>().ChangeMouthSprite(normalMouthSprite);
        GetComponent<CharacterAnimator>().IsHandGestureRequired = true;
    }


    /// <summary>
    /// Fades the SpriteRenderer on every correct option's interaction object to 0 with 0.4, each in
    /// its own coroutine.
    /// </summary>
    public void FadeOutCorrectAns()
    {
        int numOfOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
        for (int i = 0; i < numOfOptions; i++)
        {
            OptionDataContainer Data = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if(Data.InteractionOptionData.IsCorrect)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(Data.InteractionObject.GetComponent<SpriteRenderer>(),0.4f,0));
            }
        }
        
    }

    /// <summary>
    /// Sets each option's interaction object in the current challenge back to unit scale, clearing
    /// the 1.1 growth from correct answers.
    /// </summary>
    public void ResetScale()
    {
        int numOfOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
        for (int i = 0; i < numOfOptions; i++)
        {
            OptionDataContainer Data = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            Data.InteractionObject.transform.localScale = Vector3.one;
            
        }
    }

}
