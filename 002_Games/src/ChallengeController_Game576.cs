/*
 * Checks drag-and-drop answers for a card game whose challenges are indexed from zero by
 * CurrentChallengeId - 1. StartChallenge loads the answer sprites. CheckForDDCorrectAnswer matches
 * the drop target and splits into correct, wrong and missed-target paths. When correct options
 * move to their target, the challenges at index 2 and 3 need four separate correct drops, counted
 * in correctAnswerCount, before CorrectAnsReactionAfterDrag plays rewards and moves the timeline
 * on; other challenges reach it on every correct drop. Three penalised wrong answers disable every
 * answer collider, and MoveObjToAPosition keeps them off after that, while CallSeasonName jumps
 * the timeline to a per-card time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChallengeController_Game576 : ChallengeController
{
    /// <summary>
    /// Single answer card used by every challenge except index 2 and 3; StartChallenge sets its
    /// sprite from answerSprite[0].
    /// </summary>
    [SerializeField] private SpriteRenderer answerCard;
    [SerializeField] private List<SpriteRenderer> answersCard2_3; // [2] and [3] Answers for guided and Independent
    [SerializeField] private AudioClip snapAudio;
    /// <summary>
    /// Per-challenge sprites, option renderers and timeline times, indexed by CurrentChallengeId -
    /// 1, so it needs an entry for every challenge.
    /// </summary>
    [SerializeField] private List<AnswerOptionsData> answerOptionsData;
    /// <summary>
    /// Colliders of the draggable answers; they are turned off during each return move and stay off
    /// after the third penalised wrong answer.
    /// </summary>
    [SerializeField] private List<Collider2D> answerOptionsCollider;
    private RewardController rewardController;
    /// <summary>
    /// Correct drops made so far in challenge index 2 or 3; it is reset in StartChallenge, and the
    /// fourth drop completes the challenge.
    /// </summary>
    private int correctAnswerCount=0;
    /// <summary>
    /// Index of the matched target in TargetObjData, kept as a field so CorrectAnsReactionAfterDrag
    /// can place the rewards; it is set back to 0 at the start of each drop.
    /// </summary>
    private int collidingObjectID;

    public override void Awake()
    {
        base.Awake();
        // Looked up once here; CorrectAnsReactionAfterDrag calls it later, so a RewardController
        // must exist in the scene.
        rewardController = FindObjectOfType<RewardController>();
    }

    public override void StartChallenge()
    {
        base.StartChallenge();
        // Zero-based challenge index, e.g. CurrentChallengeId 3 gives 2, which selects the
        // multi-card layout below.
        int tempChallengeID = uniGameControllerInstance.CurrentChallengeId -1 ; 
        if (tempChallengeID != 2 && tempChallengeID != 3)
        {
            answerCard.sprite = answerOptionsData[tempChallengeID].answerSprite[0];
        }
        if (tempChallengeID == 2 || tempChallengeID == 3)
        {
            // Card i takes answerSprite[i], so this challenge's answerSprite needs at least as
            // many entries as answersCard2_3.
            for (int i = 0;i<answersCard2_3.Count;i++)
            {
                answersCard2_3[i].sprite = answerOptionsData[tempChallengeID].answerSprite[i];
            }
        }
        // Cleared so the four-drop count for index 2 and 3 starts fresh in every challenge.
        correctAnswerCount = 0;
    }

    /// <summary>
    /// true runs FadeInSprite with 0.35 on every option renderer of the current challenge; false
    /// runs FadeSprite on them, as done before rewards and before a skip.
    /// </summary>
    public void AnswerOptionFadeInOut(bool fadeInOutStatus)
    {
        if (fadeInOutStatus) // for fadein option sprite
        {
            foreach (var item in answerOptionsData[uniGameControllerInstance.CurrentChallengeId -1].AnswerOptions)
            {
                StartCoroutine(effectManagerInstance.FadeInSprite(item, 0.35f));
            }
        }
        else
        {
            foreach (var item in answerOptionsData[uniGameControllerInstance.CurrentChallengeId - 1].AnswerOptions)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(item, 0.25f, 0));
            }
        }
    }
    public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        // idCounter stays -1 unless collidingObj is one of this option's targets; when several
        // entries match, the last one wins.
        int idCounter = -1; 
        collidingObjectID = 0; 

        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
        {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
            {
                idCounter = i;
                collidingObjectID = i;
            }
        }

        if (idCounter > -1)
        {
            // GetObjDropResult decides whether the matched target is correct for the dragged
            // option.
            bool cur = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(idCounter);

            if (cur)
            {
                // The pre-increment counts this drop before the comparison, so with
                // TotalCorrectOptionsInEachChallenge 1 the first correct drop completes the
                // challenge and switches off the option colliders.
                if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
                {
                    challengeCompleted = true;
                    ManageOptionColliderActivation(false);
                    
                    if( uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                        FadeWrongOptions(cur);
                    else
                        FadeOtherOptions(sequenceId);
                }

                // A challenge counts as a success only when it finished without any penalised
                // wrong answer; in first-opportunity tutorial mode challenge 1 is left out of this
                // count.
                if (!wrongSelectedOnce && challengeCompleted)
                {
                    if(!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                        uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }

                // ----------------------------- Telemetry API Data - User select coorect answer;
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    // In tutorial mode results are sent with CurrentChallengeId - 1, so challenge
                    // 2 is reported as 1 and challenge 1 is never reported.
                    if (uniGameControllerInstance.CurrentChallengeId != 1) // if first challenge skip 
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (sequenceId + 1).ToString()); // The answer given is correct ..
                }
                else
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (sequenceId + 1).ToString()); // The answer given is correct ..
                // ---------- Telemetry API Data -----------//

            }
            else
            {
                // In entry-exit sessions a wrong drop still ends the challenge with the
                // celebration avatar, and cur is forced to true further down so the option snaps
                // to the target like a correct one.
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

                // ----------------------------- Telemetry API Data -  User select wrong answer;        
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
                {
                    // Every wrong answer is penalised except in guided practice without
                    // IncorrectAnswerHasPenlty; only penalised answers count toward the
                    // three-answer lockout.
                    wrongSelectedOnce = true;
                    wrongAnsGivenCount++;

                    // Exactly the third penalised answer disables every answer collider;
                    // MoveObjToAPosition checks the same count and leaves them off.
                    if (wrongAnsGivenCount == 3)
                    {
                        foreach (var item in answerOptionsCollider)
                        {
                            item.enabled = false;
                        }
                    }
                }
                // ----------------------------- Telemetry API Data -  User select wrong answer;

                if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    OptionDataContainer tempContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId];
                    FadeOutOptionSprites(tempContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
                
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1) // if first challenge skip 
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (sequenceId + 1).ToString());  // The answer given is wrong ..
                }
                else
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (sequenceId + 1).ToString());  // The answer given is wrong ..
                // ---------- Telemetry API Data -----------//
            }

            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                cur = true;
            }

            if (cur)
            {
                if (StaticGameValues.ShouldCorrectObjMoveToTarget)
                {
                    // The completion callback receives the moved option as a1 and first shows the
                    // target's SpriteObject when one is set.
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(collidingObj.transform.position, true, delegate (GameObject a1)
                    {
                        if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[idCounter].SpriteObject)
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[idCounter].SpriteObject.SetActive(true);

                        // At index 2 and 3 each correct drop reopens the challenge, re-enables
                        // colliders and clicks, hides the filled target's sprite and the option,
                        // and only the fourth drop completes the challenge and runs the reward
                        // reaction.
                        if (uniGameControllerInstance.CurrentChallengeId - 1 != 2 && uniGameControllerInstance.CurrentChallengeId - 1 != 3)
                        {
                            CorrectAnsReactionAfterDrag(a1, sequenceId);
                        }
                        else
                        {
                            // Reset because the correct-answer count above may already have marked
                            // the challenge complete on this drop.
                            challengeCompleted = false;
                            ManageOptionColliderActivation(true);
                            StaticGameValues.CanClickGameOptions = true;
                            correctAnswerCount++;
                            effectManagerInstance.ResetLayerOfOption(a1);
                            a1.GetComponent<Collider2D>().enabled = false;
                            audioManagerInstance.PlayAudioClip(snapAudio); // for answer card move
                            // Fades the filled target's own sprite out almost at once.
                            StartCoroutine(effectManagerInstance.FadeSprite(collidingObj.GetComponent<SpriteRenderer>(), 0.01f, 0));

                            // The option still ends inactive whatever ShouldStayVisible says,
                            // because SetActive(false) follows the transform reset.
                            a1.SetActive(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].InteractionOptionData.ShouldStayVisible);
                            effectManagerInstance.SetInitialTransformValueOfOption(a1);
                            a1.SetActive(false);
                            // After the fourth drop correctAnswerCount is 4, so option clicks are
                            // blocked and the reward reaction runs with challengeCompleted set.
                            if(correctAnswerCount == 4)
                            {
                                challengeCompleted = true;
                                StaticGameValues.CanClickGameOptions = false ; // to stop clicking game option . "style - points " etc ..
                                CorrectAnsReactionAfterDrag(a1, sequenceId);
                            }
                           
                        }
                       
                    });

                }
                else
                {
                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[idCounter].SpriteObject)
                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[idCounter].SpriteObject.SetActive(true);

                    CorrectAnsReactionAfterDrag(optionObj, sequenceId);
                }
            }
            else
            {
                // Clicks stay blocked while the option wiggles; the 0.45 s wait lets the wiggle
                // run before the rotation is zeroed.
                StaticGameValues.CanClickGameOptions = false;
                
                audioManagerInstance?.PlaySfxAudios(false);

                StartCoroutine(effectManagerInstance.WiggleOption(optionObj.transform, 0.4f, 2, false));
                await WaitForSecondAsync(0.45f);
                optionObj.transform.localRotation = Quaternion.Euler(0, 0, 0);

                // Only a target with a nonzero TargetObjIntTime sends the option back and moves
                // the timeline on, either to the skip after the third penalised miss or to that
                // target's feedback time.
                if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[idCounter].TargetObjIntTime != 0)
                {
                    MoveObjToAPosition((Vector2)effectManagerInstance.InitialObjPos, optionObj, false);
                    if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
                    {
                        await WaitForSecondAsync(0.35f);
                        SkipAfter3WrongAns();
                        PlaySkipAnimation();
                    }
                    else
                    {
                        StaticGameValues.CanClickGameOptions = false;
                        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[idCounter].TargetObjIntTime);
                    }               
                }
            }
        }
        else // dropped on the wrong target
        {
            // No target matched: the option returns to its start with the drag variables reset.
            StaticGameValues.CanClickGameOptions = false;
            MoveObjToAPosition((Vector2)effectManagerInstance.InitialObjPos, optionObj, true);
            // collidingObjectID is still 0 here, so the first target's TargetObjIntTime decides
            // whether this miss is counted and where the timeline jumps.
            if (uniGameControllerInstance.CurrentChallengeId - 1 == 2 || uniGameControllerInstance.CurrentChallengeId - 1 == 3) // allowing only for 2 and 3
            {
                if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[collidingObjectID].TargetObjIntTime != 0)
                {
                    wrongSelectedOnce = true;
                    wrongAnsGivenCount++;

                    if (wrongAnsGivenCount == 3)
                    {
                        foreach (var item in answerOptionsCollider)
                        {
                            item.enabled = false;
                        }
                    }
                    audioManagerInstance?.PlaySfxAudios(false);
                    // Waits 0.35 s after the error sound before skipping or jumping the timeline.
                    await WaitForSecondAsync(0.35f);
                    if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
                    {
                        SkipAfter3WrongAns();
                        PlaySkipAnimation();
                    }
                    else
                    {
                        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[collidingObjectID].TargetObjIntTime);
                    }
                  
                }
            }

        }

    }

    /// <summary>
    /// Every answer collider is off for the whole move, so no card can be picked up while it runs.
    /// The callback re-enables the animator, resets layer and transform, resets the drag variables
    /// when setOppVariable is true, and turns the colliders back on unless three penalised wrong
    /// answers have been given.
    /// </summary>
    public override void MoveObjToAPosition(Vector2 pos, GameObject objToMove, bool setOppVariable)
    {
        foreach (var item in answerOptionsCollider)
        {
            item.enabled = false;
        }
        objToMove.GetComponent<TransformAnimation>()?.MoveTo((Vector3)pos, delegate (GameObject a1)
        {
            if (a1.GetComponent<Animator>() != null)
                a1.GetComponent<Animator>().enabled = true;

            effectManagerInstance.ResetLayerOfOption(a1);
            effectManagerInstance.SetInitialTransformValueOfOption(a1);
            if (setOppVariable)
                ResetVerablesAfterDragDrop();

            if (wrongAnsGivenCount != 3)
            {
                foreach (var item in answerOptionsCollider)
                {
                    item.enabled = true;
                }
            }
        });
    }

    /// <summary>
    /// Skip variables are set and the options are faded and hidden before the timeline jumps to the
    /// challenge skip time.
    /// </summary>
    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();

        AnswerOptionFadeInOut(false);

        CallOptionVisibilityDelegate();

        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
    }

    /// <summary>
    /// Plays the snap sound and fades the options, then waits 0.35 s before playing rewards. It
    /// then resets the option and marks it TappedOnce. Finally it pauses the timeline, moves it to
    /// InteractionTimeOnTimeline and resumes it, with short waits between those steps.
    /// </summary>
    public async override void CorrectAnsReactionAfterDrag(GameObject optionObj, int objID)
    {
        audioManagerInstance.PlayAudioClip(snapAudio);

        AnswerOptionFadeInOut(false);
        await WaitForSecondAsync(0.35f);
        // collidingObjectID comes from the most recent CheckForDDCorrectAnswer, so the rewards
        // appear on the target that was just matched.
        rewardController.PlayRewardsWithAsync(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TargetObjData[collidingObjectID].TargetObject.transform.position);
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
        audioManagerInstance.ManageBgAudioDown();

        
    }

    /// <summary>
    /// Ignored while options cannot be clicked; the names Op_Card_1 to Op_Card_4 map to
    /// seasonNameTime[0] to [3] of the current challenge, and any other name does nothing.
    /// </summary>
    public void CallSeasonName(string cardName)
    {
        if (!StaticGameValues.CanClickGameOptions) return;
        switch (cardName)
        {
            case "Op_Card_1":
                JumpToSpecificTime(answerOptionsData[uniGameControllerInstance.CurrentChallengeId - 1].seasonNameTime[0]);
                break;
            case "Op_Card_2":
                JumpToSpecificTime(answerOptionsData[uniGameControllerInstance.CurrentChallengeId - 1].seasonNameTime[1]);
                break;
            case "Op_Card_3":
                JumpToSpecificTime(answerOptionsData[uniGameControllerInstance.CurrentChallengeId - 1].seasonNameTime[2]);
                break;
            case "Op_Card_4":
                JumpToSpecificTime(answerOptionsData[uniGameControllerInstance.CurrentChallengeId - 1].seasonNameTime[3]);
                break;
        }
    }
}
