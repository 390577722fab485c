/*
 * Runs one two-option challenge game on top of the shared ChallengeController flow. When a
 * question ends, challenge 1 is answered at once with the option chosen by tutorialId, while later
 * challenges pause the timeline and open the options to taps. A pick goes through
 * CheckForCorrectAnswer, which styles the option, reports the result and updates the correct and
 * wrong counters held in the base class. It then hands off to CheckAnswer_OptionSelection. That
 * method either jumps the timeline to the option's interaction time or, after the third counted
 * wrong pick, runs PlaySkipAnimation. Every lookup uses CurrentChallengeId - 1, so challenge ids
 * start at 1.
 */
using UnityEngine;
using UnityEngine.U2D.Animation;

public class GP_Game_514_ChallengeController : ChallengeController
{
    /// <summary>
    /// Mouth sprite applied by ChangeMouthSprite(0), which runs when the end-game animation starts.
    /// </summary>
    [SerializeField] public SpriteResolver mouthSprite1;
    /// <summary>
    /// Mouth sprite applied by ChangeMouthSprite(1), which runs once the intro finishes.
    /// </summary>
    [SerializeField] public SpriteResolver mouthSprite2;
    /// <summary>
    /// Object between the options that FadeMiddleOptions fades out or back in.
    /// </summary>
    [SerializeField] GameObject middleObj;
    /// <summary>
    /// Index of the option that is checked automatically in challenge 1, with no tap from the
    /// player.
    /// </summary>
    [SerializeField] int tutorialId;
    /// <summary>
    /// Element 0 is the frame shown on a correct pick. ChangeOptionBorder reads the element at
    /// CurrentChallengeId, so the array needs one more entry than the highest challenge id;
    /// challenge 2 uses optionsFrame[2].
    /// </summary>
    [SerializeField] Sprite[] optionsFrame;
    RewardController rewardController;

    public override void Awake()
    {
        base.Awake();
        // Looked up once from the scene. A correct answer calls into it, so a RewardController
        // must exist before any correct pick.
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
        // Stops the wiggles and fades this component started, so they cannot keep moving the
        // options after the rotation and scale resets below. The scale reset also undoes the 1.1
        // growth from earlier correct picks.
        StopAllCoroutines();
        ResetRotation();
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

        // Challenge 1 plays as a demonstration: the tutorialId option is checked right away, and
        // the options are never opened to taps.
        if (uniGameControllerInstance.CurrentChallengeId == 1)
            CheckForCorrectAnswer(tutorialId);
        else
        {
            // When the prompt reuses the question, this method runs twice. The first run, with
            // QuestionNotPrompt set, clears the flag and opens the options. A later run is treated
            // as the prompt ending, so it is passed to PromptFinished and the method returns
            // without pausing.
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
        // These three reads, and the one below, all take the same option entry of the current
        // challenge.
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // Clears any tilt left by a wiggle before the pick's feedback starts.
        ResetRotation();

        SetVariablesBeforeAnswerCheck();
        if (isCorrect)
        {
            // In challenge 2 only, every coroutine on this component is stopped, including any
            // wiggle still looping, and the tilt is cleared again.
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                StopAllCoroutines();
                ResetRotation();
            }
            // Child 0 of each option is its frame; a correct pick gets frame 0 at full opacity.
            optionObject.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = optionsFrame[0];
            optionObject.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            audioManagerInstance.PlaySfxAudios(true);
            // Multiplies the current scale, so repeated correct picks compound: 1 becomes 1.1,
            // then 1.21. StartChallenge restores 1.
            optionObject.InteractionObject.transform.localScale *= 1.1f;

            rewardController.PlayRewardsWithAsync(optionObject.InteractionObject.transform.position);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // With IsFirstOppTutorial set, challenge 1 is not reported and later challenges are
            // reported one lower, so challenge 2 is reported as 1. The option number is 1-based:
            // itemSeqId 0 is reported as "1".
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if(uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;

            // The pre-increment counts this pick before the comparison. With
            // TotalCorrectOptionsInEachChallenge at 1, the first correct pick makes the count 1,
            // completes the challenge and turns the colliders off.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // The success tally rises only for a completed challenge with no earlier wrong pick,
            // and never for the tutorial challenge when IsFirstOppTutorial is set.
            if(!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
        }
        else
        {
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                StopAllCoroutines();
                ResetRotation();
            }
            // The wrong option wiggles as feedback.
            StartCoroutine(effectManagerInstance.WiggleOption(optionObject.InteractionObject.transform));

            // In EntryExit mode a wrong pick still completes the challenge and gets the same
            // positive sound and celebration as a correct one.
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

            // Reported the same way as a correct pick, but with "0" as the result.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());

            // Clears the tapped mark so the option can be picked again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeOutOptionSprites(optionObject, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);

            // Counts the wrong pick unless this is guided practice without a penalty. This counter
            // drives the three-wrong skip in CheckAnswer_OptionSelection.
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
        // Once the required correct count is reached, the remaining options are faded: wrong ones
        // normally, or every option but the picked one in EntryExit mode.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeWrongOptions(tempIsCorrect);
            else
                FadeOtherOptions(itemSeqId);
        }
        // Challenge 1 leaves the timeline running, so the demonstration carries on.
        if(uniGameControllerInstance.CurrentChallengeId != 1)
            timeLineControllerInstance.Pause();

        // Waits 0.1 s before deciding between skipping and jumping. This method is async void, so
        // callers do not wait for it.
        await WaitForSecondAsync(0.1f);

        // The skip starts only when the count equals exactly 3. Otherwise, outside challenge 1,
        // the timeline jumps to the picked option's interaction time.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(optionObject);
                }
            }
            CallOptionVisibilityDelegate();

            // Lets the options fade back in over FadeSpeed before the skip begins.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            PlaySkipAnimation();
        }
        else if (uniGameControllerInstance.CurrentChallengeId != 1)
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
    }

    public override async void PlaySkipAnimation()
    {
        // A skipped challenge adds to the successful count only with no earlier wrong pick, as a
        // clean completion does.
        if (!wrongSelectedOnce)
            uniGameControllerInstance.SuccessfullCompleteChallenges++;

        // Empty result and option strings record the challenge as skipped, using the same id rule
        // as a normal answer.
        if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
        {
            if (uniGameControllerInstance.CurrentChallengeId != 1)
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
        }
        else
            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");

        SetVariablesForSkipTime();

        CallOptionVisibilityDelegate();
        // With ShouldAllOptionsFadeInSkip set, every option fades to 0 over 0.75 s.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
                FadeOutOptionSprites(optionObject, 0.75f, 0);
        }
        FadeMiddleOptions(false);

        // After a 1 s pause, control returns to the base flow through SkipAnimFinished.
        await WaitForSecondAsync(1);
        SkipAnimFinished();
    }

    /// <summary>
    /// For each correct option, this fades its sprite out over 0.4 s, hides its frame child and
    /// fades the middle object. With several correct options, the middle fade is started once for
    /// each of them.
    /// </summary>
    public void FadeOutCorrectAndMiddleObject()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (optionObject.InteractionOptionData.IsCorrect)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(optionObject.InteractionObject.GetComponent<SpriteRenderer>(), 0.4f, 0));
                FadeMiddleOptions(false);
                optionObject.InteractionObject.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fades every option back in over 0.4 s, then restores and fades in their frames for the
    /// current challenge.
    /// </summary>
    public void FadeInAllOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            StartCoroutine(effectManagerInstance.FadeSprite(optionObject.InteractionObject.GetComponent<SpriteRenderer>(), 0.4f, 1));
        }
        ChangeOptionBorder();
    }

    /// <summary>
    /// Always targets option 1 of challenge 1, whatever the current challenge is. It passes the
    /// extra arguments 0.4f, 2 and true that the plain wiggle calls omit.
    /// </summary>
    public void RotateRightOption() =>
        StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[0].OptionInfoHolder[1].InteractionObject.transform, 0.4f, 2, true));

    /// <summary>
    /// Fades the middle object to 0 when false and to 1 when true, over 0.5 s either way.
    /// </summary>
    public void FadeMiddleOptions(bool status)
    {
        if (!status)
            StartCoroutine(effectManagerInstance.FadeSprite(middleObj.GetComponent<SpriteRenderer>(), 0.5f, 0));
        else
            StartCoroutine(effectManagerInstance.FadeSprite(middleObj.GetComponent<SpriteRenderer>(), 0.5f, 1));
    }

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
    /// Only ids 0 and 1 change the mouth; other values do nothing. A CharacterAnimator must be on
    /// this GameObject.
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
    /// Reactivates each frame child, including those hidden by FadeOutCorrectAndMiddleObject. Each
    /// gets the frame for the current challenge and fades in over 0.4 s.
    /// </summary>
    public void ChangeOptionBorder()
    {
        for(int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            GameObject childObj = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.GetChild(0).gameObject;
            childObj.SetActive(true);
            childObj.GetComponent<SpriteRenderer>().sprite = optionsFrame[uniGameControllerInstance.CurrentChallengeId];
            StartCoroutine(effectManagerInstance.FadeSprite(childObj.GetComponent<SpriteRenderer>(), 0.4f, 1));
        }
    }

    /// <summary>
    /// Only ids 0 and 1 start a wiggle on the matching option of the current challenge; other
    /// values do nothing.
    /// </summary>
    public void WiggleOptions(int optionId)
    {
        switch (optionId)
        {
            case 0:
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].InteractionObject.transform));
                break;
            case 1:
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[1].InteractionObject.transform));
                break;
        }
    }
}
