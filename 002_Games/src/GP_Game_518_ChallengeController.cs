/*
 * Runs one two-option challenge game on the shared ChallengeController flow. Challenge 1 is
 * answered at once with the tutorialId option, and later challenges pause the timeline and open
 * the options to taps. CheckForCorrectAnswer styles the picked option, reports the result and
 * updates the correct and wrong counters kept in the base class. It then calls
 * CheckAnswer_OptionSelection, which jumps the timeline to the option's interaction time. On the
 * third counted wrong pick it instead starts a skip that ends by jumping to the challenge's own
 * skip time. Option lookups use CurrentChallengeId - 1, so ids start at 1.
 */
using UnityEngine;
using UnityEngine.U2D.Animation;

public class GP_Game_518_ChallengeController : ChallengeController
{
    /// <summary>
    /// Replaces the option's own sprite, not its child's, when that option is picked correctly.
    /// </summary>
    [SerializeField] Sprite greenFrame;
    /// <summary>
    /// Frame-child sprite for option 0, indexed by CurrentChallengeId - 1; challenge 3 uses element
    /// 2.
    /// </summary>
    [SerializeField] Sprite[] leftOptionSprite;
    /// <summary>
    /// Frame-child sprite for option 1, indexed the same way as leftOptionSprite.
    /// </summary>
    [SerializeField] Sprite[] rightOptionSprite;
    [SerializeField] public SpriteResolver mouthSprite1;
    [SerializeField] public SpriteResolver mouthSprite2;

    [SerializeField] int tutorialId;
    /// <summary>
    /// Index of the challenge 1 option that RotateOptionContinuously wiggles.
    /// </summary>
    [SerializeField] int continuouslyOptionRotationId;
    RewardController rewardController;

    public override void Awake()
    {
        base.Awake();
        // Looked up once from the scene; a correct pick calls into it, so one must exist by then.
        rewardController = FindObjectOfType<RewardController>();
    }

    public override void IntroFinished()
    {
        base.IntroFinished();
        ChangeMouthSprite(1);
    }

    public override void StartChallenge()
    {
        base.StartChallenge();
        // Restores scale 1 after the 1.1 growth from correct picks. Rotation and running
        // coroutines are left as they are here.
        ResetScale();
    }

    public override void StartEndGameAnimation()
    {
        base.StartEndGameAnimation();
        ChangeMouthSprite(0);
    }

    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);

        // Challenge 1 is a demonstration: the tutorialId option is checked with no tap.
        if (uniGameControllerInstance.CurrentChallengeId == 1)
            CheckForCorrectAnswer(tutorialId);
        else
        {
            // When the prompt reuses the question, the first run, with QuestionNotPrompt set,
            // clears the flag and opens the options. A later run ends the prompt through
            // PromptFinished and returns before the pause.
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
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            if (uniGameControllerInstance.CurrentChallengeId == 1)
                TutHandSwitch(true);
        }
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // These three reads all take the picked option of the current challenge.
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // Clears any wiggle tilt before feedback.
        ResetRotation();

        SetVariablesBeforeAnswerCheck();
        if (isCorrect)
        {
            // Challenge 2 stops every coroutine on this component, so a looping wiggle stops
            // before rotation is reset.
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                StopAllCoroutines();
                ResetRotation();
            }
            optionObject.InteractionObject.GetComponent<SpriteRenderer>().sprite = greenFrame;
            audioManagerInstance.PlaySfxAudios(true);
            // Compounds with earlier growth: 1, then 1.1, then 1.21.
            optionObject.InteractionObject.transform.localScale *= 1.1f;

            rewardController.PlayRewardsWithAsync(optionObject.InteractionObject.transform.position);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // With IsFirstOppTutorial set, challenge 1 goes unreported and later ids are reported
            // one lower. Options are reported 1-based.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;

            // Counts this pick before comparing. Reaching TotalCorrectOptionsInEachChallenge
            // completes the challenge, disables the colliders and clears the tapped mark.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Adds a success only for a completed challenge with no wrong pick, and not for the
            // tutorial challenge under IsFirstOppTutorial.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
        }
        else
        {
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                StopAllCoroutines();
                ResetRotation();
            }

            StartCoroutine(effectManagerInstance.WiggleOption(optionObject.InteractionObject.transform));

            // In EntryExit mode a wrong pick completes the challenge with positive sound and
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

            // Clears the tapped mark so the wrong option can be picked again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeOutOptionSprites(optionObject, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);

            // Skips the count only in guided practice without a penalty. Three counted picks
            // trigger the skip below.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice
                && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
                wrongAnsGivenCount++;
        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);

        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // After the last required correct pick, the wrong options fade, or in EntryExit every
        // option but the picked one.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeWrongOptions(tempIsCorrect);
            else
                FadeOtherOptions(itemSeqId);
        }
        // The timeline keeps running in challenge 1.
        if (uniGameControllerInstance.CurrentChallengeId != 1)
            timeLineControllerInstance.Pause();

        // A 0.1 s delay, inside async void, so the caller has already returned.
        await WaitForSecondAsync(0.1f);

        // Triggers only when the count is exactly 3; otherwise challenges after the first jump to
        // the option's interaction time.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Stops a challenge 2 wiggle before the options are shown back.
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                StopAllCoroutines();
                ResetRotation();
            }

            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(optionObject);
                }
            }
            CallOptionVisibilityDelegate();

            // Waits FadeSpeed so the fade-in can run before the skip.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            PlaySkipAnimation();
        }
        else if (uniGameControllerInstance.CurrentChallengeId != 1)
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
    }

    public override async void PlaySkipAnimation()
    {
        // A skipped challenge counts as successful only with no earlier wrong pick.
        if (!wrongSelectedOnce)
            uniGameControllerInstance.SuccessfullCompleteChallenges++;

        // Empty strings report the challenge as skipped under the same id rule.
        if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
        {
            if (uniGameControllerInstance.CurrentChallengeId != 1)
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
        }
        else
            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");

        SetVariablesForSkipTime();

        CallOptionVisibilityDelegate();
        // With ShouldAllOptionsFadeInSkip set, each option fades to 0 over 0.75 s.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
                FadeOutOptionSprites(optionObject, 0.75f, 0);
        }
        // After 1 s, the timeline jumps straight to this challenge's skip time.
        await WaitForSecondAsync(1);
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
    }

    /// <summary>
    /// Fades both the sprite and the frame child of each correct option to 0 over 0.4 s.
    /// </summary>
    public void FadeOutCorrectAndMiddleObject()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (optionObject.InteractionOptionData.IsCorrect)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(optionObject.InteractionObject.GetComponent<SpriteRenderer>(), 0.4f, 0));
                StartCoroutine(effectManagerInstance.FadeSprite(optionObject.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>(), 0.4f, 0));
            }
        }
    }

    /// <summary>
    /// Fades every option and its frame child back in over 0.4 s, then sets the frame sprites for
    /// the current challenge.
    /// </summary>
    public void FadeInAllOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            StartCoroutine(effectManagerInstance.FadeSprite(optionObject.InteractionObject.GetComponent<SpriteRenderer>(), 0.4f, 1));
            StartCoroutine(effectManagerInstance.FadeSprite(optionObject.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>(), 0.4f, 1));
        }

        ChangeOptionSprite();
    }

    /// <summary>
    /// Always targets challenge 1's option at continuouslyOptionRotationId, with the extra wiggle
    /// arguments 0.4f, 2 and true.
    /// </summary>
    public void RotateOptionContinuously() => 
        StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[0].OptionInfoHolder[continuouslyOptionRotationId].InteractionObject.transform, 0.4f, 2, true));

    public void ResetRotation()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
    }

    public void ResetScale()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Id 0 applies mouthSprite1 at end game, and 1 applies mouthSprite2 after the intro; other ids
    /// do nothing. A CharacterAnimator must be on this GameObject.
    /// </summary>
    public void ChangeMouthSprite(int mouthId)
    {
        switch (mouthId)
        {
            case 0:
                GetComponent<CharacterAnimator>().ChangeMouthSprite(mouthSprite1);
                break;
            case 1:
                GetComponent<CharacterAnimator>().ChangeMouthSprite(mouthSprite2);
                break;
        }
    }

    /// <summary>
    /// Wiggles any option of the current challenge by index; the index must be within its option
    /// list.
    /// </summary>
    public void WiggleOptionsDuringPrompt(int optId) =>
        StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optId].InteractionObject.transform));

    /// <summary>
    /// Sets only options 0 and 1, from the left and right arrays at CurrentChallengeId - 1, so each
    /// challenge needs at least two options.
    /// </summary>
    public void ChangeOptionSprite()
    {
        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = leftOptionSprite[uniGameControllerInstance.CurrentChallengeId - 1];
        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[1].InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = rightOptionSprite[uniGameControllerInstance.CurrentChallengeId - 1];
    }
}
