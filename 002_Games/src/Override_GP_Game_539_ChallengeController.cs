/*
 * Runs the same challenge flow as Game 538, with its own option setup, feedback and wiggle
 * tracking. At start, if ShouldOptionsFadeInOnStart is set, every option is reset to unit scale
 * and made fully transparent, and child 0 gets this challenge's background sprite.
 * CheckForCorrectAnswer first stops any running wiggle, resetting rotation through the stored
 * object. A correct pick gets audio, a celebration, a 1.1 scale and the green background, and
 * every wrong pick wiggles the option. Wiggles are kept as Coroutine handles paired with the
 * object they move, so the Stop methods can end them and restore rotation.
 */
using System;
using UnityEngine;

public class Override_GP_Game_539_ChallengeController : ChallengeController
{
    /// <summary>
    /// Option index QuestionFinished passes to CheckForCorrectAnswer in the tutorial's first
    /// challenge.
    /// </summary>
    private int demoAnswerID;
    /// <summary>
    /// The one-shot wiggle handle and its object are set and cleared together by WiggleObject and
    /// StopWiggle.
    /// </summary>
    Coroutine wigggleCoroutine;
    GameObject wigglingObj;
    /// <summary>
    /// The endless wiggle handle and its object are set and cleared together by
    /// InfiniteWiggleObject and StopInfinteWiggle.
    /// </summary>
    Coroutine infinteWiggle;
    GameObject infinitewigglingObj;
    [SerializeField] private Sprite greenBackground;

    /// <summary>
    /// Read at CurrentChallengeId - 1, so it needs one entry per challenge; challenge 3 uses
    /// backGroundColor[2].
    /// </summary>
    [SerializeField] private GP_Game_539_BackGroundSprite[] backGroundColor;
    [SerializeField] private RewardController rewardController;

    public override async void StartChallenge()
    {
        //Jump to Start Time at the beginning of the event
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);

        await WaitForSecondAsync(0.05f);

        CallInitNextChallengeDelegate();

        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int optionIndex = 0; optionIndex < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; optionIndex++)
            {
                OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];
                // Scale goes back to 1, and both the option and its child 0 become white with
                // alpha 0: invisible, with sprite colours untinted.
                option.InteractionObject.transform.localScale = new Vector3(1, 1, 1);

                Color color = Color.white;
                color.a = 0;

                option.InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>().color = color;
                option.InteractionObject.GetComponent<SpriteRenderer>().color = color;

                option.InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = backGroundColor[uniGameControllerInstance.CurrentChallengeId - 1].backgroudimg;
            }
        }
    }
    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);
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
        // Outside the tutorial's first challenge the timeline pauses and input opens; inside it
        // the pick is made automatically.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            #region Demo Code 
            //DEMO CODE
            if (uniGameControllerInstance.CurrentChallengeId == 1)
            {
                TutHandSwitch(true);
            }
            #endregion
        }
        else
        {
            CheckForCorrectAnswer(demoAnswerID);
        }
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();

        // Running wiggles stop before feedback, so the next wiggle or scale starts from identity
        // rotation.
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
            audioManagerInstance.PlaySfxAudios(true);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            // The scale is set at once, with no animation.
            option.InteractionObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

            option.InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite =
                greenBackground;

            // Rewards start at the chosen option's position.
            rewardController.PlayRewardsWithAsync(option.InteractionObject.transform.position);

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
            // One more correct pick; reaching TotalCorrectOptionsInEachChallenge completes the
            // challenge and turns colliders off.
            correctAnsGivenForCurrentChallenge++;
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // Success counts only when the challenge is complete, wrongSelectedOnce is false and
            // it is not the tutorial's first challenge.
            if (!wrongSelectedOnce)
            {
                if (challengeCompleted)
                {
                    if (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId == 1)
                    {
                    }
                    else
                    {
                        uniGameControllerInstance.SuccessfullCompleteChallenges++;
                    }
                }
            }
        }
        else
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

            // Every wrong pick wiggles, including EntryExit picks that end the challenge.
            WiggleObject(option.InteractionObject);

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
                // Clearing TappedOnce lets this wrong option be tapped again.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
            }
            // With the next check, this adds exactly one to wrongAnsGivenCount per wrong pick.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice)
            {
                wrongAnsGivenCount++;
            }
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
            {
                wrongAnsGivenCount++;
            }
        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// Unlike Game 538, this pause-and-jump step also runs for the demo round (challenge 1).
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                // Outside EntryExit the wrong options fade along with their background children.
                FadeWrongOptionsNew(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }
        //Wait for Pause For PopDelay
        timeLineControllerInstance.Pause();
        // Short pause before choosing between the skip and the jump to the option's timeline time.
        await WaitForSecondAsync(0.1f);
        // Fires only when this pick brings wrongAnsGivenCount to exactly 3.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int optionIndex = 0; optionIndex < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; optionIndex++)
                {
                    OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];
                    FadeInOptionSprites(option);
                }
            }
            CallOptionVisibilityDelegate();
            // Waits one fade duration before recording an empty result and running the timeout
            // action.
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
            // The skip ends through the action registered for this game's TimeoutType.
            timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType].Invoke();
        }
        else
        {
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }


    #region New Code
    /// <summary>
    /// Jumps straight to the skip time, then, if ShouldAllOptionsFadeInSkip is set, fades each
    /// option and its child 0 background to alpha 0 over a fixed 0.5 s. It is not async and does
    /// not call SkipAnimFinished.
    /// </summary>
    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);

        for (int optionIndex = 0; optionIndex < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; optionIndex++)
        {
            OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(option, 0.5f, 0);
                FadesnewObjectGiven(option.InteractionObject.transform.GetChild(0).gameObject);
            }
        }
    }

    /// <summary>
    /// Fixed 0.5 s fade-in; obj must carry a SpriteRenderer.
    /// </summary>
    public void FadeInObjectGiven(GameObject obj)
    {
        StartCoroutine(effectManagerInstance.FadeInSprite(obj.GetComponent<SpriteRenderer>(), 0.5f));
    }

    /// <summary>
    /// Fixed 0.5 s fade to alpha 0; obj must carry a SpriteRenderer.
    /// </summary>
    public void FadesnewObjectGiven(GameObject obj)
    {
        StartCoroutine(effectManagerInstance.FadeSprite(obj.GetComponent<SpriteRenderer>(), 0.5f, 0));
    }
    /// <summary>
    /// Stores the handle and the object so StopWiggle can end this wiggle and restore the object's
    /// rotation.
    /// </summary>
    public void WiggleObject(GameObject obj)
    {
        wigggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, 0.4f, 2, false));
        wigglingObj = obj;

    }

    /// <summary>
    /// Any running endless wiggle is stopped and its object's rotation reset before the new one
    /// starts, so at most one runs at a time.
    /// </summary>
    public void InfiniteWiggleObject(GameObject obj)
    {
        if (infinteWiggle != null)
        {
            StopInfinteWiggle();
        }
        infinteWiggle = StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, 0.4f, 2, true));
        infinitewigglingObj = obj;
    }

    /// <summary>
    /// Call only after WiggleObject has stored both a handle and an object; both are cleared
    /// afterwards.
    /// </summary>
    public void StopWiggle()
    {
        StopCoroutine(wigggleCoroutine);
        wigglingObj.transform.rotation = Quaternion.identity;
        wigggleCoroutine = null;
        wigglingObj = null;
    }

    /// <summary>
    /// Call only after InfiniteWiggleObject has stored both a handle and an object; both are
    /// cleared afterwards.
    /// </summary>
    public void StopInfinteWiggle()
    {
        StopCoroutine(infinteWiggle);
        infinitewigglingObj.transform.rotation = Quaternion.identity;
        infinteWiggle = null;
        infinitewigglingObj = null;
    }
    /// <summary>
    /// Acts only on a correct pick with ShouldOptionsFadesAfterCorrectAnswer set. The
    /// non-short-circuit &amp; evaluates both flags but gives the same result as &amp;&amp;. Each
    /// wrong option and its child 0 background fade to alpha 0.
    /// </summary>
    protected void FadeWrongOptionsNew(bool tempIsCorrect)
    {
        if (effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer & tempIsCorrect)
        {
            for (int optionIndex = 0; optionIndex < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; optionIndex++)
            {
                OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];
                if (!option.InteractionOptionData.IsCorrect)
                {
                    FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, 0);
                    FadesnewObjectGiven(option.InteractionObject.transform.GetChild(0).gameObject);
                }
            }
        }
    }
    #endregion
}
/// <summary>
/// Serializable so the per-challenge background array can be filled in the Unity inspector.
/// </summary>
[System.Serializable]
public class GP_Game_539_BackGroundSprite
{
    public Sprite backgroudimg;
}
