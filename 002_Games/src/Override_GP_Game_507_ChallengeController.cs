/*
 * Runs one option-tapping game, with the frame layer at index 1 of each option's override sprites
 * recoloured per challenge. StartChallenge moves the timeline to the challenge start and
 * straightens every option. Each tap goes to CheckForCorrectAnswer, which stops any wiggle,
 * updates the shared counters (correctAnsGivenForCurrentChallenge, wrongAnsGivenCount,
 * wrongSelectedOnce), plays feedback and reports the result. It then calls
 * CheckAnswer_OptionSelection, which either runs the three-wrong-answer skip or jumps the timeline
 * to the tapped option's interaction time. Wiggle coroutine handles are kept in fields so the next
 * tap or skip can stop them and reset rotation.
 */
using System;
using UnityEngine;

public class Override_GP_Game_507_ChallengeController : ChallengeController
{
    /// <summary>
    /// Reward player, used only on a correct pick to play rewards at the tapped option's position.
    /// </summary>
    [SerializeField] private RewardController rewardManager;
    Coroutine WiggleCoroutine;    
    /// <summary>
    /// Handle of the one-shot wiggle started by WiggleOptions on a wrong pick; StopWiggleOptions
    /// and the challenge 2 correct branch read it.
    /// </summary>
    Coroutine optionCoroutine;
    /// <summary>
    /// The option rotated by optionCoroutine, kept so StopWiggleOptions can set its local rotation
    /// back to identity.
    /// </summary>
    GameObject WigglingObj;
    /// <summary>
    /// Sprites for the frame layer: Green marks a correct pick, while Yellow, Purple and Red are
    /// set per challenge in StartChallenge.
    /// </summary>
    [SerializeField] Sprite GreenSprite, YellowSprite, PurpleSprite, RedSprite;

    /// <summary>
    /// Looping wiggle started by InfiniteWiggle; while it is non-null no second looping wiggle can
    /// start.
    /// </summary>
    Coroutine infiniteWiggle;
    GameObject infiniteWiggleObj;

    /// <summary>
    /// Challenge ids are 1-based, so every lookup uses CurrentChallengeId - 1. The timeline jump
    /// happens first, then a 0.05s wait, and only then is the next-challenge delegate called.
    /// </summary>
    public override async void StartChallenge()
    {
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(.05f);
        CallInitNextChallengeDelegate();
        // Cleared so a later StopWiggleOptions does not rotate an option left over from the
        // previous challenge.
        WigglingObj = null;

        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(tempOption);
            }
        }

        // Undoes EnlargeCorrectOption's 1.1 scale and any rotation a wiggle left behind, for every
        // option of the new challenge.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            tempOption.InteractionObject.gameObject.transform.localScale = new Vector3(1, 1, 1);
            tempOption.InteractionObject.transform.rotation = Quaternion.identity;
        }

        // The sprites change on the current challenge's options.
        switch (uniGameControllerInstance.CurrentChallengeId)
        {
            case 1:
                // SwitchFrames does not read its first argument; it always targets the options of
                // CurrentChallengeId. Challenge ids other than 1 to 3 keep their current frame
                // sprites.
                SwitchFrames(1, YellowSprite);
                break;
            case 2:
                SwitchFrames(2, PurpleSprite);
                break;
            case 3:
                SwitchFrames(1, RedSprite);
                break;
        }
    }

    /// <summary>
    /// itemSeqId is the 0-based index into the current challenge's options and is reported 1-based.
    /// Wiggles are stopped before SetVariablesBeforeAnswerCheck and before any new feedback starts,
    /// so the tapped option begins from identity rotation.
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool faceInOrFadeoutCorrectlySelectedOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;

        OptionDataContainer tempOptionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        if (WiggleCoroutine != null)
        {
            StopCoroutine(WiggleCoroutine);
            tempOptionObject.InteractionObject.transform.rotation = Quaternion.identity;
            WiggleCoroutine = null;
        }

        StopWiggleOptions();
        StopInfiniteWiggle();

        SetVariablesBeforeAnswerCheck();

        if (isCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);

            rewardManager.PlayRewardsWithAsync(tempOptionObject.InteractionObject.transform.position);
            // Index 1 is the same frame layer that SwitchFrames recolours at challenge start.
            tempOptionObject.InteractionOptionData.OverrideFadingSprites[1].gameObject.GetComponent<SpriteRenderer>().sprite = GreenSprite;
            // Sets a fixed scale of 1.1, so repeated calls do not compound; StartChallenge resets
            // it to 1.
            EnlargeCorrectOption(tempOptionObject.InteractionObject);

            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                if (optionCoroutine != null)
                {
                    StopCoroutine(optionCoroutine);
                }

                // In challenge 2 the tapped option's parent is set upright once any wiggle has
                // been stopped.
                tempOptionObject.InteractionObject.transform.parent.localRotation = Quaternion.Euler(0, 0, 0);
            }

            // With the first-opportunity tutorial, challenge 1 is not reported and later ids shift
            // down by one, so challenge 3 reports as 2; otherwise the id is reported unchanged.
            // "1" marks correct and "0" marks wrong.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // Pre-increment: with TotalCorrectOptionsInEachChallenge = 2, the first correct pick
            // makes the count 1 and nothing ends; the second makes it 2, which disables colliders
            // and clears TappedOnce.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
                
            }

            // The success count rises only when the challenge is complete with no penalised wrong
            // pick. Tutorial challenge 1 is excluded when the first-opportunity tutorial is on.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;

            }

        }
        else
        {
            // In EntryExit a wrong pick also completes the challenge with success sound and
            // celebration, but it is still reported as "0" and the option still wiggles.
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
            // The handle is stored so the next tap's StopWiggleOptions can cut this wiggle short.
            WiggleOptions(tempOptionObject.InteractionObject);

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Wrong picks fade to the effect manager's FadeValue only outside EntryExit and when
            // the global flag allows it.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOptionObject, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // && binds tighter than ||, so this reads: not guided practice, or guided practice
            // whose challenge has a penalty. Only these picks set wrongSelectedOnce, which blocks
            // the success increment.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || 
                uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }

            // Wrong taps without a penalty are still counted here, so every wrong tap adds 1.
            if(uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && !challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)
            {
                wrongAnsGivenCount++;
            }
        }

        // CheckAnswer_OptionSelection is async void, so this call returns at its first await and
        // the rest runs later.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, faceInOrFadeoutCorrectlySelectedOptions);
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    /// <summary>
    /// Once the required correct count is reached, wrong options fade outside EntryExit, while
    /// EntryExit fades every option other than the tapped one. The timeline is then paused and a
    /// 0.1s wait follows before the skip check.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
                FadeOptionsAfterCorrect();
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }

        }
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(.1f);

        // The skip needs the count to be exactly 3. Each wrong tap adds 1, so it fires on the
        // third wrong tap.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Options may be faded back in, and after the visibility delegate the code waits
            // FadeSpeed seconds so the fade can finish before skipping.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempOption);
                }
            }

            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            // A skipped challenge adds to the success count only with no penalised wrong pick.
            if (!wrongSelectedOnce)
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            SkipAfter3WrongAns();
        }
        else
        {
            // Without a skip, playback resumes from the tapped option's own point on the timeline.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    /// <summary>
    /// Ends a skip: clears the timeout flag, restores background audio, blocks taps and colliders,
    /// records progress from challengeStartTime to now, then sends the challenge update with false.
    /// </summary>
    public override void SkipAnimFinished()
    {
        isChallengeTimeOut = false;
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.CanClickGameOptions = false;
        ManageOptionColliderActivation(false);
        AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
        CallChallengeUpdateDelgate(false);
    }

    /// <summary>
    /// Jumps to the challenge's skip time and, when ShouldAllOptionsFadeInSkip is set, fades every
    /// option's sprites to alpha 0 over 0.35s.
    /// </summary>
    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(tempOption, .35f, 0f);
            }
        }
    }

    /// <summary>
    /// One-shot wiggle (last argument false) of 0.4 with 2; the stored handle and object are
    /// replaced on each call.
    /// </summary>
    public void WiggleOptions(GameObject gameObject)
    {
        optionCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(gameObject.transform, 0.4f, 2, false));
        WigglingObj = gameObject;
    }

    /// <summary>
    /// Does nothing when no one-shot wiggle handle is stored; unlike StopInfiniteWiggle it resets
    /// local rotation.
    /// </summary>
    public void StopWiggleOptions()
    {
        if (optionCoroutine != null)
        {
            StopCoroutine(optionCoroutine);
            if (WigglingObj != null) WigglingObj.transform.localRotation = Quaternion.identity;
            optionCoroutine = null;
            WigglingObj = null;
        }
    }

    public void EnlargeCorrectOption(GameObject optionObj)
    {
        optionObj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

    /// <summary>
    /// In single-sprite mode the option's own renderer fades in at FadeSpeed when its alpha is
    /// below 0.9. Otherwise, and also when that renderer is already at 0.9 or above, each override
    /// sprite below 0.9 alpha fades in over 0.45s.
    /// </summary>
    protected void FadeInOptionSpritesNew(OptionDataContainer item)
    {
        if (!uniGameControllerInstance.GameData.OptionHasMultipleSprites && item.InteractionObject.GetComponent<SpriteRenderer>().color.a < 0.9f)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(item.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
        }
        else
        {
            for (int i = 0; i < item.InteractionOptionData.OverrideFadingSprites.Length; i++)
            {
                if (item.InteractionOptionData.OverrideFadingSprites[i].GetComponent<SpriteRenderer>().color.a < 0.9f)
                {
                    StartCoroutine(effectManagerInstance.FadeInSprite(item.InteractionOptionData.OverrideFadingSprites[i].GetComponent<SpriteRenderer>(), 0.45f));
                }
            }
        }
    }

    /// <summary>
    /// Walks options in list order and returns at the first one whose OptionId is 2, so that option
    /// and all later ones are left as they are. Each earlier option also gets its frame colour set
    /// to white.
    /// </summary>
    public void FadeInAllOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (item.InteractionOptionData.OptionId == 2)
                return;

            FadeInOptionSpritesNew(item);

            item.InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    /// <summary>
    /// Fades every sprite of each incorrect option to alpha 0 over 0.35s, leaving correct options
    /// visible.
    /// </summary>
    public void FadeOptionsAfterCorrect()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (!tempOption.InteractionOptionData.IsCorrect)
            {
                foreach (var spriteObj in tempOption.InteractionOptionData.OverrideFadingSprites)
                {
                    StartCoroutine(effectManagerInstance.FadeSprite(spriteObj.GetComponent<SpriteRenderer>(),
                        0.35f, 0f));
                }
            }
        }

    }

    /// <summary>
    /// Same fade as FadeOptionsAfterCorrect but applied to all options, correct ones included.
    /// </summary>
    public void FadeOutEveryOptionAfterOpp()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            foreach (var spriteObj in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.OverrideFadingSprites)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(spriteObj.GetComponent<SpriteRenderer>(),
                    0.35f, 0f));
            }
        }
    }

    /// <summary>
    /// Sets sprite on frame layer index 1 of each option of the current challenge.
    /// </summary>
    public void SwitchFrames(int currentchallengeId, Sprite sprite)
    {

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }

    /// <summary>
    /// Looping wiggle of 0.6 with 2; a call made while one is running is ignored, even for a
    /// different object.
    /// </summary>
    public void InfiniteWiggle(GameObject obj)
    {
        if (infiniteWiggle == null)
        {
            infiniteWiggle = StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, .6f, 2, true));
            infiniteWiggleObj = obj;
        }
    }

    /// <summary>
    /// Resets world rotation of the wiggled object and clears both fields so InfiniteWiggle can
    /// start again.
    /// </summary>
    public void StopInfiniteWiggle()
    {
        if (infiniteWiggle != null)
        {
            StopCoroutine(infiniteWiggle);
            infiniteWiggleObj.transform.rotation = Quaternion.identity;
            infiniteWiggle = null;
            infiniteWiggleObj = null;
        }
    }
}
