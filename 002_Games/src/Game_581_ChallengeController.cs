/*
 * Evaluates a tapped option and drives the feedback, reporting and timeline steps that follow.
 * CheckForCorrectAnswer reads the option's flags, plays effects, reports the result and updates
 * per-challenge counters. It then hands off to CheckAnswer_OptionSelection, which either skips
 * after a third penalised wrong answer, jumps the timeline to the option's time, or re-enables
 * clicking. Challenge data is always read as challengeInfoHolder[CurrentChallengeId - 1], so
 * challenge ids are 1-based while the list is 0-based. PlaySkipAnimation and FadeInOptions reset
 * option visuals around skips.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game_581_ChallengeController : ChallengeController
{
    #region Unity Inspector Variables

    /// <summary>
    /// Plays the reward effect at a correctly answered option's position; it is used without a null
    /// check, so it must be assigned.
    /// </summary>
    [SerializeField] private RewardController rewardController;
    #endregion

    #region  ChallengeController Override Methods

    /// <summary>
    /// Function Which checks the correct answer for the game based on Itemsequence
    /// </summary>
    /// <param name="itemSeqId">Itemsequesnce Id</param>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {

        // itemSeqId is a 0-based index into the current challenge's options and is reported as
        // itemSeqId + 1.
        bool isCorrectAns = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVissible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer currentOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();

        if (isCorrectAns)
        {

            audioManagerInstance.PlaySfxAudios(true);

            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?
                .GetComponent<AvatarController>()?
                .PlayAnimation("celebration");

            rewardController.PlayRewardsWithAsync(currentOption.InteractionObject.transform.position);
            // Activates the object at child index 1 of the option's parent and fades it in. The
            // option's collider is then disabled, so the option no longer receives taps.
            currentOption.InteractionObject.transform.parent.GetChild(1).gameObject.SetActive(true);

            StartCoroutine(effectManagerInstance.FadeInSprite(currentOption.InteractionObject.transform.parent.GetChild(1).gameObject.GetComponent<SpriteRenderer>(), 0.5f));
            currentOption.InteractionObject.GetComponent<Collider2D>().enabled = false;

            // In a first-opportunity tutorial, challenge 1 is not reported and later ids shift
            // down by one; for example, CurrentChallengeId 3 is reported as challenge 2.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if(uniGameControllerInstance.CurrentChallengeId!=1)
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }


            // Resetting TappedOnce lets the same option be tapped again when repeated taps are
            // allowed.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }


            // Counts this correct answer. Once the count reaches
            // TotalCorrectOptionsInEachChallenge (for example the 2nd of 2), the challenge
            // completes and option colliders are turned off.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

             // A completed challenge counts as successful only if no penalised wrong answer was
             // given in it and it isn't tutorial challenge 1.
             if (!wrongSelectedOnce && challengeCompleted  && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            StartCoroutine(effectManagerInstance.WiggleOption(currentOption.InteractionObject.transform));

            // In the EntryExit experience a wrong answer still completes the challenge with
            // positive feedback; other experiences get the negative sound and avatar.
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

            // Reported with result 0, using the same tutorial offset as correct answers.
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


            // Wrong options fade out only when fading is enabled globally and the experience is
            // not EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(currentOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }


            // The wrong answer is penalised unless this is guided practice whose challenge has no
            // incorrect-answer penalty. wrongAnsGivenCount feeds the skip-after-three check.
            if ( uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || 
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        //Maintains Option visibility after answer check based on the ShouldStayVisible field
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVissible);

        //Canstart WaitForAnswer IE.
        CheckAnswer_OptionSelection(itemSeqId, isCorrectAns);
    }

    /// <summary>
    /// This Method Processes The Game Functioning After A Correct/wrong Answer Has Been Selected
    /// </summary>
    /// <param name="itemSeqId">Itemseqence Opttion</param>
    /// <param name="tempIsCorrect">returns true for correct ans and returns false for incorrect ans</param>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Because this method is async void, callers continue immediately after the first await.
        // Once the correct total is reached, wrong choices fade out; in EntryExit, every option
        // other than itemSeqId fades instead.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            //Remove all the wrong selected options' sprite and collider
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }

      
        // Fires only on exactly the third penalised wrong answer. Options may fade back in, and
        // the skip waits FadeSpeed seconds so that fade can finish.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(0.1f);
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer currentOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                    FadeInOptionSprites(currentOption);
                }
            }
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge & tempIsCorrect)
        {
            // On the completing correct answer, the timeline pauses, waits 0.1 s, then jumps to
            // this option's InteractionTimeOnTimeline.
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(0.1f);
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
        else if (tempIsCorrect)
        {
             // A correct answer that doesn't complete the challenge resumes waiting only if the
             // timeline is paused, and it unlocks game options for further taps.
             await WaitForSecondAsync(0.1f);

            if (timeLineControllerInstance.isTimelinePaused)
            {
                canStartWaitForAnswer = true;
            }
            else
            {
                canStartWaitForAnswer = false;
            }
            StaticGameValues.CanClickGameOptions = true;
        }
        else
        {
            // A wrong answer with no skip, including EntryExit where the correct count was not
            // raised, pauses the timeline and jumps to the option's timeline time.
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(0.1f);
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }

    }

    /// <summary>
    /// Plays Skip Animations After a Challenge is Completed
    /// </summary>
    public override void PlaySkipAnimation()
    {
        // Updates skip state and option visibility, then jumps to the challenge's skip time. When
        // ShouldAllOptionsFadeInSkip is set, each option fades to 0 over 0.5 s, along with its
        // child-index-1 sprite.
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();

        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);


        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer currentOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {

                FadeOutOptionSprites(currentOption, 0.5f, 0.0f);
                StartCoroutine(effectManagerInstance.FadeSprite(currentOption.InteractionObject.transform.parent.GetChild(1).gameObject.GetComponent<SpriteRenderer>(), 0.5f, 0));
            }

        }

    }
    #endregion

    #region Custom Methods

    /// <summary>
    /// Fades The Visiblity For Options
    /// </summary>
    public void FadeInOptions()
    {
        //Loop through the options of the current challenge.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            // Each option's sprite fades in over 0.05 s, while the child-index-1 sprite that
            // correct answers reveal fades back to 0.
            StartCoroutine(effectManagerInstance.FadeInSprite(
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<SpriteRenderer>(), 0.05f));

            StartCoroutine(effectManagerInstance.FadeSprite(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.GetChild(1).gameObject.GetComponent<SpriteRenderer>(), 0.05f, 0));

        }
    }

    #endregion

}
