/*
 * Runs each challenge of this game on the shared timeline. StartChallenge jumps to the challenge's
 * start, optionally fades options in, and restores every option's scale to 1 and rotation to
 * identity. CheckForCorrectAnswer stops running wiggles, judges the tap, tints and enlarges a
 * correct option's frame, and counts wrong picks according to the experience set. It then hands
 * over to CheckAnswer_OptionSelection, which skips after the third wrong pick or jumps to the
 * option's interaction time. Three coroutine handles are kept apart: one for the wrong-pick
 * wiggle, one for WiggleOptions, and one for the looping wiggle together with its object.
 */
using NativeGalleryNamespace;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GP_Game_532_ChallengeController : ChallengeController
{
    #region ChallangeData

    /// <summary>
    /// Plays the reward effect at the world position of a correctly tapped option.
    /// </summary>
    [SerializeField] RewardController rewardManager;
    /// <summary>
    /// Tint put on a correct option's second override sprite; FadeInAllOptions sets it back to
    /// white.
    /// </summary>
    [SerializeField] Color frameColor;
    /// <summary>
    /// WiggleCoroutine holds the wrong-pick wiggle, optionCoroutine the wiggle from WiggleOptions,
    /// and infiniteWiggle the looping one.
    /// </summary>
    Coroutine WiggleCoroutine = null, optionCoroutine = null, infiniteWiggle = null;
    /// <summary>
    /// Object wiggled by infiniteWiggle, kept so StopInfiniteWiggle can straighten it.
    /// </summary>
    GameObject infiniteWiggleObj;

    #endregion

    #region StartChallenge

    /// <summary>
    /// Waits 0.05 s after the timeline jump before calling the init delegate.
    /// </summary>
    public async override void StartChallenge()
    {
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();

        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(temp);
            }
        }

        for (int j = 0; j < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; j++)
        {
            OptionDataContainer temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j];
            // Undoes the 1.1 scale that EnlargeCorrectOption puts on a correct option, and any
            // tilt a wiggle left behind.
            temp.InteractionObject.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            temp.InteractionObject.transform.rotation = Quaternion.identity;
        }
    }

    #endregion

    #region CheckAnswer

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool ShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;

        OptionDataContainer temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // Only the tapped option's rotation is reset when the wrong-pick wiggle is stopped.
        if (WiggleCoroutine != null)
        {
            StopCoroutine(WiggleCoroutine);
            temp.InteractionObject.transform.rotation = Quaternion.identity;
            WiggleCoroutine = null;
        }

        // Any tap also ends the looping wiggle and straightens its object.
        StopInfiniteWiggle();

        SetVariablesBeforeAnswerCheck();

        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);
            
            rewardManager.PlayRewardsWithAsync(temp.InteractionObject.transform.position);
            // Needs at least two entries in OverrideFadingSprites, with a SpriteRenderer on the
            // second.
            temp.InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().color = frameColor;
            EnlargeCorrectOption(temp.InteractionObject);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // In challenge 2 a correct pick stops the WiggleOptions coroutine and zeroes the local
            // rotation of the tapped option's parent.
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                if (optionCoroutine != null)
                {
                    StopCoroutine(optionCoroutine);
                }  
                temp.InteractionObject.transform.parent.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }

            // In a tutorial game, challenge 1 is not reported and later ids shift down by one. The
            // option number is 1-based; "1" marks correct and "0" wrong.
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

            // Completion comes when the correct count reaches TotalCorrectOptionsInEachChallenge.
            // Colliders are then turned off and TappedOnce is cleared.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }                

            if (!wrongSelectedOnce && challengeCompleted)
            {
                // && binds before ||: success counts unless this is the tutorial's challenge 1,
                // and only with no penalised wrong pick.
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1 || !uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
                }
            }               
        }
        else
        {
            // The wrong-pick wiggle is one-shot and kept in WiggleCoroutine, so the next tap stops
            // it.
            WiggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(temp.InteractionObject.transform, 0.4f, 2, false));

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

            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)            
                FadeOutOptionSprites(temp, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            
            // Outside GuidedPractice every wrong pick is penalised. In GuidedPractice only a
            // challenge with IncorrectAnswerHasPenlty is. For example, three wrong picks without a
            // penalty leave wrongSelectedOnce false with a count of 3.
            if ((uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice) || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
                
            // GuidedPractice without a penalty still adds one to the wrong count, so every wrong
            // pick adds exactly one.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && !challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)                
                wrongAnsGivenCount++;
        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, ShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// Once the challenge is complete, wrong options fade, or in EntryExit every option but the
    /// tapped one. Correct and wrong picks both jump 0.1 s after the pause.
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

        // The check is for equality with 3, reached as each wrong pick adds one.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Faded options come back before the skip when the effect manager allows it, and the
            // FadeSpeed wait lets that fade finish.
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

            // A skip after three wrong answers is counted as a successful completion only with no
            // penalised wrong pick.
            if (!wrongSelectedOnce)
                uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
            SkipAfter3WrongAns();
        }
        else
        {
            // Moves the timeline to the tapped option's own interaction segment.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    #endregion

    #region SkipChallenge
        
    /// <summary>
    /// Ends a skip: taps and colliders are turned off, progress is recorded from challengeStartTime
    /// to the current local time as text, and the update delegate is called with false.
    /// </summary>
    public override void SkipAnimFinished()
    {
        isChallengeTimeOut = false;
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.CanClickGameOptions = false;
        ManageOptionColliderActivation(false);
        AddChallengeProgressData(challengeStartTime, System.DateTime.Now.ToString());        
        CallChallengeUpdateDelgate(false);
    }

    /// <summary>
    /// Jumps straight to the challenge's skip time and fades every option to 0 over 0.35 s. Unlike
    /// the skip after three wrong picks, this path adds nothing to SuccessfullCompleteChallenges.
    /// </summary>
    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);

        for (int j = 0; j < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; j++)
        {
            OptionDataContainer temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)            
                FadeOutOptionSprites(temp, .35f, 0);            
        }
    }

    #endregion

    #region Option Scaling

    /// <summary>
    /// Starts a one-shot wiggle and stores it in optionCoroutine, replacing the handle that was
    /// there.
    /// </summary>
    public void WiggleOptions(GameObject gameObject)
    {
        optionCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(gameObject.transform, 0.4f, 2, false));
    }

    /// <summary>
    /// Stops any running looping wiggle, straightening its object, before starting the next. The
    /// new object is remembered for StopInfiniteWiggle.
    /// </summary>
    public void InfiniteWiggle(GameObject obj)
    {
        if (infiniteWiggle != null)
        {
            StopInfiniteWiggle();
        }
        infiniteWiggle = StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, 0.4f, 2, true));
        infiniteWiggleObj = obj;
    }

    /// <summary>
    /// Does nothing when no looping wiggle runs; otherwise it stops it, straightens its object and
    /// clears both fields.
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


    /// <summary>
    /// Swings the option from its start rotation to +6 degrees, then to -6 degrees, then back,
    /// about the z axis. The two targets are absolute rotations, not offsets from the start.
    /// </summary>
    public IEnumerator WiggleOptionNew(Transform optionTransform, float _wiggleDuration = 0.4f, int wiggleCycle = 2, bool infinteWiggle = false)
    {
        Quaternion initialRotation = optionTransform.rotation;
        Quaternion leftRotation = Quaternion.AngleAxis(6f, Vector3.forward);
        Quaternion rightRotation = Quaternion.AngleAxis(-6f, Vector3.forward);

        // Values of 0 or below become 1, which also keeps the divisions below from dividing by
        // zero.
        if (wiggleCycle <= 1)
            wiggleCycle = 1;
        float lerp;
        float startTime = Time.time;

        //do left rotation
        float leftRotationTime = _wiggleDuration / (4 * wiggleCycle);
        // A cycle spends d/(4c) on the first leg, d/(2c) on the swing and d/(4c) on the return, so
        // c cycles last d in all. With d = 0.4 and c = 2 the legs are 0.05, 0.1 and 0.05 s, plus
        // one frame after each leg.
        float rightRotationTime = _wiggleDuration / (2 * wiggleCycle);

        for (int i = 0; i < wiggleCycle; i++)
        {
            while (Time.time < startTime + leftRotationTime)
            {
                // The fraction stays below 1 inside the loop; the line after the loop snaps the
                // rotation to the exact target.
                lerp = (Time.time - startTime) / (leftRotationTime);
                optionTransform.rotation = Quaternion.Lerp(initialRotation, leftRotation, lerp);
                yield return null;
            }
            Quaternion curentRot = optionTransform.rotation = leftRotation;
            yield return null;
            startTime = Time.time;

            while (Time.time < startTime + rightRotationTime)
            {
                lerp = (Time.time - startTime) / (rightRotationTime);
                optionTransform.rotation = Quaternion.Lerp(curentRot, rightRotation, lerp);
                yield return null;
            }
            curentRot = optionTransform.rotation = rightRotation;
            yield return null;
            startTime = Time.time;

            while (Time.time < startTime + leftRotationTime)
            {
                lerp = (Time.time - startTime) / (leftRotationTime);
                optionTransform.rotation = Quaternion.Lerp(curentRot, initialRotation, lerp);
                yield return null;
            }
            optionTransform.rotation = initialRotation;
            yield return null;
            startTime = Time.time;

            // i is set to 0 and then incremented to 1, so the loop keeps going only while
            // wiggleCycle is above 1.
            if (infinteWiggle)
                i = 0;
        }
    }

    /// <summary>
    /// Sets the scale at once, with no animation; StartChallenge restores it to 1.
    /// </summary>
    public void EnlargeCorrectOption(GameObject optionObj)
    {
        optionObj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

    /// <summary>
    /// Fades every option back in and clears the frameColor tint on each second override sprite.
    /// </summary>
    public void FadeInAllOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            FadeInOptionSprites(temp);
            temp.InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().color = Color.white;
        }
    }
    #endregion
}
