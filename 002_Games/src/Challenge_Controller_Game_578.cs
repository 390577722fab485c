/*
 * Runs a timed series of challenges on a timeline, in both tap and drag-and-drop forms, on top of
 * the shared ChallengeController base. Tap answers go from CheckForCorrectAnswer to
 * CheckAnswer_OptionSelection, which pauses the timeline and then jumps it to the next segment. A
 * drop goes from CheckForDDCorrectAnswer to CorrectAnsReactionAfterDrag and then CompareAnswers,
 * which records target/option pairs in draggedObjectDataList; once four are placed, the green
 * button appears and IterateDraggedObjects grades them against answerData. The counters
 * correctAnsGivenForCurrentChallenge, wrongAnsGivenCount and wrongSelectedOnce, and the
 * isgreenbtnpromt flag, are shared by both paths. StartChallenge must run for challenge 5 before
 * MoveToinitial, because only it fills initialPositionObjects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathCreation;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using TMPro;
using UnityEngine.Serialization;

public class Challenge_Controller_Game_578 : ChallengeController
{
    /// <summary>
    /// Plays the reward effect at a world position, both for a correct tap and for a fully correct
    /// green-button check.
    /// </summary>
    [SerializeField] private RewardController RewardController;
    /// <summary>
    /// Question sprites that are faded in when challenge 5 starts and faded out by FadeoutOpp5.
    /// </summary>
    [SerializeField] private GameObject[] Opp5QuestionsChild;
    [SerializeField] private GameObject Opp5Questions;
    /// <summary>
    /// Expected target/option pairs: CompareAnswers marks a dragged entry correct only when both
    /// its target object and its option id match one entry here.
    /// </summary>
    [SerializeField] public List<AnswerData> answerData = new List<AnswerData>();
    /// <summary>
    /// Timeline time JumpToGreenBtn uses when isgreenbtnpromt is false.
    /// </summary>
    [SerializeField] private float greenbtnTime;
    /// <summary>
    /// One entry per target filled by a correct drop. New entries are added only while there are
    /// fewer than four, and exactly four entries is what unlocks the green button.
    /// </summary>
    [SerializeField] public List<DraggedObjectData> draggedObjectDataList = new List<DraggedObjectData>();
    /// <summary>
    /// Scratch list that IterateDraggedObjects fills with entries that CompareAnswers did not mark
    /// correct.
    /// </summary>
    [SerializeField] List<DraggedObjectData> IncorrectAnswerData = new List<DraggedObjectData>();
    [SerializeField] public GameObject greenbtn;
    [SerializeField] private Transform greenButtonParent;
    /// <summary>
    /// Timeline time jumped to after a green-button check that found wrong placements, as long as
    /// fewer than three wrong checks have been counted.
    /// </summary>
    [SerializeField] private float IncorrectAnstime;
    /// <summary>
    /// FadeAlphaTo writes this material's color directly, so every renderer using the material
    /// changes alpha together.
    /// </summary>
    [SerializeField] private Material avatarFadeOutMaterial;
    /// <summary>
    /// Filled by StartChallenge from challenge 5's option positions in option order. MoveToinitial
    /// reads indices 0 to 3, so at least four entries must exist.
    /// </summary>
    [SerializeField] public List<Vector3> initialPositionObjects = new List<Vector3>();
    bool anssubmitted = false;
    /// <summary>
    /// The handle is kept so CheckForCorrectAnswer can stop a running wiggle before it handles the
    /// next tap.
    /// </summary>
    private Coroutine wiggleCoroutine;
    /// <summary>
    /// Read at indices 0 to 3 by playSeasonSounds, in the order Summer, Spring, Winter, Fall.
    /// </summary>
    [SerializeField] private float[] seasonPrompttime;
    [SerializeField] private int TrackDraggedObjects;
    /// <summary>
    /// Set by SetGreenBtnBool and cleared by MoveToinitial. While it is true, prompts jump to the
    /// fixed time 327.55 and JumpToGreenBtn jumps to 329.75 instead of greenbtnTime.
    /// </summary>
    public bool isgreenbtnpromt = false;


    /// <summary>
    /// Returns at once; the fade to zero alpha continues over 0.35 seconds in the FadeAlphaTo
    /// coroutine.
    /// </summary>
    public void FadeOutAvatar()
    {
        StartCoroutine(FadeAlphaTo(0));
    }

    public void FadeInAvatar()
    {
        StartCoroutine(FadeAlphaTo(1));
    }
    /// <summary>
    /// Interpolates linearly from the alpha read at the start to fadeVal. For example, fading from
    /// 0.4 to 1 gives about 0.7 at 0.175 seconds. Mathf.Lerp clamps its factor, so a last frame
    /// that overshoots 0.35 seconds cannot pass the target.
    /// </summary>
    private IEnumerator FadeAlphaTo(float fadeVal)
    {
        float elapsedTime = 0;
        // The starting color is captured once, so each frame lerps from the original alpha and not
        // from the alpha already changed by earlier frames.
        Color initialColor = avatarFadeOutMaterial.color;

        while (elapsedTime < 0.35f)
        {
            elapsedTime += Time.deltaTime;
            float newAlpha = Mathf.Lerp(initialColor.a, fadeVal, elapsedTime / 0.35f);
            avatarFadeOutMaterial.color = new Color(initialColor.r, initialColor.g, initialColor.b, newAlpha);
            yield return null;
        }

        // Ensure the final alpha is exactly the requested value
        avatarFadeOutMaterial.color = new Color(initialColor.r, initialColor.g, initialColor.b, fadeVal);
    }


    //Dynamically change the timeline position to set challenge starting time on timeline
    public override async void StartChallenge()
    {
        // Challenge ids are 1-based throughout this class: id 1 reads element 0 of
        // ChallengeInfoHolder.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
            .ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            // Each option of the current challenge is reset to unit scale, then the effect
            // manager's FadeSprite coroutine is started on its SpriteRenderer with 0 and 1.
            for (var i = 0;
                 i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
                 i++)
            {
                var tempOptionContainer =
                 challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                tempOptionContainer.InteractionObject.transform.localScale = new Vector2(1,1);
                StartCoroutine(effectManagerInstance.FadeSprite(
                    tempOptionContainer.InteractionObject.GetComponent<SpriteRenderer>(), 0f, 1f));
              
            }

        }

        // Only challenge 5 shows the extra question sprites and records the starting positions of
        // its options.
        if (uniGameControllerInstance.CurrentChallengeId == 5)
        {
            Opp5Questions.gameObject.SetActive(true);
            foreach (var tempop5q in Opp5QuestionsChild)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(
                    tempop5q.GetComponent<SpriteRenderer>(), 1f, 1f));
            }

            // Element 4 is challenge 5 (5 - 1). Positions are appended in option order, so on the
            // first start option 0 lands in slot 0; each later start appends after the existing
            // entries.
            for (int i = 0;
                i < challengeInfoHolder[4].OptionInfoHolder.Count;
                i++)
            {
                initialPositionObjects.Add(challengeInfoHolder[4].OptionInfoHolder[i].InteractionObject.gameObject
                    .transform.position);
            }
        }

    }

    /// <summary>
    /// Sets the skip variables and option visibility. If ShouldAllOptionsFadeInSkip is set, each
    /// option fades through FadeOutOptionSprites with 0.35 and 0. After a 0.5 second wait,
    /// SkipAnimFinished runs.
    /// </summary>
    public override async void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        for (int i = 0;
             i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
             i++)
        {
            var tempOptionContainer =
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(tempOptionContainer, 0.35f, 0f);
            }
        }
        
        await WaitForSecondAsync(0.5f);
        SkipAnimFinished();
    }

    /// <summary>
    /// The base handling runs first. Only challenge 5 adds a fade of the green button sprite.
    /// </summary>
    public override void SkipAnimFinished()
    {
        base.SkipAnimFinished();
        if (uniGameControllerInstance.CurrentChallengeId != 5)
        {
            return;
        }

        StartCoroutine(effectManagerInstance.FadeSprite(greenbtn.GetComponent<SpriteRenderer>(), 0.35f, 0));
    }

    /// <summary>
    /// Acts only while the timeline is paused and options can be clicked. hostTouchCount rises on
    /// each accepted touch, so only the first two touches play a prompt. The green-button prompt
    /// takes priority over the experience type and, unlike PlayMessagePrompt, does not check the
    /// challenge id.
    /// </summary>
    public override void PlayHostPrompt()
    {
        if (timeLineControllerInstance.isTimelinePaused &&
            StaticGameValues.CanClickGameOptions)
        {
            hostTouchCount++;
            if (hostTouchCount <= 2)
            {
                canStartWaitForAnswer = false;
                if (isgreenbtnpromt)
                {
                    JumpToSpecificTime(327.55f);
                }

                else if (uniGameControllerInstance.GameData.ExperianceSet ==
                         GameData.ExperianceGroup.GuidedPractice)
                {
                    PlayHostCharacterPrompt();
                }
                else
                {
                    PlayMessagePrompt();
                }
            }
        }
    }

    /// <summary>
    /// The green-button prompt applies only in challenge 5; otherwise the timeline jumps to the
    /// challenge's configured prompt time.
    /// </summary>
    public override void PlayMessagePrompt()
    {
        if (isgreenbtnpromt && uniGameControllerInstance.CurrentChallengeId == 5)
        {
            JumpToSpecificTime(327.55f);
            return;
        }
            
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
            .ChallangeData.ChallangePromptTime);
    }
    

    public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        // Finds the index of collidingObj among this option's targets. The loop does not break, so
        // if the same object is listed twice the last index wins. An index of -1 means the drop
        // missed every target, and the option is sent back at the end.
        int interactingObjIndex = -1;

        for (int i = 0;
             i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId]
                 .TargetObjData
                 .Length;
             i++)
        {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                .OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
            {
                interactingObjIndex = i;
            }
        }

        if (interactingObjIndex > -1)
        {
            // GetObjDropResult decides correctness for the specific target index, so one option
            // can be right on one target and wrong on another.
            var tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                .OptionInfoHolder[sequenceId].GetObjDropResult(interactingObjIndex);
            if (tempIsCorrect)
            {
                // Records the pair, marks every matching target as occupied and disables the
                // target's collider so nothing else can be dropped on it. New pairs are added only
                // while fewer than four are stored.
                if (draggedObjectDataList.Count < 4)
                {
                    AddUniqueDraggedObjectData(collidingObj, optionObj, challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                        .OptionInfoHolder[sequenceId].InteractionOptionData.OptionId);
                    MakeTargetOccupied(collidingObj, true);
                  collidingObj.GetComponent<BoxCollider2D>().enabled = false;
                    // An option already placed on another target gives that target up. For
                    // example, with option A on T1 then dropped on T2, the list holds (T1,A) and
                    // (T2,A); the loop finds (T1,A), re-enables T1's collider and removes the
                    // entry. The break is required because removing an item mid-foreach would fail
                    // on the next iteration.
                    if (draggedObjectDataList.Count > 1)
                    {
// Iterate through the collection
                        foreach (var item in draggedObjectDataList)
                        {
// Check if the optionObj matches
                            if (item.optionobj == optionObj&&item.name!=collidingObj)
                            {
// Enable the collider on the game object
                                item.name.GetComponent<BoxCollider2D>().enabled = true;
    
// Remove the item from the collection
                                draggedObjectDataList.Remove(item);
                                break; // Exit the loop after removing the item
                            }
                        }
                    }
                }
                // Each correct drop counts toward TotalCorrectOptionsInEachChallenge. On reaching
                // it, non-EntryExit modes fade only the options not flagged IsCorrect, while
                // EntryExit fades every option except this one.
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                correctAnsGivenForCurrentChallenge++;
                if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
                {
                    if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                    {
                        FadeWrongOptions(tempIsCorrect);
                    }
                    else
                    {
                        FadeOtherOptions(sequenceId);
                    }
                }

                // In first-opp tutorial mode, challenge 1 is never reported and later ids shift
                // down by one, so challenge 3 reports as 2. "1" marks a correct answer, and the
                // answer number is sequenceId + 1, so sequenceId 0 reports as "1".
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1",
                            (sequenceId + 1).ToString());
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1",
                        (sequenceId + 1).ToString());
                }
            }
            else
            {
                // In EntryExit a wrong drop still completes the challenge and celebrates; other
                // modes switch the avatar with false.
                if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
                {
                    challengeCompleted = true;
                    uniGameControllerInstance.SwitchAvatar(true);
                    activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                }
                else
                {
                    uniGameControllerInstance.SwitchAvatar(false);
                }

                // A penalty is counted unless the mode is guided practice and the challenge's
                // IncorrectAnswerHasPenlty is false.
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                    (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                     challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData
                         .IncorrectAnswerHasPenlty))
                {
                    wrongSelectedOnce = true;
                    wrongAnsGivenCount++;
                }

                if (StaticGameValues.ShouldWrongAnswerFade
                    && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    var tempOptionContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                        .OptionInfoHolder[sequenceId];
                    FadeOutOptionSprites(tempOptionContainer, effectManagerInstance.FadeSpeed,
                        effectManagerInstance.FadeValue);
                }

                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0",
                            (sequenceId + 1).ToString());
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0",
                        (sequenceId + 1).ToString());
                }
            }

            // In EntryExit every drop on a target takes the correct-movement path below, even when
            // "0" was reported above.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                tempIsCorrect = true;
            }

            if (tempIsCorrect)
            {
                // With ShouldCorrectObjMoveToTarget set, the option animates to the target, and
                // the completion callback reveals the target's sprite and runs the reaction.
                // Otherwise both happen immediately. The callback captures sequenceId and
                // interactingObjIndex from this call.
                if (StaticGameValues.ShouldCorrectObjMoveToTarget)
                {
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(collidingObj.transform.position, false,
                            (GameObject o) =>
                            {
                                if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                              .OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                                {
                                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                                        .OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject
                                        .SetActive(true);
                                }

                                // Moving to the target's world position also carries its depth, so
                                // local z is set back to 0 afterwards.
                                o.transform.localPosition = new Vector3(o.transform.localPosition.x,
                                    o.transform.localPosition.y, 0);
                                CorrectAnsReactionAfterDrag(o, sequenceId);
                            });
                }
                else
                {
                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                            .OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                    {
                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                            .OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(
                                true);
                    }

                    CorrectAnsReactionAfterDrag(optionObj, sequenceId);
                }
            }
            else
            {
                // A wrong drop returns the option to InitialObjPos.
                // CanClickDuringWrongAnswerPrompt is passed as setOppVariable, so drag variables
                // are reset on arrival only when that setting is true.
                MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj,
                    uniGameControllerInstance.GameData.CanClickDuringWrongAnswerPrompt);
                // A non-zero TargetObjIntTime gives this target its own timeline segment: the
                // wrong sound plays, then after 0.5 seconds the timeline jumps there. Zero leaves
                // the timeline where it is.
                if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                        .OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime !=
                    0)
                {
                    audioManagerInstance?.PlaySfxAudios(false);
                    await WaitForSecondAsync(0.5f);
                    JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                        .OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime);
                }
            }
        }
        else
        {
            // Not a target: the option goes back without resetting the drag variables.
            MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, false);
        }
    }

    /// <summary>
    /// Visibility follows ShouldStayVisible. CompareAnswers runs next and may already show the
    /// green button and jump the timeline; then the scale is restored, TappedOnce is set, the
    /// correct sound plays and the drag state is reset.
    /// </summary>
    public override void CorrectAnsReactionAfterDrag(GameObject optionObj, int objID)
    {
        optionObj.SetActive(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].
            OptionInfoHolder[objID].InteractionOptionData.ShouldStayVisible);
        CompareAnswers();
        optionObj.transform.localScale = effectManagerInstance.InitialObjScale;
        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TappedOnce = true;
        audioManagerInstance?.PlaySfxAudios(true);
        ResetVerablesAfterDragDrop();
    }
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        var isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
            .OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        var shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
            .OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        var tempOptionContainer =
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();

        // Stopping the wiggle mid-swing would leave options tilted, so every option's rotation is
        // reset to identity.
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);
            for (int i = 0;
                 i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count;
                 i++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i]
                        .InteractionObject.transform.rotation =
                    Quaternion.identity;
            }
        }

        if (isCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);
            RewardController.PlayRewardsWithAsync(tempOptionContainer.InteractionObject.transform.position);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1",
                        (itemSeqId + 1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            // With TouchIncorrectOptionsMultipleTimes, a correct tap sets TappedOnce and a wrong
            // tap clears it.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                    .OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

             correctAnsGivenForCurrentChallenge++;
           
            // Completion disables all option colliders and clears TappedOnce on the final tapped
            // option.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                    .OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // The success count rises only for a completed challenge with no counted penalty, and
            // never for challenge 1 in tutorial mode. For example, in tutorial mode, challenge 2
            // solved without a penalty counts, but challenge 1 does not.
            if (!wrongSelectedOnce && challengeCompleted &&
                (!uniGameControllerInstance.GameData.IsFirstOppTutorial ||
                 (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
        }
        else
        {
            // In EntryExit a wrong tap also completes the challenge, with the correct sound and a
            // celebration.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                // The wiggle handle is stored so the next answer check can stop it.
                wiggleOptions(tempOptionContainer.InteractionObject);
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
            }

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0",
                        ((itemSeqId +1)).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0",
                    ((itemSeqId +1)).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                    .OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            if (StaticGameValues.ShouldWrongAnswerFade
                && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOptionContainer, effectManagerInstance.FadeSpeed,
                    effectManagerInstance.FadeValue);
            }

            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                 challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData
                     .IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        // Visibility and the follow-up step both use the option's own IsCorrect flag, read before
        // any mode-specific handling.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    /// <summary>
    /// Fades the remaining options once enough correct answers are counted, pauses the timeline and
    /// waits 0.1 seconds. Only a wrongAnsGivenCount of exactly 3 triggers the skip path, when
    /// ShouldSkipAfter3WrongAns is set. Otherwise the timeline jumps to the tapped option's
    /// InteractionTimeOnTimeline.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >=
            uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }

        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Before skipping, options can be faded back in; the wait for FadeSpeed lets that fade
            // run before SkipAfter3WrongAns.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                foreach (var tempInfo in ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                             .OptionInfoHolder)
                {
                    FadeInOptionSprites(tempInfo);
                }
            }
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
            return;
        }

        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
    }

    /// <summary>
    /// Fades every option except the one at itemSeqId to zero, but only when
    /// ShouldOptionsFadesAfterCorrectAnswer is set.
    /// </summary>
    private void FadeOtherOptions(int itemSeqId)
    {
        if (effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer)
        {
            //Manages collections of options for each challenge type
            for (int i = 0;
                 i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder
                     .Count;
                 i++)
            {
                var tempOptionContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                    .OptionInfoHolder[i];
                if (itemSeqId != i)
                {
                    FadeOutOptionSprites(tempOptionContainer, effectManagerInstance.FadeSpeed, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Both operands are plain bools, so the non-short-circuit &amp; gives the same result as
    /// &amp;&amp;. Options flagged IsCorrect are never faded here.
    /// </summary>
    private void FadeWrongOptions(bool tempIsCorrect)
    {
        if (effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer & tempIsCorrect)
        {
            foreach (var tempOptionContainer in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                         .OptionInfoHolder.Where(item => !item.InteractionOptionData.IsCorrect))
            {
                FadeOutOptionSprites(tempOptionContainer, effectManagerInstance.FadeSpeed, 0f);
            }
        }
    }




    /// <summary>
    /// A duplicate needs the same target and the same option; the same option on a different target
    /// is not a duplicate.
    /// </summary>
    private bool ContainsDuplicate(GameObject name, GameObject optionobj)
    {
        return draggedObjectDataList.Any(item => item.name == name&&item.optionobj==optionobj);
    }
    /// <summary>
    /// The caller passes the option's OptionId as sequenceId, and it is stored as sequenceID for
    /// comparison with AnswerData.sequenceId.
    /// </summary>
    private void AddUniqueDraggedObjectData(GameObject obj, GameObject optionObj,int sequenceId)
    {
        if (!ContainsDuplicate(obj, optionObj))
        {
            // Create new DraggedObjectData instance
            var newData = new DraggedObjectData
            {
                name = obj,
                optionobj = optionObj,
                sequenceID = sequenceId
            };
            draggedObjectDataList.Add(newData);
        }
    }
    /// <summary>
    /// Wiggles with the effect manager's arguments 0.4, 2 and false, and keeps the handle in
    /// wiggleCoroutine.
    /// </summary>
    public void wiggleOptions(GameObject Options)
    {
        wiggleCoroutine = StartCoroutine(
            effectManagerInstance.WiggleOption(Options.transform, .4f, 2, false));
    }

    /// <summary>
    /// Does nothing unless exactly four pairs are placed. It then disables each placed target's
    /// collider so placements cannot change while the button is shown.
    /// </summary>
    public void JumpToGreenBtn()
    {
        if (draggedObjectDataList.Count != 4) return;
        foreach (DraggedObjectData item in draggedObjectDataList)
        {
            item.name.GetComponent<BoxCollider2D>().enabled = false;
        }

        greenbtn.SetActive(true);
        JumpToSpecificTime((isgreenbtnpromt) ? 329.75f : greenbtnTime);
    }

    /// <summary>
    /// Pauses the timeline and re-enables option clicks once the green-button prompt has played.
    /// </summary>
    public void GreenBtnPromptFinished()
    {
        timeLineControllerInstance.Pause();
        StaticGameValues.CanClickGameOptions = true;
    }

    /// <summary>
    /// Marks a dragged entry correct when its option id and target match any answer; entries are
    /// never set back to false here. The count check sits inside the inner loop, so it runs once
    /// per answer/entry pair: with four entries it requests the green button each time, and with
    /// fewer it hides the button. An empty answerData or empty list skips both.
    /// </summary>
    private void CompareAnswers()
    {
        foreach (var answer in answerData)
        {
            foreach (var item in draggedObjectDataList)
            {
                if (answer.sequenceId == item.sequenceID
                    && answer.name == item.name)
                {
                    item.isCorrect = true;
                }

                if (draggedObjectDataList.Count == 4)
                {
                    JumpToGreenBtn();
                }
                else
                {
                    greenbtn.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Sends an option back to its recorded start slot by its name: Summer 0, Spring 1, Winter 2,
    /// Fall 3. The four reads at the top throw ArgumentOutOfRangeException if fewer than four
    /// positions were recorded. An option without TransformAnimation does not move.
    /// </summary>
    public void MoveToinitial(GameObject incorrectObj)
    {
        var pos1 = initialPositionObjects[0];
        var pos2 = initialPositionObjects[1];
        var pos3 = initialPositionObjects[2];
        var pos4 = initialPositionObjects[3];
        isgreenbtnpromt = false;
        switch (incorrectObj.name)
        {
            case "Summer_Sprite":
                if (incorrectObj.GetComponent<TransformAnimation>() != null)
                {
                    incorrectObj.GetComponent<TransformAnimation>()?.MoveTo(pos1, false, null);
                    return;
                }

                break;
            case "Spring_Sprite":
                if (incorrectObj.GetComponent<TransformAnimation>() != null)
                {
                    incorrectObj.GetComponent<TransformAnimation>()?.MoveTo(pos2, false, null);
                    return;
                }

                break;
            case "Winter_Sprite":
                if (incorrectObj.GetComponent<TransformAnimation>() != null)
                {
                    incorrectObj.GetComponent<TransformAnimation>()?.MoveTo(pos3, false, null);
                    return;
                }

                break;
            case "Fall_Sprite":
                if (incorrectObj.GetComponent<TransformAnimation>() != null)
                {
                    incorrectObj.GetComponent<TransformAnimation>()?.MoveTo(pos4, false, null);
                    return;
                }

                break;
            default:
                Debug.LogWarning("No initial position defined for object: " + incorrectObj.name);
                break;
        }
    }

    /// <summary>
    /// Fades each question child with FadeSprite using 1 and 0; the parent object stays active.
    /// </summary>
    public void FadeoutOpp5()
    {
        foreach (var tempop5q in Opp5QuestionsChild)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(
                tempop5q.GetComponent<SpriteRenderer>(), 1f, 0f));
        }

        Opp5Questions.gameObject.SetActive(true);
    }

    /// <summary>
    /// Jumps to the season's prompt slot by sprite name; any other name leaves the timeline alone.
    /// </summary>
    public void playSeasonSounds(GameObject season)
    {
        switch (season.name)
        {
            case "Summer_Sprite":
                JumpToSpecificTime(seasonPrompttime[0]);
                break;
            case "Spring_Sprite":
                JumpToSpecificTime(seasonPrompttime[1]);
                break;
            case "Winter_Sprite":
                JumpToSpecificTime(seasonPrompttime[2]);
                break;
            case "Fall_Sprite":
                JumpToSpecificTime(seasonPrompttime[3]);
                break;
        }
    }

    /// <summary>
    /// Grades the placed pairs when the green button is used. Wrong entries are collected first and
    /// removed in a separate loop, because the list cannot change while the Where query enumerates
    /// it. For example, with four placed and one wrong, three entries remain. The wrong target's
    /// collider is re-enabled and its option moves back, while correct targets stay locked.
    /// wrongAnsGivenCount rises once per check, however many entries were wrong.
    /// </summary>
    public void IterateDraggedObjects()
    {
        foreach (var t in draggedObjectDataList.Where(t => !t.isCorrect))
        {
            IncorrectAnswerData.Add(t);
        }

        //Remove
        foreach (var item in IncorrectAnswerData)
        {
            draggedObjectDataList.Remove(item);
        }

        if (IncorrectAnswerData.Count>0)
        {
            foreach (DraggedObjectData t in IncorrectAnswerData)
            {
                t.name.GetComponent<BoxCollider2D>().enabled = true;
                MoveToinitial(t.optionobj);
                wrongSelectedOnce = true;
            }

            wrongAnsGivenCount++;
            // The third wrong check skips the challenge. Earlier ones clear the scratch list, hide
            // the button and replay the incorrect-answer segment.
            if (wrongAnsGivenCount >= 3)
            {
                SkipAfter3WrongAns();
            }
            else
            {
                IncorrectAnswerData.Clear();
                greenbtn.SetActive(false);
                JumpToSpecificTime(IncorrectAnstime);
            }

        }

        else
        {
            // All correct: clicks are disabled, the reward plays at the button, the timeline jumps
            // to option 1's interaction time and the button fades. The success count follows the
            // same rule as the tap path.
            StaticGameValues.CanClickGameOptions = false;
            RewardController.PlayRewardsWithAsync(greenbtn.transform.position);
            JumpToSpecificTime(
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[1]
                    .InteractionOptionData.InteractionTimeOnTimeline);
            StartCoroutine(effectManagerInstance.FadeSprite(greenbtn.GetComponent<SpriteRenderer>(), .35f,0));

            challengeCompleted = true;
            if (!wrongSelectedOnce && challengeCompleted)
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial ||
                    (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
        }
    }

    /// <summary>
    /// Returns true when obj is any target listed for the option at sequenceId in the current
    /// challenge.
    /// </summary>
    public bool CheckIfTargetObj(GameObject obj,int sequenceId)
    {
        int interactingObjIndex = -1;

        for (int i = 0;
           i<ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData
               .Length;
           i++)
        {
            if (obj ==
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                    .OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
            {
                interactingObjIndex = i;
            }
        }

        if (interactingObjIndex < 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Same as MoveObjToAPosition except that it does not call SetInitialTransformValueOfOption on
    /// arrival.
    /// </summary>
    public virtual void MoveObjToAPositionNew(Vector2 pos, GameObject objToMove, bool setOppVariable)
    {
        objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos,
            (GameObject a) =>
            {
                if (a.GetComponent<Animator>() != null)
                {
                    a.GetComponent<Animator>().enabled = true;
                }

                if (setOppVariable)
                {
                    ResetVerablesAfterDragDrop();
                }
            });
    }
    /// <summary>
    /// On arrival, re-enables the Animator if present, refreshes the option's stored initial
    /// transform and optionally resets the drag state. Without TransformAnimation the object does
    /// not move and the callback never runs.
    /// </summary>
    public override void MoveObjToAPosition(Vector2 pos, GameObject objToMove, bool setOppVariable)
    {
        objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos, (GameObject a) =>
        {
            if (a.GetComponent<Animator>() != null)
            {
                a.GetComponent<Animator>().enabled = true;
            }
            effectManagerInstance.SetInitialTransformValueOfOption(a);
            if (setOppVariable)
            {
                ResetVerablesAfterDragDrop();
            }
        });
    }

    /// <summary>
    /// Enables the button's collider. A parent scale below 0.01 is scaled up over 0.25 seconds, and
    /// one above 0.5 wiggles instead. Both checks read the scale at call time, so a just-started
    /// scale-up does not also wiggle, and a scale between 0.01 and 0.5 gets neither.
    /// </summary>
    public void SetGreenBtnBool()
    {
        isgreenbtnpromt = true;
        
        greenbtn.GetComponent<Collider2D>().enabled = true;
        if (greenButtonParent.localScale.x < 0.01f)
        {
            StartCoroutine(effectManagerInstance.ScaleObject(greenButtonParent.gameObject, 0.25f,1f,1f));
        }

        if (greenButtonParent.localScale.x > .5f)
            {
                StartCoroutine(
                    effectManagerInstance.WiggleOption(greenButtonParent, .4f, 2, false));
            }
    }

    /// <summary>
    /// Flattens every option's targets in the current challenge and sets IsOccupied on each entry
    /// whose TargetObject matches, including entries listed under other options. The parameter name
    /// hides the component's own gameObject inside this method.
    /// </summary>
    private void MakeTargetOccupied(GameObject gameObject, bool IsOccTrue)
    {
        foreach (var itemlist in ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
            .OptionInfoHolder.SelectMany(items => items.TargetObjData, (items, t) => new { items, t })
            .Where(a => a.t.TargetObject == gameObject).Select(a => a.t))
        {
            itemlist.IsOccupied = IsOccTrue;
        }
    }





    /// <summary>
    /// Serializable so expected pairs can be set in the inspector; name is the target object and
    /// sequenceId is compared with an option's OptionId.
    /// </summary>
    [Serializable]
    public class AnswerData
    {
        public GameObject name;
        public int sequenceId;
    }

    /// <summary>
    /// One placed pair: name is the target, optionobj is the dragged option, sequenceID is its
    /// OptionId, and isCorrect is set only by CompareAnswers.
    /// </summary>
    [Serializable]
    public class DraggedObjectData
    {
        public GameObject name;
        public GameObject optionobj;
        public int sequenceID;
        public bool isCorrect = false;
    }
}
