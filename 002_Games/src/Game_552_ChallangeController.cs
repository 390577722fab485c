using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_552_ChallangeController : ChallengeController
{
    /// <summary>
    /// Optional; the reward playback is skipped when no RewardController is found in the scene.
    /// </summary>
    private RewardController rewardController;
    /// <summary>
    /// Used by CallChangeCar, so it must be found in Awake before any vehicle starts.
    /// </summary>
    Game_552_AccessibilityManager access;
    /// <summary>
    /// Index of the vehicle currently driving; -1 means none has been shown yet, which
    /// SetPrevVehicleOff checks for.
    /// </summary>
    private int prevId = -1;
    [SerializeField]
    List<GameObject> vehicles;
    [SerializeField]
    GameObject vehicleParent;

    public GameObject VehicleParent { get => vehicleParent; set => vehicleParent = value; }

    [SerializeField]
    Vector3 oldPos; 
    [SerializeField]
    Vector3 jumpUp;
    /// <summary>
    /// Index chosen by StartVehicles; copied into prevId right after it is picked.
    /// </summary>
    int carId;
    /// <summary>
    /// This function overrides the awake function which is called game start.
    /// </summary>
    public override void Awake()
    {
        // Base setup runs first so shared references exist before the lookups below.
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();
        access = FindObjectOfType<Game_552_AccessibilityManager>();
    }

    /// <summary>
    /// After the intro, the vehicle that was driving is hidden so a new one can start cleanly.
    /// </summary>
    public override void IntroFinished()
    {
        base.IntroFinished();
        SetPrevVehicleOff();
    }

    /// <summary>
    /// This function checks whether the correct answer is selected and reacts accordingly.
    /// </summary>
    /// <param name="itemSeqId"> itemSeqId holds the current touched object's sequance id</param>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Store correct info and other container info in temporary local variables
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        // Read before any reset so the value reflects the tapped option as configured.
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer currentOptionContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // Some variables need to be reset' them accordingly to their initial values before further actions
        ResetRotationBeforeAnswerCheck();

        // Runs after the rotation reset and before scoring, so counters start from a known state.
        SetVariablesBeforeAnswerCheck();
        // First if statement handles if the correct answer has been made
        if (isCorrect)
        {
            // Play the rewards
            if (rewardController)
            {
                // Rewards are centred on the tapped option.
                rewardController.PlayRewardsWithAsync(currentOptionContainer.InteractionObject.transform.position);
            }

            // Manage the avatars
            uniGameControllerInstance.SwitchAvatar(true);
            // Null-conditional calls let the celebration be skipped when no avatar or controller
            // is present.
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // In tutorial mode challenge 1 is not recorded, and later ids shift down by one, so
            // challenge 2 is logged as 1.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                // Option numbers are logged 1-based; itemSeqId 0 is logged as "1".
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            // If players are able to select incorrect options again and again this should reflect here: again not give a star to those options.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                // Keeping TappedOnce set stops the same right option from being counted again.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // Check whether the correct answer count is reached
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                // Set only once enough correct options are found; for example, with two required,
                // the second correct tap completes it.
                challengeCompleted = true;
                // Colliders are turned off so no further taps count once the challenge is done.
                ManageOptionColliderActivation(false);
                // If players are able to select incorrect options again and again this should reflect here: again not give a star to those options.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // A challenge counts as successful only if no penalised wrong answer came first.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                // Added second condition to omit explaination challenge of sample experience because any score is not shown in total score.
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial ||
                    uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    // The tutorial challenge 1 is left out of the success count.
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
            }

        } //If players select wrong answer following manages should be done
        else
        {
            // In EntryExit any answer completes the challenge and is celebrated like a correct
            // one.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {

                // A wrong pick still ends the challenge here, so it is still logged below with
                // "0".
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
                    // Same tutorial offset as for correct answers.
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
                // EntryExit options are not faded here because FadeOtherOptions handles them
                // later.
                if(uniGameControllerInstance.GameData.ExperianceSet!= GameData.ExperianceGroup.EntryExit)
                FadeOutOptionSprites(currentOptionContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // If the config is not a guided practice config or if it is a guided practice config and if the challenge has the penalty of incorrect answer let them know
            // this has effect in blocking the rewards on completed challenges
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || ((uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                && (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)))
            {
                // Guided practice without a penalty never counts wrong answers, so it never
                // reaches the three-wrong skip.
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
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {

        // If all correct anwers are found for the challenge
        // fade the wrong answers in the interaction screen
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            // EntryExit keeps the chosen option and fades the rest; other sets fade only wrong
            // options.
            if(uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            FadeWrongOptions(tempIsCorrect);

            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }


        // Pause the timeline and wait a bit for the user experience
        timeLineControllerInstance.Pause();
        // Short pause so the timeline stops before jumping or skipping.
        await WaitForSecondAsync(0.1f);

        // Exactly three; the count only grows one step at a time, so this fires once.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Show hidden options if we want to show them after a wrong answer.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                // All options are faded back in so the answer is visible before the skip.
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(optionDataContainer);
                }
            }
            // open option's visibility
            CallOptionVisibilityDelegate();
            // Waits for the fade to finish before skipping.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            // Skip the challenge
            SkipAfter3WrongAns();
        }//If three wrong answer has not pushed' Got to the object's Interaction time on timeline
        else
        {
            // Each option holds its own timeline point to play its feedback from.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);

        }

        // If the touched answer is wrong: do the wiggle'
        if ((!tempIsCorrect) && (wrongAnsGivenCount < 3))
        {
            // A wrong tap wiggles only while under three wrong answers; at three the skip path
            // runs.
            StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.4F, 2, false));
        }//Play the Interaction time' in case it has been stopped because of skip ccase' Interaction time is set to play after 1.5 seconds
        else
        {
            // Holds for 1.5 s, then resumes the timeline.
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(1.5f);
            timeLineControllerInstance.Play();
        }

    }


    /// <summary>
    /// This function calls the jump coroutine of vehicle for the exit
    /// </summary>
    /// <returns></returns>
    public IEnumerator JumpVehicle()
    {
        // Stops the driving animation so the hop's position changes are not overwritten.
        vehicles[prevId].GetComponent<Animator>().speed = 0;
        // Two 0.2 s lerps: up to jumpUp, then down to oldPos, 0.4 s in all.
        float startTime = Time.time;
        float duration = 0.2f;
        Vector3 startPos = vehicles[prevId].transform.localPosition;
        while (Time.time < startTime + duration)
        {
            // Time.time can pass the end between frames, so the last frame may stop just short of
            // jumpUp.
            vehicles[prevId].transform.localPosition = Vector3.Lerp(startPos, jumpUp, (Time.time - startTime) / duration);

            yield return null;
        }

        startTime = Time.time;
        duration = 0.2f;
        startPos = vehicles[prevId].transform.localPosition;
        while (Time.time < startTime + duration)
        {
            // Ends near oldPos rather than exactly on it, for the same reason.
            vehicles[prevId].transform.localPosition = Vector3.Lerp(startPos, oldPos, (Time.time - startTime) / duration);

            yield return null;
        }
        // Driving and tapping come back only once the hop is over.
        vehicles[prevId].GetComponent<Animator>().speed = 1;
        // Re-enables the collider the tap turned off, so the vehicle can be tapped again.
        vehicles[prevId].transform.GetChild(0).GetComponent<Collider2D>().enabled = true;
    }


    /// <summary>
    /// This function resets the rotation of options in case we have any options with changed rotation values to their default values.
    /// </summary>
    public void ResetRotationBeforeAnswerCheck()
    {
        // Stops every coroutine on this component, including wiggles and vehicle hops, so
        // rotations are not changed again after the reset.
        StopAllCoroutines();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            // Sets world rotation to none, undoing any tilt left by a wiggle.
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
        }
    }

    public async void StartVehicles()
    {
        SetPrevVehicleOff();
        // The int Random.Range excludes the max, so the last vehicle is never picked directly and
        // only reached by the bump below.
        carId = Random.Range(0, vehicles.Count-1);
        
        // If the previous vehicle was the last, a repeat steps back one.
        if(carId == prevId && carId == vehicles.Count - 1)
        {
            carId--;
        }
        else if(carId == prevId && carId >= 0)
        {
            // Otherwise a repeat steps forward one, so the same vehicle never runs twice in a row.
            carId++;
        }

        // Kept so the next call can hide it and avoid repeating it.
        prevId = carId;
        vehicles[carId].SetActive(true);
        vehicles[carId].GetComponent<Animator>().enabled = true;
        // The tappable collider sits on the first child.
        vehicles[carId].transform.GetChild(0).GetComponent<Collider2D>().enabled = true;

        // Short delay before telling the accessibility manager which vehicle is active.
        await WaitForSecondAsync(0.2f);
        CallChangeCar();

    }
    public void SetPrevVehicleOff()
    {
        // Does nothing before the first vehicle has been shown.
        if (prevId > -1) {
            vehicles[prevId].SetActive(false);
            vehicles[prevId].GetComponent<Animator>().enabled = false;
            
        }
    }

    public void CallChangeCar()
    {
        // Passes the child that has the collider, not the vehicle root.
        access.ChangeCar(vehicles[prevId].transform.GetChild(0).gameObject);
    }

    public void WiggleGameOptions(int objId)
    {
        StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objId].InteractionObject.transform, 0.4F, 2, false));
    }
    /// <summary>
    /// async void: callers cannot await it, and SkipAnimFinished signals the end instead.
    /// </summary>
    public override  async void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();

        // This function gets called when players ask for skipping. Because of closing the option visibility, the wrong answers have to be faded here again because they have become
        // invisible. Otherwhise they would stay visible
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if(effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                // Fades to zero over 0.75 s, within the 0.8 s wait that follows.
                FadeOutOptionSprites(optionDataContainer, 0.75f, 0f);
            }
        }
        //Create a delay to measure the amount of animation time
        //This value will be used in game time length calculator
        await WaitForSecondAsync(0.8f);
        // Call skipAnimFinished: This function is important for understanding which state of the game the skip module is in.
        SkipAnimFinished();
    }
}
