/*
 * Drives the challenges of a timeline-driven option game and supplies the frame sprites for its
 * intro. StartChallenge prepares the options. CheckForCorrectAnswer judges each pick and updates
 * the shared correct and wrong counters before calling CheckAnswer_OptionSelection to fade options
 * and seek or pause the timeline. CorrectAnswerFinished then either reopens input for more picks
 * or ends the challenge. Challenge ids are 1-based, so every list lookup subtracts one.
 * SetIntroSprites reads the step counter of the Game_575_Intro_InteractionManager found in Awake,
 * so the frames follow the intro's progress.
 */
using UnityEngine;

public class Game_575_ChallengeController : ChallengeController
{
    [SerializeField] private SpriteRenderer frontFrame;
    [SerializeField] private SpriteRenderer backFrame;
    [SerializeField] private RewardController rewardController;
    /// <summary>
    /// One front/back pair per intro step, indexed by IntroOppNo - 1, so step 1 uses element 0;
    /// frontFrame and backFrame receive the pair.
    /// </summary>
    [SerializeField] private IntroSprite[] introSprites;

    /// <summary>
    /// Marked serializable so the pairs show up in the Inspector as elements of introSprites.
    /// </summary>
    [System.Serializable]
    public class IntroSprite
    {
        public Sprite frontSprite;
        public Sprite backSprite;
    }

    private Game_575_Intro_InteractionManager game_575_Intro_InteractionManager;

    public override void Awake()
    {
        // Base initialization is kept. FindObjectOfType returns the first active match, so one
        // intro manager is expected in the scene.
        base.Awake();
        game_575_Intro_InteractionManager = FindObjectOfType<Game_575_Intro_InteractionManager>();
    }

    public async override void StartChallenge()
    {
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        // The next-challenge delegate is raised 0.05 s after the seek rather than in the same
        // frame.
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();

        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                var tempContainerData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(tempContainerData);
                // Each option is faded in and also given a scale animation; the 1, 1 arguments
                // used here contrast with the 0, 0 used when options are hidden at challenge end.
                StartCoroutine(effectManagerInstance.ScaleObject(tempContainerData.InteractionObject, effectManagerInstance.FadeSpeed, 1, 1));
            }
        }
    }

    /// <summary>
    /// itemSeqId is the 0-based index into the current challenge's options and is reported one
    /// higher, so index 2 is sent as "3".
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempContainerData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        if (isCorrect)
        {
            uniGameControllerInstance.SwitchAvatar(isCorrect);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            // Grows the option by a tenth of its current scale, so (2, 2, 1) becomes (2.2, 2.2,
            // 1.1). No sound effect is triggered on this path.
            tempContainerData.InteractionObject.transform.localScale += (tempContainerData.InteractionObject.transform.localScale / 10);
            rewardController.PlayRewardsWithAsync(tempContainerData.InteractionObject.transform.position);

            // Under IsFirstOppTutorial, picks in challenge 1 are not reported and later ids are
            // sent one lower, so challenge 2 is reported as 1.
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

            correctAnsGivenForCurrentChallenge += 1;
            // Reaching TotalCorrectOptionsInEachChallenge completes the challenge. With a target
            // of 3, the third correct pick sets challengeCompleted, turns the option colliders off
            // and clears TappedOnce on the chosen option.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // Only a challenge finished with no penalized wrong pick adds to
            // SuccessfullCompleteChallenges, and the tutorial's first challenge never does.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial ||
                    (uniGameControllerInstance.GameData.IsFirstOppTutorial 
                    && uniGameControllerInstance.CurrentChallengeId != 1))
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
                }
            }
        }
        else
        {
            // EntryExit accepts any choice: a wrong pick completes the challenge with a
            // celebration but still reports "0" and leaves the correct count unchanged.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                audioManagerInstance?.PlaySfxAudios(false);
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2, false));
                uniGameControllerInstance.SwitchAvatar(isCorrect);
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

            // The wrong option fades only when the static flag allows it and the experience is not
            // EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempContainerData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // The penalty applies everywhere except GuidedPractice, where the challenge's
            // IncorrectAnswerHasPenlty flag decides; it sets wrongSelectedOnce and raises the
            // count that the three-wrong skip checks.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice
                && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount += 1;
            }
        }

        // Visibility and timeline handling run last, because CheckAnswer_OptionSelection reads the
        // counters updated above.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once the correct target is met, options are faded. In EntryExit, besides
        // FadeOtherOptions, every option that has an object is faded to alpha 0 and scaled with 0,
        // 0, including the chosen one.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);

                for(int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
                    {
                        var tempContainerData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                        StartCoroutine(effectManagerInstance.FadeSprite(tempContainerData.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0));
                        StartCoroutine(effectManagerInstance.ScaleObject(tempContainerData.InteractionObject, effectManagerInstance.FadeSpeed, 0, 0));
                    }
                }
            }
        }

        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        // The skip needs the game flag and exactly 3 penalized wrong picks. It fades every option
        // to alpha 0, reports an empty result, marks the challenge as timed out and ends through
        // SkipAnimFinished.
        if(uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if(effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for(int i = 0; i <challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    var tempContainerData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempContainerData);
                }
            }

            for(int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                if(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
                {
                    var tempContainerData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    StartCoroutine(effectManagerInstance.FadeSprite(tempContainerData.InteractionObject.GetComponent<SpriteRenderer>(),
                    effectManagerInstance.FadeSpeed, 0));
                }
            }

            // The 0.6 s wait lets the fade run before the scale coroutines start; the visibility
            // delegate and result reporting follow another 0.75 s later.
            await WaitForSecondAsync(0.6f);
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
                {
                    var tempContainerData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    StartCoroutine(effectManagerInstance.ScaleObject(tempContainerData.InteractionObject, effectManagerInstance.FadeSpeed, 0,0));

                }
            }
            CallOptionVisibilityDelegate();

            await WaitForSecondAsync(0.75f);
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
            // Otherwise the timeline seeks to the chosen option's interaction time, and for a
            // correct pick it is paused for 1.5 s before it resumes.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            if (tempIsCorrect)
            {
                timeLineControllerInstance.Pause();
                await WaitForSecondAsync(1.5f);
                // Unity's implicit bool is false if the controller was destroyed during the wait,
                // so Play is skipped then.
                if (timeLineControllerInstance)
                {
                    timeLineControllerInstance.Play();
                }
            }
        }
    }

    /// <summary>
    /// While correct picks are still missing, this only reopens input. Once the target is met it
    /// may fade options, waits 0.8 s and then either records progress or moves into the special
    /// animation.
    /// </summary>
    public async override void CorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();

        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                // Correct options fade to alpha 0, while every other option is hidden at once by
                // zero scale.
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    var tempContainerData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    if (tempContainerData.InteractionOptionData.IsCorrect)
                    {
                        FadeOutOptionSprites(tempContainerData, effectManagerInstance.FadeSpeed, 0);
                    }
                    else
                    {
                        tempContainerData.InteractionObject.transform.localScale = Vector3.zero;
                    }
                }
            }

            await WaitForSecondAsync(0.8f);

            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                // Progress is stored with challengeStartTime and the current local time as a
                // string before the challenge update delegate is raised with false.
                AddChallengeProgressData(challengeStartTime, System.DateTime.Now.ToString());
                CallChallengeUpdateDelgate(false);
            }
            else
            {
                // When input is required the timeline is only paused and left waiting. Otherwise
                // skip state is set and the timeline seeks to either the skip time or the
                // special-animation time.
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
            // The chained assignment gives the idle timer and the challenge start the same
            // Time.time value.
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }

    /// <summary>
    /// Valid only while IntroOppNo is between 1 and introSprites.Length; for example, step 2 shows
    /// introSprites[1] on both frames.
    /// </summary>
    public void SetIntroSprites()
    {
         frontFrame.sprite = introSprites[game_575_Intro_InteractionManager.IntroOppNo - 1].frontSprite;
         backFrame.sprite = introSprites[game_575_Intro_InteractionManager.IntroOppNo - 1].backSprite;
    }

}
