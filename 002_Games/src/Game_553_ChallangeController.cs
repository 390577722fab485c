using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Price challenge: sprites and arrows follow the challenge id, with odd ids 1, 3 and 5 showing
/// arrows and even ids 2 and 4 hiding them.
/// </summary>
public class Game_553_ChallangeController : ChallengeController
{
    //array of all sprites
    [SerializeField]
    Sprite[] sprite;

    /// <summary>
    /// Optional; rewards are skipped when none is found.
    /// </summary>
    RewardController rewardController;

    //List of all arrows
    [SerializeField]
    private List<GameObject> priceChangeArrows;

    //The gameObjects holding the item prices
    [SerializeField]
    private List<GameObject> priceHolders;

    //Index of the next sprite to show
    int increasecount;

    /// <summary>
    /// One list of price sprites per challenge, indexed like priceHolders.
    /// </summary>
    [Serializable]
    private class PricesOfItems
    {
        /// <summary>
        /// Needs at least as many entries as priceHolders.
        /// </summary>
        public List<Sprite> itemPrice;
    }

    [SerializeField]
    private List<PricesOfItems> oppWisePrices;

    /// <summary>
    /// Base setup runs first.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();
    }

    /// <summary>
    /// Prices and arrows are set before the base starts the challenge.
    /// </summary>
    public override void StartChallenge()
    {


        // Challenge 1 keeps the scene's starting prices; 3 and 5 load their own price set.
        if (uniGameControllerInstance.CurrentChallengeId == 1|| uniGameControllerInstance.CurrentChallengeId == 3|| uniGameControllerInstance.CurrentChallengeId == 5)
        {
            if (uniGameControllerInstance.CurrentChallengeId == 1)
            {
                FadeInArrows();
            }
            else
            {
              
                for (int i = 0; i < priceHolders.Count; i++)
                {
                    // Uses the price list of index CurrentChallengeId - 1, so challenge 3 uses
                    // entry 2.
                    priceHolders[i].GetComponent<SpriteRenderer>().sprite = oppWisePrices[uniGameControllerInstance.CurrentChallengeId - 1].itemPrice[i];
                    // Fades each price tag up to full opacity over 0.35 s.
                    StartCoroutine(effectManagerInstance.FadeSprite(priceHolders[i].GetComponent<SpriteRenderer>(), 0.35F, 1));
                }
                FadeInArrows();

            }
        }

        // Called last, so the visuals above are already changing when the base flow starts.
        base.StartChallenge();
    }
    /// <summary>
    /// This function checks whether the correct answer is selected and reacts accordingly.
    /// </summary>
    /// <param name="itemSeqId"> itemSeqId holds the current touched object's sequance id</param>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Store correct info and other container info in temporary local variables
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        // Read before any reset.
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        // Kept for the reward position and the fade-out below.
        OptionDataContainer currentOptionContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // Some variables need to be reset' them accordingly to their initial values before further actions
        ResetRotationBeforeAnswerCheck();

        // First if statement handles if the correct answer has been made
        SetVariablesBeforeAnswerCheck();
        // Scoring, logging and tutorial offset are the same as in game 552.
        if (isCorrect)
        {
            // Play the rewards
            if (rewardController)
            {
                rewardController.PlayRewardsWithAsync(currentOptionContainer.InteractionObject.transform.position);
            }

            // Manage the avatars
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    // In tutorial mode challenge 1 is not logged and later ids shift down by one.
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            // If players are able to select incorrect options again and again this should reflect here: again not give a star to those options.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // Check whether the correct answer count is reached
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                // Completion needs TotalCorrectOptionsInEachChallenge correct taps.
                challengeCompleted = true;
                // No more taps are counted after completion.
                ManageOptionColliderActivation(false);
                // If players are able to select incorrect options again and again this should reflect here: again not give a star to those options.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Success counts only if no penalised wrong answer came first.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                // Added second condition to omit explaination challenge of sample experience because any score is not shown in total score.
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial ||
                    uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    // Tutorial challenge 1 is left out.
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
            }

        } //If players select wrong answer following manages should be done
        else
        {
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {

                // In EntryExit any pick completes the challenge.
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

            // If players are able to select incorrect options again and again this should reflect here: again not give a star to those options.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // If the incorrect answer options prefence' is set to fade' them accordingly
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                // EntryExit options are faded by FadeOtherOptions instead.
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                    FadeOutOptionSprites(currentOptionContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // If the config is not a guided practice config or if it is a guided practice config and if the challenge has the penalty of incorrect answer let them know
            // this has effect in blocking the rewards on completed challenges
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || ((uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                && (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)))
            {
                // Guided practice without a penalty never counts wrong answers.
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }
        // If options should stay visible set its visibility accordingly
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        // Call The Option Selection method
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    /// <summary>
    /// This function checks the option select' Pauses the timeline if a wrong option is selected. Also manage the script sample if there is any and call respective functions in case of wrong selection
    /// </summary>
    /// <param name="itemSeqId">itemSeqId holds corrent touched object's sequence id</param>
    /// <param name="tempIsCorrect"> tempIsCorrect holds if the checked option is the correct answer or not</param>
    public override async  void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {

        // If all correct anwers are found for the challenge
        // fade the wrong answers in the interaction screen
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            // EntryExit fades all but the chosen option.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeWrongOptions(tempIsCorrect);

            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }


        // Pause the timeline and wait a bit for the user experience
        timeLineControllerInstance.Pause();
        // Short pause before jumping or skipping.
        await WaitForSecondAsync(0.1f);

        // Fires once, on the third counted wrong answer.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Show hidden options if we want to show them after a wrong answer.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(optionDataContainer);
                }
            }
            // open option's visibility
            CallOptionVisibilityDelegate();
            // Waits for the fade before skipping.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            // Skip the challenge
            SkipAfter3WrongAns();
        }//If three wrong answer has not pushed' Got to the object's Interaction time on timeline
        else
        {
            // Plays the tapped option's feedback from its timeline point.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);

        }

        // If the touched answer is wrong: do the wiggle'
        if ((!tempIsCorrect) && (wrongAnsGivenCount < 3))
        {
            // Wiggles only before the third wrong answer.
            StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.4F, 2, false));
        }//Play the Interaction time' in case it has been stopped because of skip ccase' Interaction time is set to play after 1.5 seconds
        else
        {
            // Resumes the timeline after 1.5 s.
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(1.5f);
            timeLineControllerInstance.Play();
        }

    }

    /// <summary>
    /// Overrides the Correct answer finished function.
    /// </summary>
    public override void CorrectAnswerFinished()
    {
        // After challenges 2 and 4 the prices switch and fade out along with that round's arrow.
        if (uniGameControllerInstance.CurrentChallengeId == 2 || uniGameControllerInstance.CurrentChallengeId == 4)
        {
            for (int i = 0; i < priceHolders.Count; i++)
            {

                // Loads this challenge's prices while they fade to zero.
                priceHolders[i].GetComponent<SpriteRenderer>().sprite = oppWisePrices[uniGameControllerInstance.CurrentChallengeId - 1].itemPrice[i];
                StartCoroutine(effectManagerInstance.FadeSprite(priceHolders[i].GetComponent<SpriteRenderer>(), 0.35F, 0));
            }
            FadeOutArrows();
        }


        // The base runs after the visual changes.
        base.CorrectAnswerFinished();
    }

    //if skip button is clicked
    public override async  void PlaySkipAnimation()
    {
        //changing sprite values
        SetVariablesForSkipTime();
        //enabling option visibility
        CallOptionVisibilityDelegate();

        // This function gets called when players ask for skipping. Because of closing the option visibility, the wrong answers have to be faded here again because they have become
        // invisible. Otherwhise they would stay visible
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                // Fades out over 0.35 s, inside the 0.8 s wait.
                FadeOutOptionSprites(optionDataContainer, 0.35f, 0f);
            }
        }


        //finalising sprites after animation is modified
        if (uniGameControllerInstance.CurrentChallengeId == 2 || uniGameControllerInstance.CurrentChallengeId == 4)
        {
            for (int i = 0; i < priceHolders.Count; i++)
            {

                priceHolders[i].GetComponent<SpriteRenderer>().sprite = oppWisePrices[uniGameControllerInstance.CurrentChallengeId - 1].itemPrice[i];
                StartCoroutine(effectManagerInstance.FadeSprite(priceHolders[i].GetComponent<SpriteRenderer>(), 0.35F, 0));
            }
            FadeOutArrows();
            
        }

        //Create a delay to measure the amount of animation time
        //This value will be used in game time length calculator
        await WaitForSecondAsync(0.8f);
        // Call skipAnimFinished: This function is important for understanding which state of the game the skip module is in.
        SkipAnimFinished();

    }


    /// <summary>
    /// This function resets the rotation of options in case we have any options with changed rotation values to their default values.
    /// </summary>
    public void ResetRotationBeforeAnswerCheck()
    {
        // Stops every coroutine on this component, including price and arrow fades still running.
        StopAllCoroutines();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            // Resets the parent, since that is what rotates for these options.
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.rotation = Quaternion.identity;
        }
    }


    //Changes the sprite of the given object to the next sprite in the list
    public void ChnageSprite(GameObject obj)
    {
        // Each call moves one step through the sprite array, and the index is never reset here, so
        // it must have enough entries for every call.
        obj.GetComponent<SpriteRenderer>().sprite = sprite[increasecount];
        increasecount++;
        // From challenge 5 on, each change also fades out the third arrow.
        if (uniGameControllerInstance.CurrentChallengeId >= 5)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(priceChangeArrows[2].GetComponent<SpriteRenderer>(), 0.35F, 0));
        }
        
    }

    /// <summary>
    /// Arrows are set to appear in the begining of each challenge
    /// </summary>

    private void FadeInArrows()
    {
        // Each odd challenge shows its own arrow; other ids show nothing.
        switch (uniGameControllerInstance.CurrentChallengeId)
        {
            case 1:

                StartCoroutine(effectManagerInstance.FadeSprite(priceChangeArrows[0].GetComponent<SpriteRenderer>(), 0.35F, 1));
                break;

            case 3:
                StartCoroutine(effectManagerInstance.FadeSprite(priceChangeArrows[1].GetComponent<SpriteRenderer>(), 0.35F, 1));
                break;

            case 5:
                StartCoroutine(effectManagerInstance.FadeSprite(priceChangeArrows[2].GetComponent<SpriteRenderer>(), 0.35F, 1));
                break;
        }
        
    }

    /// <summary>
    /// Arrows are set to disappear in the end of each challenge
    /// </summary>
    private void FadeOutArrows()
    {
        // Challenges 2 and 4 hide the arrows shown in 1 and 3; the third arrow is hidden in
        // ChnageSprite instead.
        switch (uniGameControllerInstance.CurrentChallengeId)
        {
            
            case 2:
                StartCoroutine(effectManagerInstance.FadeSprite(priceChangeArrows[0].GetComponent<SpriteRenderer>(), 0.35F, 0));
                break;
            case 4:
                StartCoroutine(effectManagerInstance.FadeSprite(priceChangeArrows[1].GetComponent<SpriteRenderer>(), 0.35F, 0));
                break;

            default:break;
        }
       
    }

}
