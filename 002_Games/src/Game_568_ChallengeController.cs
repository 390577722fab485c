/*
 * Runs each challenge of a game in which correct options turn into gems on a bracelet. It starts a
 * challenge at its timeline start point and watches idle time to play a prompt or time out. It
 * scores each tapped option and animates correct ones into their bracelet slot.
 * CheckForCorrectAnswer updates counters and result reports, then hands off to
 * CheckAnswer_OptionSelection. That method pauses the timeline and then resumes it, jumps to the
 * option's feedback point, or, after three wrong answers, runs SkipAnimation to place the missing
 * gems and finish. Per-challenge data in challengeInfoHolder and correctAnswerOptionData is read
 * at CurrentChallengeId - 1.
 */
using UnityEngine;

public class Game_568_ChallengeController : ChallengeController
{
    [SerializeField]
    private RewardController rewardController;
    /// <summary>
    /// Indexed by CurrentChallengeId - 1. Each entry's bracelateGem, bracelatePosition and
    /// correctOption arrays are indexed by bracelet slot, which is 0 or 1 in the code below.
    /// </summary>
    [SerializeField]
    private CorrectAnswerOptionData[] correctAnswerOptionData;
    [SerializeField]
    private GameObject host;
    [SerializeField]
    private GameObject avtar;
    /// <summary>
    /// One particle system is shared by all gems; it is moved onto each gem just before it plays.
    /// </summary>
    [SerializeField]
    private ParticleSystem sparkle;
    [SerializeField]
    private AudioClip sparkleSound;

    /// <summary>
    /// Cleared when a challenge or prompt starts and set by QuestionFinished.
    /// CheckAnswer_OptionSelection resumes the timeline after a non-final correct answer only while
    /// this is still false.
    /// </summary>
    private bool isQuestionFinished;

    #region MonoBehaviours

    /// <summary>
    /// Idle watchdog that runs only when the current challenge id is above 0 and the challenge is
    /// waiting for an answer. A comparison through ?. against a null controller or GameData
    /// evaluates to false, so nothing fires until the data exists.
    /// </summary>
    public override void Update()
    {
        if(uniGameControllerInstance?.CurrentChallengeId > 0)
        if (!challengeCompleted && canStartWaitForAnswer)
        {
            // First branch: after FirstPromptDuration seconds without a touch, and only while
            // PromptOnce is unset, the prompt plays. For example, with a duration of 8 and the
            // last touch at 20.0, it fires on the first frame after 28.0.
            if ((Time.time - StaticGameValues.LastTouchTime) > uniGameControllerInstance?.GameData?.FirstPromptDuration && !PromptOnce)
            {
                // Restarting the touch clock here makes the timeout branch, once PromptOnce is
                // set, count from the prompt rather than from the last touch.
                StaticGameValues.LastTouchTime = Time.time;
                SetVariablesForPromptTime();
                isQuestionFinished = false;
                CallOptionVisibilityDelegate();
                PlayMessagePrompt();
                uniGameControllerInstance?.SwitchAvatar(false);
            }
            else if (PromptOnce)
            {
                // Second branch: after the prompt, MaxDurationForChallenge further idle seconds
                // mark the challenge timed out, report an empty answer and run the action mapped
                // to the game's TimeoutType.
                if ((Time.time - StaticGameValues.LastTouchTime) > uniGameControllerInstance?.GameData?.MaxDurationForChallenge)
                {
                    isChallengeTimeOut = true;
                    // With IsFirstOppTutorial, challenge 1 is not reported and later challenges
                    // are reported one lower, so challenge 3 is sent as 2. The same rule applies
                    // to every report below.
                    if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                    {
                        if (uniGameControllerInstance.CurrentChallengeId != 1)
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
                    }
                    else
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");

                    timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType]();

                    uniGameControllerInstance?.SwitchAvatar(false);
                }
            }
        }

    }

    #endregion

    #region Async Functionality

    public async override void StartChallenge()
    {
        // Option clicks and answer waiting are switched off here; this method does not switch them
        // back on.
        StaticGameValues.CanClickGameOptions = false;
        CanStartWaitForAnswer = false;

        #region Start From Desired Time of Timeline
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        #endregion

        // Waits 0.05 seconds after the timeline jump before the next-challenge delegate runs and
        // the options fade in.
        await WaitForSecondAsync(0.05f);

        CallInitNextChallengeDelegate();
        isQuestionFinished = false;

        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(item);
            }
        }
    }

    #endregion

    public override void PlayHostPrompt()
    {
        // Host touches count only while the timeline is paused and options are clickable.
        if (timeLineControllerInstance.isTimelinePaused && StaticGameValues.CanClickGameOptions)
        {
            hostTouchCount++;
            // Touches 1 and 2 replay a prompt; a third or later touch is counted but ignored.
            if (hostTouchCount <= 2)
            {
                isQuestionFinished = false;
                canStartWaitForAnswer = false;
                // Guided practice replays the host character prompt; every other group replays the
                // message prompt.
                if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                    PlayHostCharacterPrompt();
                else
                    PlayMessagePrompt();
            }
        }
    }

    public override void QuestionFinished()
    {
        base.QuestionFinished();
        if (!isQuestionFinished)
        {
            isQuestionFinished = true;
        }
    }

    #region Check Answer

    /// <summary>
    /// Scores one tapped option by its IsCorrect flag, updates counters, reports the result and
    /// fades or wiggles as configured. Option visibility and the timeline follow-up come last, for
    /// both outcomes.
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool ansCheck = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool stayVisibleCheck = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer currentObjToCheck = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        #region Variable Reset Before Check
        SetVariablesBeforeAnswerCheck();
        #endregion

        #region If Correct Ans
        if (ansCheck)
        {
            uniGameControllerInstance.SwitchAvatar(true);

            // The collider is disabled at once so the option cannot be picked again while
            // CorrectAnswerReactions runs. That method is started without being awaited and
            // animates for about 0.85 seconds of waits.
            currentObjToCheck.InteractionObject.GetComponent<Collider2D>().enabled = false;
            CorrectAnswerReactions(currentObjToCheck);
            #region Iteration Related Stuff Handling
            //for Iteration Scene
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                // A correct answer is reported as "1" with a 1-based option number, so itemSeqId 0
                // is sent as "1".
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());

            // When repeated touches are allowed, TappedOnce is cleared so the same option can be
            // tapped again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            #endregion

            #region Challenge Completion Handling
            // The counter is incremented before the comparison. With
            // TotalCorrectOptionsInEachChallenge of 2, the first correct answer gives 1 and leaves
            // the challenge open, and the second gives 2 and completes it.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // A challenge counts as a success only if it was completed with no penalised wrong
            // answer. The condition reduces to: no tutorial mode, or a challenge other than 1.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial
                    || (uniGameControllerInstance.GameData.IsFirstOppTutorial
                    && uniGameControllerInstance.CurrentChallengeId != 1))
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
            #endregion
        }
        #endregion

        #region If Incorrect Ans
        else
        {
            // In the EntryExit group a wrong pick still ends the challenge. It passes true to
            // PlaySfxAudios, switches the avatar with true and plays its celebration animation.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                // Other groups keep the challenge open: the option wiggles, the avatar switches
                // with false and false is passed to PlaySfxAudios.
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2));
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
            }

            #region Iteration Related Stuff Handling
            //for Iteration Scene
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            #endregion

            #region Option Fading Visual Handling
            // A wrong option is faded to FadeValue only when wrong answers are set to fade, and
            // never in EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade 
                && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(currentObjToCheck, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            #endregion

            #region Wrong Ans Penalty
            // Reduces to: any group other than guided practice, or guided practice whose challenge
            // data marks wrong answers as penalised. Only then does wrongSelectedOnce block the
            // success count and wrongAnsGivenCount move toward the three-answer skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
            #endregion
        }
        #endregion

        // Visibility is applied for both outcomes before the timeline follow-up runs.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, stayVisibleCheck);
        CheckAnswer_OptionSelection(itemSeqId, ansCheck);
    }

    /// <summary>
    /// Follow-up after each check. It fades the remaining options once enough correct answers are
    /// given, pauses the timeline, then either runs the three-wrong skip sequence or resumes or
    /// jumps the timeline.
    /// </summary>
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Only after the last required correct answer do the leftover options fade: the wrong ones
        // outside EntryExit, and all others in EntryExit.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeWrongOptions(tempIsCorrect);
            else
                FadeOtherOptions(itemSeqId);
        }

        #region Timeline & IC Paused After an option is selected untill Feedback Play

        timeLineControllerInstance.Pause();

        #endregion

        // After 0.1 seconds, ShouldSkipAfter3WrongAns with exactly three counted wrong answers
        // triggers the skip. Because the test is equality, it fires only on the answer that brings
        // the count to 3.
        await WaitForSecondAsync(0.1f);

        //3 incorrect ans
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if(effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                    FadeInOptionSprites(item);
                }
            }

            #region Deactivate Collider for all drag options
            // Every option collider is disabled so nothing can be picked during the skip.
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
                {
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = false;
                }
            }
            #endregion

            // SkipAnimation starts 0.4 seconds after the check and is not awaited. With both slots
            // empty, its 0.3 seconds of waits per gem finish at about 1.0 seconds, before
            // SkipAnimFinished at 1.2 seconds.
            await WaitForSecondAsync(0.3f);
            SkipAnimation();

            #region Option Visibility Manager
            CallOptionVisibilityDelegate();
            #endregion

            await WaitForSecondAsync(0.8f);

            // The skip is reported like a timeout, with an empty answer and option.
            isChallengeTimeOut = true;
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");

            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");

            SkipAnimFinished();
        }
        else
        {
            // On completion, all options become unclickable and the timeline jumps to this
            // option's feedback point.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
                    {
                        challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = false;
                    }
                }

                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }

            #region Wait For Feedback
            // Example with 2 required answers: after the first correct one the count is 1, equal
            // to 2 - 1. Clicks come back on, and the timeline resumes if the question audio has
            // not finished. Wrong answers and every other count jump to the option's feedback
            // point instead.
            if (tempIsCorrect && (correctAnsGivenForCurrentChallenge == uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge - 1))
            {
                if (!isQuestionFinished)
                {
                    timeLineControllerInstance.Play();
                }
                StaticGameValues.CanClickGameOptions = true;
                canStartWaitForAnswer = true;
            }
            #endregion
            else //wait for timeline or characater animation
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }
    #endregion

    private async void CorrectAnswerReactions(OptionDataContainer item)
    {
        // Maps the option's OptionId to a bracelet slot per challenge. In challenges 1 and 2, ids
        // 0 and 1 map to slots 0 and 1. In challenges 3 and 5, ids 1 and 2 map to 0 and 1. In
        // challenge 4, ids 0 and 2 map to 0 and 1. Any other pair leaves -1.
        int gemNo = -1;
        if (uniGameControllerInstance.CurrentChallengeId <= 2)
        {
            if (item.InteractionOptionData.OptionId == 0)
                gemNo = 0;
            else if (item.InteractionOptionData.OptionId == 1)
                gemNo = 1;
        }
        else if (uniGameControllerInstance.CurrentChallengeId == 3 || uniGameControllerInstance.CurrentChallengeId == 5)
        {
            if (item.InteractionOptionData.OptionId == 1)
                gemNo = 0;
            else if (item.InteractionOptionData.OptionId == 2)
                gemNo = 1;
        }
        else if (uniGameControllerInstance.CurrentChallengeId == 4)
        {
            if (item.InteractionOptionData.OptionId == 0)
                gemNo = 0;
            else if (item.InteractionOptionData.OptionId == 2)
                gemNo = 1;
        }

        // The reward plays at the option's current position, before it moves.
        rewardController.PlayRewardsWithAsync(item.InteractionObject.transform.position);

        var option = item.InteractionObject.gameObject;

        option.GetComponent<Collider2D>().enabled = false;
        await WaitForSecondAsync(0.35f);
        // After 0.35 seconds the option fades to alpha 0.4 over 0.35 seconds while it scales.
        StartCoroutine(effectManagerInstance.FadeSprite(option.GetComponent<SpriteRenderer>(), 0.35f, 0.4f));
        StartCoroutine(effectManagerInstance.ScaleObject(option, 0.35f, 0.5f, 0.5f));

        await WaitForSecondAsync(0.4f);

        // The option takes the gem's sprite, and Color.white restores full opacity after the fade.
        option.GetComponent<SpriteRenderer>().sprite = correctAnswerOptionData[uniGameControllerInstance.CurrentChallengeId - 1].bracelateGem[gemNo].GetComponent<SpriteRenderer>().sprite;
        option.GetComponent<SpriteRenderer>().color = Color.white;

        // This move leaves drag-drop variables untouched, unlike MoveObjToAPosition with true.
        MoveObjToAPositionNew(correctAnswerOptionData[uniGameControllerInstance.CurrentChallengeId - 1].bracelatePosition[gemNo].position, option);

        await WaitForSecondAsync(0.1f);

        // The real bracelet gem is shown 0.1 seconds after the move starts. SkipAnimation relies
        // on the gem's active state to tell filled slots from empty ones.
        correctAnswerOptionData[uniGameControllerInstance.CurrentChallengeId - 1].bracelateGem[gemNo].SetActive(true);

        sparkle.gameObject.transform.position = correctAnswerOptionData[uniGameControllerInstance.CurrentChallengeId - 1].bracelateGem[gemNo].transform.position;
        sparkle.Play();
        audioManagerInstance.PlaySfxAudios(sparkleSound != null);
    }

    #region Async Methods

    /// <summary>
    /// Finishes a challenge skipped after three wrong answers. It blocks clicks, marks the
    /// challenge complete, fades every wrong option to alpha 0, and fills each bracelet slot whose
    /// gem is not yet shown from the challenge's correctOption objects.
    /// </summary>
    private async void SkipAnimation()
    {
        StaticGameValues.CanClickGameOptions = false;
        challengeCompleted = true;

        #region Fading Incorrect Objects
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null
                && !challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect)
            {
                var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                StartCoroutine(
                    effectManagerInstance.FadeSprite(
                        item.InteractionObject.GetComponent<SpriteRenderer>(),
                        effectManagerInstance.FadeSpeed,
                        0)
                    );
            }
        }
        #endregion

        #region Bracelate gem adding
        // Every listed challenge range assigns slots 0 and 1. For any other challenge id the array
        // keeps its default {0, 0}, and the second pass finds slot 0 already active and skips it.
        int[] gemNos = new int[2];

        if (uniGameControllerInstance.CurrentChallengeId <= 2)
        {
            gemNos[0] = 0;
            gemNos[1] = 1;
        }
        else if (uniGameControllerInstance.CurrentChallengeId == 3 || uniGameControllerInstance.CurrentChallengeId == 5)
        {
            gemNos[0] = 0;
            gemNos[1] = 1;
        }
        else if (uniGameControllerInstance.CurrentChallengeId == 4)
        {
            gemNos[0] = 0;
            gemNos[1] = 1;
        }

        for (int i = 0; i < gemNos.Length; i++)
        {
            int gemNo = gemNos[i];
            var option = correctAnswerOptionData[uniGameControllerInstance.CurrentChallengeId - 1].correctOption[gemNo].gameObject;
            // Slots already filled by a correct answer are skipped, so only missing gems animate,
            // each taking 0.3 seconds of waits in turn.
            if (!correctAnswerOptionData[uniGameControllerInstance.CurrentChallengeId - 1].bracelateGem[gemNo].activeInHierarchy)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(option.GetComponent<SpriteRenderer>(), 0.35f, 0.2f));
                StartCoroutine(effectManagerInstance.ScaleObject(option, 0.2f, 0.5f, 0.5f));
                await WaitForSecondAsync(0.2f);
                option.GetComponent<SpriteRenderer>().sprite = correctAnswerOptionData[uniGameControllerInstance.CurrentChallengeId - 1].bracelateGem[gemNo].GetComponent<SpriteRenderer>().sprite;
                option.GetComponent<SpriteRenderer>().color = Color.white;
                // Passing true runs ResetVerablesAfterDragDrop when the move ends.
                MoveObjToAPosition(correctAnswerOptionData[uniGameControllerInstance.CurrentChallengeId - 1].bracelatePosition[gemNo].position, option, true);
                await WaitForSecondAsync(0.1f);
                correctAnswerOptionData[uniGameControllerInstance.CurrentChallengeId - 1].bracelateGem[gemNo].SetActive(true);

                sparkle.gameObject.transform.position = correctAnswerOptionData[uniGameControllerInstance.CurrentChallengeId - 1].bracelateGem[gemNo].transform.position;
                sparkle.Play();
                audioManagerInstance.PlaySfxAudios(sparkleSound != null);
            }
        }
        #endregion
    }

    #endregion

    #region Motion Related Method
    /// <summary>
    /// Moves an option through its TransformAnimation. On arrival the callback re-enables any
    /// Animator, puts the sprite on the Foreground sorting layer and records the new position as
    /// the option's initial transform. When setOppVariable is true it also resets the drag-drop
    /// variables.
    /// </summary>
    public override void MoveObjToAPosition(Vector2 pos, GameObject objToMove, bool setOppVariable)
    {
        objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos, (a) =>
        {
            if (a.GetComponent<Animator>() != null)
                a.GetComponent<Animator>().enabled = true;

            a.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
            effectManagerInstance.SetInitialTransformValueOfOption(a);

            if (setOppVariable)
                ResetVerablesAfterDragDrop();
        });
    }

    /// <summary>
    /// Same move and arrival steps as MoveObjToAPosition, without resetting the drag-drop
    /// variables.
    /// </summary>
    public void MoveObjToAPositionNew(Vector2 pos, GameObject objToMove)
    {
        objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos, (a) =>
        {
            if (a.GetComponent<Animator>() != null)
                a.GetComponent<Animator>().enabled = true;

            a.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
            effectManagerInstance.SetInitialTransformValueOfOption(a);
        });
    }
    #endregion

    /// <summary>
    /// True fades the host and avatar sprites to alpha 1 and false fades them to 0, each over 0.35
    /// seconds.
    /// </summary>
    public void FadeInOutHostAvtar(bool inout)
    {
        if (inout)
        {
            FadeSpritesInChildrenRecursively(host.transform, effectManagerInstance, 0.35f, 1);
            FadeSpritesInChildrenRecursively(avtar.transform, effectManagerInstance, 0.35f, 1);
        }
        else
        {
            FadeSpritesInChildrenRecursively(host.transform, effectManagerInstance, 0.35f, 0);
            FadeSpritesInChildrenRecursively(avtar.transform, effectManagerInstance, 0.35f, 0);
        }
    }

    /// <summary>
    /// Walks every descendant depth first and starts one fade per SpriteRenderer found. The
    /// parent's own renderer is not faded, because only its children are iterated.
    /// </summary>
    private void FadeSpritesInChildrenRecursively(Transform parent, VisualEffetManager effectManager, float duration, float targetAlpha)
    {
        foreach (Transform child in parent)
        {
            var childRenderer = child.GetComponent<SpriteRenderer>();
            if (childRenderer != null)
            {
                StartCoroutine(effectManager.FadeSprite(childRenderer, duration, targetAlpha));
            }

            if (child.childCount > 0)
            {
                FadeSpritesInChildrenRecursively(child, effectManager, duration, targetAlpha);
            }
        }

    }
}
