using UnityEngine;

/// <summary>
/// Class extended from ChallengeController
/// It inherit of features form ChallengeController class
/// It define pre-challenge call and complete challenge actions as per its need
/// </summary>
public class GP_Game_524_ChallangeController : ChallengeController
{
    #region Unity Parameters

    /// <summary>
    /// Kept here because this controller plays rewards through its own serialized reference instead
    /// of looking one up in the scene.
    /// </summary>
    [SerializeField] private RewardController reward;              // Instance variable for reward controller

    [SerializeField] private SpriteRenderer middleOptions1;
    [SerializeField] private SpriteRenderer middleOptions2;
    [SerializeField] private SpriteRenderer middleOptions3;
    /// <summary>
    /// Holds the only running wiggle so a new tap can stop it and reset rotations before another
    /// wiggle starts on a different card.
    /// </summary>
    private Coroutine wiggleCoroutine;
    #endregion

    /// <summary>
    /// Call just before challenge start
    /// </summary>
    public override async void StartChallenge()
    {
        // Challenge ids are 1-based and the holder lists are 0-based, so id 1 reads entry 0; an id
        // of 0 would index out of range.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime); // Here we amde timeline jump to start time of specific challenge also 
        // The short wait lets the timeline settle on the new start time before the next-challenge
        // setup runs.
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();

        // The three middle sprites fade up from 0 to 1 at the start of each challenge; the skip
        // animation fades them back to 0.
        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions1, 0, 1));
        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions2, 0, 1));
        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions3, 0, 1));

        // Restores scale because a correct tap grows the card by 1.1 and that growth would
        // otherwise carry into the next challenge.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localScale = Vector3.one;
        }
        FadeAllOptions(0f);
    }


    /// <summary>
    /// Call to start audio of question and shift timeline to question section
    /// </summary>
    public override void QuestionFinished()
    {
        // Challenge 1 of a tutorial game acts as a demo: it never waits for input and instead
        // answers option 0 itself.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            audioManagerInstance.ManageBgAudioUp();
            StaticGameValues.LastTouchTime = Time.time;
            uniGameControllerInstance.SwitchAvatar(true);

            if (uniGameControllerInstance.GameData.IsPromptSameAsQustion)
            {
                // When the prompt reuses the question audio, the first pass only clears the flag
                // and waits for input; a later pass goes to PromptFinished and returns before the
                // timeline pause.
                if (QuestionNotPrompt) QuestionNotPrompt = false;
                else
                {
                    PromptFinished();
                    return;
                }
            }
          
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;

            // True here only in a game without the tutorial.
            if (uniGameControllerInstance.CurrentChallengeId == 1)
            {
                TutHandSwitch(true);                                // Call to start tut/retry loop
            }
        }

        else
        {
            OptionDataContainer tutorialOption = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[0];
            CheckForCorrectAnswer(0);
        }
    }



    /// <summary>
    /// Call when any option is selected by user to check if it is correct or wrong and do operation as per it
    /// </summary>
    /// <param name="itemSeqId">Id of option which is selected by user</param>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool isCorrect = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;                         // Refer option correct status from OptionInfoHolder
        bool shouldOptionStayVisible = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;   // Refer option visibility status from OptionInfoHolder
        OptionDataContainer tempOption = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId];                                       // Refer option specific data refering from OptionInfoHolder

        SetVariablesBeforeAnswerCheck();                                                                                                                // Call to set common variables at first in answercheck
        // A tap on any card stops an earlier wrong-answer wiggle and levels every card, so no card
        // stays tilted mid-wiggle.
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);
            ResetAngle();
        }
        if (isCorrect)                                                                                                                                  // Check if option selected is correct
        {
            StartCoroutine(effectManagerInstance.ScaleObject(tempOption.InteractionObject, 0.3f, 1.1f, 1.1f));
            reward.PlayRewardsWithAsync(tempOption.InteractionObject.transform.position);                                                     // Play reward
            uniGameControllerInstance.SwitchAvatar(true);

            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");                                                    // Audio for expert character
            
            // With the first-challenge tutorial on, challenge 1 is never recorded and later ids
            // shift down by one, so id 3 is stored as 2. The option number is stored 1-based, so
            // index 0 is stored as "1".
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());

            // Keeping TappedOnce set stops the same right card from being counted again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;

            correctAnsGivenForCurrentChallenge++;
            // Completion needs every correct option, e.g. 2 correct taps when
            // TotalCorrectOptionsInEachChallenge is 2; the colliders turn off so nothing more can
            // be tapped.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)               // Check condition to determine if all correct options are selected or not
            {
                challengeCompleted = true;
                                                                                                                                            // To handle case that, if only one correct option is out of 4 correct is left and someone passes time line to skip challenge at that moment and answers it, it will be counted both in VerifyIfLastOption & in skip process
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // Counts a success only when the challenge finishes with no wrong tap, and never for
            // the tutorial challenge 1.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
                                                                                                                                            // This portion run when selected option is incorrect
        else
        {
            WiggleOption(tempOption.InteractionObject);
            // In Entry/Exit every option is wrong, so any tap finishes the challenge and is
            // treated with the positive sound and celebration.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {                                                                                                                                   // Added to consider entry exit type question, where there are only incorrect answers
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");                                               // Audio for expert character
            }
            else
            {
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);                                                                                // Audio for setting behaviour character
            }

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
            }
            else QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());


            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            // If the wrong answer fade effect is enabled and the experience set is not Entry/Exit, fade out the option sprites.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // Every wrong tap counts here; CheckAnswer_OptionSelection skips ahead when the count
            // is exactly 3.
            wrongAnsGivenCount++;
        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldOptionStayVisible);   // Maintain Vibility of options according to ShouldStayVisible in CheckForCorrectAnswer function           
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);                                                              // Handle post observation of option 
    }

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)                                           // Handle post observation of option
    {
        // Once the last correct option is in, the remaining options fade even when the
        // wrong-answer fade is off; Entry/Exit fades every option except the tapped one.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)               // To handle issue, if last correct answer is given from option click and wrong answer fade is inactive, it will still fade the wrong options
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

        timeLineControllerInstance.Pause();                                                                                         // Pause timeline to mege faster
        await WaitForSecondAsync(0.1f);

        // Checks for equality, not 3 or more, so the skip fires only on the third wrong tap and
        // never again unless the counter is reset.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)                                 // Conditioin added to jump timeline 
        {
            // The skipped challenge is counted as a success only with no penalised wrong pick.
            if (!wrongSelectedOnce)
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            if (effectManagerInstance.ShouldWrongAnswerShowBack)                                                                    // Show back cards after 3 wrong answer to show user correct options
            {
                for (int i = 0; i < challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempOption = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempOption);
                }
            }
            CallOptionVisibilityDelegate();

            // Waits one fade length so the cards shown back are visible before the skip starts.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {
            // Code to jum to timing associated with option
            JumpToSpecificTime(challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    /// <summary>
    /// Call when time to skip this challenge because of timout
    /// </summary>
    public override async void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        for (int i = 0; i < challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOption = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
                FadeOutOptionSprites(tempOption, 0.75f, 0);
        }

        // The 0.8 s wait below is a little longer than these 0.75 s fades, so the sprites have
        // faded before SkipAnimFinished runs.
        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions1, 0.75f, 0));
        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions2, 0.75f, 0));
        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions3, 0.75f, 0));

        await WaitForSecondAsync(0.8f);

        // Clears the timeout flag before handing over, so the next challenge does not begin in a
        // timed-out state.
        isChallengeTimeOut = false;
        SkipAnimFinished();
    }

    public void WiggleOption(GameObject option)
    {
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);
            ResetAngle();
        }
        // The last argument is false here, while the tutorial rotation in the other game passes
        // true.
        wiggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(option.transform, 0.4f, 2, false));
    }

    public void ResetAngle()
    {
        // Resets world rotation to identity on every option of the current challenge, not only the
        // card that wiggled.
        for (int i = 0; i < challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
        }
    }
}
