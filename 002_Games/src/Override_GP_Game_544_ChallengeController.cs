/*
 * Reacts to option taps in a two-challenge game. On a correct pick it grows the option by 10% over
 * 0.4 s, swaps its frame to the green sprite, plays rewards and reports the answer. On a wrong
 * pick it stops every coroutine on this component, resets all options to unit scale and no
 * rotation, then wiggles the tapped option. In challenge 2, PromptFinished starts an endless
 * wiggle on the first option, and a correct pick stops it. CheckForCorrectAnswer always finishes
 * in CheckAnswer_OptionSelection, which pauses the timeline, waits 0.1 s, then either runs the
 * timeout action or jumps to the option's timeline point.
 */
using System.Collections;
using UnityEngine;
using Unity.Mathematics;

/// <summary>
/// This game contains a challenge with 3 option and a second challenge with a single option
/// In this code we are changing the Frame to a green frame in case option selected is correct
/// In case of the second challenge we are adding a wiggle effect to the option
/// </summary>
public class Override_GP_Game_544_ChallengeController : ChallengeController
{
    /// <summary>
    /// Plays the reward effect at the world position of the correctly picked option.
    /// </summary>
    [SerializeField] private RewardController rewardController;
    /// <summary>
    /// Sprite placed on the picked option's SpriteRenderer when the pick is correct.
    /// </summary>
    [SerializeField] private Sprite greenFrame;
    /// <summary>
    /// Indexed with the same itemSeqId as OptionInfoHolder, so both lists must keep the same order.
    /// </summary>
    [SerializeField] private GameObject[] options;
    /// <summary>
    /// Scale factor relative to the scale at the start of an enlarge, so 1.1 ends 10% larger.
    /// </summary>
    private readonly float targetScale = 1.1f;
    private readonly float timeToLerp = 0.4f;
    /// <summary>
    /// Shared by every EnlargeImage run and put back to its start value at the end; a run cut short
    /// by StopAllCoroutines leaves it at the partial value, e.g. 1.05, and the next run starts from
    /// there.
    /// </summary>
    private float scaleModifier = 1f;
    /// <summary>
    /// Guards PromptFinished so repeated prompts in challenge 2 start only one endless wiggle.
    /// </summary>
    private bool isWiggling;
    public override void StartChallenge()
    {
        base.StartChallenge();
        // Clears scale and tilt left over from the previous challenge's enlarge or wiggle.
        ResetOptions();
    }

    /// <summary>
    /// checks for the correct answer
    /// </summary>
    /// <param name="itemSeqId"></param>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Challenge ids are 1-based while challengeInfoHolder is 0-based, hence the -1 on every
        // lookup.
        var isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        var isVisibleAfterCheck = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData
            .ShouldStayVisible;
        var optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        if (isCorrect) // If answer was a right one
        {
            // The endless wiggle from PromptFinished would keep rotating the option, so it is
            // stopped and the scale reset first; Enlarge then starts from scale 1 and ends at 1.1.
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                StopAllCoroutines();
                ResetOptions();
            }

            Enlarge(options[itemSeqId]);
            UpdateFrameSprite(optionData.InteractionObject.GetComponent<SpriteRenderer>());
            rewardController.PlayRewardsWithAsync(optionData.InteractionObject.transform.position);
            audioManagerInstance.PlaySfxAudios(true);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            // In first-opportunity tutorial mode challenge 1 is not reported and later ids shift
            // down by one, so challenge 2 reports as 1; the option number is 1-based, so itemSeqId
            // 0 reports "1".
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
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)//Check if wrong option touchable multiple numbers of times.
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            // The pre-increment counts this pick; with a total of 1, the first correct pick takes
            // the counter from 0 to 1 and completes the challenge, disabling every option
            // collider.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)//Check if correct option touchable multiple numbers of times.
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
        }
        else //if answer was wrong
        {
            // StopAllCoroutines ends the endless wiggle, so the flag is cleared to let the next
            // PromptFinished restart it.
            isWiggling = false;
            StopAllCoroutines();
            ResetOptions();
            // One-off wiggle: 0.6 s spread over 2 cycles.
            Wiggle(options[itemSeqId].transform, false);
            // In the EntryExit experience a wrong pick still ends the challenge and plays positive
            // feedback.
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
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)//Check if wrong option touchable multiple numbers of times.
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // Wrong options fade only outside EntryExit, using the effect manager's speed and
            // target alpha.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(optionData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // A wrong pick counts toward the three-mistake limit, except in guided practice when
            // the challenge's data marks no penalty.
            if(uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || 
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongAnsGivenCount += 1;
            }
            
        }
        // Runs for both branches, after the correct and wrong handling above.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, isVisibleAfterCheck);

        // A challenge counts as a success only when it was finished without any miss; the tutorial
        // challenge is never counted.
        if (isCorrect && challengeCompleted && !wrongSelectedOnce &&
            !(uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId == 1))
        {
            uniGameControllerInstance.SuccessfullCompleteChallenges++;
        }
        // Passes the result on; that method decides between the timeout path and a timeline jump.
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    public override void PromptFinished()
    {
        base.PromptFinished();
        // Only challenge 2 wiggles while idle: options[0] wiggles forever, with 0.75 s for 2
        // cycles, i.e. 0.375 s per cycle.
        if (uniGameControllerInstance.CurrentChallengeId == 2 && !isWiggling)
        {
            isWiggling = true;
            Wiggle(options[0].transform, true, 0.75f);
        }
    }

    /// <summary>
    /// checks if answer is correct
    /// </summary>
    /// <param name="itemSeqId"></param>
    /// <param name="tempIsCorrect"></param>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Fading starts only once the required correct count is reached; EntryExit fades the other
        // options instead of only the wrong ones.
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
        // The timeline is paused before the wait so it does not advance while the answer is
        // handled.
        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f); //delay needed to check the answer

        // Exact equality means only the third penalised wrong answer triggers the skip.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(item);
                }
            }

            // Waits the fade duration so the options finish fading back in before they are reset.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed); //delay needed to check the answer
            StopAllCoroutines();
            ResetOptions();
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    // Empty answer and option strings report the challenge as having no chosen
                    // answer.
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
            }

            timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType].Invoke();
            uniGameControllerInstance?.SwitchAvatar(false);
        }
        else
        {
            // Otherwise the timeline resumes from the picked option's own interaction time.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    private void UpdateFrameSprite(SpriteRenderer frameSprite)
    {
        frameSprite.sprite = greenFrame;
    }

    /// <summary>
    /// Makes option wiggle
    /// </summary>
    /// <param name="optionTransform"></param>
    /// <param name="shouldWiggleIndefinitely"></param>
    private void Wiggle(Transform optionTransform, bool shouldWiggleIndefinitely)
    {
        // A wrong pick wiggles for 0.6 s; the public overload uses 0.4 s, and the third overload
        // takes any duration. All of them use 2 cycles.
        StartCoroutine(WiggleOption(optionTransform, 0.6f, 2, shouldWiggleIndefinitely));
    }

    public void Wiggle(Transform gameobjectTransform)
    {
        StartCoroutine(WiggleOption(gameobjectTransform, 0.4f, 2, false));
    }

    private void Wiggle(Transform optionTransform, bool shouldWiggleIndefinitely, float wiggleDuration)
    {
        StartCoroutine(WiggleOption(optionTransform,wiggleDuration, 2, shouldWiggleIndefinitely));
    }

    /// <summary>
    /// Resets all options
    /// </summary>
    private void ResetOptions()
    {
        // Sets local scale and rotation back to identity, so an interrupted enlarge or wiggle
        // leaves no growth or tilt.
        foreach (var option in options)
        {
            option.transform.localScale = Vector3.one;
            option.transform.localRotation = Quaternion.identity;
        }
    }

    public void Enlarge(GameObject objectToScale)
    {
        StartCoroutine(EnlargeImage(objectToScale));
    }

    /// <summary>
    /// Makes the selected option enlarge
    /// </summary>
    /// <param name="objectToScale"></param>
    /// <returns></returns>
    private IEnumerator EnlargeImage(GameObject objectToScale)
    {
        var time = 0f;
        var startValue = scaleModifier;
        var startScale = objectToScale.transform.localScale;
        // Example with timeToLerp 0.4: at time 0.2, scaleModifier = Lerp(1, 1.1, 0.5) = 1.05, so
        // the scale is startScale × 1.05.
        while (time < timeToLerp)
        {
            scaleModifier = Mathf.Lerp(startValue, targetScale, time / timeToLerp);
            objectToScale.transform.localScale = startScale * scaleModifier;
            time += Time.deltaTime;
            yield return null;
        }

        // The loop exits before the fraction reaches 1, so the final scale is set exactly here.
        objectToScale.transform.localScale = startScale * targetScale;
        scaleModifier = startValue;
    }

    /// <summary>
    /// Makes the option wiggle
    /// </summary>
    /// <param name="optionTransform"></param>
    /// <param name="_wiggleDuration"></param>
    /// <param name="wiggleCycle"></param>
    /// <param name="infinteWiggle"></param>
    /// <returns></returns>
    public IEnumerator WiggleOption(Transform optionTransform, float _wiggleDuration = 0.4f, int wiggleCycle = 2, bool infinteWiggle = false)
    {
        // The Unity.Mathematics identity converts implicitly to a UnityEngine Quaternion. World
        // rotation is written, so the wiggle swings ±6 degrees about the z axis around no
        // rotation.
        var initialRotation = quaternion.identity;
        var leftRotation = Quaternion.AngleAxis(6f, Vector3.forward);
        var rightRotation = Quaternion.AngleAxis(-6f, Vector3.forward);
        // Cycle counts below 1 are raised to 1, so the option always wiggles at least once.
        if (wiggleCycle <= 1)
            wiggleCycle = 1;
        var startTime = Time.time;
        // One cycle spends d/(4c) going to +6, d/(2c) going to -6 and d/(4c) coming back to 0, d/c
        // in all; for d 0.6 and c 2 the phases take 0.075, 0.15 and 0.075 s, plus one frame after
        // each phase.
        var leftRotationTime = _wiggleDuration / (4 * wiggleCycle);
        var rightRotationTime = _wiggleDuration / (2 * wiggleCycle);
        for (var i = 0; i < wiggleCycle; i++)
        {
            // Start from initial rotation eg. Quaternion.AngleAxis(0, Vector3.forward) when i=0 and shakeAngle is 6
            // Lerp to left rotation eg. Quaternion.AngleAxis(6,Vector3.forward)

            while (Time.time < startTime + leftRotationTime)
            {
                optionTransform.rotation = Quaternion.Lerp(initialRotation, leftRotation, (Time.time - startTime) / leftRotationTime);
                yield return null;
            }

            Quaternion curentRot;
            // Each phase is snapped to its exact end angle, and the timer restarts after a frame,
            // so the next phase lerps from a known rotation.
            curentRot = optionTransform.rotation = leftRotation;
            yield return null;
            startTime = Time.time;
            // lerp to right rotation eg. Quaternion.AngleAxis(-6,Vector3.forward)
            while (Time.time < startTime + rightRotationTime)
            {
                optionTransform.rotation = Quaternion.Lerp(curentRot, rightRotation, (Time.time - startTime) / rightRotationTime);
                yield return null;
            }

            curentRot = optionTransform.rotation = rightRotation;
            yield return null;
            startTime = Time.time;
            // lerp back to say initial rotation eg. Quaternion.AngleAxis(0,Vector3.forward)
            while (Time.time < startTime + leftRotationTime)
            {
                optionTransform.rotation = Quaternion.Lerp(curentRot, initialRotation, (Time.time - startTime) / leftRotationTime);
                yield return null;
            }

            optionTransform.rotation = initialRotation;
            yield return null;
            startTime = Time.time;
            // Setting i to -1 makes the loop's increment return it to 0, so the wiggle never ends
            // on its own; only stopping the coroutine ends it.
            if (infinteWiggle)
                i = -1;
        }
    }
}
