/*
 * Handles answer taps for this game's challenges on top of the shared challenge controller.
 * CheckForCorrectAnswer scores the tapped option and plays sound, avatar, reward and enlarge or
 * wiggle effects. It then reports the result, updates the correct and wrong counters and hands off
 * to CheckAnswer_OptionSelection. That method fades options, pauses the timeline, and then either
 * jumps to the option's timeline point or, after three counted wrong picks, skips the challenge.
 * In challenge 2, PromptFinished starts an endless wiggle on option 0 that StopAllCoroutines cuts
 * off on a correct pick or on the skip.
 */
using System.Collections;
using UnityEngine;

public class GP_Game_530_ChallengeController : ChallengeController
{
    /// <summary>
    /// Found in Awake as the first RewardController in the scene and used to play rewards at a
    /// correct option's position.
    /// </summary>
    private RewardController rewardController;

    /// <summary>
    /// Sprite that FadeTopWord fades out on the three-miss skip and that ResetOptions sets back to
    /// opaque white.
    /// </summary>
    [SerializeField]
    private SpriteRenderer topSprite;

    public override void Awake()
    {
        base.Awake();
        // A RewardController must exist in the scene, because FindObjectOfType returns null when
        // none is found and the reward call on a correct pick would then throw.
        rewardController = FindObjectOfType<RewardController>();
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Challenge ids are 1-based while challengeInfoHolder is 0-based, so challenge 2 reads
        // entry 1; itemSeqId indexes that challenge's option list directly.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer options = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                // StopAllCoroutines ends the endless wiggle PromptFinished started on option 0,
                // and the rotation is zeroed because the stop leaves the option at whatever angle
                // it had. It also stops every other coroutine started on this behaviour, which is
                // why Enlarge is started only after it.
                StopAllCoroutines();
                options.InteractionObject.transform.rotation = Quaternion.identity;
            }
            audioManagerInstance.PlaySfxAudios(correctAnswerSfxIndex: true);
            rewardController.PlayRewardsWithAsync(options.InteractionObject.transform.position);
            Enlarge(options.InteractionObject);
            uniGameControllerInstance.SwitchAvatar(true);
            (activeAvatar?.GetComponent<AvatarController>())?.PlayAnimation("celebration");

            // A tutorial game does not report challenge 1 and reports later challenges one lower,
            // so challenge 3 is reported as 2. The option number is 1-based, so itemSeqId 0 is
            // sent as "1".
            if(uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());

            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());


            // Keeping TappedOnce set stops the same right option from being counted again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            // The pre-increment counts this pick before comparing. With
            // TotalCorrectOptionsInEachChallenge of 2, the first correct pick makes 1 and the
            // second makes 2, which completes the challenge and switches option colliders off so
            // no further taps register.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
        }
        else
        {
            int wiggleIndex = itemSeqId == 0 ? 0 : 1;
            Wiggle(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[wiggleIndex].InteractionObject.transform);
            // In the EntryExit experience a wrong pick still ends the challenge and gets the
            // correct sound and the celebration. Other experiences play the wrong sound instead.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(correctAnswerSfxIndex: true);
                uniGameControllerInstance.SwitchAvatar(true);
                (activeAvatar?.GetComponent<AvatarController>())?.PlayAnimation("celebration");
            }
            else
            {
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(correctAnswerSfxIndex: false);
            }
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());

            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());



            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            // The wrong option fades only when the global flag is on and the experience is not
            // EntryExit, using the effect manager's speed and target value.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(options, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // Counted wrong picks feed the three-miss skip in CheckAnswer_OptionSelection. In
            // guided practice a pick counts only when the current challenge's data marks wrong
            // answers as penalised.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
                wrongAnsGivenCount++;
        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        // A challenge counts as a success only when it was finished without any miss; the tutorial
        // challenge is never counted.
        if (tempIsCorrect && challengeCompleted && !wrongSelectedOnce &&
            !(uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId == 1))
            uniGameControllerInstance.SuccessfullCompleteChallenges++;
        // CheckAnswer_OptionSelection is async void, so control comes back here at its first await
        // and the rest of it runs later with nothing waiting on it.
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    /// <summary>
    /// Runs after every pick. Once the required correct count is reached it calls FadeWrongOptions,
    /// or FadeOtherOptions in EntryExit, before pausing the timeline and waiting 0.1 seconds.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
            }
            else
                FadeOtherOptions(itemSeqId);
        }
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        // The skip fires only when the count equals exactly 3 and the game enables it. Otherwise
        // the timeline jumps to the tapped option's InteractionTimeOnTimeline.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Every option of challenge 2 is straightened here, since either the endless wiggle or
            // a wrong-pick wiggle may be cut off mid-turn by the stop.
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                StopAllCoroutines();
                foreach (OptionDataContainer item in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder)
                {
                    item.InteractionObject.transform.rotation = Quaternion.identity;
                }
            }
            // The counter is reset so the next challenge starts from zero wrong picks.
            wrongAnsGivenCount = 0;
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(item);
                }
            }
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            if(uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");

            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");

            // Runs the action registered for the game's TimeoutType, then switches the avatar off
            // and fades the top word.
            timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType]();
            uniGameControllerInstance?.SwitchAvatar(false);
            FadeTopWord();
        }
        else
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
    }

    public override void PromptFinished()
    {
        base.PromptFinished();
        // In this class only challenge 2 gets the endless wiggle, on option 0, and it lasts until
        // a correct pick or the skip stops all coroutines.
        if (uniGameControllerInstance.CurrentChallengeId == 2)
        {
            var correctAnswer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].InteractionObject.transform;
            WiggleUntilTouched(correctAnswer);
        }

    }

    private void FadeTopWord()
    {
        // Fades topSprite to fade value 0 over 0.5 seconds through the effect manager.
        Fade(topSprite, 0.5f, 0f);
    }

    public void Fade(SpriteRenderer sprite, float duration, float fadeValue)
    {
        StartCoroutine(effectManagerInstance.FadeSprite(sprite, duration, fadeValue));
    }

    public void Enlarge(GameObject option)
    {
        StartCoroutine(EnlargeImage(option));
    }
    /// <summary>
    /// A call with one argument resolves to this overload rather than the one with optional
    /// parameters. It passes the same values: 0.4 seconds, 2 cycles, not endless.
    /// </summary>
    public void Wiggle(Transform option)
    {
        Wiggle(option, 0.40f, 2, false);
    }

    public void Wiggle(Transform item, float duration = 0.40f, int wiggleCycle = 2, bool wiggleInfinite = false)
    {
        StartCoroutine(effectManagerInstance.WiggleOption(item, duration, wiggleCycle, wiggleInfinite));
    }

    /// <summary>
    /// Lerps from the current scale toward 1.1 on x and y and 1 on z over 0.4 seconds of Time.time.
    /// At 0.2 seconds in, t is 0.5, so a start scale of 1 gives 1.05.
    /// </summary>
    IEnumerator EnlargeImage(GameObject objectToScale)
    {
        var duration = 0.4f;
        var startTime = Time.time;
        var startScale = objectToScale.transform.localScale;
        while (Time.time < (startTime + duration))
        {
            objectToScale.transform.localScale = Vector3.Lerp(startScale, new Vector3(1.1f, 1.1f, 1), (Time.time - startTime) / duration);
            yield return null;
        }
    }

    /// <summary>
    /// Undoes the enlarge and the fades on the current challenge by setting every option's sprite
    /// to opaque white and scale 1, and the top sprite to opaque white. Each option object must
    /// carry a SpriteRenderer.
    /// </summary>
    public void ResetOptions()
    {
        foreach (OptionDataContainer item in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder)
        {
            item.InteractionObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            item.InteractionObject.transform.localScale = Vector3.one;
            topSprite.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
    }
    private void WiggleUntilTouched(Transform correctAnswer)
    {
        // Endless wiggle with a 1-second duration and 2 cycles, which in this class ends only
        // through StopAllCoroutines.
        Wiggle(correctAnswer, duration: 1, wiggleCycle: 2, true);
    }
}
