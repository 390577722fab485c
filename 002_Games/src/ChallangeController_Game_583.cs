/*
 * Runs a drag-and-drop challenge in which options are dragged onto targets, one of which may be a
 * bin with its own close animation. The drop handler calls CheckForDDCorrectAnswer, which scores
 * the drop and moves the option onto its target. The move's callback then hands over to
 * CorrectAnsReactionAfterDrag, which ends the game once eight correct drops are counted. Every
 * frame, Update either ends the challenge when the allowed duration has passed since
 * NewLastTouchTime, or replays the prompt after an idle gap measured from
 * StaticGameValues.LastTouchTime. NewLastTouchTime is set by whichever of QuestionFinished or the
 * first pickup runs while SingleCall is still false.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Debug = UnityEngine.Debug;
using System;

public class ChallangeController_Game_583 : ChallengeController
{
    /// <summary>
    /// Written by InteractionManager_Game_583 on the first pickup; Update measures the
    /// whole-challenge timeout from it.
    /// </summary>
    public float NewLastTouchTime { get => newLastTouchTime; set => newLastTouchTime = value; }
    /// <summary>
    /// Guards the one-time setting of NewLastTouchTime; once true, neither QuestionFinished nor a
    /// pickup in this code moves the timeout start.
    /// </summary>
    public bool SingleCall { get => singleCall; set => singleCall = value; }

    [SerializeField] private RewardController rewards;
    /// <summary>
    /// Compared by reference with the drop target in CheckForDDCorrectAnswer; its Animator needs a
    /// "Close" trigger.
    /// </summary>
    [SerializeField] private GameObject dustBin;
    /// <summary>
    /// Avatar material whose alpha FadeAvatar animates.
    /// </summary>
    [SerializeField] private Material AvatarSprites;

    private float newLastTouchTime;
    private bool singleCall;

    protected override void Start()
    {
        base.Start();
        // Used as the denominator of the success percentage computed on timeout in Update.
        StaticGameValues.ChallengeCount = 8;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Color is a struct, so the copy is edited and written back; without the write-back the
        // material would stay unchanged. Restoring alpha 1 keeps a fade that was cut short by
        // disabling from leaving the avatar transparent.
        Color AvatarColor = AvatarSprites.color;
        AvatarColor.a = 1;
        AvatarSprites.color = AvatarColor;
    }

   public override async void Update()
    {
        // Nothing runs before the first challenge id, after completion, or until waiting for an
        // answer is enabled. If GameData is null, the lifted comparisons below are false, so
        // neither branch runs.
        if (uniGameControllerInstance?.CurrentChallengeId > 0 && !challengeCompleted && canStartWaitForAnswer)
        {
            // Measured from NewLastTouchTime rather than from the last touch, so dragging does not
            // postpone this timeout.
            if ((Time.time - newLastTouchTime > uniGameControllerInstance?.GameData?.MaxDurationForChallenge))
            {
                // The flags are cleared first, so later frames skip this block and options refuse
                // taps while the end sequence awaits.
                challengeCompleted = true;
                canStartWaitForAnswer = false;
                StaticGameValues.CanClickGameOptions = false;

                PauseTimeline();

                // Integer division: with 6 successes, 600 / 8 = 75, which is at most 80, so
                // WrongSelectedOnce becomes true; with 7, 700 / 8 = 87 and it becomes false.
                WrongSelectedOnce= (uniGameControllerInstance.SuccessfullCompleteChallenges * 100) / StaticGameValues.ChallengeCount <=80;

                IsChallengeTimeout = false;
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (1).ToString());

                AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());

                // While this one-second await runs, challengeCompleted keeps Update out of this
                // block.
                await WaitForSecondAsync(1f);
                uniGameControllerInstance.CallOnEndAnimStartDelegate();
            }
            else if(Time.time - StaticGameValues.LastTouchTime > uniGameControllerInstance?.GameData?.FirstPromptDuration)
            {
                // Resetting LastTouchTime restarts the FirstPromptDuration wait. With 5 seconds
                // and no touches, the prompt replays at 5, 10 and 15 seconds rather than every
                // frame.
                StaticGameValues.LastTouchTime = Time.time;

                SetVariablesForPromptTime();
                CallOptionVisibilityDelegate();
                PlayMessagePrompt();
                uniGameControllerInstance?.SwitchAvatar(false);
            }
        }
    }

    public async override void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        // Finds the index of the target the option was released on; -1 means none matched. The
        // loop does not stop, so if an object appears twice, the later index wins.
        int interactingObjIndex = -1;
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
        {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
            {
                interactingObjIndex = i;
            }
        }
        if (interactingObjIndex > -1)
        {
            // Correctness comes from the option data for this particular target index.
            bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(interactingObjIndex);
            if (tempIsCorrect)
            {
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                // The pre-increment counts this drop before the comparison. With
                // TotalCorrectOptionsInEachChallenge = 1, the first correct drop completes the
                // challenge.
                if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
                {
                    challengeCompleted = true;
                    ManageOptionColliderActivation(false);
                    
                    if(uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit){
                        FadeWrongOptions(tempIsCorrect);
                    }
                    else
                    {
                        FadeOtherOptions(sequenceId);
                    }
                }
                // Raised on every correct drop, not once per challenge; the timeout percentage in
                // Update is based on it.
                uniGameControllerInstance.SuccessfullCompleteChallenges++;

                // In a first-opportunity tutorial, challenge 1 is not reported and later ones are
                // reported one lower, e.g. challenge 3 as 2.
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if(uniGameControllerInstance.CurrentChallengeId != 1)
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
                // In EntryExit, a wrong drop still ends the challenge with the celebration.
                // Further down it is also treated as correct, so the option is carried to the
                // target.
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
                // Wrong drops always count, except in GuidedPractice, where they count only if the
                // challenge's guided data marks a penalty.
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
                {
                    wrongAnsGivenCount += 1;
                }
                if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    OptionDataContainer tempContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId];
                    FadeOutOptionSprites(tempContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }

                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if(uniGameControllerInstance.CurrentChallengeId != 1)
                    {
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (sequenceId + 1).ToString());
                    }
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (sequenceId + 1).ToString());
                }   
                        
            }
            // From here on, tempIsCorrect only decides movement.
            if(uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                tempIsCorrect = true;
            }
            if (tempIsCorrect)
            {
                // Eight correct drops mark completion regardless of
                // TotalCorrectOptionsInEachChallenge; CorrectAnsReactionAfterDrag checks the same
                // count.
                if (correctAnsGivenForCurrentChallenge >= 8)
                {
                    challengeCompleted = true;
                    IsChallengeTimeout = false;
                }
                // The collider is disabled before the awaits below, so the option cannot be picked
                // up again while it animates.
                optionObj.GetComponent<Collider2D>().enabled = false;
                if (collidingObj == dustBin)
                {
                    // Rewards play at the drop point here, because this path passes trashcan true
                    // and CorrectAnsReactionAfterDrag then skips them.
                    rewards.PlayRewardsWithAsync(optionObj.transform.position);
                    await WaitForSecondAsync(1f);
                    dustBin.GetComponent<Animator>().SetTrigger("Close");
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.transform.position, true, (g) =>
                    {
                        CorrectAnsReactionAfterDrag(g, sequenceId, true);
                    });
                }
                else
                {
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.transform.position, false, (g) =>
                    {
                        // The target's sprite object is shown only if it exists; the shared
                        // reaction then plays the rewards at the option's position.
                        if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                        {
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
                        }
                        CorrectAnsReactionAfterDrag(g, sequenceId, false);
                    });
                }
            }
            else
            {
                // The option returns to where it was picked up; GameData decides whether taps are
                // allowed during the wrong-answer prompt.
                MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, uniGameControllerInstance.GameData.CanClickDuringWrongAnswerPrompt);
				// A failed-prompt time of 0 means no jump. Otherwise the wrong sound plays and,
				// half a second later, the timeline jumps to that time.
				if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeFailedPromptTime != 0)
				{
					audioManagerInstance?.PlaySfxAudios(false);
					await WaitForSecondAsync(0.5f);
					JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeFailedPromptTime);
				}
            }
        }
        else
        {
            // The option was released on something that is not one of its targets, so it returns
            // and taps stay allowed.
            MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, true);
        }
    }

    /// <summary>
    /// Completion callback of MoveTo for every accepted drop. It hides the option, restores its
    /// scale and layer, and marks it TappedOnce.
    /// </summary>
    public async void CorrectAnsReactionAfterDrag(GameObject optionObj, int objID, bool trashcan)
    {
        effectManagerInstance.ResetLayerOfOption(optionObj);
        optionObj.SetActive(false);
        optionObj.transform.localScale = effectManagerInstance.InitialObjScale;
        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TappedOnce = true;
        if (!trashcan)
        {
            rewards.PlayRewardsWithAsync(optionObj.transform.position);
        }
        // The timeline is paused after 0.05 seconds. At eight correct drops, progress is stored;
        // 1.5 seconds later the end animation starts and the timeline resumes with background
        // audio lowered. Below eight, the drag state is reset for the next option.
        await WaitForSecondAsync(0.05f);
        timeLineControllerInstance.Pause();
        if (correctAnsGivenForCurrentChallenge >= 8)
        {
            challengeCompleted = true;
            IsChallengeTimeout = false;
            AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());

            await WaitForSecondAsync(1.5f);
            StartEndGameAnimation();

            timeLineControllerInstance.Play();
            audioManagerInstance.ManageBgAudioDown();
        }
        else
        {
            ResetVerablesAfterDragDrop();
        }
    }

    public override void QuestionFinished()
    {
        base.QuestionFinished();

        // The first call starts the timeout clock, unless a pickup already did.
        if(!singleCall)
        {
            singleCall = true;
            newLastTouchTime=Time.time;
        }
    }

    public void FadeAvatar(bool fadeout)
    {
        if (fadeout)
        {
            // Fades over 0.3 seconds to alpha 0, or to alpha 1 when fadeout is false.
            StartCoroutine(FadeSprite(AvatarSprites, 0.3f, 0));
        }
        else
        {
            StartCoroutine(FadeSprite(AvatarSprites, 0.3f, 1));
        }
    }

    /// <summary>
    /// Lerps from the current color to the same color with alpha fadeValue, driven by Time.time.
    /// With a duration of 0.3, at 0.15 seconds the factor is 0.5, halfway to the target alpha.
    /// </summary>
    public IEnumerator FadeSprite(Material objectSprite, float duration, float fadeValue)
    {
        Color initialColour = objectSprite.color;
        Color spriteColour = objectSprite.color;
        spriteColour.a = fadeValue;
        float startTime = Time.time;
        if (!objectSprite)
        {
            yield break;
        }
        while (Time.time < startTime + duration)
        {
            objectSprite.color = Color.Lerp(initialColour, spriteColour, (Time.time - startTime) / duration);
            yield return null;
        }
        // The loop can end before the factor reaches 1, so the exact target alpha is written at
        // the end. A duration of 0 skips the loop, and only this step runs.
        Color tempColor = objectSprite.color;
        tempColor.a = fadeValue;
        objectSprite.color = tempColor;
    }
}
