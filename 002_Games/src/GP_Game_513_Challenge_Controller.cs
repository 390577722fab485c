/*
 * Runs a challenge type in which each option object holds one child sprite per challenge. Child
 * index CurrentChallengeId - 1 is the one shown, and child 3 is switched on as extra feedback on a
 * right tap. StartChallenge jumps the timeline, shows only the current challenge's child at zero
 * alpha, and FadeInOptionsAtStart can reveal it. A tap goes through CheckForCorrectAnswer and then
 * CheckAnswer_OptionSelection, which fades options, skips after three wrong taps or moves the
 * timeline to the option's time. One wrong-option wiggle is tracked at a time so the next tap can
 * stop it and reset its rotation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GP_Game_513_Challenge_Controller : ChallengeController
{
    [SerializeField] private RewardController rewardController;
    /// <summary>
    /// Handle of the running wiggle. It is null when no wiggle is active, and CheckForCorrectAnswer
    /// tests that before stopping.
    /// </summary>
    private Coroutine wigggleCoroutine;
    /// <summary>
    /// The option being wiggled, kept so its rotation can be reset when the wiggle stops.
    /// </summary>
    private GameObject wigglingObj;
    /// <summary>
    /// Option index answered on the player's behalf during the tutorial challenge 1.
    /// </summary>
    private int demoAnswerID;

    public override async void StartChallenge()
    {
        // Moves the timeline to this challenge's start. The next-challenge delegate is then called
        // after a 0.05-second wait.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);

        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();

        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempInfoContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                // Resets the scale, since a right tap in an earlier challenge left the option at
                // 1.1.
                tempInfoContainer.InteractionObject.transform.localScale = new Vector3(1, 1, 1);
                for (int j = 0; j < tempInfoContainer.InteractionObject.transform.childCount; j++)
                {
                    // Only the child for the current challenge stays active, and it starts white
                    // at alpha 0. For example, in challenge 2 child 1 is shown and children 0, 2
                    // and 3 are turned off. This also hides child 3 from the last right tap,
                    // unless this is challenge 4.
                    if (j == uniGameControllerInstance.CurrentChallengeId - 1)
                    {
                        Color temp = Color.white;
                        temp.a = 0f;
                        tempInfoContainer.InteractionObject.transform.GetChild(j).gameObject.GetComponent<SpriteRenderer>().color = temp;
                        tempInfoContainer.InteractionObject.transform.GetChild(j).gameObject.SetActive(true);
                    }
                    else{
                        tempInfoContainer.InteractionObject.transform.GetChild(j).gameObject.SetActive(false);
                    }
                        
                }
            }
            
        }
    }

    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);

        // Unlike the other checks, the prompt check runs before the tutorial branch. A prompt-end
        // call returns here even in the tutorial challenge.
        if (uniGameControllerInstance.GameData.IsPromptSameAsQustion) {
            if (QuestionNotPrompt) {
                QuestionNotPrompt = false;
            } else {
                PromptFinished(); return;
            }
        }

        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            timeLineControllerInstance.Pause();

            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;

            // In challenge 1 outside the tutorial, a tutorial hand is shown while the game waits
            // for a tap.
            if (uniGameControllerInstance.CurrentChallengeId == 1) { TutHandSwitch(true); return;}
        }
        else
        {
            // The tutorial challenge feeds demoAnswerID into the normal answer path instead of
            // waiting for a tap.
            CheckForCorrectAnswer(demoAnswerID);
        }
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStay = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();
        // Stops the wiggle from a previous wrong tap and puts that option's rotation back before
        // new feedback starts.
        if(wigggleCoroutine != null) {
            StopWiggle();
        }

        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // A right option grows to 1.1, shows its challenge child and child 3, and the reward
            // plays at its position.
            tempOptions.InteractionObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            tempOptions.InteractionObject.transform.GetChild(uniGameControllerInstance.CurrentChallengeId-1).gameObject.SetActive(true);
            tempOptions.InteractionObject.transform.GetChild(3).gameObject.SetActive(true);
            rewardController.PlayRewardsWithAsync(tempOptions.InteractionObject.transform.position);
            // With the tutorial on, challenge 1 goes unreported and later ids shift down by one,
            // so challenge 4 is reported as 3.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1) 
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }
                
            
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            
            // Completion comes when the correct-tap count reaches
            // TotalCorrectOptionsInEachChallenge. Colliders are then disabled to block further
            // taps.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            { 
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }


            if (!wrongSelectedOnce && challengeCompleted && ((!uniGameControllerInstance.GameData.IsFirstOppTutorial) || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
        }
        else
        {
            // EntryExit counts a wrong tap as finishing the challenge, with celebration, but the
            // option still wiggles.
            if(uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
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
                
            // Starts the wiggle and records it, so the next call to CheckForCorrectAnswer can stop
            // it.
            WiggleObject(tempOptions.InteractionObject);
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
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOptions,
                                effectManagerInstance.FadeSpeed,
                                effectManagerInstance.FadeValue);
            }

            // The count goes up for every wrong tap, and the three-wrong skip in
            // CheckAnswer_OptionSelection reads it.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
            {
                wrongAnsGivenCount++;
            }

        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStay);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // The count only changes on right taps, so these fades happen after a right tap that
        // completes the challenge. They do not follow a wrong tap under EntryExit. Outside
        // EntryExit the wrong options are faded, and in EntryExit every option other than the
        // tapped one is faded.
        if(correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge){
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeWrongOptionsNew(tempIsCorrect);
            
            else
                FadeOtherOptions(itemSeqId);
        }
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);

        // Fires on exactly the third wrong tap. Options can be faded back first, and the
        // visibility delegate gets FadeSpeed seconds.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempInfoContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempInfoContainer);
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
                    // Records the skipped challenge with empty result and option strings, using
                    // the same tutorial id offset as normal answers.
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
            }
            // Runs whatever action is mapped to the configured timeout type.
            timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType]();
        }
        else
        {
            // Plays the timeline segment for the tapped option.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    protected void FadeWrongOptionsNew(bool tempIsCorrect) {
        // Both operands are bool, so & gives the same result as &&. Fading happens only after a
        // right tap when the effect manager allows it.
        if (effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer & tempIsCorrect) {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++) {
                OptionDataContainer tempInfoContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                if (!tempInfoContainer.InteractionOptionData.IsCorrect) {
                    // Each wrong option and its current-challenge child fade fully out.
                    FadeOutOptionSprites(tempInfoContainer,
                                    effectManagerInstance.FadeSpeed,
                                    0);
                    FadesnewObjectGiven(tempInfoContainer.InteractionObject.transform.GetChild(uniGameControllerInstance.CurrentChallengeId-1).gameObject);
                }
            }
        }
    }

    public void FadeInObjectGiven(GameObject obj)
    {
        StartCoroutine(effectManagerInstance.FadeInSprite(obj.GetComponent<SpriteRenderer>(), 0.5f));
    }

    public void FadesnewObjectGiven(GameObject obj)
    {
        StartCoroutine(effectManagerInstance.FadeSprite(obj.GetComponent<SpriteRenderer>(), 0.5f, 0f));
    }

    /// <summary>
    /// Reveals what StartChallenge left at zero alpha: each option's current-challenge child and
    /// then the option sprites. If an option has fewer children than the challenge id, no child
    /// fades.
    /// </summary>
    public void FadeInOptionsAtStart()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempInfoContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            for (int j = 0; j < tempInfoContainer.InteractionObject.transform.childCount; j++)
            {
                if (j == uniGameControllerInstance.CurrentChallengeId - 1)
                {
                    FadeInObjectGiven(tempInfoContainer.InteractionObject.transform.GetChild(j).gameObject);
                }
                    
            }
            FadeInOptionSprites(tempInfoContainer);
        }
    }

    /// <summary>
    /// Jumps to this challenge's skip time. The fades run only when ShouldAllOptionsFadeInSkip is
    /// set, and then every option and its current-challenge child fade to 0 over 0.5 seconds.
    /// </summary>
    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempInfoContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if(effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(tempInfoContainer,
                0.5f,
                0f);
                FadesnewObjectGiven(tempInfoContainer.InteractionObject.transform.GetChild(uniGameControllerInstance.CurrentChallengeId-1).gameObject);
            }
        }
    }


    /// <summary>
    /// Overwrites any previous handle, so only the last wiggle can be stopped.
    /// CheckForCorrectAnswer stops the old one first.
    /// </summary>
    public void WiggleObject(GameObject obj) {
        wigggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, 0.4f, 2));
        wigglingObj = obj;
    }

    /// <summary>
    /// Expects a wiggle to be active, since both fields are used without checks. Setting the
    /// rotation back to identity undoes the tilt that an interrupted wiggle leaves. Both fields are
    /// then cleared to mark that no wiggle is running.
    /// </summary>
    public void StopWiggle()
    {
        StopCoroutine(wigggleCoroutine);
        wigglingObj.transform.rotation = Quaternion.identity;
        wigggleCoroutine = null;
        wigglingObj = null;
    }

}
