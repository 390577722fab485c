/*
 * Runs this game's challenges on the shared challenge controller with its own answer scoring.
 * StartChallenge jumps the timeline to the challenge start and can hide the options for a later
 * fade-in. QuestionFinished then either waits for a tap or answers by itself.
 * CheckForCorrectAnswer stops any running wiggle, scores and reports the pick and updates the
 * counters. CheckAnswer_OptionSelection then fades options, pauses the timeline, and either jumps
 * to the option's timeline point or skips after three counted wrong picks.
 */
using UnityEngine;
/// <summary>
/// Challenge controller for this game: challenge 1 of a tutorial game plays a demo answer itself,
/// and the controller tracks one short wiggle and one endless wiggle so each can be stopped and
/// its rotation reset.
/// </summary>
public class Override_Game_578_ChallengeController : ChallengeController
{

    /// <summary>
    /// Handle of the short wrong-pick wiggle, paired with wigglingObj. WiggleObject sets both and
    /// StopWiggle clears both.
    /// </summary>
    Coroutine wigggleCoroutine;
    /// <summary>
    /// 0-based option index that QuestionFinished passes to CheckForCorrectAnswer for the
    /// self-answered challenge, so the third option is used.
    /// </summary>
    int demoAnswerID = 2;
    GameObject wigglingObj;
    /// <summary>
    /// Durations passed to WiggleOption: 0.4 seconds for the wrong-pick wiggle and 1 second for the
    /// endless one.
    /// </summary>
    private float incorrectWiggleDuration = 0.4f;
    private float infiniteWiggleDuration = 1f;
    /// <summary>
    /// Handle of the endless wiggle, paired with infinitewigglingObj and set by
    /// InfiniteWiggleObject.
    /// </summary>
    Coroutine infinteWiggle;
    GameObject infinitewigglingObj;
    /// <summary>
    /// Assigned in the inspector and used for the reward effect on a correct pick.
    /// </summary>
    [SerializeField]
    RewardController rewardController;
    /// <summary>
    /// Async void: the caller regains control at the 0.05-second wait, and the init delegate and
    /// option hiding run after it.
    /// </summary>
    public override async void StartChallenge()
    {
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                // White at alpha 0 makes each option invisible now so a later fade-in can show it.
                // Every option object needs a SpriteRenderer.
                Color colour = Color.white;
                colour.a = 0;
                item.InteractionObject.GetComponent<SpriteRenderer>().color = colour;
            }
        }
    }

    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);
        // When the prompt is the same as the question, a call with QuestionNotPrompt set clears
        // that flag and continues as a question end. A call with the flag clear is handed to
        // PromptFinished and returns.
        if (uniGameControllerInstance.GameData.IsPromptSameAsQustion)
        {
            if (QuestionNotPrompt == true)
            {
                QuestionNotPrompt = false;
            }
            else
            {
                PromptFinished();
                return;
            }
        }


        // Challenges wait for a tap, except challenge 1 of a tutorial game. Challenge 1 only gets
        // here in a game without the tutorial, and then the tutorial hand shows.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            // The timeline holds on the question while clicks and waiting for an answer are
            // enabled.
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            if (uniGameControllerInstance.CurrentChallengeId == 1)
            {
                TutHandSwitch(true);
            }
        }
        else
        {
            // Challenge 1 of a tutorial game answers itself with the demo option instead of
            // waiting for input.
            CheckForCorrectAnswer(demoAnswerID);
        }
    }
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer options = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        // Both wiggles are stopped before scoring so a new tap straightens the options first.
        // StopWiggle and the parameterless StopInfinteWiggle do no null checks themselves, hence
        // the checks here.
        if (wigggleCoroutine != null)
        {
            StopWiggle();
        }
        if (infinteWiggle != null)
        {
            StopInfinteWiggle();
        }
        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios(correctAnswerSfxIndex: true);

            uniGameControllerInstance.SwitchAvatar(true);
            (activeAvatar?.GetComponent<AvatarController>())?.PlayAnimation("celebration");

            rewardController.PlayRewardsWithAsync(options.InteractionObject.transform.position);
             // The mouse-over effect plays on a correct pick only in challenge 1 and only when the
             // effect manager enables it.
             if(uniGameControllerInstance.CurrentChallengeId == 1 && effectManagerInstance.IsMouseOverEffect)
            {
                StartCoroutine(VisualEffetManager.MouseOverEffect(options.InteractionObject));
            }
            // Tutorial games do not report challenge 1 and report later challenges one lower, so
            // challenge 3 is reported as 2. The option number is 1-based.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());


            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            // The pre-increment counts this pick first. With 2 required, the second correct pick
            // completes the challenge and turns the option colliders off.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Success is counted at the moment of completion if no wrong pick came earlier, except
            // in challenge 1 of a tutorial game.
            if (wrongSelectedOnce == false && challengeCompleted == true)
            {
                if (!(uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId == 1))
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }


        }
        else
        {
            // In EntryExit a wrong pick ends the challenge with the correct sound and the
            // celebration; other experiences play the wrong sound.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(correctAnswerSfxIndex: true);
                uniGameControllerInstance.SwitchAvatar(true);
                (activeAvatar?.GetComponent<AvatarController>())?.PlayAnimation("celebration");
            }
            else
            {
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(correctAnswerSfxIndex: false);
            }

            // The wiggle's handle is kept so the next tap can stop it and reset the option's
            // rotation.
            WiggleObject(options.InteractionObject);
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            // The wrong option fades only with the global flag on and outside EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(options, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                wrongAnsGivenCount++;

        }
        // CheckAnswer_OptionSelection is async void, so this method returns at its first await.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    /// <summary>
    /// Once enough correct picks are in, options fade through FadeWrongOptionsNew, or
    /// FadeOtherOptions in EntryExit. The timeline then pauses for a 0.1-second wait, after which
    /// the three-miss skip runs or the timeline jumps to the tapped option's
    /// InteractionTimeOnTimeline.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptionsNew(tempIsCorrect);
            }
            else
                FadeOtherOptions(itemSeqId);
        }
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        // The skip marks the challenge as succeeded only with no penalised wrong pick, and records
        // an empty result, with the tutorial offset used for answers.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Options faded after wrong picks are faded back in, and the wait of one FadeSpeed
            // lets that fade run before the result is recorded.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(item);
                }
            }
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            if (!wrongSelectedOnce)
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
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

            // Runs the action registered for the game's TimeoutType.
            timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType]();

        }
        else
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
    }

    /// <summary>
    /// Sets skip state, runs the visibility delegate and jumps to the challenge's skip time. When
    /// ShouldAllOptionsFadeInSkip is on, every option then fades to 0 over 0.5 seconds.
    /// </summary>
    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);


        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(item, 0.5f, 0.0f);
            }
        }
    }
    /// <summary>
    /// Fades the object's SpriteRenderer in over 0.5 seconds, so the object needs that component.
    /// </summary>
    public void FadeInObjectGiven(GameObject obj)
    {
        StartCoroutine(effectManagerInstance.FadeInSprite(obj.GetComponent<SpriteRenderer>(), 0.5f));
    }

    /// <summary>
    /// Fades the object's SpriteRenderer to fade value 0 over 0.5 seconds.
    /// </summary>
    public void FadesnewObjectGiven(GameObject obj)
    {
        StartCoroutine(effectManagerInstance.FadeSprite(obj.GetComponent<SpriteRenderer>(), 0.5f, 0));
    }
    /// <summary>
    /// Starts a non-endless wiggle of 2 cycles at incorrectWiggleDuration and records the handle
    /// and the object for StopWiggle.
    /// </summary>
    public void WiggleObject(GameObject obj)
    {
        wigggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, incorrectWiggleDuration, 2, false));
        wigglingObj = obj;
    }

    /// <summary>
    /// A call for the object that already has a running endless wiggle returns early, so no second
    /// coroutine stacks on it.
    /// </summary>
    public void InfiniteWiggleObject(GameObject obj)
    {
        if (infinitewigglingObj == obj && infinteWiggle != null)
            return;
        infinteWiggle = StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, infiniteWiggleDuration, 2, true));
        infinitewigglingObj = obj;
    }

    /// <summary>
    /// Stops the short wiggle, straightens its object and clears both fields. Callers must first
    /// check that wigggleCoroutine is not null, as CheckForCorrectAnswer does.
    /// </summary>
    public void StopWiggle()
    {
        StopCoroutine(wigggleCoroutine);
        wigglingObj.transform.rotation = Quaternion.identity;
        wigggleCoroutine = null;
        wigglingObj = null;
    }
    /// <summary>
    /// Stops the endless wiggle, if one is running, and straightens its object.
    /// </summary>
    public void StopInfinteWiggle(GameObject obj)
    {
        if(infinteWiggle != null)
        {
            if (infinitewigglingObj != null)
                infinitewigglingObj.transform.rotation = Quaternion.identity;
            StopCoroutine(infinteWiggle);

        }

        // Both fields are cleared whether or not a wiggle ran, so the next InfiniteWiggleObject
        // call starts a new wiggle for any object.
        infinteWiggle = null;
        infinitewigglingObj = null;
    }
    /// <summary>
    /// Does what the overload does but without null checks, so an endless wiggle must be running
    /// when it is called.
    /// </summary>
    public void StopInfinteWiggle()
    {
        StopCoroutine(infinteWiggle);
        infinitewigglingObj.transform.rotation = Quaternion.identity;
        infinteWiggle = null;
        infinitewigglingObj = null;

    }
    /// <summary>
    /// Runs only after a correct pick with ShouldOptionsFadesAfterCorrectAnswer on. Each option not
    /// marked IsCorrect fades to 0 at FadeSpeed, so correct options stay visible even if they were
    /// not tapped.
    /// </summary>
    protected void FadeWrongOptionsNew(bool tempIsCorrect)
    {
        if (effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer & tempIsCorrect)
        {
            for (int j = 0; j < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; j++)
            {
                OptionDataContainer optionItem = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j];
                if (!optionItem.InteractionOptionData.IsCorrect)
                {
                    FadeOutOptionSprites(optionItem, effectManagerInstance.FadeSpeed, 0f);
                }
            }
        }
    }


}
