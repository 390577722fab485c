/*
 * Runs a drag-and-drop challenge in which an option is dropped onto one of its target objects.
 * CheckForDDCorrectAnswer finds which target was hit, scores the drop, swaps the avatar, reports
 * the result and updates the base counters. A correct drop (or any drop in EntryExit mode) places
 * the option on its target and hands over to CorrectAnsReactionAfterDrag, which plays rewards and
 * jumps the timeline to the option's interaction time. Wrong drops send the option back. After
 * three wrong drops the game can show the correct answers and skip ahead. The end-game fields are
 * public so Game_592_EndGameInteractionManager can read them once StartEndGameAnimation has set
 * endGameStarted.
 */
using UnityEngine;
using UnityEngine.U2D.Animation;

public class Game_592_ChallengeController : ChallengeController
{
    RewardController rewardcontroller;
    [SerializeField] GameObject middleObject;
    /// <summary>
    /// Sprite put back on middleObject at the start of every challenge. This undoes the correct
    /// option's sprite that the three-wrong-answers skip copies onto it.
    /// </summary>
    [SerializeField] Sprite middleObjectSprite;
    /// <summary>
    /// Element 0 is the normal mouth and element 1 is the UI mouth, so the array needs at least two
    /// entries.
    /// </summary>
    [SerializeField] SpriteResolver[] tobeMouths;
    /// <summary>
    /// Timeline times that line up by index with endGameObj: clicking endGameObj[k] jumps to
    /// endGameJumpTime[k].
    /// </summary>
    [SerializeField] public float[] endGameJumpTime;
    /// <summary>
    /// Stays false until StartEndGameAnimation runs. Clicks on end-game objects are ignored before
    /// then.
    /// </summary>
    public bool endGameStarted;
    public GameObject[] endGameObj;

    public override void Awake()
    {
        base.Awake();
        rewardcontroller = FindObjectOfType<RewardController>();
    }

    public void ChangeToUIMouth()
    {
        // Assumes a CharacterAnimator sits on this same GameObject.
        gameObject.GetComponent<CharacterAnimator>().ChangeMouthSprite(tobeMouths[1]);
    }
    public void ChangeToNormalMouth()
    {
        gameObject.GetComponent<CharacterAnimator>().ChangeMouthSprite(tobeMouths[0]);
    }

    public override void StartEndGameAnimation()
    {
        base.StartEndGameAnimation();
        endGameStarted = true;
    }

    /// <summary>
    /// Resets the current challenge's options before play. Each option is reactivated, its override
    /// fading sprites are set back to opaque white, and it returns to local position zero, which
    /// undoes fades, hiding and moves from earlier attempts.
    /// </summary>
    public override void StartChallenge()
    {
        base.StartChallenge();
        middleObject.GetComponent<SpriteRenderer>().sprite = middleObjectSprite;
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.SetActive(true);
            for (int j = 0; j < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.OverrideFadingSprites.Length; j++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.OverrideFadingSprites[j].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localPosition = Vector3.zero;
        }
    }

    public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        // Stays -1 when the dropped-on object is none of this option's targets. If the same object
        // appears more than once, the last matching index wins.
        int interactingObjIndex = -1;

        for (int j = 0; j < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; j++)
        {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].TargetObject)
            {
                interactingObjIndex = j;
            }
        }
        StopCoroutine(effectManagerInstance.WiggleOption(optionObj.transform, 0.4f, 2, false));

        // A drop that misses every target is neither scored nor penalised. The option just returns
        // to its start, with clicking allowed.
        if (interactingObjIndex > -1)
        {


            // The result comes from the option's own rule for the hit target, not from the
            // option's IsCorrect flag.
            bool currentOptionTargetObjCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(interactingObjIndex);
         
            if (currentOptionTargetObjCorrect)
            {
                //Change Avatar Character
                uniGameControllerInstance.SwitchAvatar(isCorrect: true);
                GameObject temp_avatar = activeAvatar;
                temp_avatar
                    ?.GetComponent<AvatarController>()
                    ?.PlayAnimation("celebration");

                correctAnsGivenForCurrentChallenge++;

                if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
                {
                    challengeCompleted = true;
                    ManageOptionColliderActivation(false);
                }
                // Success is counted only for a challenge finished without a penalised wrong drop,
                // and never for tutorial challenge 1.
                if (!wrongSelectedOnce && challengeCompleted)
                {
                    if (!uniGameControllerInstance.GameData.IsFirstOppTutorial ||
                        (uniGameControllerInstance.GameData.IsFirstOppTutorial &&
                         uniGameControllerInstance.CurrentChallengeId != 1))
                    {
                        uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
                    }
                }
                // Reporting follows the tutorial rule: challenge 1 is skipped and later ids drop
                // by one. The option number is sequenceId + 1.
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                        if (uniGameControllerInstance.CurrentChallengeId != 1)
                        {
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1",
                            (sequenceId + 1).ToString());
                        }
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1",
                                (sequenceId + 1).ToString());
                }

            }
            else
            {
                StartCoroutine(effectManagerInstance.WiggleOption(optionObj.transform, 0.4f, 2, false));

                // In EntryExit mode a wrong drop still completes the challenge and celebrates like
                // a correct one.
                if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
                {
                    challengeCompleted = true;

                    //Change Avatar Character
                    uniGameControllerInstance.SwitchAvatar(isCorrect: true);
                    GameObject temp_avatar = activeAvatar;
                    temp_avatar
                        ?.GetComponent<AvatarController>()
                        ?.PlayAnimation("celebration");

                }
                else
                {
                    uniGameControllerInstance.SwitchAvatar(isCorrect: false);
                }
                // The penalty applies outside guided practice, or inside it only when the
                // challenge's IncorrectAnswerHasPenlty is set.
                if (uniGameControllerInstance.GameData.ExperianceSet !=
                    GameData.ExperianceGroup.GuidedPractice
                    || (uniGameControllerInstance.GameData.ExperianceSet ==
                        GameData.ExperianceGroup.GuidedPractice &&
                        challengeInfoHolder[
                                uniGameControllerInstance.CurrentChallengeId -
                                1]
                            .GuidedPracticeData
                            .IncorrectAnswerHasPenlty))
                {
                    wrongSelectedOnce = true;
                     wrongAnsGivenCount += 1;
                }

                if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    OptionDataContainer optionInfHolder =
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                        .OptionInfoHolder[sequenceId];

                    FadeOutOptionSprites(optionInfHolder,
                            effectManagerInstance.FadeSpeed,
                            effectManagerInstance.FadeValue);
            

                }
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                    { 
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0",
                        (sequenceId + 1).ToString());
                    }
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0",
                                (sequenceId + 1).ToString());
                }

            }
            // From here on, a drop in EntryExit mode takes the correct path, so the option is
            // still placed on its target.
            if(uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                currentOptionTargetObjCorrect = true;
            }

            if (currentOptionTargetObjCorrect)
            {
                if (StaticGameValues.ShouldCorrectObjMoveToTarget)
                {

                    // The move callback copies the option's sprite onto TargetObjData[0],
                    // whichever target was hit, then hides the dragged option. The reaction
                    // receives the object handed back by MoveTo. If the option has no
                    // TransformAnimation, nothing after the move runs.
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(
                        collidingObj.transform.position, false, g =>
                        {
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId]
                                .TargetObjData[0].TargetObject.GetComponent<SpriteRenderer>().sprite =
                                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId]
                                    .InteractionObject.GetComponent<SpriteRenderer>().sprite;

                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                                .OptionInfoHolder[sequenceId].InteractionObject.SetActive(false);
                            CorrectAnsReactionAfterDrag(g, sequenceId);
                        }
                    );
                }
                else
                {
                    // A UnityEngine.Object tests as false when null or destroyed, so the target's
                    // SpriteObject is shown only when it is assigned.
                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                        .OptionInfoHolder[sequenceId]
                        .TargetObjData[interactingObjIndex]
                        .SpriteObject)
                    {
                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                            .OptionInfoHolder[sequenceId]
                            .TargetObjData[interactingObjIndex]
                            .SpriteObject.SetActive(true);
                    }
                 
                    CorrectAnsReactionAfterDrag(optionObj, sequenceId);

                }


            }
            else
            {
                // For example, the third penalised wrong drop, with ShouldSkipAfter3WrongAns on,
                // stops this component's coroutines (including the wiggle) and puts the dragged
                // option back to its rest layer, rotation and transform.
                if (wrongAnsGivenCount >= 3 && uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns)
                {
                    StopAllCoroutines();
                    effectManagerInstance.ResetLayerOfOption(optionObj);
                    optionObj.transform.rotation = Quaternion.identity;
                    effectManagerInstance.SetInitialTransformValueOfOption(optionObj);

                    for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                    {
                        // tempHolder is declared inside the loop, so each move callback keeps its
                        // own option. When a correct option arrives at its first target, its
                        // sprite goes onto middleObject and every option fades to zero.
                        OptionDataContainer tempHolder = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                        if (tempHolder.InteractionOptionData.IsCorrect)
                        {


                            tempHolder.InteractionObject.GetComponent<TransformAnimation>()?.MoveTo(
                            tempHolder.TargetObjData[0].TargetObject.transform.position, false, g =>
                            {
                                middleObject.GetComponent<SpriteRenderer>().sprite = tempHolder.InteractionObject.GetComponent<SpriteRenderer>().sprite;
                                for (int j = 0; j < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; j++)
                                {
                                    OptionDataContainer optionContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j];
                                    FadeOutOptionSprites(optionContainer, effectManagerInstance.FadeSpeed, 0);
                                }

                            }
                        );
                        }
                    }
     
                    // The 1.5-second wait gives the correct options time to move and fade before
                    // the skip.
                    await WaitForSecondAsync(1.5f);
                    SkipAfter3WrongAns();

                }
                else
                {
                    // Whether taps are accepted while the option returns depends on
                    // CanClickDuringWrongAnswerPrompt.
                    MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj,
                        uniGameControllerInstance.GameData
                            .CanClickDuringWrongAnswerPrompt);

                    // A target with a nonzero TargetObjIntTime plays the wrong sound and, after
                    // 0.5 seconds, jumps the timeline to that time. A zero time means the wrong
                    // sound is not played at this point.
                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime != 0)
                    {
                        audioManagerInstance?.PlaySfxAudios(false);
                        await WaitForSecondAsync(0.5f);
                        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime);
                    }

                }
            }

        }
        else
        {
            MoveObjToAPosition(effectManagerInstance.InitialObjPos,
                optionObj, true);
        }


    }

    /// <summary>
    /// Runs once a drop has been placed. It can fade all options, plays rewards at the option's
    /// first target, resets the option's layer and, 0.3 seconds later, its transform, and marks the
    /// option as tapped. It then plays the correct sound, pauses the timeline, jumps it to the
    /// option's InteractionTimeOnTimeline and resumes playback, so the timeline goes on from the
    /// new point. Finally it lowers the background audio.
    /// </summary>
    public override async void CorrectAnsReactionAfterDrag(GameObject optionObj, int objID)
    {

        if (effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer optionContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeOutOptionSprites(optionContainer, effectManagerInstance.FadeSpeed, 0);
                if (!optionContainer.InteractionOptionData.IsCorrect)
                {
                    FadeOutOptionSprites(optionContainer, effectManagerInstance.FadeSpeed, 0);
                }
            }

        }

       rewardcontroller.PlayRewardsWithAsync(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TargetObjData[0].TargetObject.transform.position);

        effectManagerInstance.ResetLayerOfOption(optionObj);
        await WaitForSecondAsync(0.3f);
        effectManagerInstance.SetInitialTransformValueOfOption(optionObj);

        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TappedOnce = true;

        audioManagerInstance?.PlaySfxAudios(true);
        await WaitForSecondAsync(0.05f);
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].InteractionOptionData.InteractionTimeOnTimeline);
        timeLineControllerInstance.Play();
        audioManagerInstance.ManageBgAudioDown();

    }


}
