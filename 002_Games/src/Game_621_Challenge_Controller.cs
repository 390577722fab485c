/*
 * Runs one multiple-choice challenge driven by a timeline. StartChallenge jumps the timeline to
 * the challenge's start, sets the frame sprite and fades frames and options in. A tap goes to
 * CheckForCorrectAnswer, which scores it and hands off to CheckAnswer_OptionSelection to pause the
 * timeline and jump to the option's reaction clip. CorrectAnswerFinished then either reopens input
 * or ends the challenge. Every per-challenge lookup uses CurrentChallengeId - 1, so challenge ids
 * are 1-based. The scale of the correct option is saved in originalshape on a correct tap and
 * restored when the reaction finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameController;

public class Game_621_Challenge_Controller : ChallengeController
{

    /// <summary>
    /// Frames faded in at start and faded to zero on skip; element 1 must carry a SpriteRenderer,
    /// because it takes this challenge's sprite.
    /// </summary>
    [SerializeField] private GameObject[] frameObjecttofade;

    /// <summary>
    /// Indexed by CurrentChallengeId - 1, so it needs one sprite per challenge, in challenge order.
    /// </summary>
    [SerializeField] private Sprite[] spriteObject;

    [SerializeField] private RewardController rewardController;

    /// <summary>
    /// Scale of the tapped correct option before the 0.1 enlargement; CorrectAnswerFinished writes
    /// it back.
    /// </summary>
    private Vector3 originalshape;

    public override async void StartChallenge()
    {
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);

        // The short wait lets the timeline jump take effect before the next-challenge setup runs.
        await WaitForSecondAsync(0.05f);

        CallInitNextChallengeDelegate();

        frameObjecttofade[1].GetComponent<SpriteRenderer>().sprite = spriteObject[uniGameControllerInstance.CurrentChallengeId - 1];

        for (int i = 0; i < frameObjecttofade.Length; i++)
        {

            // Only frames below 0.9 alpha are faded in, so frames that are already nearly opaque
            // don't restart a fade.
            if (frameObjecttofade[i].GetComponent<SpriteRenderer>().color.a < 0.9f)
            {
                StartCoroutine(effectManagerInstance.FadeInSprite(frameObjecttofade[i].GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
            }
        }


        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                FadeInOptionSprites(optionData);
            }
        }


    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Both flags are read before any state changes, so they reflect the option as it was
        // configured.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;

        bool tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;

        OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);

            uniGameControllerInstance.SwitchAvatar(true);


            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            rewardController.PlayRewardsWithAsync(optionData.InteractionObject.transform.position);

             
            // Saving before enlarging lets a later restore undo the change exactly, e.g. (1,1,1)
            // becomes (1.1,1.1,1) and later goes back to (1,1,1).
            originalshape = optionData.InteractionObject.transform.localScale;
            optionData.InteractionObject.transform.localScale = new Vector3(optionData.InteractionObject.transform.localScale.x + 0.1f, optionData.InteractionObject.transform.localScale.y + 0.1f, optionData.InteractionObject.transform.localScale.z);

            // In first-opportunity tutorial mode challenge 1 is not reported, and later ids shift
            // down by one, so challenge 3 is reported as 2. The option number is sent 1-based.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {

                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString()); //IF ONLY FIRST OPPORTUNITY IS BEING COUNTED
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // Pre-increment counts this answer before the test: with two correct options needed,
            // the first correct tap gives 1 and the second gives 2, which completes the challenge.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;

                // Turning colliders off at completion blocks further taps while the reaction
                // plays.
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            }

            // A challenge counts as successful only if it ended with no penalised wrong tap. The
            // same tutorial shift skips challenge 1.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                    {
                        uniGameControllerInstance.SuccessfullCompleteChallenges++;
                    }
                }
                else
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
            }
        }
        else
        {
            // In the EntryExit experience any wrong pick ends the challenge with the celebration
            // feedback. It does not raise the correct-answer counter.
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
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString()); //IF ONLY FIRST OPPORTUNITY IS BEING COUNTED
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                // Clearing TappedOnce lets a wrong option be tapped again when repeat touches are
                // allowed.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(optionData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }


            // Outside guided practice every wrong tap is penalised. In guided practice it is
            // penalised only if the challenge's data says so. The count feeds the skip-after-three
            // rule.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;//guided practice
            }
        }


        // Visibility is settled before the timeline handoff below, using the flag read at the
        // start.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);

        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Completion is judged by the counter, not by challengeCompleted. A wrong EntryExit pick
        // therefore doesn't reach these fades unless enough correct answers were already given.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptionsNew(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }

        // Pausing before the jump keeps the timeline from playing on while the option reaction is
        // set up.
        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f);


        // Exact equality means the skip fires on the third penalised wrong answer only.
        if ((uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3))
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                    FadeInOptionSprites(optionData);
                }
            }
            CallOptionVisibilityDelegate();// fade out all options

            // Waiting one fade duration lets the options finish fading before the skip starts.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);

            SkipAfter3WrongAns();

        }
        else
        {
            if (!tempIsCorrect)
            {
                // Wiggling temporarily disables the option's collider, so the option can't be
                // tapped again mid-shake.
                WiggleChallengeOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject);
            }

            // Each option owns a point on the timeline where its reaction clip starts; playback
            // continues from there.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    public void FadeWrongOptionsNew(bool tempIsCorrect)
    {
        // Only a correct answer with the effect flag set dims the incorrect options, down to half
        // alpha.
        if (effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer && tempIsCorrect)
        { 
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                if (!optionData.InteractionOptionData.IsCorrect)
                {
                    FadeOutOptionSprites(optionData, effectManagerInstance.FadeSpeed, 0.5f);
                }
            }
        }
            
    }

    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();

        CallOptionVisibilityDelegate();

        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                // Challenge 5 fades its options fully out at speed 0.4. Every other challenge dims
                // them to half alpha at speed 0.5.
                if (uniGameControllerInstance.CurrentChallengeId != 5)
                {
                    FadeOutOptionSprites(optionData, 0.5f, 0.5f);
                }
                if (uniGameControllerInstance.CurrentChallengeId == 5)
                {
                    FadeOutOptionSprites(optionData, 0.4f, 0);
                }
            }
        }
        // All frames fade to zero on skip, undoing the fade-in from StartChallenge.
        for (int i = 0; i < frameObjecttofade.Length; i++)
        {
            FadeFrame(frameObjecttofade[i], 0.5f, 0);
        }
    }

    public void FadeFrame(GameObject gameObject, float fadeSpeed, float fadeValue)
    {
        // The coroutine runs on this component, so it stops if this object is disabled.
        StartCoroutine(effectManagerInstance.FadeSprite(gameObject.GetComponent<SpriteRenderer>(), fadeSpeed, fadeValue));
    }

    public override async void CorrectAnswerFinished()
    {
        // Called when the reaction clip for an answer ends; it restores background audio first.
        audioManagerInstance.ManageBgAudioUp();

        timeLineControllerInstance.Pause();

        CallOptionVisibilityDelegate();

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            // Correct options are dimmed to half alpha and shrunk back to the saved scale.
            if (optionData.InteractionOptionData.IsCorrect)
            {
                FadeFrame(optionData.InteractionObject, 0.3f, 0.5f);
                optionData.InteractionObject.transform.localScale = originalshape;
            }
        }

        // Below the required correct count, input is reopened in the else branch so the player can
        // keep picking.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                    if (optionData.InteractionOptionData.IsCorrect)
                    {
                        FadeOutOptionSprites(optionData, effectManagerInstance.FadeSpeed, 0);
                    }
                }
            }

            // The 0.8 s pause gives the last fades time to show before the challenge ends.
            await WaitForSecondAsync(0.8f);

            // Without a special animation, progress is recorded with this challenge's start time
            // and the current time, then the next challenge is requested.
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());

                CallChallengeUpdateDelgate(false);

            }
            else
            {
                // When input is required, the timeline stays paused for the player. Otherwise the
                // special animation plays at once from either the skip time or its own time.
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
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            // Both timers restart together, so idle and answer timing count from the moment input
            // reopens.
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }

    public void SetObjectActiveFalse(GameObject gameObject)
    {
        gameObject.SetActive(false);
    }

    public void SetObjectActiveTrue(GameObject gameObject, bool newObject)
    {
        gameObject.SetActive(true);
    }
    public void WiggleChallengeOption(GameObject gameObject)
    {
        StartCoroutine(WiggleOption(gameObject));
    }

    /// <summary>
    /// Rotates the object +6°, then -6°, then back to zero rotation, about the z axis. Leg times
    /// split wiggleDuration 1:2:1 over the cycle count; the defaults give 0.05, 0.1 and 0.05 s. The
    /// loop stops after one pass unless infiniteWiggle is true.
    /// </summary>
    public IEnumerator WiggleOption(GameObject wiggleObject, float wiggleDuration = 0.4f, int wiggleCycle = 2, bool infiniteWiggle = false)
    {
        Transform optionTransform = wiggleObject.transform;
        Quaternion initialRotation = Quaternion.Euler(0, 0, 0);
        Quaternion leftRotation = Quaternion.AngleAxis(6, Vector3.forward);
        Quaternion rightRotation = Quaternion.AngleAxis(-6, Vector3.forward);


        BoxCollider2D collider = wiggleObject.GetComponent<BoxCollider2D>();

        // Without a BoxCollider2D nothing moves, and only an error is logged.
        if (collider != null)
        {
            collider.enabled = false;

            for (int i = 0; i < wiggleCycle || infiniteWiggle; i++)
            {
                yield return RotateTo(optionTransform, leftRotation, wiggleDuration / (4 * wiggleCycle));
                yield return RotateTo(optionTransform, rightRotation, wiggleDuration / (2 * wiggleCycle));
                yield return RotateTo(optionTransform, initialRotation, wiggleDuration / (4 * wiggleCycle));

                if (!infiniteWiggle)
                    break;
            }

            collider.enabled = true;
        }
        else
        {
            Debug.LogError("BoxCollider2D component not found on the provided GameObject.");
        }
    }
    /// <summary>
    /// Interpolates from the current rotation by the elapsed share of the duration, then snaps to
    /// the target. A zero duration skips the loop and snaps at once.
    /// </summary>
    private IEnumerator RotateTo(Transform transform, Quaternion targetRotation, float duration)
    {
        Quaternion startRotation = transform.rotation;
        float startTime = Time.time;

        while (Time.time < startTime + duration)
        {
            // Time.time moves in frame steps, so the final fraction can stop short of 1; the
            // assignment after the loop covers the gap.
            transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - startTime) / duration);
            yield return null;
        }

        transform.rotation = targetRotation;
    }
}
