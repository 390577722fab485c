/*
 * Runs one challenge of a timeline-driven option-picking game. StartChallenge jumps the timeline
 * to the challenge start, gives each option this challenge's frame sprite and scales the options
 * in. QuestionFinished then opens input, or in challenge 1 of a tutorial game answers by itself.
 * CheckForCorrectAnswer scores the pick, records it and passes it to CheckAnswer_OptionSelection.
 * That method either skips the challenge after three wrong picks or jumps the timeline to the
 * picked option's time, and CorrectAnswerFinished later closes the challenge or reopens input. All
 * per-challenge data is read at CurrentChallengeId - 1, so ids are 1-based.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Override_GP_Game_538_ChallengeController : ChallengeController
{
    /// <summary>
    /// Option index that QuestionFinished passes to CheckForCorrectAnswer in the tutorial's first
    /// challenge.
    /// </summary>
    int demoAnswerID;
    /// <summary>
    /// Null when no endless wiggle runs. Both WiggleOptionInfinite and CheckForCorrectAnswer stop
    /// it through this reference and reset it to null.
    /// </summary>
    IEnumerator infiniteOptionWiggle; //Stores infinite wiggle running coroutinne

    /// <summary>
    /// Read at CurrentChallengeId - 1, so it needs one entry per challenge; challenge 2 uses
    /// FrameSprites[1].
    /// </summary>
    [SerializeField] private List<Sprite> FrameSprites;
    /// <summary>
    /// Replaces the frame sprite of an option once it is picked correctly.
    /// </summary>
    [SerializeField] private Sprite GreenFrameSprite;
    [SerializeField] RewardController RewardController;
    /// <summary>
    /// The 0.05 s wait puts the init delegate and the frame setup after the timeline jump rather
    /// than in the same call.
    /// </summary>
    public override async void StartChallenge()
    {
        //Jump to Start Time at the beginning of the event
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();

        for (int optionIndex = 0; optionIndex < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; optionIndex++)
        {
            OptionDataContainer o = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];
            // Child 0 of every option must carry a SpriteRenderer; that child holds the frame.
            o.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = FrameSprites[uniGameControllerInstance.CurrentChallengeId - 1];

            StartCoroutine(effectManagerInstance.ScaleObject(o.InteractionObject, 1f, 1f, 1f));
        }

        // Drops the stored wiggle reference, so a later CheckForCorrectAnswer finds nothing to
        // stop.
        infiniteOptionWiggle = null;
    }

    /// <summary>
    /// When the prompt equals the question, the first call with QuestionNotPrompt set only clears
    /// the flag and goes on. Any later call hands over to PromptFinished and returns without
    /// opening input.
    /// </summary>
    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);
        if (uniGameControllerInstance.GameData.IsPromptSameAsQustion)
        {
            if (QuestionNotPrompt)
            {
                QuestionNotPrompt = false;
            }
            else
            {
                PromptFinished();
                return;
            }
        }
        // Challenge 1 of a tutorial game never waits for input. It answers itself with
        // demoAnswerID, which is never assigned here and stays at its default of 0, so option 0 is
        // checked.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            // Input opens only after the timeline is paused, so the game waits on the question
            // until an option is tapped.
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            #region Demo Code 
            //DEMO CODE
            if (uniGameControllerInstance.CurrentChallengeId == 1)
            {
                // The tutorial hand shows only in challenge 1, even in games without a tutorial
                // round.
                TutHandSwitch(true);
            }
            #endregion
        }
        else
        {
            // Runs the same scoring path as a real tap, with no input phase.
            CheckForCorrectAnswer(demoAnswerID);
        }
    }

    /// <summary>
    /// itemSeqId is a 0-based index into this challenge's options, but it is recorded 1-based:
    /// index 2 is stored as "3". In tutorial games challenge 1 is not recorded, and later
    /// challenges are recorded one lower, so challenge 3 is stored as 2.
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Stops the endless wiggle first and sets every option back to identity rotation, so no
        // option stays tilted when feedback starts.
        if (infiniteOptionWiggle != null)
        {
            StopCoroutine(infiniteOptionWiggle);
            infiniteOptionWiggle = null;
        }
        for (int index = 0; index < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; index++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[index].InteractionObject.transform.rotation = Quaternion.identity;
        }

        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        // Runs before any counters or flags change for this pick.
        SetVariablesBeforeAnswerCheck();

        if (tempIsCorrect)
        {
            uniGameControllerInstance.SwitchAvatar(true);
            option.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = GreenFrameSprite;
            // Grows the correct option slightly to mark it, alongside the green frame.
            StartCoroutine(effectManagerInstance.ScaleObject(option.InteractionObject, 0.15f, 1.1f, 1.1f));

            Vector2 rewardPos = option.InteractionObject.transform.position;
            // Rewards start at the world position of the chosen option.
            RewardController.PlayRewardsWithAsync(rewardPos);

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
            // Keeping TappedOnce set stops the same right option from being counted again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                // Marks this correct option as tapped so the same right option is not counted
                // twice.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // With TotalCorrectOptionsInEachChallenge = 2, the first correct pick only raises this
            // to 1. The second reaches 2, completes the challenge and turns option colliders off.
            correctAnsGivenForCurrentChallenge++;
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // A challenge counts as a success only when it is completed, wrongSelectedOnce is
            // false and it is not the tutorial's first challenge.
            if (!wrongSelectedOnce)
            {
                if (challengeCompleted)
                {
                    if (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId == 1)
                    {
                    }
                    else
                    {
                        uniGameControllerInstance.SuccessfullCompleteChallenges++;
                    }
                }
            }
        }
        else
        {
            // In EntryExit a wrong pick still ends the challenge, with success audio and a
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
                // Outside EntryExit a wrong pick gets a short wiggle, the other avatar and failure
                // audio.
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2, false));
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
            }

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
                // Clearing TappedOnce lets the same wrong option be tapped again.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
            }

            // Together with the next check, this adds exactly one to wrongAnsGivenCount per wrong
            // pick, whatever the experience set.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice)
            {
                wrongAnsGivenCount++;
            }

            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
            {
                wrongAnsGivenCount++;
            }
        }
        // Option visibility is settled before the follow-up step runs.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// Once enough correct answers are in, wrong options fade outside EntryExit, and all other
    /// options fade in EntryExit.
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
            {
                FadeOtherOptions(itemSeqId);
            }
        }
        // Challenge 1 of a tutorial game does not pause the timeline or jump, so the demo flow
        // keeps running on its own.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            //Wait for Pause For PopDelay
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(0.1f);
            // The skip fires only on the pick that brings wrongAnsGivenCount to exactly 3, after
            // CheckForCorrectAnswer has counted it; a fourth wrong pick does not match.
            if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
            {
                // Before the skip, every option is faded back in so all choices are visible again.
                if (effectManagerInstance.ShouldWrongAnswerShowBack)
                {
                    for (int optionIndex = 0; optionIndex < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; optionIndex++)
                    {
                        OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];
                        FadeInOptionSprites(option);
                    }
                }
                CallOptionVisibilityDelegate();
                // Waits one fade duration so the fade-in ends before the result is recorded and
                // the timeout action runs.
                await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
                // A skipped challenge adds to the success count only with no penalised wrong pick.
                // It is recorded with empty result and option strings.
                if (!wrongSelectedOnce)
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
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
                // The skip ends through the action registered for this game's TimeoutType.
                timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType].Invoke();
            }
            else
            {
                // Plays the timeline section stored for the picked option.
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }
        }
    }

    /// <summary>
    /// If fewer correct answers than required are in, input reopens and both LastTouchTime and
    /// CurrentChallengeStartTime restart at now. Otherwise, after an optional fade of the correct
    /// options and a 0.8 s wait, the challenge closes in one of three ways.
    /// </summary>
    public override async void CorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();

        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                for (int optionIndex = 0; optionIndex < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; optionIndex++)
                {
                    OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];
                    if (option.InteractionOptionData.IsCorrect)
                    {
                        // Correct options fade fully to alpha 0.
                        FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, 0);
                    }
                }
            }

            await WaitForSecondAsync(0.8f);

            #region Demo Code  
            //DEMO CODE
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                // With no special animation, the challenge is logged with its start time and the
                // current time, and the update delegate moves on.
                AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
                CallChallengeUpdateDelgate(false);
            }
            #endregion
            else if (uniGameControllerInstance.GameData.IsInputRequiredForSpecialAnimation)
            {
                // When the special animation needs input, the timeline just pauses.
                PauseTimeline();
            }
            else
            {
                // Otherwise the skip state is set and the timeline jumps to the skip time or to
                // the special-animation time.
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
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }

    #region New Code
    /// <summary>
    /// Marks skip state, fades every option to 0 if ShouldAllOptionsFadeInSkip is set, then waits
    /// 0.8 s before SkipAnimFinished. Unlike Game 539's version, it does not move the timeline
    /// itself.
    /// </summary>
    public override async void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();

        for (int optionIndex = 0; optionIndex < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; optionIndex++)
        {
            OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];

            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, 0);
            }
        }
        await WaitForSecondAsync(0.8f);
        SkipAnimFinished();
    }

    /// <summary>
    /// For GUIDED_PRACTICE, IF image fading is needed IN edit in editor.
    /// </summary>
    public void FadeInOptions()
    {
        for (int optionIndex = 0; optionIndex < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; optionIndex++)
        {
            OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];
            for (int fadeingSpritesIndex = 0; fadeingSpritesIndex < option.InteractionOptionData.OverrideFadingSprites.Length; fadeingSpritesIndex++)
            {
                // Every entry in OverrideFadingSprites needs a SpriteRenderer; an empty array
                // fades nothing for that option.
                StartCoroutine(effectManagerInstance.FadeInSprite(option.InteractionOptionData.OverrideFadingSprites[fadeingSpritesIndex].GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
            }
        }
    }

    /// <summary>
    /// Wiggles Option
    /// </summary>
    /// <param name="option"></param>
    public void WiggleOption(GameObject option)
    {
        // One-shot wiggle that is not stored, so CheckForCorrectAnswer cannot stop it early.
        StartCoroutine(effectManagerInstance.WiggleOption(option.transform, 0.3f, 2, false));
    }

    /// <summary>
    /// Wiggles Option constantly until an answer is checked.
    /// If called again, the running wiggle is stopped, all options go back to stable rotation and the new option starts wiggling.
    /// </summary>
    /// <param name="option"></param>
    public void WiggleOptionInfinite(GameObject option)
    {
        if (infiniteOptionWiggle != null)
        {
            StopCoroutine(infiniteOptionWiggle);
            for (int index = 0; index < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; index++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[index].InteractionObject.transform.rotation = Quaternion.identity;
            }
            infiniteOptionWiggle = null;
        }

        // The enumerator is stored before it starts, so later StopCoroutine calls can target this
        // same wiggle.
        infiniteOptionWiggle = effectManagerInstance.WiggleOption(option.transform, 0.4f, 2, true);
        StartCoroutine(infiniteOptionWiggle);
    }
    #endregion
}
