/*
 * Runs one multiple-choice challenge of a timeline-driven game on top of ChallengeController. The
 * current challenge's options are always looked up at CurrentChallengeId - 1 in
 * challengeInfoHolder. StartChallenge jumps the timeline to the challenge start and resets the
 * options. QuestionFinished then either opens input or, in tutorial challenge 1, checks
 * demoAnswerID by itself. Each pick goes to CheckForCorrectAnswer, which scores it, reports it and
 * updates the counters. It then hands on to CheckAnswer_OptionSelection, which fades options and
 * either jumps to the picked option's moment on the timeline or skips the challenge after three
 * wrong picks. CorrectAnswerFinished and PlaySkipAnimation close the challenge.
 */
using System.Collections;
using UnityEngine;

public class GP_Game_526_ChallengeController : ChallengeController
{

    #region PRIVATE_VARS
    /// <summary>
    /// Plays the reward effect at the world position of a correctly picked option.
    /// </summary>
    [SerializeField] private RewardController RewardController;
    /// <summary>
    /// Never assigned here, so it keeps its default of 0 and challenge 1 of a tutorial game
    /// auto-answers with option index 0.
    /// </summary>
    private int demoAnswerID;
    [SerializeField] GameObject middleWord;
    [SerializeField] GameObject middleLeftWord;
    [SerializeField] GameObject middleRightWord;
    /// <summary>
    /// Holds the endless wiggle started by WiggleOptionInfinite, so StartChallenge and
    /// CheckForCorrectAnswer can stop it. While this field is non-null, no second endless wiggle
    /// can start.
    /// </summary>
    private IEnumerator wiggleOptionCoroutine;
    #endregion

    #region CHALLENGE_METHODS

    /// <summary>
    /// Play optional challenge start animation
    /// Any functionality that needs to be performed before challenge starts could be added here
    /// </summary>
    public async override void StartChallenge()
    {
        // Stops a leftover endless wiggle. The field is not cleared here, so WiggleOptionInfinite
        // stays blocked until CheckForCorrectAnswer sets it to null.
        if ((wiggleOptionCoroutine != null))
            StopCoroutine(wiggleOptionCoroutine);
        // Challenge ids count from 1, so challenge 1 reads entry 0 of the holder. The short wait
        // lets the timeline jump take effect before the next-challenge delegate fires.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        // Sets every option back to scale 1 and clears its rotation. A correct pick in the
        // previous challenge leaves its option at 1.1.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            tempOptionData.InteractionObject.transform.localScale = Vector3.one;
            tempOptionData.InteractionObject.transform.localRotation = Quaternion.identity;
        }
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(tempOptionData);
            }
        }
    }

    /// <summary>
    /// Called when the question audio or animation ends; it either opens input or, for challenge 1
    /// of a tutorial game, answers automatically as a demo.
    /// </summary>
    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);
        // When prompt and question share one clip, this method also runs at the end of the prompt.
        // The first call after the question clears QuestionNotPrompt and goes on; any later call
        // is passed to PromptFinished instead.
        if (uniGameControllerInstance.GameData.IsPromptSameAsQustion)
        {
            if (QuestionNotPrompt)
            {
                QuestionNotPrompt = false;
            }
            else
            {
                PromptFinished();
                return;
            }
        }
        // In a tutorial game challenge 1 is the demo round: the child cannot tap, and the demo
        // answer is checked instead.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            // Pausing holds the timeline on the question while the child chooses. The two flags
            // let taps through and start the wait for an answer.
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            // Challenge 1 only gets here in a game without the tutorial: the tutorial hand shows.
            if (uniGameControllerInstance.CurrentChallengeId == 1)
            {
                TutHandSwitch(true);
            }
        }
        else
        {
            CheckForCorrectAnswer(demoAnswerID);
        }
    }
    #endregion

    #region INTERACTION_METHODS
    /// <summary>
    /// Play optional animation based on wrong or right answer selection
    /// </summary>
    /// <param name="itemSeqId"></param>
    /// <param name="tempIsCorrect"></param>
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Runs only once every required correct option has been found. Other experience groups
        // fade the wrong options, while EntryExit fades every option except the one just picked.
        // For example, with TotalCorrectOptionsInEachChallenge of 2, the first correct pick fades
        // nothing.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            //Fade all wrong answer
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }
        // In tutorial challenge 1 nothing further happens here: no pause and no timeline jump.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(0.1f);
            // CheckForCorrectAnswer raises wrongAnsGivenCount before calling this method, so the
            // third wrong pick lands here. The test is equality, so only a count of exactly 3
            // takes this branch.
            if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
            {
                // Brings faded options back so all are visible again before the skip, then waits
                // one FadeSpeed for the fade to finish.
                if (effectManagerInstance.ShouldWrongAnswerShowBack)
                {
                    for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                    {
                        OptionDataContainer tempOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                        FadeInOptionSprites(tempOptionData);
                    }
                }
                CallOptionVisibilityDelegate();
                await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
                // A skipped challenge counts as successfully completed only with no penalised wrong pick.
                if (!wrongSelectedOnce)
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                // With a tutorial, the demo round is not reported and later challenges report
                // their id minus one, so challenge 3 is reported as 2. The empty strings record a
                // skip with no answer.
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
                // Finishes by invoking the action looked up by the game's TimeoutType.
                timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType].Invoke();
            }
            else
            {
                // Otherwise plays the part of the timeline tied to the picked option, starting at
                // its InteractionTimeOnTimeline.
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }
        }
    }

    /// <summary>
    /// Play optional animation based on correct answer and calculate usage for other challenge features like progress bar, game finish
    /// </summary>
    /// <param name="itemSeqId"></param>
    public async override void CheckForCorrectAnswer(int itemSeqId)
    {
        // The option's data is read before any await, so the pick is judged against the challenge
        // that was current when it was tapped.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();
        // Clears the endless wiggle and straightens every option before the result plays. Nulling
        // the field lets WiggleOptionInfinite start again later.
        if ((wiggleOptionCoroutine != null))
        {
            StopCoroutine(wiggleOptionCoroutine);
            wiggleOptionCoroutine = null;
        }
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localRotation = Quaternion.identity;
        }
        await WaitForSecondAsync(0.1f);
        if (tempIsCorrect)
        {
            uniGameControllerInstance.SwitchAvatar(true);
            // A correct option is enlarged to 1.1; StartChallenge sets it back to 1.
            tempOption.InteractionObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            Vector2 Pos = tempOption.InteractionObject.transform.gameObject.transform.position;
            RewardController.PlayRewardsWithAsync(Pos);
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    // The result string is "1" for correct and "0" for wrong. The option number is
                    // 1-based, so itemSeqId 0 is sent as "1".
                    base.QuestionAnswerResult((uniGameControllerInstance.CurrentChallengeId - 1), "1", (itemSeqId + 1).ToString());
                }

            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }
            // When options may be tapped again, TappedOnce marks a correct option as used; a wrong
            // pick clears it instead.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            correctAnsGivenForCurrentChallenge++;
            // Reaching the required count completes the challenge and turns off the option
            // colliders, so no further taps register. For example, when two correct picks are
            // needed, the second one does this.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // A completed challenge counts as successful only if wrongSelectedOnce is false. The
            // tutorial demo round never counts.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if ((!uniGameControllerInstance.GameData.IsFirstOppTutorial) || uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // In EntryExit any pick completes the challenge with a celebration, even though it is
            // still reported as "0".
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                // Otherwise the wrong option gets a wiggle started with false, unlike the true
                // that WiggleOptionInfinite passes. The avatar and sound effects switch with
                // false.
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2, false));
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
            }

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    base.QuestionAnswerResult((uniGameControllerInstance.CurrentChallengeId - 1), "0", (itemSeqId + 1).ToString());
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
            // The wrong option is dimmed to FadeValue rather than hidden; EntryExit leaves it
            // unchanged.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
            {
                // Every wrong pick raises this count, which CheckAnswer_OptionSelection compares
                // with 3.
                wrongAnsGivenCount++;
            }
        }
        // Runs after all counters are updated, so CheckAnswer_OptionSelection sees the new correct
        // and wrong counts. Being async void, it is started and not awaited.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    #endregion

    #region STATE_METHODS
    /// <summary>
    /// Play optional animation on challenge complete
    /// </summary>
    public async override void CorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();
        // Fewer correct picks than required leaves the challenge open. In that case the else
        // branch re-enables taps and restarts LastTouchTime and CurrentChallengeStartTime.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    if (tempOptionData.InteractionOptionData.IsCorrect)
                    {
                        FadeOutOptionSprites(tempOptionData, effectManagerInstance.FadeSpeed, 0);
                    }
                }
            }

            // The 0.8 second wait lets the fades play before the challenge is closed.
            await WaitForSecondAsync(0.8f);

            // Without a special animation, the challenge start time and the current time go to the
            // progress data, and then the update delegate runs. With a special animation, the
            // timeline either pauses for input or jumps to the skip time or the special animation
            // time.
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                AddChallengeProgressData(challengeStartTime, System.DateTime.Now.ToString());
                CallChallengeUpdateDelgate(false);
            }
            else
            {
                if (uniGameControllerInstance.GameData.IsInputRequiredForSpecialAnimation)
                {
                    PauseTimeline();
                }
                else
                {
                    SetVariablesForSkipTime();
                    CallOptionVisibilityDelegate();
                    if (uniGameControllerInstance.GameData.IsSpecialAnimSameAsSkip)
                    {
                        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
                    }
                    else
                    {
                        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);
                    }
                }
            }
        }
        else
        {
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }

    /// <summary>
    /// Play optional animation on SKIP button click
    /// </summary>
    public async override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            // The flag does not change inside the loop, so either every option fades out over 0.35
            // seconds or none does. SkipAnimFinished follows after 0.8 seconds.
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(tempOptionData, 0.35f);
            }
        }
        await WaitForSecondAsync(0.8f);
        SkipAnimFinished();
    }
    #endregion

    #region CUSTOM_METHODS
    public void FadeInOptions()
    {
        // Fades in the left middle word, then every option of the current challenge.
        StartCoroutine(effectManagerInstance.FadeInSprite(middleLeftWord.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            FadeInOptionSprites(tempOptionData);
        }
    }

    public void FadeLeftWord()
    {
        // Fades the left middle word to 0 over FadeSpeed.
        StartCoroutine(effectManagerInstance.FadeSprite(middleLeftWord.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0));
    }

    public void WiggleOption(Transform option)
    {
        // Starts a one-off wiggle with 0.5 that is not stored, so nothing here can stop it.
        StartCoroutine(effectManagerInstance.WiggleOption(option, 0.5f));
    }
    public void WiggleOptionInfinite(Transform option)
    {
        // The null check allows only one endless wiggle at a time. The stored reference is what
        // StopCoroutine later uses.
        if (wiggleOptionCoroutine == null)
        {
            wiggleOptionCoroutine = effectManagerInstance.WiggleOption(option, 0.5f, 2, true);
            StartCoroutine(wiggleOptionCoroutine);
        }
    }
    #endregion
}
