/*
 * Runs a multi-challenge picture game on top of the shared ChallengeController: tap challenges are
 * judged by each option's IsCorrect flag, while challenge 4 is a drag-and-drop ordering task. In
 * challenge 4, CheckForDDCorrectAnswer places dragged options into target slots recorded in
 * opp4Tracker. Once every slot is filled it jumps to a timeline prompt and the green button is
 * enabled. A green-button check then goes through CheckForCorrectAnswer, which compares the slot
 * order with correctAnsId, and CheckAnswer_OptionSelection sends misplaced pieces home and jumps
 * the timeline. CorrectAnswerFinished decides whether the challenge ends or input is reopened.
 * Challenge ids are 1-based, so every lookup uses ChallengeInfoHolder[CurrentChallengeId - 1].
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game_626_ChallengeController : ChallengeController
{
    /// <summary>
    /// One entry per target slot of challenge 4, in the same order as the targets. Each entry holds
    /// the placed object and its sequence id in objId; an empty slot has a null currentObj, and the
    /// -1 check in SendAllWrongAnsToInitialPosition treats an objId of -1 as empty.
    /// </summary>
    [SerializeField] public System.Collections.Generic.List<Opp4Tracker> opp4Tracker;
    /// <summary>
    /// Expected objId for each slot, in slot order; opp4Tracker must have at least this many
    /// entries because both are indexed by the same i.
    /// </summary>
    [SerializeField] private int[] correctAnsId;

    [SerializeField] private Collider2D closedBookCollider;

    [SerializeField] private GameObject bookCover;

    /// <summary>
    /// Bool that the closed book at the start of game is interactable.
    /// </summary>
    public bool canInteractWithBook;
    /// <summary>
    /// Home positions for challenge 4 pieces, indexed by sequence id, where pieces return when
    /// rejected, displaced or sent back as wrong.
    /// </summary>
    public GameObject[] initialPositionsForopp4;
    public GameObject greenButton;
    /// <summary>
    /// Set once the green button is shown; while true in challenge 4, PlayMessagePrompt plays the
    /// auto-complete section instead of the normal prompt.
    /// </summary>
    private bool isGreenButtonActive;
    /// <summary>
    /// Cached result of CheckForNullObjForOpp4; it is only refreshed after a drop, so it can stay
    /// true after SendAllWrongAnsToInitialPosition empties slots.
    /// </summary>
    private bool allOccupied;
    /// <summary>
    /// Makes the all-slots-filled prompt jump happen only once per play, even if the player keeps
    /// rearranging filled slots.
    /// </summary>
    private bool jumpToGreenButtonPrompt;
    RewardController rewardController;
    Game_626_KeyboardAccessibility game_626_KeyboardAccessibility;

    #region Game Flow Control 
    /// <summary>
    /// Caches scene-wide references once; CheckForCorrectAnswer uses rewardController, so a scene
    /// without a RewardController leaves it null.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();
        game_626_KeyboardAccessibility = FindObjectOfType<Game_626_KeyboardAccessibility>();
    }
    /// <summary>
    /// Overriden from the base - disables the closed book at the end of challenge intro animation
    /// </summary>
    public override void IntroFinished()
    {
        base.IntroFinished();
        // Closes the book interaction after the intro; AfterBookInteraction reaches this same
        // state through this method.
        canInteractWithBook = false;
        closedBookCollider.enabled = false;
        bookCover.GetComponent<ObjPulse>().StopPulsing();
    }

    public override void StartChallenge()
    {
        base.StartChallenge();
        // Scaling runs after the base start so it applies to the options of the challenge now
        // current.
        SetInitialScale();
    }

    public override void PlayMessagePrompt()
    {
        // Only challenge 4 with the green button already shown gets the auto-complete section;
        // every other case replays the challenge's regular prompt time.
        if (isGreenButtonActive && uniGameControllerInstance.CurrentChallengeId == 4)
        {
            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeAutoCompleteTime);
        }
        else
        {
            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangePromptTime);
        }

    }
    #endregion
    #region Answer Check
    /// <summary>
    /// Check for the correct answer after a drag and drop
    /// </summary>
    /// <param name="optionObj">The object that is being dragged.</param>
    /// <param name="collidingObj">The object it is colliding with.</param>
    /// <param name="sequenceId"></param>
    public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        // -1 means the drop target is not one of this option's targets; any other value is a slot
        // index into both TargetObjData and opp4Tracker.
        int interactingObjIndex = -1;

        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
        {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
            {
                interactingObjIndex = i;
            }
        }
        

        // A valid drop is snapped to the nearest target rather than the collider that was hit. For
        // example, if the piece overlaps slot 1 but its center is closer to slot 2, slot 2 is
        // used.
        if (interactingObjIndex != -1)
        {
                interactingObjIndex = CheckDistanceAndTransform(optionObj,  sequenceId);

            collidingObj = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObject;

        }
        Debug.Log("last object");
        if (interactingObjIndex > -1)
        {
            // Clears any slot this piece already occupied, so moving a piece from one slot to
            // another frees the old one. If it was dropped back on its own slot, that slot is now
            // empty and the first branch runs.
            for (int i = 0; i < opp4Tracker.Count; i++)
            {
                if (sequenceId == opp4Tracker[i].objId)
                {
                    opp4Tracker[i].ResetVariables();
                }
            }

            // Empty slot: the piece moves in front (z = -1), shrinks to 0.85, and the slot's first
            // child is shown as filled.
            if (opp4Tracker[interactingObjIndex].currentObj == null)
            {
                StartCoroutine(MoveObj(optionObj, collidingObj, 0.5f,0));
                collidingObj.transform.GetChild(0).gameObject.SetActive(true);
                StartCoroutine(effectManagerInstance.ScaleObject(optionObj, 0.5f, 0.85f, 0.85f));
                SetOpp4TrackerData(interactingObjIndex, optionObj, sequenceId);
            }
            else
            {
                // Occupied slot: the previous piece is sent to its home at full scale and the slot
                // is cleared. After a 0.5 s wait, matching the move duration, the new piece moves
                // in.
                StartCoroutine(MoveObj(opp4Tracker[interactingObjIndex].currentObj, initialPositionsForopp4[opp4Tracker[interactingObjIndex].objId], 0.5f,1));
                StartCoroutine(effectManagerInstance.ScaleObject(opp4Tracker[interactingObjIndex].currentObj, 0.5f, 1f, 1f));
                ResetOpp4TrackerData(interactingObjIndex);
                await WaitForSecondAsync(0.5f);
                StartCoroutine(MoveObj(optionObj, collidingObj, 0.5f,0));
                StartCoroutine(effectManagerInstance.ScaleObject(optionObj, 0.5f, 0.85f, 0.85f));
                SetOpp4TrackerData(interactingObjIndex, optionObj, sequenceId);
            }
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            // Refreshes allOccupied so a fully filled board can trigger the green-button prompt
            // below.
            CheckForNullObjForOpp4();
            if (allOccupied &&!jumpToGreenButtonPrompt)
            {
                jumpToGreenButtonPrompt = true;
                timeLineControllerInstance.Pause();
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeFailedPromptTime);
            }
        }
        else
        {
            // Dropped on something that is not one of its targets, so the piece returns to its
            // home position and input is reopened.
            StartCoroutine(MoveObj(optionObj, initialPositionsForopp4[sequenceId], 0.5f,1));
            StaticGameValues.CanClickGameOptions = true;
            CanStartWaitForAnswer = true;
        }
    }



    /// <summary>
    /// Shared drag-success reaction: it restores the option's layer, visibility and transform,
    /// marks it tapped, then plays its interaction clip. The short waits let the sound start before
    /// the timeline is paused and moved.
    /// </summary>
    public override async void CorrectAnsReactionAfterDrag(GameObject optionObj, int objID)
    {
        effectManagerInstance.ResetLayerOfOption(optionObj);
        optionObj.SetActive(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].InteractionOptionData.ShouldStayVisible);
        effectManagerInstance.SetInitialTransformValueOfOption(optionObj);
        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TappedOnce = true;
        audioManagerInstance?.PlaySfxAudios(true);
        await WaitForSecondAsync(0.05f);
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].InteractionOptionData.InteractionTimeOnTimeline);
        timeLineControllerInstance.Play();
        // Background music is lowered while the interaction clip plays; CorrectAnswerFinished
        // raises it again.
        audioManagerInstance.ManageBgAudioDown();
    }

    /// <summary>
    /// Sets each option's starting scale per challenge: 1.5 for challenges 1–3, 1 for 4 and 1.2 for
    /// 5. Other ids keep their current scale, and z is always 1.
    /// </summary>
    public void SetInitialScale()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tmpData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (uniGameControllerInstance.CurrentChallengeId == 1 || uniGameControllerInstance.CurrentChallengeId == 2 || uniGameControllerInstance.CurrentChallengeId == 3)
            {
                tmpData.InteractionObject.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            }
            if (uniGameControllerInstance.CurrentChallengeId == 4 )
            {
                tmpData.InteractionObject.transform.localScale = new Vector3(1, 1,1);
            }
            if (uniGameControllerInstance.CurrentChallengeId == 5)
            {
                tmpData.InteractionObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
           
        }
    }


    /// <summary>
    /// Check for the correct answer.
    /// </summary>
    /// <param name="itemSeqId">ItemSequence id of the object clicked.</param>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {

        // Values are read before SetVariablesBeforeAnswerCheck runs; for challenge 4 tempIsCorrect
        // is replaced by the slot comparison below.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOptionsContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();
        // Challenge 4 is correct only if every slot i holds correctAnsId[i]. The first mismatch
        // sets false and stops, e.g. slots {2,0,1} against {2,1,0} fail at i = 1. An empty
        // correctAnsId leaves the option's own IsCorrect flag in place.
        if (uniGameControllerInstance.CurrentChallengeId == 4)
        {
            for (int i = 0; i < correctAnsId.Length; i++)
                if (opp4Tracker[i].objId == correctAnsId[i])
                {
                    tempIsCorrect = true;
                }
                else
                {
                    tempIsCorrect = false;
                    break;
                }
        }
        if (tempIsCorrect)        //Correct Option Selected
        {
            // Challenge 4 has no single tapped option, so the reward plays at the green button and
            // no option is enlarged.
            if (uniGameControllerInstance.CurrentChallengeId != 4)
                rewardController.PlayRewardsWithAsync(tempOptionsContainer.InteractionObject.transform.position);
            else
                rewardController.PlayRewardsWithAsync(greenButton.transform.position);

            audioManagerInstance.PlaySfxAudios(true);

            if (uniGameControllerInstance.CurrentChallengeId != 4)
                tempOptionsContainer.InteractionObject.transform.localScale = tempOptionsContainer.InteractionObject.transform.localScale * 1.1f;

            

            uniGameControllerInstance.SwitchAvatar(true);

            // In first-challenge tutorial mode, challenge 1 is not reported and later challenges
            // are reported one number lower. Challenge 4 reports a fixed answer value of 2, and
            // others report itemSeqId + 1.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else if (uniGameControllerInstance.CurrentChallengeId == 4)
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", 2.ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;

            correctAnsGivenForCurrentChallenge += 1;

            // Reaching the required number of correct answers completes the challenge and disables
            // all option colliders.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
             
  
            }

            // A challenge counts as a clean success only if no penalized wrong answer was given.
            // Challenge 1 is excluded while it serves as the tutorial.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))

            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else       //Incorrect option selected
        {
            if (uniGameControllerInstance.CurrentChallengeId != 4)
            {
                // Challenge 4 has no tapped option to wiggle, since the check comes from the green
                // button.
                StartCoroutine(effectManagerInstance.WiggleOption(tempOptionsContainer.InteractionObject.transform, 0.4f, 2, false));
            }
            // In the EntryExit experience a wrong answer still ends the challenge with a
            // celebration and the positive sound, so only the reported result differs.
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
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
            }
            else if (uniGameControllerInstance.CurrentChallengeId == 4)
            {
                // Challenge 4 records a wrong order with result "0" and a fixed answer value of 1.
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", 1.ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            // Wrong options fade only outside EntryExit, since there the challenge has already
            // ended.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet !=GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOptionsContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // A wrong answer counts toward the penalty and the three-wrong skip unless this is
            // guided practice without a penalty for this challenge.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }
        // Visibility is settled before the flow step, which may pause and jump the timeline.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// Called as part of answer checking. 
    /// </summary>
    /// <param name="itemSeqId">ItemSequence id of the object clicked.</param>
    /// <param name="tempIsCorrect">Bool to check if the option selected is correct.</param>
    /// 
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // For challenge 4 this first clears misplaced slots, so the next attempt starts with only
        // correct pieces in place; other challenges are unaffected.
        SendAllWrongAnsToInitialPosition();
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge && uniGameControllerInstance.CurrentChallengeId!=4)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeWrongOptions(tempIsCorrect); //Fades the wrongs options
            else
                FadeOtherOptions(itemSeqId);
        }
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);//Necessary Delay

        // The skip runs exactly when the third penalized wrong answer is given; with the check at
        // == 3, later wrong answers do not skip again.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (uniGameControllerInstance.CurrentChallengeId == 4)
            {
                FadeAwayAllOptionsForOpp4();
            }
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempData);//Options are faded in before the skip animation plays
                }
            }
            CallOptionVisibilityDelegate();//Method that controls the visibility of the Interactions and Target objects

            // Waits one fade duration so the fades started above finish before the skip animation
            // starts.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);//Necessary Delay
            SkipAfter3WrongAns();
        }
        else
        {
            // In challenge 4 a wrong order plays the first target's clip (TargetObjIntTime)
            // instead of the option's interaction clip.
            if (uniGameControllerInstance.CurrentChallengeId == 4)
            {
                if (tempIsCorrect)
                {
                    JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
                }
                else
                {
                    
                    JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TargetObjData[0].TargetObjIntTime);
                }
            }
            else
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);//Jumps to the specific Interaction time
        }
    }


    public override async void CorrectAnswerFinished()
    {

        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();
        // Challenge 4 can also finish when all slots are filled, using the cached allOccupied from
        // the last drop.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge||(uniGameControllerInstance.CurrentChallengeId == 4 && allOccupied))//If total correct answers is given, challenge is finished
        {
            if (uniGameControllerInstance.CurrentChallengeId == 4)
            {
                FadeAwayAllOptionsForOpp4();
            }
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    if (tempData.InteractionOptionData.IsCorrect)
                    {
                        FadeOutOptionSprites(tempData, effectManagerInstance.FadeSpeed, 0);//Fades out the correct options before ending the challenge
                    }
                }
            }

            // Gives the fades time to play before progress is saved or the timeline moves.
            await WaitForSecondAsync(0.8f);//Necessary Delay
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                AddChallengeProgressData(challengeStartTime, (System.DateTime.Now).ToString());//Adds the records of the challenge to the localDB

                CallChallengeUpdateDelgate(false);

            }
            else
            {
                if (uniGameControllerInstance.GameData.IsInputRequiredForSpecialAnimation)
                {
                    PauseTimeline(); //Pause Timeline and wait for play button to be pressed
                }
                else
                {
                    SetVariablesForSkipTime();
                    CallOptionVisibilityDelegate();
                    //The skip animation and the special animation is in two different parts in the timeline
                    if (uniGameControllerInstance.GameData.IsSpecialAnimSameAsSkip)
                        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);//Jump to the skip animation
                    else
                        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);//Jump to the Special animation

                }
            }
        }
        else
        {
            // Not finished: input is reopened and the idle and prompt timers restart from now.
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;


        }
    }

    /// <summary>
    /// Fades every option and its targets to transparent over 0.4 s and disables their colliders,
    /// then hides and disables the green button. An option's own fade is started once per target it
    /// has.
    /// </summary>
    public void FadeAwayAllOptionsForOpp4()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            for (int j = 0; j < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData.Length; j++)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<SpriteRenderer>(), 0.4f, 0));
                StartCoroutine(effectManagerInstance.FadeSprite(
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].TargetObject.GetComponent<SpriteRenderer>(), 0.4f, 0));
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].TargetObject.GetComponent<Collider2D>().enabled = false;
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = false;

            }
        }
        greenButton.GetComponent<Collider2D>().enabled = false;
        StartCoroutine(effectManagerInstance.FadeSprite(
                greenButton.GetComponent<SpriteRenderer>(), 0.4f, 0));
    }
    /// <summary>
    /// Only challenge 4 uses this; for each slot whose piece differs from correctAnsId, the piece
    /// is sent home and the slot is cleared.
    /// </summary>
    public void SendAllWrongAnsToInitialPosition()
    {
        if (uniGameControllerInstance.CurrentChallengeId == 4)
        {
            for (int i = 0; i < correctAnsId.Length; i++)
            {
                if (opp4Tracker[i].objId != correctAnsId[i])
                {
                    Debug.Log(opp4Tracker[i].objId + " ObjectId");
                    Debug.Log(correctAnsId[i]+ " CorrectObjectId");
                    // A -1 objId marks an empty slot, which has no piece to move and no home
                    // index.
                    if(opp4Tracker[i].objId!=-1)
                    StartCoroutine(MoveObj(opp4Tracker[i].currentObj, initialPositionsForopp4[opp4Tracker[i].objId], 0.4f,1));

                    opp4Tracker[i].ResetVariables();
                }
                // Any empty slot, whether cleared here or never filled, has its filled marker
                // hidden. This uses option 0's target list, which must list the slots in tracker
                // order.
                if (opp4Tracker[i].currentObj == null)
                {
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData[i].TargetObject.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
        }
    }
   

    /// <summary>
    /// Overriden for special game which has different options at different stages
    /// </summary>
    public override async void PlaySkipAnimation()
    {
        // Unlike the base, skip state and visibility are refreshed first so the options of the
        // current stage are the ones faded.
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();//Method that controls the visibility of the Interactions and Target objects
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(tempData, 0.75f, 0);//Fades out all the options
            }
        }
        // The one-second wait outlasts the 0.75 s fade before SkipAnimFinished runs.
        await WaitForSecondAsync(1);
        SkipAnimFinished();
    }

    /// <summary>
    /// Restores every option's interaction sprite to full opacity at the effect manager's fade
    /// speed; targets are left as they are.
    /// </summary>
    public void FadeInAllOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            StartCoroutine(effectManagerInstance.FadeSprite(tempData.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 1));
        }
    }

    /// <summary>
    /// Shows the green button for challenge 4: it marks it active for PlayMessagePrompt, pulses it
    /// if an ObjPulse is present, enables its collider and fades it in over 0.4 s.
    /// </summary>
    public void GreenButdtonIsActive()
    {
        isGreenButtonActive = true;
        if (greenButton.GetComponent<ObjPulse>())
        {
            greenButton.GetComponent<ObjPulse>().StartPulsing();
        }

        greenButton.GetComponent<Collider2D>().enabled = true;
        StartCoroutine(effectManagerInstance.FadeSprite(
            greenButton.GetComponent<SpriteRenderer>(), 0.4f, 1));
    }

    /// <summary>
    /// Records a piece and its sequence id in the slot at interactingObjIndex.
    /// </summary>
    public void SetOpp4TrackerData(int interactingObjIndex, GameObject optionObj, int sequenceId)
    {
        opp4Tracker[interactingObjIndex].SetVariables(optionObj, sequenceId);
    }

    public void ResetOpp4TrackerData(int interactingObjIndex)
    {
        opp4Tracker[interactingObjIndex].ResetVariables();
    }

    /// <summary>
    /// Clears every slot holding the given piece id, for when a placed piece is dragged off its
    /// slot.
    /// </summary>
    public void ResetTrackerDataAfterDraggingFromTarget(int idToReset)
    {
        for (int i = 0; i < opp4Tracker.Count; i++)
        {
            if (opp4Tracker[i].objId == idToReset)
            {
                opp4Tracker[i].ResetVariables();
            }
        }
    }

    /// <summary>
    /// Eases a piece toward a target: each frame it covers the fraction elapsed/duration of the
    /// remaining gap, e.g. half the gap at 0.25 s of a 0.5 s move. It then snaps to place; mode 0
    /// forces z = -1 in front, mode 1 uses the target's exact position, and any other value leaves
    /// it unsnapped.
    /// </summary>
    public IEnumerator MoveObj(GameObject optionObj, GameObject targetObj, float duration,int seqIdToSetZ)
    {
        float startTime = Time.time;

        while (Time.time < startTime + duration)
        {
            optionObj.transform.position = Vector3.Lerp(optionObj.transform.position, targetObj.transform.position, (Time.time - startTime) / duration);
            yield return null;
        }
        switch (seqIdToSetZ)
        {
            case 0:
                optionObj.transform.position = new Vector3(targetObj.transform.position.x, targetObj.transform.position.y, -1);
                break;
            case 1:
                optionObj.transform.position = targetObj.transform.position;
                break;
        }

    }

    /// <summary>
    /// Returns the index of the target closest to the piece's center. Ties keep the earlier index
    /// because the comparison is strict, and an option with no targets returns -1.
    /// </summary>
    public int CheckDistanceAndTransform(GameObject optionObj, int seqId)
    {

        Transform[] targetObjTransforms = new Transform[challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[seqId].TargetObjData.Length];
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[seqId].TargetObjData.Length; i++)
        {
            targetObjTransforms[i] = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[seqId].TargetObjData[i].TargetObject.transform;
        }

        float minDistance = Mathf.Infinity;
        int interactingObjIndex = -1;

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[seqId].TargetObjData.Length; i++)
        {
            float distance = Vector3.Distance(optionObj.transform.position, targetObjTransforms[i].transform.position);
            if (minDistance > distance)
            {
                interactingObjIndex = i;
                minDistance = distance;
            }
        }
        return interactingObjIndex;
    }
    #endregion

    #region Last Challenge Others
    /// <summary>
    /// Only acts while the book is open for interaction, so a second click does nothing.
    /// </summary>
    public void AfterBookInteraction()
    {
        if (canInteractWithBook)
        {
            IntroFinished();
            canInteractWithBook = false;
            closedBookCollider.enabled = false;
            bookCover.GetComponent<ObjPulse>().StopPulsing();
        }
    }

    /// <summary>
    /// Makes the closed book clickable and pulsing; AfterBookInteraction closes it again.
    /// </summary>
    public void BookIsInteractable()
    {
        canInteractWithBook = true;
        closedBookCollider.enabled = true;
        bookCover.GetComponent<ObjPulse>().StartPulsing();
    }

    #endregion
    /// <summary>
    /// Click feedback: it stops the pulse and flashes the button's first child for 0.1 s.
    /// </summary>
    public async void AfterGreenButtonClick()
    {
        if (greenButton.GetComponent<ObjPulse>())
        {
            greenButton.GetComponent<ObjPulse>().StopPulsing();
        }

        greenButton.transform.GetChild(0).gameObject.SetActive(true);
        await WaitForSecondAsync(0.1f);
        greenButton.transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true and sets allOccupied only when every slot holds an object; an empty tracker
    /// list also counts as fully occupied.
    /// </summary>
    public bool CheckForNullObjForOpp4()
    {
        for (int i = 0; i < opp4Tracker.Count; i++)
        {
            if (opp4Tracker[i].currentObj == null)
            {
                allOccupied = false;
                return false;
            }
        }
        allOccupied = true;
        return true;
    }
}
