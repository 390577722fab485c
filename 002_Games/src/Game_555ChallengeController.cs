/*
 * Handles drag-and-drop answers for the current challenge. CheckForDDCorrectAnswer finds which
 * target of the dropped option was hit and asks the option data whether that drop is correct. It
 * then updates the counters, reports the result, and either animates the option onto the target
 * and hands over to CorrectAnsReactionAfterDrag, or sends the option back and replays the failure
 * prompt. CorrectAnsReactionAfterDrag hides the option and moves the timeline to that option's
 * interaction time. CorrectAnswerFinished then either closes the challenge, once enough correct
 * answers are counted, or reopens input. StartAutoCompleteForOption places the option for the
 * first free correct target and advances StaticGameValues.SeqToBeChecked before calling
 * AutoCompleteChallenge.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using TMPro;
using Debug = UnityEngine.Debug;
using Cysharp.Threading.Tasks;
using Random = UnityEngine.Random;

public class Game_555ChallengeController : ChallengeController
{
    /// <summary>
    /// Indexed by CurrentChallengeId - 1, so it needs one sprite per challenge; the chosen sprite
    /// is put on the target's sprite object once an option lands there.
    /// </summary>
    [SerializeField]
    private List<Sprite> smallSpriteList;
    [SerializeField]
    private RewardController rewardController;
    /// <summary>
    /// Second child of the target sprite object most recently reached by a moving option; faded out
    /// in CorrectAnswerFinished and cleared when a challenge starts.
    /// </summary>
    private GameObject TempSmallStarObject;


    public override void StartChallenge()
    {
        base.StartChallenge();
        // Cleared so a star from the previous challenge is not faded again when this challenge
        // finishes.
        TempSmallStarObject = null;
    }
    /// <summary>
    /// To check All the gameOptions are correctly placed
    /// </summary>
    /// <param name="optionObj">Option Object</param>
    /// <param name="collidingObj">Colinding Object</param>
    /// <param name="sequenceId">SequanceID of the Option</param>
    public async override void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        GameObject RefObject;
        int colliderIndex = -1;

        // Scans the option's targets for the collided object. Challenge ids are 1-based, hence the
        // -1. If the object appears more than once the last index wins, and colliderIndex stays -1
        // when nothing matches.
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
        {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
            {
                colliderIndex = i;
            }
        }

        if (colliderIndex > -1)
        {
            // Correctness is decided by the option data for that particular target index, not by
            // the collided object itself.
            bool Tempcheck = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(colliderIndex);

            if (Tempcheck)
            {
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                correctAnsGivenForCurrentChallenge++;
                // For example, with TotalCorrectOptionsInEachChallenge = 2, the first correct drop
                // leaves the counter at 1 and the challenge open; the second makes it 2, disables
                // option colliders and fades the other options.
                if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
                {
                    challengeCompleted = true;
                    ManageOptionColliderActivation(false);
                    // EntryExit fades every option except the dropped one by its sequence id; the
                    // other experiences fade only wrong options.
                    if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                        FadeWrongOptions(Tempcheck);
                    else
                        FadeOtherOptions(sequenceId);
                }

                // A challenge counts as successful only if no penalised wrong answer was given in
                // it; in first-opportunity tutorial mode challenge 1 is excluded from the count.
                if (!wrongSelectedOnce && challengeCompleted)
                {                   
                         if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                             uniGameControllerInstance.SuccessfullCompleteChallenges++;                    
                }

                // In tutorial mode challenge 1 is not reported and later ones are reported one
                // lower (challenge 3 reports as 2); the option's 1-based position is sent with "1"
                // for correct.
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId -1 , "1", (sequenceId + 1).ToString());
                }
                else
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (sequenceId + 1).ToString());
            }
            else
            {
                // Wrong drop: the option wiggles. In EntryExit the challenge still ends with the
                // celebration avatar.
                StartCoroutine(effectManagerInstance.WiggleOption(optionObj.transform, 0.4f, 2));
                if(uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
                {
                    challengeCompleted = true;
                    uniGameControllerInstance.SwitchAvatar(true);
                     activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                }
                else
                {
                    uniGameControllerInstance.SwitchAvatar(false);
                }

                // Every experience except GuidedPractice penalises a wrong answer; GuidedPractice
                // does so only when the challenge data sets IncorrectAnswerHasPenlty.
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
                {
                    wrongSelectedOnce = true;
                    wrongAnsGivenCount++;
                }

                // The wrong option's sprites are faded only when the global flag allows it, and
                // never in EntryExit.
                if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId];
                    FadeOutOptionSprites(optionObject, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                      QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (sequenceId + 1).ToString());
                }
                else
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (sequenceId + 1).ToString());
            }

            // EntryExit treats any drop on a target as placed, so a wrong drop also moves onto the
            // target below instead of returning.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                Tempcheck = true;
            }
            if (Tempcheck)
            {
                if (StaticGameValues.ShouldCorrectObjMoveToTarget)
                {
                    RefObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[colliderIndex].SpriteObject;
                    // Requires the target sprite object to have at least two children; child 1 is
                    // shown now and remembered for fading later.
                    TempSmallStarObject = RefObject.transform.GetChild(1).gameObject;
                    RefObject.transform.GetChild(1).gameObject.SetActive(true);
                    // The callback receives the moved option; on arrival the target sprite is
                    // shown with this challenge's sprite, rewards play at its position, then the
                    // correct-answer reaction runs. The RefObject check skips the visuals if it
                    // was destroyed meanwhile.
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(RefObject.transform.position, true, (a) =>
                    {
                        if (RefObject)
                        {
                            RefObject.SetActive(true);
                            RefObject.GetComponent<SpriteRenderer>().sprite = smallSpriteList[uniGameControllerInstance.CurrentChallengeId - 1];
                            rewardController.PlayRewardsWithAsync(RefObject.transform.position);
                        }
                        CorrectAnsReactionAfterDrag(a, sequenceId);
                    });
                }
                else
                {
                    // Without movement, the option is not animated; the target's sprite object is
                    // simply switched on when one is assigned.
                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[colliderIndex].SpriteObject)
                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[colliderIndex].SpriteObject.SetActive(true);

                    CorrectAnsReactionAfterDrag(optionObj, sequenceId);
                }
        
            }
            else
            {
                // Wrong path: the wrong-answer sound plays and, after half a second, the option
                // returns to its initial position.
                audioManagerInstance?.PlaySfxAudios(false);
                await WaitForSecondAsync(0.5f);
                MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, uniGameControllerInstance.GameData.CanClickDuringWrongAnswerPrompt);
                // Only penalised wrong answers raise the count, so the third such answer (count 3
                // > 2) times the challenge out, reports empty result strings and auto-completes;
                // earlier ones replay the failure prompt.
                if (wrongAnsGivenCount > 2)
                {
                    isChallengeTimeOut = true;
                    if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                    {
                        if (uniGameControllerInstance.CurrentChallengeId != 1)
                        {
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId -1 , "", "");
                        }
                    }
                    else
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
                    AutoCompleteChallenge();
                }
                else
                {
                    JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeFailedPromptTime);
                }
            }
        }
        else
        {
            // Dropped on a collider that is not one of this option's targets: the option goes
            // straight back, with clicking allowed.
            MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, true);
        }
    }

    /// <summary>
    /// Restores the option's layer and transform, hides it and marks it TappedOnce. After 0.05 s
    /// the timeline pauses; after 1.5 s more it jumps to the option's interaction time, plays and
    /// lowers background audio. Being async void, callers continue without waiting.
    /// </summary>
    public async override void CorrectAnsReactionAfterDrag(GameObject optionObj , int objID)
    {
        effectManagerInstance.ResetLayerOfOption(optionObj);

        optionObj.SetActive(false);

        effectManagerInstance.SetInitialTransformValueOfOption(optionObj);

        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TappedOnce = true;

        audioManagerInstance?.PlaySfxAudios(true);

        await WaitForSecondAsync(0.05f);

        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(1.5f);

        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].InteractionOptionData.InteractionTimeOnTimeline);

        timeLineControllerInstance.Play();

        audioManagerInstance.ManageBgAudioDown();
                                  
    }

    protected override IEnumerator StartAutoCompleteForOption()
    {
        GameObject RefObject;
        // StaticGameValues.SeqToBeChecked is 1-based: a value of 1 selects option index 0.
        OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[StaticGameValues.SeqToBeChecked-1];
        TargetObjData temp = null;
        optionData.TappedOnce = true;

        // Takes the first target that is correct and not occupied; if none exists, or the option
        // has no TransformAnimation, nothing moves and the coroutine just ends after one frame.
        for (int j = 0; j < optionData.TargetObjData.Length ; j++)
        {
            if (optionData.TargetObjData[j].IsCorrectTarget && !optionData.TargetObjData[j].IsOccupied)
            {
                temp = optionData.TargetObjData[j];
                break;
            }
        }
        if(temp != null && optionData.InteractionObject.GetComponent<TransformAnimation>() != null)
        {
                RefObject = temp.SpriteObject;
                TempSmallStarObject = RefObject.transform.GetChild(1).gameObject;
                optionData.InteractionObject.GetComponent<TransformAnimation>()?.MoveTo(RefObject.transform.position, true, (optionObj) =>
                {
                if (RefObject)
                {
                    RefObject.SetActive(true);
                    RefObject.GetComponent<SpriteRenderer>().sprite = smallSpriteList[uniGameControllerInstance.CurrentChallengeId - 1];
                }

                    effectManagerInstance.ResetLayerOfOption(optionObj);

                optionObj.SetActive(false);

                effectManagerInstance.SetInitialTransformValueOfOption(optionObj);

                // Advanced before calling AutoCompleteChallenge, so the next pass handles the
                // following option (1 then 2, i.e. indices 0 then 1).
                StaticGameValues.SeqToBeChecked++;

                AutoCompleteChallenge();
            });
        }
        yield return null;
    }

    /// <summary>
    /// Raises the background audio lowered in CorrectAnsReactionAfterDrag and pauses the timeline
    /// before deciding how the challenge continues.
    /// </summary>
    public async override void CorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();

        timeLineControllerInstance.Pause();

        CallOptionVisibilityDelegate();

        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            // Correct options are faded fully to zero alpha before the challenge closes.
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                    if (optionObject.InteractionOptionData.IsCorrect)
                    {
                        FadeOutOptionSprites(optionObject, effectManagerInstance.FadeSpeed, 0);
                    }
                }
            }

            // TempSmallStarObject is set only by a move-to-target drop or auto-complete, so it
            // may still be unset here when correct options do not move to the target.
            if (TempSmallStarObject)
                StartCoroutine(effectManagerInstance.FadeSprite(TempSmallStarObject.GetComponent<SpriteRenderer>(), 0.35f, 0));
            // Gives the fades time to run before the ending step.
            await WaitForSecondAsync(0.8f);
            // Three endings: with no special animation, progress is recorded from
            // challengeStartTime to now and listeners are notified; if the animation needs input,
            // the timeline stays paused; otherwise skip variables are set and the timeline jumps
            // to the skip time or the special-animation time.
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());

                CallChallengeUpdateDelgate();
            }
            else if (uniGameControllerInstance.GameData.IsInputRequiredForSpecialAnimation)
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
        else
        {
            // Not enough correct answers yet: clicks are reopened and the idle timer restarts from
            // the current time.
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }
}
