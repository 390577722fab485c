/*
 * Runs the tap challenges of game 611. Each challenge starts at its timeline start time. A tapped
 * option is judged, recorded and answered with feedback, and the timeline then pauses, jumps,
 * skips or waits for more taps. CheckForCorrectAnswer updates correctAnsGivenForCurrentChallenge,
 * wrongAnsGivenCount, wrongSelectedOnce and challengeCompleted before calling
 * CheckAnswer_OptionSelection, which reads those values. Each option's parent has a second child
 * sprite that is hidden at start, shown on a correct tap and faded along with the option. A shared
 * material is set opaque on enable and faded out on skip.
 */
using UnityEngine;

public class game_611_ChallengeController : ChallengeController
{
    /// <summary>
    /// A Material asset, so the alpha is reset to 1 in OnEnable to undo a fade-out left from an
    /// earlier skip.
    /// </summary>
    [SerializeField]private Material objTofade;
    [SerializeField] RewardController rewardController;

    /// <summary>
    /// Raised through ?. whenever the timeline pauses after an answer, so it is harmless when
    /// nobody has subscribed.
    /// </summary>
    public delegate void StopAllWiggling();
    public event StopAllWiggling stopAllwigging;
    protected override void OnEnable()
    {
        base.OnEnable();
        Color newCol = objTofade.color;
        newCol.a = 1;
        objTofade.color = newCol;
        
    }
    public override async void StartChallenge()
    {
        // The timeline jumps to this challenge's start time, then after a 0.05 s wait the
        // next-challenge delegate is raised.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        
        if (effectManagerInstance.ShouldOptionsFadeInOnStart == true)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                // Each option's sprites fade in. A 0.5 s fade-in is started on the second child of
                // its parent, and then that child is deactivated until a correct tap reactivates
                // it.
                FadeInOptionSprites(option);
                StartCoroutine(effectManagerInstance.FadeInSprite(option.InteractionObject.transform.parent.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>(), 0.5f));
                option.InteractionObject.transform.parent.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// itemSeqId is the 0-based index of the tapped option in the current challenge and is reported
    /// as itemSeqId + 1. IsCorrect and ShouldStayVisible are read before any state changes.
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool optionshown = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;

        OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();

        if (isCorrect == true)
        {
            audioManagerInstance.PlaySfxAudios(true);

            uniGameControllerInstance.SwitchAvatar(true); activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            option.InteractionObject.transform.parent.transform.GetChild(1).gameObject.SetActive(true);
            rewardController.PlayRewardsWithAsync(option.InteractionObject.transform.position);
             
            // The correct option's collider is switched off so it can't be tapped again.
            option.InteractionObject.GetComponent<Collider2D>().enabled = false;

            // In a first-opportunity tutorial, challenge 1 is not reported and later challenges
            // are reported one lower, so challenge 3 is sent as 2. "1" marks a correct answer and
            // "0" a wrong one.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial == true)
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
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            correctAnsGivenForCurrentChallenge++;

            // Completion happens when the count reaches the required total. With a total of 2, the
            // first correct tap leaves the count at 1 and the challenge open. The second reaches
            // 2, completes it and disables the options' colliders.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // A completion counts as successful only with no penalised wrong tap in this
            // challenge, and never for the tutorial challenge.
            if (wrongSelectedOnce == false && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // In EntryExit, a wrong tap still completes the challenge with celebration feedback.
            // It skips the wrong-answer fade, but the penalty below still applies because
            // EntryExit is not GuidedPractice.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true); activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
            }
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial == true)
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
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            if (StaticGameValues.ShouldWrongAnswerFade == true && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // Wrong taps are penalised in every experience set except GuidedPractice, where they
            // count only when the challenge's IncorrectAnswerHasPenlty is set.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty == true))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, optionshown);
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once the required correct count is reached, the other options fade. Outside EntryExit,
        // FadeWrongOptionsNew fades only the incorrect options, and only after a correct tap. In
        // EntryExit, FadeOtherOptions fades the options other than itemSeqId.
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

        await WaitForSecondAsync(0.1f);
        // The check uses equality, so the skip fires exactly on the third penalised wrong tap. The
        // wait of FadeSpeed lets the fade-in of all options run before SkipAfter3WrongAns.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns == true && wrongAnsGivenCount == 3)
        {
            timeLineControllerInstance.Pause();
            stopAllwigging?.Invoke();
            if (effectManagerInstance.ShouldWrongAnswerShowBack == true)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(option);
                }
            }
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge && tempIsCorrect)
        {
            timeLineControllerInstance.Pause();
            stopAllwigging?.Invoke();
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
        else if (tempIsCorrect)
        {
            canStartWaitForAnswer = false;
            StaticGameValues.CanClickGameOptions = true;
        }
        else
        {
            stopAllwigging?.Invoke();
            timeLineControllerInstance.Pause();
            StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.4f, 2, false));
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }



    public override void PlaySkipAnimation()
    {
        // Skip state and the visibility delegate come before the jump to the challenge's skip
        // time. Each option and its child sprite then fade to alpha 0 over 0.5 s when
        // ShouldAllOptionsFadeInSkip is set, and the shared material fades last.
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip == true)
            {
                FadeOutOptionSprites(option, 0.5f, 0);
                StartCoroutine(effectManagerInstance.FadeSprite(option.InteractionObject.transform.parent.transform.GetChild(1).GetComponent<SpriteRenderer>(), 0.5f, 0));
            }
           
        }
        FadeOutMaterial();
    }

    protected void FadeWrongOptionsNew(bool tempIsCorrect)
    {
        // Acts only after a correct tap and when the effect manager enables fading after correct
        // answers. Each incorrect option fades to alpha 0 at FadeSpeed, and its child sprite fades
        // over 0.5 s.
        if (effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer && tempIsCorrect == true)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                if (option.InteractionOptionData.IsCorrect == false)
                {
                    FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, 0);
                    StartCoroutine(effectManagerInstance.FadeSprite(option.InteractionObject.transform.parent.transform.GetChild(1).GetComponent<SpriteRenderer>(), 0.5f, 0));
                }
            }
        }
    }


    public void FadeOutMaterial()
    {
        StartCoroutine(this.FadeMaterialSprite(objTofade, 0.2f, 0f));
    }

    public void FadeInMaterial()
    {
        // Starts the two-parameter coroutine overload of the same name, not this method.
        StartCoroutine(this.FadeInMaterial(objTofade, 0.2f));
    }

    /// <summary>
    /// Rotates to +6° about Z in a quarter of each cycle's time, to -6° in a half, and back in the
    /// last quarter. Duration 0.4 with 2 cycles gives 0.05 s, 0.1 s and 0.05 s, or 0.2 s per cycle,
    /// plus one frame after each snap. The two tilts are absolute rotations, not offsets from
    /// initialRotation.
    /// </summary>
    public System.Collections.IEnumerator WiggleOptionForGame_611(Transform optionTransform, float _wiggleDuration = 0.4f, int wiggleCycle = 2, bool infinteWiggle = false)
    {
        Quaternion initialRotation = optionTransform.rotation;
        Quaternion leftRotation = Quaternion.AngleAxis(6, Vector3.forward);
        Quaternion rightRotation = Quaternion.AngleAxis(-6, Vector3.forward);

        // A cycle count below 1 becomes 1, so the per-phase divisors can't be zero or negative.
        if (wiggleCycle <= 1)
        {
            wiggleCycle = 1;
        }

        float startTime = Time.time;
        float leftRotationTime = (_wiggleDuration) / (4 * wiggleCycle);
        float rightRotationTime = (_wiggleDuration) / (2 * wiggleCycle);

        for (int i = 0; i < wiggleCycle; i++)
        {
            while (Time.time < startTime + leftRotationTime)
            {
                optionTransform.rotation = Quaternion.Lerp(initialRotation, leftRotation, (Time.time - startTime) / (leftRotationTime));
                yield return null;
            }
            // The snap to the exact end rotation covers the last frame, where the lerp factor
            // stayed below 1. Each later phase restarts its clock from here.
            Quaternion curentRot = optionTransform.rotation = leftRotation;
            yield return null;
            startTime = Time.time;
            while (Time.time < startTime + rightRotationTime)
            {
                optionTransform.rotation = Quaternion.Lerp(curentRot, rightRotation, (Time.time - startTime) / (rightRotationTime));
                yield return null;
            }
            curentRot = optionTransform.rotation = rightRotation;
            yield return null;
            startTime = Time.time;
            while (Time.time < startTime + leftRotationTime)
            {
                optionTransform.rotation = Quaternion.Lerp(curentRot, initialRotation, (Time.time - startTime) / (leftRotationTime));
                yield return null;
            }
            optionTransform.rotation = initialRotation;
            yield return null;
            startTime = Time.time;
            if (infinteWiggle == true)         //for infinite wiggle animation
            {
                i = 0;
            }
        }
    }

    public System.Collections.IEnumerator FadeInMaterial(Material objectSprite, float duration)
    {
        Color initialColour = objectSprite.color;
        Color spriteColour = objectSprite.color;
        spriteColour.a = 1;
        float startTime = Time.time;

        // Lerps from the current colour to alpha 1 over duration. The final set makes alpha
        // exactly 1, because the last loop frame ends short of t = 1.
        while (Time.time < startTime + duration)
        {
            objectSprite.color = Color.Lerp(initialColour, spriteColour, (Time.time - startTime) / duration);
            yield return null;
        }
        Color newCol = objectSprite.color;
        newCol.a = 1;
        objectSprite.color = newCol;
    }

    public System.Collections.IEnumerator FadeMaterialSprite(Material objectSprite, float duration, float fadeValue)
    {
        Color initialColour = objectSprite.color;
        Color spriteColour = objectSprite.color;
        spriteColour.a = fadeValue;
        float startTime = Time.time;
        // Unity's object check on the material decides whether the fade runs; when it fails the
        // coroutine ends without the final alpha set.
        if (objectSprite)
        {
            while (Time.time < startTime + duration)
            {
                objectSprite.color = Color.Lerp(initialColour, spriteColour, (Time.time - startTime) / duration);
                yield return null;
            }
        }
        else
        {
            yield break;
        }
        // Sets the alpha to exactly fadeValue after the timed lerp, which stops just short of it.
        Color newCol = objectSprite.color;
        newCol.a = fadeValue;
        objectSprite.color = newCol;
    }

}
