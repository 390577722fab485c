/*
 * Runs one challenge of game 572 on the timeline. StartChallenge jumps to the challenge start and
 * scales in the options. A tap goes to CheckForCorrectAnswer, which scores it, updates the
 * inherited counters (correctAnsGivenForCurrentChallenge, wrongAnsGivenCount, wrongSelectedOnce,
 * challengeCompleted) and reports the result. It then hands off to CheckAnswer_OptionSelection,
 * which either plays the skip sequence after three wrong answers or jumps the timeline to the
 * tapped option's clip. CorrectAnswerFinished either ends the challenge or reopens input. The
 * intro helpers read IntroOppNo from Game_572_Intro_InteractionManager to choose frame sprites.
 */
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;

public class Game_572_ChallengeController : ChallengeController
{
    #region SerializeFields
    [SerializeField] private SpriteRenderer frontFrame;
    [SerializeField] private SpriteRenderer backFrame;
    /// <summary>
    /// SetMiddleSprite switches this renderer between middleSprite and upOptionSpriteOpp4.
    /// </summary>
    [SerializeField] private SpriteRenderer middleImageOpp4;
    [SerializeField] private Sprite middleSprite;
    [SerializeField] private Sprite upOptionSpriteOpp4;
    /// <summary>
    /// Plays the reward effect at the world position of a correctly tapped option.
    /// </summary>
    [SerializeField] private RewardController rewardController;
    #endregion

    #region SerializeStructs
    /// <summary>
    /// One front/back frame pair for one intro step.
    /// </summary>
    [Serializable]
    public class IntroSprite
    {
        public Sprite frontSprite;
        public Sprite backSprite;
    }
    #endregion

    #region PrivateMembers
    /// <summary>
    /// Indexed by IntroOppNo - 1, so intro step 1 uses element 0.
    /// </summary>
    [SerializeField] private IntroSprite[] introSprites;
    private Game_572_Intro_InteractionManager game_572_Intro_InteractionManager;
    #endregion

    #region Overriden Functions
    public override void Awake()
    {
        base.Awake();
        // FindObjectOfType finds the intro manager once here; SetIntroSprites relies on this
        // reference.
        game_572_Intro_InteractionManager = FindObjectOfType<Game_572_Intro_InteractionManager>();
    }
    public async override void StartChallenge()
    {
        // CurrentChallengeId is 1-based throughout, so challenge 3 reads ChallengeInfoHolder
        // element 2.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        // The init delegate fires only after a 0.05 s delay that follows the jump.
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer currentOptionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            // StartCoroutine does not wait, so every option's ScaleObject coroutine (with the
            // values 1, 1) runs at the same time.
            StartCoroutine(effectManagerInstance.ScaleObject(currentOptionInfo.InteractionObject, effectManagerInstance.FadeSpeed, 1, 1));
        }
    }
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // The option's flags are read before SetVariablesBeforeAnswerCheck runs; the visibility
        // flag is used again at the end.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        var currentOptionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();

        if (tempIsCorrect)
        {
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // Grows the tapped option by a tenth of its current scale, so (1,1,1) becomes
            // (1.1,1.1,1.1); each further correct tap on it grows it again.
            currentOptionInfo.InteractionObject.transform.localScale += currentOptionInfo.InteractionObject.transform.localScale / 10;
            
            rewardController.PlayRewardsWithAsync(currentOptionInfo.InteractionObject.transform.position);
            // In first-opportunity-tutorial mode, challenge 1 is not reported and later ones are
            // reported one lower, so challenge 2 reports as 1. Otherwise the id is reported
            // unchanged. "1" marks a correct answer, and the option is numbered from 1.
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
                // With repeated touches allowed, a correct option is marked as already tapped.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            correctAnsGivenForCurrentChallenge++;
            // For example, with TotalCorrectOptionsInEachChallenge of 2, the second correct tap
            // completes the challenge and disables the option colliders.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // A challenge counts as successful only when it is completed with no earlier wrong
            // tap, and never for the tutorial challenge 1 in tutorial mode.
            if (!wrongSelectedOnce && challengeCompleted &&
                (!uniGameControllerInstance.GameData.IsFirstOppTutorial ||
                (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // In EntryExit any answer completes the challenge with the success sound and a
            // celebration, but the correct-answer counter is left unchanged.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                // Wrong-answer feedback: failure sound, a 0.3 s wiggle of the tapped option, and
                // the avatar switched to its wrong state.
                audioManagerInstance?.PlaySfxAudios(false);
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2, false));
                uniGameControllerInstance.SwitchAvatar(false);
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
                // Clearing TappedOnce lets a wrong option be tapped again.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // Fading wrong options never applies in EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(currentOptionInfo, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // The condition reduces to: not guided practice, or guided practice whose challenge
            // penalises wrong answers. Only then does the wrong tap count toward wrongSelectedOnce
            // and the three-wrong skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }
        // Option visibility is settled before the timeline handling below runs.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    /// <summary>
    /// Runs after every answer check. If the challenge is finished it fades options out first; then
    /// it either plays the three-wrong skip or jumps to the tapped option's clip.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            // Outside EntryExit only the wrong options fade. In EntryExit the others fade, and
            // then every option is faded and scaled to zero, skipping null interaction objects.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
                    {
                        OptionDataContainer currentOptionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                        StartCoroutine(effectManagerInstance.FadeSprite(currentOptionInfo.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0));
                        StartCoroutine(effectManagerInstance.ScaleObject(currentOptionInfo.InteractionObject, effectManagerInstance.FadeSpeed, 0, 0));
                    }
                }
            }

        }
        // The timeline is paused and waits 0.1 s before either branch runs.
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        // The skip fires only when the wrong count is exactly 3, so a fourth wrong answer does not
        // trigger it again.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Back sprites are faded in first when the effect manager is set to show them for
            // wrong answers.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                //Function Call to Fade In back sprite
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer currentOptionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(currentOptionInfo);
                }
            }
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
                {
                    OptionDataContainer currentOptionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    // All option sprites fade to zero, then after 0.6 s they are scaled to zero;
                    // null interaction objects are skipped.
                    StartCoroutine(effectManagerInstance.FadeSprite(currentOptionInfo.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0));
                }
            }
            await WaitForSecondAsync(0.6f);
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            { 
                if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
                { 
                    OptionDataContainer currentOptionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    StartCoroutine(effectManagerInstance.ScaleObject(currentOptionInfo.InteractionObject, effectManagerInstance.FadeSpeed, 0, 0));
                }
            }
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(0.75f);
            // The challenge is flagged as timed out, and empty answer strings are reported with
            // the same tutorial numbering as a normal answer before SkipAnimFinished.
            isChallengeTimeOut = true;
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
            SkipAnimFinished();
        }
        else
        {
            // Plays the tapped option's clip by jumping to its InteractionTimeOnTimeline.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            if (tempIsCorrect)
            {
                // A correct answer holds its clip 1.5 s before resuming. The Unity bool check
                // stops Play from running if the controller was destroyed during the wait.
                timeLineControllerInstance.Pause();
                await WaitForSecondAsync(1.5f);
                if (timeLineControllerInstance)
                {
                    timeLineControllerInstance.Play();
                }
            }
        }
    }
    /// <summary>
    /// Runs when a correct answer's clip is finished. It either closes the challenge or reopens
    /// input for the next correct option.
    /// </summary>
    public async override void CorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            // Correct options fade to zero while incorrect ones vanish at once by being scaled to
            // zero.
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer currentOptionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    if (currentOptionInfo.InteractionOptionData.IsCorrect)
                    {
                        FadeOutOptionSprites(currentOptionInfo, effectManagerInstance.FadeSpeed, 0);
                    }
                    else
                    {
                        currentOptionInfo.InteractionObject.transform.localScale = Vector3.zero;
                    }
                }
            }
            await WaitForSecondAsync(0.8f);
            // With no special animation, progress is recorded from challengeStartTime to the
            // current time before the update delegate fires with false.
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
                CallChallengeUpdateDelgate(false);
            }
            else
            {
                if (uniGameControllerInstance.GameData.IsInputRequiredForSpecialAnimation)
                {
                    // If the special animation needs input, the timeline only pauses here.
                    // Otherwise it jumps either to the skip time or to the special-animation time.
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
            // Not enough correct answers yet: clicks reopen, and both the idle timer and the
            // challenge start time reset to now through the chained assignment.
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }
    #endregion

    #region Functions
    public void SetIntroSprites()
    {
        // IntroOppNo must lie between 1 and introSprites.Length; IntroOppNo 2 selects element 1.
        frontFrame.sprite = introSprites[game_572_Intro_InteractionManager.IntroOppNo - 1].frontSprite;
        backFrame.sprite = introSprites[game_572_Intro_InteractionManager.IntroOppNo - 1].backSprite;

    }
    public void FadeInOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer currentOptionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            // Fades in every option of the current challenge.
            FadeInOptionSprites(currentOptionInfo);
        }
    }

    public void SetMiddleSprite(bool isMiddle)
    {
        if(isMiddle)
        {
            middleImageOpp4.sprite = middleSprite;
            // The middle sprite is set before the fade-in so that the fade shows it.
            StartCoroutine(effectManagerInstance.FadeInSprite(middleImageOpp4, effectManagerInstance.FadeSpeed));

        }
        else
        {
            // The sprite swap follows right after the fade starts, so the remaining fade runs on
            // upOptionSpriteOpp4.
            StartCoroutine(effectManagerInstance.FadeSprite(middleImageOpp4,0.3f,0));
            middleImageOpp4.sprite = upOptionSpriteOpp4;
        }
    }
    #endregion
}
