/*
 * Runs a drag-and-drop challenge in which the player drags option objects onto target objects
 * until three answers count as placed. CheckForDDCorrectAnswer is the hub. It finds which target
 * was hit and asks the option container whether the drop is right. It then updates the shared
 * AnswerGiven, IsCorrectTarget and IsOccupied flags so that each slot and option is filled once,
 * and it reports the result. Correct drops finish in CorrectAnsReactionAfterDrag and then
 * CorrectAnswerFinished, which either close the challenge or reopen input. Wrong drops send the
 * option back, and repeated mistakes make the code place answers itself, counting them in
 * overallWrongCount toward completion. StartChallenge must run first because it sets the
 * per-challenge sprites, flags and the goal of three.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UniversalProject;
using System;

public class Game_601_ChallengeController : ChallengeController
{
    /// <summary>
    /// Dimmed when a challenge completes or times out, and faded in or out by the public fade
    /// helpers.
    /// </summary>
    [SerializeField] private List<SpriteRenderer> NumberSpriteRenderer;
    [SerializeField] private List<SpriteRenderer> ExtraNumberSpriteRenderer;
    /// <summary>
    /// Indices 2 and 3 receive the current entry's border sprites in StartChallenge, so the list
    /// needs at least four entries.
    /// </summary>
    [SerializeField] private List<SpriteRenderer> AnswerBoxSpriteRenderer;
    /// <summary>
    /// Indices 0 and 1 receive the current entry's EquationboxSprites in StartChallenge.
    /// </summary>
    [SerializeField] private List<SpriteRenderer> AnswerBoxNumberSpriteRenderer;
    /// <summary>
    /// One entry per challenge, read at CurrentChallengeId - 1, so a 1-based challenge id of 5
    /// needs at least five entries.
    /// </summary>
    [SerializeField] private List<EquationBox> equationBox;
    /// <summary>
    /// Moved to the dropped option and triggered with "PlayPoof" on each wrong drop.
    /// </summary>
    [SerializeField] private Animator poofObject;
    [SerializeField] private RewardController rewardController;
    /// <summary>
    /// Timeline time that PlayHostPrompt jumps to for the one-time host touch in the last
    /// challenge.
    /// </summary>
    [SerializeField] private float PJJumpTime;

    [HideInInspector] private bool touchHostOnce, startPJTouch, Opp1Bool;

    /// <summary>
    /// Index into the dropped option's TargetObjData of the last correct hit, and -1 after a reset.
    /// CorrectAnsReactionAfterDrag uses it to place the reward.
    /// </summary>
    private int targetObjectIndex;

    /// <summary>
    /// Number of answers the code placed after repeated mistakes. It is added to
    /// correctAnsGivenForCurrentChallenge in every completion check, so auto-placed answers count
    /// toward the goal.
    /// </summary>
    private int overallWrongCount;

    /// <summary>
    /// Set from outside to arm the last-challenge host touch. PlayHostPrompt clears it after one
    /// use.
    /// </summary>
    public bool StartPJTouch { get => startPJTouch; set => startPJTouch = value; }

    /// <summary>
    /// Opp1Bool and touchHostOnce are reset only here and not in StartChallenge, so their one-time
    /// behaviour applies once per lifetime of this component and not once per challenge.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        
        touchHostOnce = startPJTouch = false;
        targetObjectIndex = -1;
        Opp1Bool = false;
    }

    /// <summary>
    /// Turns off the hand gesture on the CharacterAnimator attached to this same GameObject.
    /// StartEndGameAnimation turns it back on.
    /// </summary>
    public void HandGestureTurnOff()
    {
        GetComponent<CharacterAnimator>().IsHandGestureRequired = false;
    }

    public override void StartEndGameAnimation()
    {
        base.StartEndGameAnimation();
        GetComponent<CharacterAnimator>().IsHandGestureRequired = true;
    }

    /// <summary>
    /// Prepares the current challenge: it loads the answer-box sprites for this challenge, clears
    /// AnswerGiven on every option, and in challenge 4 also frees every target, because that
    /// challenge tracks use per target and not per option.
    /// </summary>
    public override void StartChallenge()
    {
        base.StartChallenge();

        targetObjectIndex = -1;
        // CurrentChallengeId is 1-based, so every per-challenge list in this class is indexed with
        // CurrentChallengeId - 1.
        AnswerBoxNumberSpriteRenderer[0].sprite = equationBox[uniGameControllerInstance.CurrentChallengeId-1].EquationboxSprites[0];
        AnswerBoxNumberSpriteRenderer[1].sprite = equationBox[uniGameControllerInstance.CurrentChallengeId-1].EquationboxSprites[1];
        AnswerBoxSpriteRenderer[2].sprite = equationBox[uniGameControllerInstance.CurrentChallengeId-1].AnsBoxBorderSprite[0];
        AnswerBoxSpriteRenderer[3].sprite = equationBox[uniGameControllerInstance.CurrentChallengeId-1].AnsBoxBorderSprite[1];
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; ++i)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Game_601_InteractionManager>().AnswerGiven = false;

            if (uniGameControllerInstance.CurrentChallengeId == 4)
            {
                for (int j = 0; j < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData.Length; j++)
                {
                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].IsOccupied = false;
                }
            }
        }
        // Goal checked as correctAnsGivenForCurrentChallenge + overallWrongCount >= 3. For
        // example, two correct drops and one auto-placed answer give 2 + 1 = 3, and the challenge
        // completes.
        uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = 3;
        overallWrongCount = 0;

    }



    /// <summary>
    /// Handles a drop of optionObj, the option at index sequenceId, onto collidingObj. It branches
    /// on correctness, experience set and challenge 4, and it awaits delays on the wrong path, so
    /// input is controlled through StaticGameValues.CanClickGameOptions rather than by blocking.
    /// </summary>
    public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        int interactingObjIndex = -1;
        // Finds the hit target among this option's own targets. There is no break, so if the same
        // object is listed twice, the last index wins.
        for (int j = 0; j < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; ++j)
        {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].TargetObject)
            {
                interactingObjIndex = j;
            }
        }
        // A value of -1 means the object hit is not one of this option's targets, so the else
        // branch at the end only slides the option back without counting a wrong answer.
        if(interactingObjIndex > -1)
        {
            bool flag = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(interactingObjIndex);
            if (flag)
            {
                // A correct drop clears the run of wrong answers, so only consecutive counted
                // mistakes reach the auto-place threshold below.
                wrongAnsGivenCount = 0;
                if(uniGameControllerInstance.CurrentChallengeId != 4)
                {
                    // Outside challenge 4 an option counts once. A repeat drop of an answered
                    // option only replays the reaction and returns before the counters and
                    // reports.
                    if (optionObj.GetComponent<Game_601_InteractionManager>().AnswerGiven)
                    {
                        CorrectAnsReactionAfterDrag(optionObj, sequenceId);
                        return;
                    }
                    optionObj.GetComponent<Game_601_InteractionManager>().AnswerGiven = true;
                    //OtherOptionsIncorrect after D&D
                    for (int j = 0; j < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; ++j)
                    {
                        if (collidingObj != ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].TargetObject && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].IsCorrectTarget)
                        {
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].IsCorrectTarget = false;
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].IsOccupied = true;
                        }
                    }

                    // Takes the filled target away from every other correct option. For example,
                    // if options A and B may both go to S1 or S2, dropping A on S1 leaves B with
                    // S2 only.
                    for (int k = 0; k < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; ++k)
                    {
                        if (optionObj != ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].InteractionObject && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].InteractionOptionData.IsCorrect)
                        {
                            for (int l = 0; l < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData.Length; l++)
                            {
                                if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData[l].TargetObject == collidingObj)
                                {
                                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData[l].IsCorrectTarget = false;
                                    break;
                                }

                            }
                        }
                    }
                }
                else
                {
                    // In challenge 4 one option may fill several targets. A drop short-circuits
                    // only when this option is already answered and the target hit is already
                    // occupied.
                    if (optionObj.GetComponent<Game_601_InteractionManager>().AnswerGiven && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].IsOccupied)
                    {
                        CorrectAnsReactionAfterDrag(optionObj, sequenceId);
                        return;
                    }

                    optionObj.GetComponent<Game_601_InteractionManager>().AnswerGiven = true;
                    // Marks only the target that was hit as occupied, and only if it is still a
                    // correct target, leaving the option's other targets open.
                    for (int j = 0; j < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; ++j)
                    {
                        if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].TargetObject && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].IsCorrectTarget)
                        {
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].IsOccupied = true;
                        }
                    }

                    // As in the other branch, the filled target stops being correct for every
                    // other correct option.
                    for (int k = 0; k < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; ++k)
                    {
                        if (optionObj != ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].InteractionObject && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].InteractionOptionData.IsCorrect)
                        {
                            for (int l = 0; l < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData.Length; l++)
                            {
                                if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData[l].TargetObject == collidingObj)
                                {
                                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData[l].IsCorrectTarget = false;
                                    break;
                                }

                            }
                        }
                    }
                }

                targetObjectIndex = interactingObjIndex;
                // Switches to the avatar chosen by the bool argument, true here for a correct
                // drop, and plays its celebration animation when both the avatar and its
                // AvatarController exist.
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

                // The pre-increment counts this drop before the comparison. With a goal of 3, the
                // third counted answer ends the challenge and disables option colliders.
                if (++correctAnsGivenForCurrentChallenge + overallWrongCount >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
                {
                    challengeCompleted = true;
                    ManageOptionColliderActivation(false);

                    // EntryExit fades every other option by sequence id. The other experience sets
                    // call FadeWrongOptions with the drop result.
                    if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                        FadeWrongOptions(flag);
                    else FadeOtherOptions(sequenceId);
                }

                // A challenge counts as successfully completed only if no wrong answer was counted
                // during it, and never for challenge 1 while IsFirstOppTutorial is set.
                if (!wrongSelectedOnce && challengeCompleted)
                {
                    if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                    {
                        uniGameControllerInstance.SuccessfullCompleteChallenges++;
                    }
                }

                // In tutorial mode challenge 1 is not reported and later ids are shifted down by
                // one. "1" marks a correct answer and sequenceId + 1 is the 1-based option number.
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                    {
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (sequenceId + 1).ToString());
                    }
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (sequenceId + 1).ToString());
                }
            }
            else
            {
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

                // Guided practice counts a wrong answer only when the challenge's
                // IncorrectAnswerHasPenlty is set. Every other experience set always counts it.
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
                {
                    wrongSelectedOnce = true;
                    wrongAnsGivenCount++;
                }

                //feedback for wrong ans
                if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    var optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId];
                    FadeOutOptionSprites(optionDataContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
                // Reports the wrong answer with "0", with the same tutorial shift as the correct
                // path.
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                    {
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (sequenceId + 1).ToString());
                    }
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (sequenceId + 1).ToString());
                }
            }

            // From here on flag means "place the option on the target". EntryExit places every
            // drop, wrong ones included.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit){
                flag = true;
            }

            //move and replace
            if (flag)
            {
                // Either animates the option onto the target and fills the slot in the move
                // callback, or fills the slot right away and fades its sprite in from 0 to 1. Both
                // paths end in CorrectAnsReactionAfterDrag.
                if (StaticGameValues.ShouldCorrectObjMoveToTarget)
                {
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(collidingObj.transform.position, true, (a) =>
                    {
                        // The target's SpriteObject is optional. When present, it takes the
                        // option's sprite and is shown, so the slot displays the answer after the
                        // option is hidden.
                        if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                        {
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.GetComponent<SpriteRenderer>().sprite = a.GetComponent<SpriteRenderer>().sprite;
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
                        }
                        CorrectAnsReactionAfterDrag(a, sequenceId);
                    }
                    );
                }
                else
                {
                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                    {
                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.GetComponent<SpriteRenderer>().sprite = optionObj.GetComponent<SpriteRenderer>().sprite;
                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
                        StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.GetComponent<SpriteRenderer>(), 0f, 1f));
                    }
                    CorrectAnsReactionAfterDrag(optionObj, sequenceId);
                }
            }
            else
            {
                // Wrong-drop feedback: the wrong sound effect, a poof at the option, a quick fade
                // out, a short wait, then a fade back in while the option is returned to its
                // initial layer and transform.
                audioManagerInstance?.PlaySfxAudios(false);
                poofObject.transform.position = optionObj.transform.position;
                poofObject.SetTrigger("PlayPoof");
                StartCoroutine(effectManagerInstance.FadeSprite(optionObj.GetComponent<SpriteRenderer>(), 0.2f, 0f));
                await WaitForSecondAsync(0.3f);
                StartCoroutine(effectManagerInstance.FadeSprite(optionObj.GetComponent<SpriteRenderer>(), 0f, 1f));
                // Hides the second child of the option's parent, as the other drop paths also do.
                optionObj.transform.parent.GetChild(1).gameObject.SetActive(false);
                effectManagerInstance.ResetLayerOfOption(optionObj);

                effectManagerInstance.SetInitialTransformValueOfOption(optionObj);
                await WaitForSecondAsync(0.5f);
                // This re-enables clicking in every case except one: challenge 1 while Opp1Bool is
                // still false. That single drop only sets Opp1Bool and leaves CanClickGameOptions
                // as it is.
                if((Opp1Bool == true && uniGameControllerInstance.CurrentChallengeId == 1) || uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    StaticGameValues.CanClickGameOptions = true;
                }
                else
                {
                    Opp1Bool = true;
                }
                // After more than two counted wrong answers in a row, the code places an answer
                // for the player. Below that threshold it jumps to the failed-prompt time if
                // nothing is correct yet, otherwise to the auto-complete time.
                if (wrongAnsGivenCount > 2)
                {
                    // While fewer than two answers are placed, one answer is auto-placed and
                    // counted in overallWrongCount, and the wrong count restarts. For example, 1
                    // correct + 0 auto makes 1, below 2, so one is placed and the total becomes 2,
                    // still under the goal of 3.
                    if (correctAnsGivenForCurrentChallenge + overallWrongCount < 2)
                    {
                        if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                        {
                            if (uniGameControllerInstance.CurrentChallengeId != 1)
                            {
                                // A report with empty result and option strings, sent before the
                                // answer is placed, with the same tutorial shift.
                                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
                            }
                        }
                        else
                        {
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
                        }
                        overallWrongCount++;
                        wrongAnsGivenCount = 0;
                        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                        {
                            OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                            // Outside challenge 4 this picks the first correct option not yet
                            // answered and shows its sprite at its first correct target. It then
                            // applies the same locking a real drop would, and the return at the
                            // end stops after one option.
                            if (optionDataContainer.InteractionOptionData.IsCorrect && !optionDataContainer.InteractionObject.GetComponent<Game_601_InteractionManager>().AnswerGiven && uniGameControllerInstance.CurrentChallengeId != 4)
                            {
                                optionDataContainer.InteractionObject.GetComponent<Game_601_InteractionManager>().AnswerGiven = true;
                                for (int j = 0; j < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData.Length; j++)
                                {
                                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].IsCorrectTarget)
                                    {
                                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].SpriteObject.SetActive(true);
                                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].SpriteObject.GetComponent<SpriteRenderer>().sprite = optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>().sprite;
                                        StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].SpriteObject.GetComponent<SpriteRenderer>(), 0f, 1f));
                                        // Same locking as after a real drop: the placed option's
                                        // other correct targets close, and the chosen target
                                        // closes for other correct options.
                                        for (int l = 0; l < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData.Length; l++)
                                        {
                                            if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].TargetObject != ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[l].TargetObject && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[l].IsCorrectTarget)
                                            {
                                                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[l].IsCorrectTarget = false;
                                                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[l].IsOccupied = true;
                                            }
                                        }

                                        for (int k = 0; k < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; k++)
                                        {
                                            if (optionDataContainer.InteractionObject != ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].InteractionObject && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].InteractionOptionData.IsCorrect)
                                            {
                                                for (int l = 0; l < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData.Length; l++)
                                                {
                                                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData[l].TargetObject == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].TargetObject)
                                                    {
                                                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData[l].IsCorrectTarget = false;
                                                        break;
                                                    }

                                                }
                                            }
                                        }
                                        // Returns from the whole async method, so one auto-placed
                                        // answer never triggers the timeline jumps below.
                                        return;
                                    }
                                }
                            }
                            else if (uniGameControllerInstance.CurrentChallengeId == 4)
                            {
                                optionDataContainer.InteractionObject.GetComponent<Game_601_InteractionManager>().AnswerGiven = true;
                                for (int j = 0; j < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData.Length; j++)
                                {
                                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].IsCorrectTarget && !ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].IsOccupied)
                                    {
                                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].SpriteObject.SetActive(true);
                                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].SpriteObject.GetComponent<SpriteRenderer>().sprite = optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>().sprite;
                                        StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].SpriteObject.GetComponent<SpriteRenderer>(), 0f, 1f));
                                        for (int l = 0; l < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData.Length; l++)
                                        {
                                            if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].TargetObject == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[l].TargetObject)
                                            {
                                                if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[l].IsCorrectTarget)
                                                {
                                                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[l].IsOccupied = true;
                                                }
                                            }
                                        }

                                        for (int k = 0; k < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; k++)
                                        {
                                            if (optionDataContainer.InteractionObject != ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].InteractionObject && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].InteractionOptionData.IsCorrect)
                                            {
                                                for (int l = 0; l < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData.Length; l++)
                                                {
                                                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData[l].TargetObject == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j].TargetObject)
                                                    {
                                                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].TargetObjData[l].IsCorrectTarget = false;
                                                        break;
                                                    }

                                                }
                                            }
                                        }
                                        return;
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // With two or more answers already placed, every remaining correct answer
                        // is shown at once. Outside challenge 4 only unanswered options are
                        // placed. In challenge 4 each correct option takes its first correct
                        // target that is not occupied.
                        for (int j = 0; j < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; ++j)
                        {
                            OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j];
                            if (uniGameControllerInstance.CurrentChallengeId != 4)
                            {
                                if (optionDataContainer.InteractionOptionData.IsCorrect && !optionDataContainer.InteractionObject.GetComponent<Game_601_InteractionManager>().AnswerGiven)
                                {
                                    optionDataContainer.InteractionObject.GetComponent<Game_601_InteractionManager>().AnswerGiven = true;
                                    for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData.Length; i++)
                                    {
                                        if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData[i].IsCorrectTarget)
                                        {
                                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData[i].SpriteObject.SetActive(true);
                                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData[i].SpriteObject.GetComponent<SpriteRenderer>().sprite = optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>().sprite;
                                            StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData[i].SpriteObject.GetComponent<SpriteRenderer>(), 0f, 1f));
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (optionDataContainer.InteractionOptionData.IsCorrect)
                                {
                                    optionDataContainer.InteractionObject.GetComponent<Game_601_InteractionManager>().AnswerGiven = true;
                                    for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData.Length; i++)
                                    {
                                        if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData[i].IsCorrectTarget && !ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData[i].IsOccupied)
                                        {
                                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData[i].SpriteObject.SetActive(true);
                                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData[i].SpriteObject.GetComponent<SpriteRenderer>().sprite = optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>().sprite;
                                            StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData[i].SpriteObject.GetComponent<SpriteRenderer>(), 0f, 1f));
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Ends the challenge as timed out: input is closed and the empty result is
                        // reported. After a one-second pause the numbers are dimmed and the
                        // timeline jumps to the challenge's skip time.
                        isChallengeTimeOut = true;
                        StaticGameValues.CanClickGameOptions = false;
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
                        StopWiggleCoroutine();
                        PauseTimeline();
                        await WaitForSecondAsync(1f);
                        for (int i = 0; i < NumberSpriteRenderer.Count; i++)
                        {
                            StartCoroutine(effectManagerInstance.FadeSprite(NumberSpriteRenderer[i], 0.25f, 0.3f));
                        }
                        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
                    }

                }
                else if (correctAnsGivenForCurrentChallenge < 1 )
                {
                    JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].ChallangeData.ChallangeFailedPromptTime);
                }
                else
                {
                    JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeAutoCompleteTime);
                }
            }
        }
        else
        {
            // The drop missed this option's targets. The option slides back to the initial
            // position, and then the drag-drop state is reset.
            MoveObjToAPositionNew(effectManagerInstance.InitialObjPos, optionObj, true);
        }

    }

    /// <summary>
    /// Shared ending for a placed option, also used for repeat drops. It hides the option unless
    /// ShouldStayVisible, marks it TappedOnce, and plays the correct sound. It then either plays
    /// rewards and jumps to the special-animation time, or calls PromptFinished if the goal is not
    /// met yet.
    /// </summary>
    public override async void CorrectAnsReactionAfterDrag(GameObject optionObj, int objID)
    {
        // The reward spawns at the target given by targetObjectIndex, so this relies on
        // CheckForDDCorrectAnswer having stored an index for the current challenge.
        if (correctAnsGivenForCurrentChallenge + overallWrongCount >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            StopWiggleCoroutine();
            rewardController.PlayRewardsWithAsync(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TargetObjData[targetObjectIndex].TargetObject.transform.position);
        }
        effectManagerInstance.ResetLayerOfOption(optionObj);
        optionObj.SetActive(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].InteractionOptionData.ShouldStayVisible);

        effectManagerInstance.SetInitialTransformValueOfOption(optionObj);
        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TappedOnce = true;

        audioManagerInstance?.PlaySfxAudios(true);

        optionObj.transform.parent.GetChild(1).gameObject.SetActive(false);

        // The short waits before and after pausing the timeline give the sound and the option
        // changes one or two frames to take effect before the timeline stops.
        await WaitForSecondAsync(0.05f);

        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f);

        // The goal is checked again after the awaits. When it is met, the numbers are dimmed and,
        // after 0.7 s, the timeline plays from ChallengeSpecialAnimTime with the background audio
        // lowered.
        if (correctAnsGivenForCurrentChallenge + overallWrongCount >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            for (int i = 0; i < NumberSpriteRenderer.Count; i++)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(NumberSpriteRenderer[i], 0.25f, 0.3f)); 
            }
            await WaitForSecondAsync(0.7f);

            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);
            timeLineControllerInstance.Play();

            audioManagerInstance.ManageBgAudioDown();
        }
        else
        {
            PromptFinished();
        }
    }

    /// <summary>
    /// Runs when the correct-answer sequence ends. It restores the background audio and pauses the
    /// timeline, then closes the challenge if the goal is met or reopens input for the next drop.
    /// </summary>
    public override async void CorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();

        timeLineControllerInstance.Pause();

        CallOptionVisibilityDelegate();

        if (correctAnsGivenForCurrentChallenge + overallWrongCount >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {

            // When the effect manager asks for it, every correct option fades out to 0 before the
            // challenge closes.
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    if (optionDataContainer.InteractionOptionData.IsCorrect)
                    {
                        FadeOutOptionSprites(optionDataContainer, effectManagerInstance.FadeSpeed, 0f);
                    }
                }
            }
            await WaitForSecondAsync(0.8f);
            // Without a special animation, progress is recorded from challengeStartTime to now and
            // the update delegate is called with false. Otherwise the code waits for input, or
            // jumps to the skip time or the special-animation time.
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
                CallChallengeUpdateDelgate(false);
            }
            else
            {
                if (uniGameControllerInstance.GameData.IsInputRequiredForSpecialAnimation)
                {
                    PauseTimeline();                    
                }
                else
                {
                    SetVariablesForSkipTime();

                    CallOptionVisibilityDelegate();

                    if (uniGameControllerInstance.GameData.IsSpecialAnimSameAsSkip)
                    {
                        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
                    }
                    else
                    {
                        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);
                    }
               }
            }
        }
        else
        {
            // The goal is not met yet: clicks are allowed again and both idle timers restart from
            // Time.time, so hint and wait logic count from this moment.
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }

    /// <summary>
    /// While the timeline is paused for input, each host touch counts, and only the first two play
    /// a prompt. In the last challenge, the first touch after StartPJTouch is armed jumps the
    /// timeline to PJJumpTime once.
    /// </summary>
    public override void PlayHostPrompt()
    {
        if (timeLineControllerInstance.isTimelinePaused && StaticGameValues.CanClickGameOptions)
        {
            // hostTouchCount is not reset in this class. Touches beyond two still count but play
            // nothing.
            hostTouchCount++;
            if (hostTouchCount <= 2)
            {
                canStartWaitForAnswer = false;
                
                // Guided practice uses the host character prompt. Every other experience set uses
                // the message prompt.
                if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                {
                    PlayHostCharacterPrompt();
                }
                else
                {
                    PlayMessagePrompt();
                }
            }
        }
        else if (uniGameControllerInstance?.CurrentChallengeId == StaticGameValues.ChallengeCount)
        {
            if(!touchHostOnce)
            {
                if(startPJTouch)
                {
                    startPJTouch = false;
                    touchHostOnce = true;
                    StaticGameValues.LastTouchTime = Time.time;
                    timeLineControllerInstance.Pause();
                    JumpToSpecificTime(PJJumpTime);
                }
            }
        }
    }

    /// <summary>
    /// Fades in every number and answer-box renderer with the value 0.25 passed to FadeInSprite.
    /// </summary>
    public void FadeInNumberAndANswerBoxes()
    {
        for (int i = 0; i < NumberSpriteRenderer.Count; i++)
        {
           StartCoroutine(effectManagerInstance.FadeInSprite(NumberSpriteRenderer[i], 0.25f));
        }
        for (int i = 0; i < AnswerBoxSpriteRenderer.Count; i++)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(AnswerBoxSpriteRenderer[i], 0.25f));
        }
    }
    /// <summary>
    /// Fades the answer boxes and their numbers to 0. The plain numbers are faded too only in
    /// challenge 5.
    /// </summary>
    public void FadeOutNumberAndAnswerBoxes()
    {
        for (int i = 0; i < AnswerBoxSpriteRenderer.Count; i++)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(AnswerBoxSpriteRenderer[i], 0.25f, 0f));
        }
        for (int i = 0; i < AnswerBoxNumberSpriteRenderer.Count; i++)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(AnswerBoxNumberSpriteRenderer[i], 0.25f, 0f));
        }
        if(uniGameControllerInstance.CurrentChallengeId == 5)
        {
            for (int i = 0; i < NumberSpriteRenderer.Count; i++)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(NumberSpriteRenderer[i], 0.25f, 0f));
            }
        }
    }

    /// <summary>
    /// Waits 0.1 s and animates objToMove to pos. In the callback it hides the parent's second
    /// child, re-enables any Animator, and restores layer and transform. It resets the drag-drop
    /// variables only when setOppVariable is true.
    /// </summary>
    public async void MoveObjToAPositionNew(Vector2 pos, GameObject objToMove, bool setOppVariable)
    {
        await WaitForSecondAsync(0.1f);
        objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos,(a) =>
        {
            a.transform.parent.GetChild(1).gameObject.SetActive(false);
            if(a.GetComponent<Animator>() != null)
            {
                a.GetComponent<Animator>().enabled = true;
            }
            effectManagerInstance.ResetLayerOfOption(a);
            effectManagerInstance.SetInitialTransformValueOfOption(a);
            if (setOppVariable)
            {
                ResetVerablesAfterDragDrop();
            }
        });
    }

    /// <summary>
    /// Starts the effect manager's wiggle on obj, with the arguments 0.4, 2 and false as shown.
    /// </summary>
    public void WiggleObject(GameObject obj)
    {
        StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, 0.4f,2,false));
    }

    public void HandGestureRequiredbool(bool handGestureRequired)
    {
        this.gameObject.GetComponent<CharacterAnimator>().IsHandGestureRequired = handGestureRequired;
    }

    /// <summary>
    /// Stops each recorded wiggle coroutine on the current challenge's animals and resets their
    /// rotation. Animals whose LastCoroutine is null are skipped.
    /// </summary>
    public void StopWiggleCoroutine()
    {
        for (int i = 0; i < equationBox[uniGameControllerInstance.CurrentChallengeId - 1].Animals.Count; i++)
        {
            if (equationBox[uniGameControllerInstance.CurrentChallengeId - 1].Animals[i].gameObject.GetComponent<Game_601_AnimalInteractionScript>().LastCoroutine != null)
            {
                StopCoroutine(equationBox[uniGameControllerInstance.CurrentChallengeId - 1].Animals[i].gameObject.GetComponent<Game_601_AnimalInteractionScript>().LastCoroutine);
                equationBox[uniGameControllerInstance.CurrentChallengeId - 1].Animals[i].gameObject.GetComponent<Game_601_AnimalInteractionScript>().ResetRotation();
            }
        }
    }
}
