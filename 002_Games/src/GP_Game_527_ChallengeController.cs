/*
 * Runs one challenge of a timeline-driven choice game built on ChallengeController. Each challenge
 * shows two word sprites and bordered left and right options. StartChallenge loads the challenge's
 * word pair from midWords and shows the matching border child on both options, then jumps the
 * timeline and resets the options. QuestionFinished opens input or answers the tutorial demo.
 * CheckForCorrectAnswer scores a pick, gives a correct option its success border, reports and
 * counts the pick, and passes on to CheckAnswer_OptionSelection for fading and either a timeline
 * jump or a skip after three wrong picks. CorrectAnswerFinished and PlaySkipAnimation close the
 * challenge and fade both words out.
 */
using UnityEngine;

public class GP_Game_527_ChallengeController : ChallengeController
{

    #region PRIVATE_VARS
    /// <summary>
    /// Plays the reward effect at the world position of a correctly picked option.
    /// </summary>
    [SerializeField] private RewardController RewardController;
    /// <summary>
    /// Nothing in this class assigns it, so it stays 0 and tutorial challenge 1 auto-checks option
    /// 0.
    /// </summary>
    private int demoAnswerID;
    [SerializeField] GameObject firstWord;
    [SerializeField] GameObject secondWord;
    [SerializeField] GameObject leftOption;
    [SerializeField] GameObject rightOption;
    /// <summary>
    /// Holds one word pair per challenge, indexed by challenge id minus one, so it needs at least
    /// as many entries as there are challenges.
    /// </summary>
    [SerializeField] MidWords[] midWords;
    #endregion
    #region CHALLENGE_METHODS

    /// <summary>
    /// Play optional challenge start animation
    /// Any functionality that needs to be performed before challenge starts could be added here
    /// </summary>
    public async override void StartChallenge()
    {
        // The words and borders are set before the timeline jump, so the start frame already shows
        // this challenge's content. Challenge ids count from 1, so entry 0 serves challenge 1.
        UpdateMidWords();
        UpdateBorders();
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        // Sets every option back to scale 1 after the 1.1 a correct pick leaves, and clears its
        // rotation.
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

    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;

        uniGameControllerInstance.SwitchAvatar(true);
        // When prompt and question share one clip, this method also runs at the end of the prompt.
        // The first call after the question clears QuestionNotPrompt; any later call goes to
        // PromptFinished and stops here.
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
            // The timeline holds on the question while taps are allowed and the wait for an answer
            // starts.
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
        // Once every required correct option is found, wrong options fade, or in EntryExit all
        // options but the picked one fade. With two required, only the second correct pick reaches
        // this.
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
        // Tutorial challenge 1 ends here, without a pause or a jump.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(0.1f);
            // The count is raised before this call, so the third wrong pick, exactly 3, skips the
            // challenge instead of jumping the timeline.
            if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
            {
                if (effectManagerInstance.ShouldWrongAnswerShowBack)
                {
                    // Shows all options again and waits one FadeSpeed before reporting the skip.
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
                // The tutorial demo is not reported and later ids shift down by one, so challenge
                // 4 reports as 3. The empty strings mean no answer was given.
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
                // Continues with the action looked up by the game's TimeoutType.
                timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType].Invoke();
            }
            else
            {
                // Plays the picked option's own section of the timeline from its
                // InteractionTimeOnTimeline.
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
        // Rotations are cleared first here. The wrong branch clears them again just before
        // starting its wiggle.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localRotation = Quaternion.identity;
        }
        // The option data is read before the await, tying the pick to the challenge current at tap
        // time.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();

        await WaitForSecondAsync(0.1f);
        if (tempIsCorrect)
        {
            uniGameControllerInstance.SwitchAvatar(true);
            // The correct option switches to its success border before it is enlarged to 1.1.
            UpdateBorderForCorrectAnswer(tempOption.InteractionObject);
            tempOption.InteractionObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            Vector2 Pos = tempOption.InteractionObject.transform.gameObject.transform.position;
            RewardController.PlayRewardsWithAsync(Pos);
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    // "1" marks a correct pick, and the option number is sent 1-based, so
                    // itemSeqId 2 becomes "3".
                    base.QuestionAnswerResult((uniGameControllerInstance.CurrentChallengeId - 1), "1", (itemSeqId + 1).ToString());
                }

            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }
            // With repeat taps allowed, a correct option is flagged TappedOnce; a wrong one has
            // the flag cleared.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            correctAnsGivenForCurrentChallenge++;
            // Reaching TotalCorrectOptionsInEachChallenge completes the challenge and disables the
            // option colliders so no more taps register.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // Counts as a successful challenge only with no penalised wrong pick, and never in the
            // tutorial demo round.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if ((!uniGameControllerInstance.GameData.IsFirstOppTutorial) || uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // EntryExit treats any pick as finishing the challenge and celebrates it, while still
            // reporting "0".
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localRotation = Quaternion.identity;
                }
                // A wrong pick starts a wiggle with false on that option, and the avatar and sound
                // effects switch with false.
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
            // Dims the wrong option to FadeValue unless the group is EntryExit.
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
        // Called last so the counts above are current. CheckAnswer_OptionSelection is async void
        // and is not awaited.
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
        // If correct picks are still missing, the else branch reopens input and restarts
        // LastTouchTime and CurrentChallengeStartTime.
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

            // Gives the correct-option fades 0.8 seconds before the challenge is closed.
            await WaitForSecondAsync(0.8f);

            // Either records progress with the challenge start time and the current time and fires
            // the update delegate, or runs the special animation. That animation either waits for
            // input or jumps to the skip time or the special animation time.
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
            // Both words fade out once the challenge is complete, whichever closing path was
            // taken.
            FadeOutMidWords();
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
        // On skip the two words fade out first. After that the options fade over 0.35 seconds if
        // ShouldAllOptionsFadeInSkip is set, and SkipAnimFinished runs after 0.8 seconds.
        FadeOutMidWords();
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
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
        // Fades in every option of the current challenge; the word sprites are left unchanged.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            FadeInOptionSprites(tempOptionData);
        }
    }

    public void FadeInFirstWord()
    {
        // Fades in the first word of the current pair over FadeSpeed.
        StartCoroutine(effectManagerInstance.FadeInSprite(firstWord.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
    }

    public async void FadeInMidWords()
    {
        // Cross-fades the pair: firstWord starts fading to 0 over 0.5 seconds, and 0.2 seconds
        // later secondWord starts fading in, so for a while both are partly visible.
        StartCoroutine(effectManagerInstance.FadeSprite(firstWord.GetComponent<SpriteRenderer>(), 0.5f, 0f));
        await WaitForSecondAsync(0.2f);
        StartCoroutine(effectManagerInstance.FadeInSprite(secondWord.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
    }
    public void FadeOutMidWords()
    {
        // Fades both words to 0 at the same time over FadeSpeed.
        StartCoroutine(effectManagerInstance.FadeSprite(firstWord.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0f));
        StartCoroutine(effectManagerInstance.FadeSprite(secondWord.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0f));
    }

    private void UpdateMidWords()
    {
        // Loads this challenge's word pair into the two renderers; challenge 2 reads midWords[1].
        firstWord.GetComponent<SpriteRenderer>().sprite = midWords[uniGameControllerInstance.CurrentChallengeId - 1].firstWord;
        secondWord.GetComponent<SpriteRenderer>().sprite = midWords[uniGameControllerInstance.CurrentChallengeId - 1].secondWord;
    }

    public void WiggleOption(Transform option)
    {
        // Starts a one-off wiggle with 0.5 that is not stored, so nothing here stops it.
        StartCoroutine(effectManagerInstance.WiggleOption(option, 0.5f));
    }

    void UpdateBorders()
    {
        // Hides every child of both options, then shows child i, so challenge 3 shows child 2.
        // Each option therefore needs more children than the highest challenge index used.
        int i = uniGameControllerInstance.CurrentChallengeId - 1;
        for (int j = 0; j < leftOption.transform.childCount; j++)
        {
            leftOption.transform.GetChild(j).gameObject.SetActive(false);
        }
        for(int j = 0; j < rightOption.transform.childCount;j++)
        {
            rightOption.transform.GetChild(j).gameObject.SetActive(false);
        }
        leftOption.transform.GetChild(i).gameObject.SetActive(true);
        rightOption.transform.GetChild(i).gameObject.SetActive(true);
    }
    void UpdateBorderForCorrectAnswer(GameObject option)
    {
        // Hides all children of the picked option and shows child 3, the fourth, so the option
        // needs at least four children.
        for (int j = 0; j < option.transform.childCount; j++)
        {
            option.transform.GetChild(j).gameObject.SetActive(false);
        }
        option.transform.GetChild(3).gameObject.SetActive(true);
    }
    #endregion
}

/// <summary>
/// Serializable so the inspector can fill the midWords array with one sprite pair per challenge.
/// </summary>
[System.Serializable]
public class MidWords
{
    public Sprite firstWord;
    public Sprite secondWord;
}
