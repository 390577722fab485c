using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller for one round of this game. It adds equation sprites, per-flower wiggle state and
/// flower animations on top of the shared challenge flow.
/// </summary>
public class Game_599_ChallangeController : ChallengeController
{
    [SerializeField]
    private RewardController reward;
    [SerializeField]
    [Tooltip("Used for extra data of the options")]
    private List<ExtraData> extraData;
    [SerializeField]
    private List<GameObject> flowerAnimationObjects;
    /// <summary>
    /// Flower objects whose animator was triggered on a correct answer. ResetFlowerAnimation sends
    /// each one back to "Idle" and then clears this list.
    /// </summary>
    private List<GameObject> animatorsToReset = new List<GameObject>(4);

    /// <summary>
    /// Initialize the activity of current challenge
    /// </summary>
    public override void StartChallenge()
    {        
        base.StartChallenge();
        // Each equation slot takes the sprite at the same index, so NumbersEquationSprite needs at
        // least as many entries as NumbersEquation.
        for(int i = 0; i < extraData[uniGameControllerInstance.CurrentChallengeId - 1].NumbersEquation.Count; i++)
        {
            extraData[uniGameControllerInstance.CurrentChallengeId - 1].NumbersEquation[i].GetComponent<SpriteRenderer>().sprite = extraData[uniGameControllerInstance.CurrentChallengeId - 1].NumbersEquationSprite[i];
        }

        // Clears the tap state left over from an earlier round, so that the first tap in this
        // round starts a wiggle instead of stopping one. The coroutine itself is not stopped here;
        // its handle is only dropped.
        for(int i = 0; i < extraData[uniGameControllerInstance.CurrentChallengeId - 1].Flowers.Count; i++)
        {
            extraData[uniGameControllerInstance.CurrentChallengeId - 1].Flowers[i].gameObject.GetComponent<Game_599_FlowerInteraction>().LastCoroutine = null;
            extraData[uniGameControllerInstance.CurrentChallengeId - 1].Flowers[i].gameObject.GetComponent<Game_599_FlowerInteraction>().FirstTap = false;
        }
    }

    /// <summary>
    /// Check for the correct answer
    /// </summary>
    /// <param name="itemSeqId"></param>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // var for correct ans
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        // Read before the answer check so the value can be passed to
        // MaintainVisibilityOfOptionsAfterAnswerCheck at the end, whichever branch runs.
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        // option will have the Interaction data
        OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        // setting the variable and deciding the visibility data after ans is checked
        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {
            //***play reward animation***///
            reward.PlayRewardsWithAsync(optionData.InteractionObject.transform.position);

            uniGameControllerInstance.SwitchAvatar(true);
            // play the avatar response after answer check
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            //*********correct Answer start*************//        

            // disable the collider
            optionData.InteractionObject.GetComponent<Collider2D>().enabled = false;
            // activate the glow
            optionData.InteractionObject.transform.GetChild(1).gameObject.SetActive(true);
            // The trigger name is built from the challenge id, so challenge 3 fires "Opp3". The
            // animator at this option index needs a trigger for every challenge id it can appear
            // in.
            flowerAnimationObjects[itemSeqId].GetComponent<Animator>().SetTrigger("Opp" + uniGameControllerInstance.CurrentChallengeId.ToString());
            // Recorded so the flower can be sent back to "Idle" when the round finishes or is
            // skipped.
            animatorsToReset.Add(flowerAnimationObjects[itemSeqId]);
            // call if application have any ques/ans response
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                // With a tutorial first challenge, challenge 1 is not reported, and later
                // challenges report an id one lower. For example, challenge 3 reports as 2.
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            // checking if option should be touched multiple times when its incorrect then reset the lastTouch to false as its correct
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                // A correct option clears TappedOnce when repeat touches are enabled, the same as
                // a wrong one.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // correct ans given Count
            correctAnsGivenForCurrentChallenge++;
            // The round only completes after TotalCorrectOptionsInEachChallenge correct taps.
            // Before that, the other options stay clickable.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                // change/toggle the challenge completion 
                challengeCompleted = true;
                // deactivate all the collider to make all options unclickable
                ManageOptionColliderActivation(false);
                // Making last touched bool to false so that the last touched option can be touched again
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
                      
            // If wrong options has not been selected and challenge is completed then increase the success counter provided that it is not the first challenge thats played as first question is for tutorial
            if (!wrongSelectedOnce && challengeCompleted)
            {
                // The success counter rises only when no counted wrong answer was given. It never
                // counts the tutorial challenge.
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
            }
        }
        else
        {
            // A wrong choice always wiggles, whatever the experience set. The fade further down is
            // skipped for EntryExit.
            StartCoroutine(effectManagerInstance.WiggleOption(optionData.InteractionObject.transform, 0.4f, 2, false));
            // applying the wrong ans feature
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                // change/toggle the challenge completion 
                challengeCompleted = true;

                // playing the wrong ans audio
                audioManagerInstance?.PlaySfxAudios(true);

                // In EntryExit a single wrong answer ends the round, and the avatar celebrates
                // just as it does for a right one.
                uniGameControllerInstance.SwitchAvatar(true);
                // play the avatar response after answer check
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                uniGameControllerInstance.SwitchAvatar(false);
                // playing the wrong ans audio
                audioManagerInstance?.PlaySfxAudios(false);
            }

            // call if application have any ques/ans response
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

            // checking if option should be touched multiple times when its incorrect then reset the lastTouch to false so the option can be touched again
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // wrong selection of option should fade off option sprites
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                // In EntryExit the wrong option stays unfaded, because FadeOtherOptions handles
                // the fading there.
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    // fading out
                    FadeOutOptionSprites(optionData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
            }


            // wrong option selected made true only if it has penalty in case of guided experianceSet
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                // In GuidedPractice a wrong answer counts only when that challenge has a penalty.
                // The 3-wrong skip relies on this count.
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        // cal the visibility of option after ans is checked
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        // calling the compilation of ans check depending on the selection of options
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// Checks the answer and applies the effect on the correct and wrong answer and jumps/specificTimeStamp
    /// </summary>
    /// <param name="itemSeqId">Item sequence identifier.</param>
    /// <param name="tempIsCorrect">Option you have selected is correct.</param>
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // if all the correct options are selected (if only 1 correct option is there in the challege it should come to this line
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            // Stops every flower wiggle once the round is complete, so no flower is left rotated
            // mid-wiggle.
            StopWiggleCoroutine();
            // called to fade incorrect options
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }

        // Pausing the timeline
        timeLineControllerInstance.Pause();
        // small wait time for proper reading of the string , i am asking to select the correct option to play the sound asset
        await WaitForSecondAsync(0.1f);
        // wrong answer penalty for 3 attempts
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // The check is an exact match on 3. It fires on the third counted wrong answer, with
            // the wiggles stopped before the skip.
            StopWiggleCoroutine();
            //// call for WrongAnswerEffect
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempOptionData = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    // Brings every option back to full view before the skip, including options
                    // that faded after wrong answers.
                    FadeInOptionSprites(tempOptionData);
                }
            }
            // call for option visibility
            CallOptionVisibilityDelegate();
            //// call for waiting to fade option in
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            //// call for skip after 3 wrong answers
            SkipAfter3WrongAns();
        }
        else
        {
            // true correct option
            if (tempIsCorrect)
            {
                // if the correct answers are completed
                if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
                {                    
                    // wait for timer
                    await WaitForSecondAsync(0.8f);
                    // call for specific time jump
                    JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
                }
                else
                {                    
                    // call to ignore paused and play the timeline
                    PromptFinished();
                }
            }
            // false wrong option
            else
            {
                // call for specific time jump
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }
        }
    }

    /// <summary>
    /// Implementions after selecting correct answer
    /// </summary>
    public async override void CorrectAnswerFinished()
    {
        // managing audio sources for rebuttal voice
        audioManagerInstance.ManageBgAudioUp();
        // Pausing the timeline
        timeLineControllerInstance.Pause();
        // call for showing the interactable after the response timeline has finished
        CallOptionVisibilityDelegate();

        // if challenge is finished then hide the objects
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            // if correct options needed to faded before JumpToSkipTime Or ChallengeSpecialAnimTime 
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                // optionInfo
                for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    // option data
                    OptionDataContainer tempOptionData = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    // only correct options taken into accoutnt the rest will implement from CallWrongAnswerEffect()
                    if (tempOptionData.InteractionOptionData.IsCorrect)
                    {
                        // fading out
                        FadeOutOptionSprites(tempOptionData, effectManagerInstance.FadeSpeed, 0f);

                    }
                }
            }

            // Returns the flowers to idle and hides the glows before the round hands over to the
            // next step.
            ResetFlowerAnimation();
            // wait for timer
            await WaitForSecondAsync(0.8f);
            // if the challenge completion has no special anim
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                //// call for adding the progress data
                AddChallengeProgressData(challengeStartTime, System.DateTime.Now.ToString());
                // call for challenge update
                CallChallengeUpdateDelgate(false);

            }
            // if the challenge completion has special anim 
            else
            {
                //// if variable is true then it activates the timeline to stop until input is given, call InputFinished to finish the waiting 
                if (uniGameControllerInstance.GameData.IsInputRequiredForSpecialAnimation)
                {
                    // call to wait for the input
                    PauseTimeline();
                }
                // this is if the challenge is completed there is special anim to be played in that scene
                else
                {
                    //// call for setting variables before skip time
                    SetVariablesForSkipTime();
                    // call for option visibility
                    CallOptionVisibilityDelegate();
                    //// call for specific time jump (as the condition is true)
                    if (uniGameControllerInstance.GameData.IsSpecialAnimSameAsSkip)
                    {
                        // call for specific time jump
                        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
                    }
                    else
                    {
                        // call for specific time jump
                        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);
                    }
                }
            }
        }
        // this is if the challenge is still not completed
        else
        {
            // call for allowing clickable gamne options
            StaticGameValues.CanClickGameOptions = true;
            // call for waiting for a new answer
            canStartWaitForAnswer = true;
            // last touch time start
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }

    /// <summary>
    /// The flower animations are also reset when a round ends through the skip path, so an "Opp"
    /// trigger does not carry over.
    /// </summary>
    public override void SkipAnimFinished()
    {
        ResetFlowerAnimation();
		base.SkipAnimFinished();
    }
    /// <summary>
    /// Stops only the flowers that have a running wiggle. Each one is snapped back to its upright
    /// rotation.
    /// </summary>
    public void StopWiggleCoroutine()
    {
        for (int i = 0; i < extraData[uniGameControllerInstance.CurrentChallengeId - 1].Flowers.Count; i++)
        {
            if (extraData[uniGameControllerInstance.CurrentChallengeId - 1].Flowers[i].gameObject.GetComponent<Game_599_FlowerInteraction>().LastCoroutine!=null)
            {
                extraData[uniGameControllerInstance.CurrentChallengeId - 1].Flowers[i].gameObject.GetComponent<Game_599_FlowerInteraction>().FlowerCoroutineStop();
                extraData[uniGameControllerInstance.CurrentChallengeId - 1].Flowers[i].gameObject.GetComponent<Game_599_FlowerInteraction>().LastCoroutine = null;
                extraData[uniGameControllerInstance.CurrentChallengeId - 1].Flowers[i].gameObject.GetComponent<Game_599_FlowerInteraction>().ResetRotation();
            }
        }
    }

    /// <summary>
    /// Child index 1 of each option is its glow object, the same one that is switched on for a
    /// correct answer.
    /// </summary>
    public void ResetFlowerAnimation()
    {
        for (int i = 0; i < animatorsToReset.Count; i++)
        {
            animatorsToReset[i].GetComponent<Animator>().SetTrigger("Idle");
        }
        animatorsToReset.Clear();

        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}

[System.Serializable]
public class ExtraData
{
    [SerializeField]
    private List<GameObject> flowers;
    [SerializeField]
    private List<GameObject> numbersEquation;
    [SerializeField]
    private List<Sprite> numbersEquationSprite;

    /// <summary>
    /// The lists are used index-by-index. Flowers order is separate from the option order, and each
    /// flower needs a Game_599_FlowerInteraction component.
    /// </summary>
    public List<GameObject> Flowers { get => flowers; set => flowers = value; }
    public List<GameObject> NumbersEquation { get => numbersEquation; set => numbersEquation = value; }
    public List<Sprite> NumbersEquationSprite { get => numbersEquationSprite; set => numbersEquationSprite = value; }
}
