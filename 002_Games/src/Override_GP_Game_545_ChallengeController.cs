using System;
using UnityEngine;

/// <summary>
/// This game contains multiple challenges
/// StartChallenge -> Changes the Framesprite to match the challenge sprite, sets the rotation and scale of each option to the default value
/// CheckForCorrectAnswer -> gets called when an option is clicked
/// changes the frame of the correct option to green, enlarges it and plays the rewards
/// for each wrong option the wrong option counter gets increased, wiggles it, checks the sound and calls CheckAnswer_OptionSelection to handle the path/timeline correctly
/// the SkipAnimFinished calls the ManageOptionColliderActivation method with a false parameter to have no interactions after the challenge is finished
/// FadeInOptionSpritesNew exists to fade in the option sprites including the override fading sprites
/// FadeInBigOptions fades in the big options
/// </summary>
public class Override_GP_Game_545_ChallengeController : ChallengeController
{
    [SerializeField] private RewardController rewardManager;
    private Coroutine WiggleCoroutine;
    private Coroutine optionCoroutine;
    private GameObject WigglingObj;
    [SerializeField] private Sprite GreenSprite;
    [SerializeField] private Sprite YellowSprite;
    [SerializeField] private Sprite PurpleSprite;
    [SerializeField] private Sprite RedSprite;

    /// <summary>
    /// sets up the challenge
    /// </summary>
    public override async void StartChallenge()
    {
        //jump to the start of the challenge
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);

        // The short wait after the jump gives the timeline a moment to settle before the
        // next-challenge setup reads or changes option state.
        await WaitForSecondAsync(0.05f);

        CallInitNextChallengeDelegate();


        // Clearing the stored object means StopWiggleOptions has nothing stale from the previous
        // challenge to reset.
        WigglingObj = null;

        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(item);
            }
        }

        //reset graphics
        for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            var currenItem = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            currenItem.InteractionObject.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            currenItem.InteractionObject.transform.rotation = Quaternion.identity;
        }


        // Each challenge gets its own frame colour. Ids outside 1–3 leave the frames unchanged.
        switch (uniGameControllerInstance.CurrentChallengeId)
        {
            case 1:
                SwitchFrames(1, YellowSprite);
                break;
            case 2:
                SwitchFrames(2, PurpleSprite);
                break;
            case 3:
                SwitchFrames(1, RedSprite);
                break;
        }

    }

    /// <summary>
    /// class that determines what needs to happen after the option with itemSeqId gets selected
    /// </summary>
    /// <param name="itemSeqId"></param>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        var isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        var isVisibleAfterCheck = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData
            .ShouldStayVisible;
        var optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // A wiggle still running from an earlier tap is stopped first. The tapped option is then
        // straightened so its rotation starts from identity.
        if (WiggleCoroutine != null)
        {
            StopCoroutine(WiggleCoroutine);
            optionData.InteractionObject.transform.rotation = Quaternion.identity;
            WiggleCoroutine = null;
        }

        SetVariablesBeforeAnswerCheck();
        if (isCorrect)// If answer was a right one
        {
            audioManagerInstance.PlaySfxAudios(true);
            rewardManager.PlayRewardsWithAsync(optionData.InteractionObject.transform.position);
            // The frame is expected at index 1 of OverrideFadingSprites. This assumes the array
            // has at least two entries.
            optionData.InteractionOptionData.OverrideFadingSprites[1].gameObject.GetComponent<SpriteRenderer>().sprite = GreenSprite;

            EnlargeCorrectOption(optionData.InteractionObject);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            // In challenge 2 the parent's rotation is also zeroed, so a correct option whose
            // wiggle was cut short does not stay tilted.
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                if(optionCoroutine!= null)
                    StopCoroutine(optionCoroutine);
                optionData.InteractionObject.transform.parent.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }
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
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)//Check if wrong option touchable multiple numbers of times.
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)//Check if correct option touchable multiple numbers of times.
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // A challenge counts as successfully completed only if it finished with no penalised
            // wrong tap. The tutorial challenge 1 is left out of the count.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId !=1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
            }
        }
        else //if answer was wrong
        {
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

            WiggleOptions(optionData.InteractionObject);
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
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)//Check if wrong option touchable multiple numbers of times.
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(optionData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            if(uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || 
               (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                // wrongSelectedOnce stops this challenge from counting as successful later, even
                // if the correct option is found afterwards.
                wrongSelectedOnce = true;
                wrongAnsGivenCount += 1;
            }
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                !ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)
            {
                wrongAnsGivenCount += 1;
            }

        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, isVisibleAfterCheck);

        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    /// <summary>
    /// function to check if the correct answer is selected.
    /// if all correct options are select end the challenge
    /// </summary>
    /// <param name="itemSeqId"></param>
    /// <param name="tempIsCorrect"></param>

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Fading happens only once every required correct option has been found. Before that, the
        // options stay as they are.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
                FadeOptionsAfterCorrect();
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }
        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f); //delay needed to take the answer

        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(item);
                }
            }
            // The option visibility is refreshed before the fade wait, so a skipped challenge
            // shows all options while they fade back in.
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);

            // A challenge skipped after three mistakes increments the completed-challenge count
            // only with no penalised wrong pick.
            if (!wrongSelectedOnce)
                uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
            SkipAfter3WrongAns();
        }
        else
        {
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    /// <summary>
    /// skips the autoanimation and handles some logic from the calling function
    /// </summary>
    public override void SkipAnimFinished()
    {
        // The timeout flag is cleared and the colliders are turned off, so no further taps or
        // timeout handling touch the finished challenge.
        isChallengeTimeOut = false;
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.CanClickGameOptions = false;
        ManageOptionColliderActivation(false);
        // The challenge's start time and the current local time are recorded as a string to log
        // how long the challenge took.
        AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
        CallChallengeUpdateDelgate(false);
    }


    /// <summary>
    /// skips the challenge to its skip time stamp and calls some logic to finish
    /// </summary>
    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();

        // Before jumping to the challenge's skip time, the skip state and the option visibility
        // are set.
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);

        for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                // A duration of 0.35 s with a target alpha of 0 fully hides every option during
                // the skip animation.
                FadeOutOptionSprites(item, 0.35f, 0.0f);
            }
        }
    }


    /// <summary>
    /// makes the gameobject wiggle and stores that object if the wiggle sequence is interupted
    /// </summary>
    /// <param name="gameObject"></param>
    public void WiggleOptions(GameObject gameObject)
    {
        optionCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(gameObject.transform, 0.4f, 2, false));
        // The object is stored so StopWiggleOptions can put its rotation back after stopping the
        // coroutine.
        WigglingObj = gameObject;
    }

    /// <summary>
    /// custom option stopping with changed ending rotation based on game 545
    /// </summary>
    public void StopWiggleOptions()
    {

        if (optionCoroutine != null)
        {
            StopCoroutine(optionCoroutine);
            // A stopped wiggle can end at any angle, so the local rotation is set back to
            // identity.
            WigglingObj.transform.localRotation = Quaternion.identity;
            optionCoroutine = null;
            WigglingObj = null;
        }
    }

    /// <summary>
    /// makes the clicked gameobject bigger to emphasize the correct option
    /// </summary>
    /// <param name="optionObj"></param>
    public void EnlargeCorrectOption(GameObject optionObj)
    {
        // The scale is set to an absolute 1.1 rather than multiplied, so tapping the same option
        // again does not keep growing it.
        optionObj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }


    /// <summary>
    /// mirror of the FadeInOptionSprites, used in task 545
    /// </summary>
    /// <param name="item"></param>
    protected void FadeInOptionSpritesNew(OptionDataContainer item)
    {
        // An option already above 0.9 alpha is not faded again. The override sprites are used when
        // the option has several sprites, or when its main sprite is already visible.
        if (!(uniGameControllerInstance.GameData.OptionHasMultipleSprites) && item.InteractionObject.GetComponent<SpriteRenderer>().color.a < 0.9f)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(item.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
        }
        else
        {
            for (var i = 0; i < item.InteractionOptionData.OverrideFadingSprites.Length; i++)
            {
                if (item.InteractionOptionData.OverrideFadingSprites[i].GetComponent<SpriteRenderer>().color.a < 0.9f)
                {
                    StartCoroutine(effectManagerInstance.FadeInSprite(item.InteractionOptionData.OverrideFadingSprites[i].GetComponent<SpriteRenderer>(), 0.45f));
                }
            }
        }
    }

    /// <summary>
    /// used in task 545 to fade in all options
    /// </summary>
    public void FadeInAllOptions()
    {
        for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            // The loop stops at the first option with id 2, so only the options listed before it
            // fade in.
            if (item.InteractionOptionData.OptionId == 2)
            {
                return;
            }
            FadeInOptionSpritesNew(item);
            item.InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    /// <summary>
    /// used in task 545 to fade in all big options
    /// </summary>
    public void FadeInBigOptions()
    {
        for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (item.InteractionOptionData.OptionId == 2)
            {
                FadeInOptionSpritesNew(item);
                item.InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().color =  Color.white;
            }
        }
    }

    /// <summary>
    /// to fade out all wrong options when a correct options was clicked in task 545
    /// </summary>
    public void FadeOptionsAfterCorrect()
    {
        for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            // Only options not marked correct fade, so every correct option stays visible after
            // completion.
            if (!item.InteractionOptionData.IsCorrect)
            {
                foreach (var option in item.InteractionOptionData.OverrideFadingSprites)
                {
                    StartCoroutine(effectManagerInstance.FadeSprite(option.GetComponent<SpriteRenderer>(), 0.35f, 0.0f));
                }
            }
        }
    }

    public void FadeOutEveryOptionAfterOpp()
    {
        for (var j = 0; j < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; j++)
        {
            foreach (var item in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].InteractionOptionData.OverrideFadingSprites)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(item.GetComponent<SpriteRenderer>(), 0.35f, 0.0f));
            }
        }
    }


    /// <summary>
    /// switches the frames of the options to indicate the challenge change for task545
    /// </summary>
    /// <param name="currentchallengeId"></param>
    /// <param name="sprite"></param>
    public void SwitchFrames(int currentchallengeId, Sprite sprite)
    {
        for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }
}
