/*
 * Scores taps on the options of the current challenge and then drives the challenge timeline from
 * the result. CheckForCorrectAnswer reads the tapped option's data, plays feedback, reports the
 * result and updates the counters and flags it shares with the base controller. It then hands off
 * to CheckAnswer_OptionSelection, which reads those counters to fade options, pause the timeline
 * and either skip after three penalised wrong answers or jump to the option's timeline time. The
 * remaining public methods show the windows, move the main camera and fade the avatar and host
 * materials, and OnDisable puts those materials back to full alpha.
 */
using System.Collections;
using System.Collections.Generic;
using Challenges;
using UnityEngine;

public class Game_557_ChallengeController : ChallengeController
{
    /// <summary>
    /// ToggleFifthFloorWindows sets each of these objects active; nothing in this class turns them
    /// off again.
    /// </summary>
    [SerializeField] private List<GameObject> fifthFloorWindows;
    /// <summary>
    /// Looked up by type in Awake, so it is null when the scene has no RewardController;
    /// CheckForCorrectAnswer checks for that before playing rewards.
    /// </summary>
    private RewardController rewardController;
    
    /// <summary>
    /// FadeAvatarAndHost changes the alpha of these materials directly, and OnDisable resets it to
    /// 1 so a finished or interrupted fade does not carry into the next use.
    /// </summary>
    [SerializeField] private Material AvatarMaterial;
    [SerializeField] private Material HostMaterial;
    
    protected override void OnDisable()
    {
        base.OnDisable();
        // Color is a struct, so the alpha is changed on a copy that is then written back through
        // the color property.
        var color = AvatarMaterial.color;
        var color1 = HostMaterial.color;
        color.a = 1;
        color1.a = 1;
        AvatarMaterial.color = color;
        HostMaterial.color = color1;
    }

    public override void Awake()
    {
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();
    }

    public override void StartChallenge()
    {
        base.StartChallenge();
    }
    
    /// <summary>
    /// CurrentChallengeId is 1-based and itemSeqId is a 0-based option index, so challenge 2, item
    /// 0 reads challengeInfoHolder[1].OptionInfoHolder[0] and is reported as option "1".
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        var isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        var shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        var interactionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        // Stops the pulse on this object's PulseAnim as soon as any option is answered.
        GetComponent<PulseAnim>().TerminatePulse();


        if (isCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);

            if (rewardController)
            {
                rewardController.PlayRewardsWithAsync(interactionObject.InteractionObject.transform.position);
            }


            uniGameControllerInstance.SwitchAvatar(isCorrect);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            // In first-opportunity tutorial mode, challenge 1 is not reported and later challenges
            // are reported one lower, so challenge 3 is sent as 2; "1" marks a correct answer.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult((uniGameControllerInstance.CurrentChallengeId - 1), "1", (itemSeqId + 1).ToString());
                }

            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }
            // Keeping TappedOnce set stops the same right option from being counted again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            // When TotalCorrectOptionsInEachChallenge is 2, the first correct tap only raises this
            // to 1, and the second tap completes the challenge.
            correctAnsGivenForCurrentChallenge++;
            
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                // Completion disables all option colliders and clears TappedOnce on the option
                // that finished the challenge.
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // For example, if a penalised wrong tap comes between two required correct taps,
            // wrongSelectedOnce is already set and the completed challenge is not added to the
            // success count.
            if (!wrongSelectedOnce && challengeCompleted && ( //if none wrong id seletced and challeng was completed and (
                    !uniGameControllerInstance.GameData.IsFirstOppTutorial || //this game is not first opp tutotial or
                    (   uniGameControllerInstance.GameData.IsFirstOppTutorial && //this game is first opp tutorial and
                        uniGameControllerInstance.CurrentChallengeId != 1)
                    )
               )
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // In EntryExit any option ends the challenge with success audio and the celebration,
            // but it is still reported below with result "0".
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                uniGameControllerInstance.SwitchAvatar(isCorrect);
                audioManagerInstance?.PlaySfxAudios(false);
            }

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult((uniGameControllerInstance.CurrentChallengeId - 1), "0", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }
            
            // Unlike the correct branch, TappedOnce is cleared here for a wrong option.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Fades the wrong option to the effect manager's FadeValue, except in EntryExit, where
            // the chosen option stays as it is.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(interactionObject,effectManagerInstance.FadeSpeed,effectManagerInstance.FadeValue );
            }

            // Outside GuidedPractice every wrong tap is penalised. Inside GuidedPractice a wrong
            // tap is penalised only when the challenge's GuidedPracticeData sets
            // IncorrectAnswerHasPenlty. wrongAnsGivenCount drives the three-wrong skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                 challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData
                     .IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        // Runs for both outcomes after the counters are updated, because
        // CheckAnswer_OptionSelection decides what to do from correctAnsGivenForCurrentChallenge
        // and wrongAnsGivenCount.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }
    
    /// <summary>
    /// Declared async void, so CheckForCorrectAnswer returns at the first await while this method
    /// carries on across frames. After the first 0.1 s wait it either runs the skip sequence or
    /// jumps to the option's timeline time, then wiggles a wrong option or holds the timeline for a
    /// correct one.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            // When the challenge is complete, EntryExit fades the options other than the chosen
            // one, and every other mode fades the wrong options.
            if(uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }
        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f);

        // The condition needs the count to be exactly 3, so only the third penalised wrong answer
        // starts the skip.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // All options are first faded back in, then after FadeSpeed seconds every option is
            // faded to alpha 0 before SkipAfter3WrongAns runs.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    var interactionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(interactionObject);
                }
            }

            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                var interactionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeOutOptionSprites(interactionObject, effectManagerInstance.FadeSpeed, 0);
            }
            SkipAfter3WrongAns();
        }
        else
        {
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    
        // The wiggle moves the option's parent transform and runs only while fewer than three
        // penalised wrong answers have been given. An unpenalised GuidedPractice wrong tap still
        // wiggles.
        if (!tempIsCorrect)
        {
            if (wrongAnsGivenCount < 3)
            {
                StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent.transform, 0.4f, 2, false));
            }
        }
        else
        {
            // A correct answer holds the timeline for 1.5 s after the jump, leaving time for the
            // reward and celebration, and then resumes it.
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(1.5f);
            timeLineControllerInstance.Play();
        }
    }
    
    /// <summary>
    /// Re-enables option clicks and fades every option of the current challenge back in.
    /// </summary>
    public override void QuestionFinished()
    {
        StaticGameValues.CanClickGameOptions = true;
    
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            var interactionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            FadeInOptionSprites(interactionObject);
        }
    }
    
    public override void PromptFinished()
    {
        base.PromptFinished();
    }

    public void ToggleFifthFloorWindows()
    {
        foreach (GameObject fifthFloorWindow in fifthFloorWindows)
        {
           fifthFloorWindow.SetActive(true);
        }
    }
    
    /// <summary>
    /// After 0.5 s, sets the main camera's y to 0 and keeps its x and z.
    /// </summary>
    public async void SnapCameraToOriginalPosition()
    {
        await WaitForSecondAsync(0.5f);
        Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 0, Camera.main.transform.position.z);
    }

    /// <summary>
    /// Both materials fade over 0.3 s in parallel coroutines, to alpha 0 when fadeout is true and
    /// to alpha 1 otherwise.
    /// </summary>
    public void FadeAvatarAndHost(bool fadeout)
    {
        if (fadeout)
        {
            StartCoroutine(FadeSprite(AvatarMaterial, 0.3f, 0f)); // Fade out
            StartCoroutine(FadeSprite(HostMaterial, 0.3f, 0f)); // Fade out
        }
        else
        {
            StartCoroutine(FadeSprite(AvatarMaterial, 0.3f, 1f)); // Fade in
            StartCoroutine(FadeSprite(HostMaterial, 0.3f, 1f)); // Fade in

        }
    }
    /// <summary>
    /// Interpolates from the current color to the same color with the target alpha, using the
    /// fraction of duration elapsed. For duration 0.3 and 0.15 s elapsed, a 1→0 fade gives alpha
    /// 0.5. The last loop frame stops short of 1, so the alpha is set exactly afterwards.
    /// </summary>
    public IEnumerator FadeSprite(Material objectSprite, float duration, float fadeValue)
    {
        Color initialColour = objectSprite.color;
        Color spriteColour = objectSprite.color;
        spriteColour.a = fadeValue;
    
        float startTime = Time.time;
    
        if(objectSprite)
        {
            while (Time.time < startTime + duration)
            {
                objectSprite.color = Color.Lerp(initialColour, spriteColour, (Time.time - startTime) / duration);
                yield return null;
            }

            Color finalColor = objectSprite.color;
            finalColor.a = fadeValue;
            objectSprite.color = finalColor;
        }
    }
}
