/*
 * Runs each challenge of this game on the shared timeline. StartChallenge jumps to the challenge's
 * start, gives every option the current challenge's frame sprite and scales it in.
 * QuestionFinished then pauses the timeline to wait for a tap, or, on a tutorial's first
 * challenge, answers option 0 itself. CheckForCorrectAnswer judges the tap, updates counters,
 * reward and avatar, and hands over to CheckAnswer_OptionSelection, which either skips after the
 * third wrong pick or jumps the timeline to the tapped option's interaction time. One coroutine
 * handle, wiggleCoroutine, is shared by every wiggle here, and each place that starts one first
 * stops the running wiggle and resets all option rotations. Challenge ids are 1-based, so every
 * list lookup uses CurrentChallengeId - 1.
 */
using NativeGalleryNamespace;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Challenge 2 gets a looping hint wiggle on its second option (index 1), started from
/// QuestionFinished and restarted after each wrong answer. A wrong tap swaps it for a one-shot
/// wiggle on the tapped option.
/// </summary>
public class GP_Game_521_ChallangeController : ChallengeController
{
    #region ChallangeData    
    /// <summary>
    /// Plays the reward effect at the world position of a correctly tapped option.
    /// </summary>
    [SerializeField] RewardController reward;
    /// <summary>
    /// Indexed by CurrentChallengeId - 1, so it needs one sprite per challenge; challenge 3 uses
    /// FrameSprites[2].
    /// </summary>
    [SerializeField] List<Sprite> FrameSprites;
    /// <summary>
    /// Replaces the frame sprite of an option once it is judged correct.
    /// </summary>
    [SerializeField] Sprite GreenFrameSprite;
    #endregion

    #region StartChallenge

    /// <summary>
    /// Handle of the one wiggle coroutine that may run; StartChallenge sets it back to null, so no
    /// wiggle is stopped at a challenge's start.
    /// </summary>
    Coroutine wiggleCoroutine;
    /// <summary>
    /// Set to true the first time QuestionFinished runs in challenge 2, so the hint wiggle is
    /// started there only once. This class only ever sets it to true.
    /// </summary>
    bool wiggleSingleCall;
    /// <summary>
    /// Async void, so callers are not held by the waits. The timeline jump comes first, then a 0.05
    /// s wait, and only then the init delegate and the option fade.
    /// </summary>
    public async override void StartChallenge()
    {

        // Challenge ids start at 1, so challenge 1 reads entry 0 of the holder list.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);

        CallInitNextChallengeDelegate();
        FadeAllOptions(0);


        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            // Child 0 of each interaction object must carry a SpriteRenderer; its sprite is the
            // frame for the current challenge.
            optionInfo.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = FrameSprites[uniGameControllerInstance.CurrentChallengeId - 1];
            StartCoroutine(effectManagerInstance.ScaleObject(optionInfo.InteractionObject, 0, 1, 1));
        }

        wiggleCoroutine = null;
    }

    #endregion

    #region OptionSelection

    /// <summary>
    /// Challenge 1 of a tutorial game skips the wait for a tap and judges option 0 at once, as a
    /// worked tutorial answer.
    /// </summary>
    public override void QuestionFinished()
    {        
        // Only a tutorial game's challenge 1 takes the else branch. For example, a tutorial game
        // on challenge 2, or a non-tutorial game on challenge 1, both go on to wait for a tap.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            // The hint wiggle is the looping kind (last argument true), runs 0.6 s per round, and
            // always targets the second option.
            if (uniGameControllerInstance.CurrentChallengeId == 2 && !wiggleSingleCall)
            {
                wiggleSingleCall = true;
                // A wiggle stopped mid-swing would leave its option tilted, so every option's
                // rotation is set back to identity before the new one starts.
                if (wiggleCoroutine != null)
                {
                    StopCoroutine(wiggleCoroutine);

                    for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                        challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;

                }
                wiggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[1].InteractionObject.transform, 0.6f, 2, true));
            }

            audioManagerInstance.ManageBgAudioUp();
            // Restarts the idle timer from this moment.
            StaticGameValues.LastTouchTime = Time.time;
            uniGameControllerInstance.SwitchAvatar(true);

            // When the prompt is the question itself, calls alternate. If QuestionNotPrompt is
            // set, it is cleared and the code waits for a tap. Otherwise the call is handled as a
            // finished prompt and the method returns.
            if (uniGameControllerInstance.GameData.IsPromptSameAsQustion)
            {
                if (QuestionNotPrompt)                 
                    QuestionNotPrompt = false;                
                else
                {
                    PromptFinished();
                    return;
                }
            }

            // The timeline stays paused while taps are open, until an answer moves it on.
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            // Challenge 1 only gets here in a game without the tutorial: the tutorial hand shows.
            if (uniGameControllerInstance.CurrentChallengeId == 1)
                TutHandSwitch(true);
           
        }
        else
        {
            // Judges option 0 as if it had been tapped.
            CheckForCorrectAnswer(0);
        }

    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Correctness and visibility are read before any state changes; the same values are passed
        // on at the end of the method.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool ShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;

        OptionDataContainer temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();

        // Any tap ends the running wiggle, including challenge 2's looping hint, and straightens
        // all options.
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
        }

        if (tempIsCorrect)
        {
            // The correct option scales up to 1.1, gets the green frame, and the reward plays at
            // its position.
            StartCoroutine(effectManagerInstance.ScaleObject(temp.InteractionObject, 0.2f, 1.1f, 1.1f));
            temp.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = GreenFrameSprite;
            reward.PlayRewardsWithAsync(temp.InteractionObject.transform.position);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // In a tutorial game, challenge 1 is not reported and later ids shift down by one, so
            // challenge 2 is reported as 1. The option is reported 1-based, so itemSeqId 0 becomes
            // "1"; "1" marks a correct pick and "0" a wrong one.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else            
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)            
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;

            correctAnsGivenForCurrentChallenge++;

            // The challenge completes when the correct count reaches
            // TotalCorrectOptionsInEachChallenge. With a total of 2, the first correct tap makes
            // the count 1 and the challenge stays open; the second makes it 2, turns off the
            // colliders and clears TappedOnce.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }                


            if (!wrongSelectedOnce && challengeCompleted)
            {
                // && binds before ||, so this reads (tutorial and not challenge 1) or not
                // tutorial. The tutorial's worked challenge never counts as a success.
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1 || !uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
                }
            }
        }
        else
        {
            // A wrong pick gets a one-shot wiggle that replaces any running one.
            WiggleOption(itemSeqId);

            // In EntryExit a wrong pick still ends the challenge, with the positive sound and the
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
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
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

            // Wrong options fade only when the shared flag allows it, and never in EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeOutOptionSprites(temp, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);            

            // In this controller every wrong answer counts toward the three-wrong skip and keeps
            // the challenge from counting as a success, whatever the experience.
            wrongSelectedOnce = true;
            wrongAnsGivenCount++;
        }

        // Visibility is settled before the follow-up flow, which may fade options or jump the
        // timeline.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, ShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// Once the challenge is complete, wrong options fade, or in EntryExit every option but the
    /// tapped one. The timeline is then paused and the method waits 0.1 s.
    /// </summary>
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeWrongOptions(tempIsCorrect);
            else
                FadeOtherOptions(itemSeqId);
        }

        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(.1f);

        // With skipping enabled, the third wrong pick (count 1, 2, then 3) shows the options back,
        // waits FadeSpeed seconds for the fade, and skips the challenge.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(temp);
                }
            }

            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);

            SkipAfter3WrongAns();
        }
        else
        {
            // A correct pick waits 0.6 s in all before the jump, and a wrong one 0.1 s.
            if (tempIsCorrect)
                await WaitForSecondAsync(.5f);

            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    #endregion

    #region IncorrectAnsCallbackFunctions

    /// <summary>
    /// Runs when the wrong-answer sequence ends. In challenge 2 it restarts the looping hint on the
    /// second option, at 0.4 s per round instead of the 0.6 s used in QuestionFinished.
    /// </summary>
    public override void IncorrectAnswerFinished()
    {
        if (uniGameControllerInstance.CurrentChallengeId == 2)
        {
            if (wiggleCoroutine != null)
            {
                StopCoroutine(wiggleCoroutine);

                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
            }
            wiggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[1].InteractionObject.transform, 0.4f, 2, true));
        }
        

        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;

        // Options faded by a wrong pick are faded back in when the effect manager allows it.
        if (effectManagerInstance.ShouldWrongAnswerShowBack)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(temp);
            }
        }

        CallOptionVisibilityDelegate();

        // With a prompt after a wrong answer, taps are open but canStartWaitForAnswer stays false
        // while the prompt plays. Otherwise the timeline pauses and the wait starts at once.
        if (uniGameControllerInstance.GameData.IsPromptAfterWrongAnswer)
        {
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = false;

            if (uniGameControllerInstance.GameData.UniqueWrongAnswerPrompt)            
                PlayFailedOptionPrompt();
            else            
                PlayMessagePrompt();
        }
        else
        {
            uniGameControllerInstance.SwitchAvatar(true);
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            // The idle timer and the challenge start time get the same timestamp, so the wait is
            // timed afresh.
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }        
    }

    #endregion

    #region SkipChallenge

    /// <summary>
    /// A skipped challenge is counted as successfully completed only with no earlier wrong pick.
    /// </summary>
    public async override void PlaySkipAnimation()
    {
        if (!wrongSelectedOnce)
            uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
        // Every option fades to 0 over 0.75 s, and the 0.85 s wait lets that fade end before
        // SkipAnimFinished.
        IsChallengeTimeout = false;
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        
        for (int j = 0; j < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; j++)
        {
            OptionDataContainer temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)            
               FadeOutOptionSprites(temp, 0.75f, 0);            
        }
        
        await WaitForSecondAsync(.85f);
        SkipAnimFinished();
    }

    #endregion

    #region Options Animation

    /// <summary>
    /// Stops whatever wiggle is running, straightens all options, and starts a one-shot wiggle on
    /// option SeqId. In challenge 2 this replaces the hint, which IncorrectAnswerFinished starts
    /// again.
    /// </summary>
    public void WiggleOption (int SeqId)
    {
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;

          
        }
        wiggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[SeqId].InteractionObject.transform, 0.4f, 2, false));

    }

    #endregion
}
