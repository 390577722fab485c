/*
 * Handles answer taps for one game's option-picking challenges on top of the shared
 * ChallengeController. CheckForCorrectAnswer scores the tapped option of the current challenge,
 * updates the shared counters and flags (correct count, wrong count, challengeCompleted,
 * wrongSelectedOnce), reports the result and plays feedback, then hands off to
 * CheckAnswer_OptionSelection. That method fades options once the challenge is over, pauses the
 * timeline, and then either skips after three penalised wrong answers or jumps the timeline to the
 * tapped option's time. Fades and wiggles act on each option's object and also on the first child
 * of that object's parent.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

public class Game_577_ChallengeController : ChallengeController
{
    /// <summary>
    /// Character whose Animator receives the "F_Celebrate" trigger on each correct tap.
    /// </summary>
    [SerializeField] private GameObject fionObj;
    /// <summary>
    /// Plays the reward effect at the world position of a correctly tapped option.
    /// </summary>
    [SerializeField] private RewardController rewardController;

    /// <summary>
    /// Entry point for a tap; itemSeqId is the 0-based index into the current challenge's option
    /// list.
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // CurrentChallengeId is 1-based, so challenge 1 reads element 0 of ChallengeInfoHolder;
        // every lookup in this class uses the same - 1.
        bool tempIsCorrect = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempData = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            fionObj.GetComponent<Animator>().SetTrigger("F_Celebrate");
            rewardController.PlayRewardsWithAsync(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.position);
            // Turns on the third child of the tapped option's parent once that option is answered
            // correctly.
            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent.transform.GetChild(2).gameObject.SetActive(true);
            // In first-opportunity tutorial mode, challenge 1 is not reported and later challenges
            // are reported one lower, so challenge 3 is sent as 2. The option number is sent
            // 1-based, so index 0 goes out as "1".
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            // Keeping TappedOnce set stops the same right option from being counted again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            // Example with TotalCorrectOptionsInEachChallenge of 2: the first correct tap makes
            // the count 1 and the challenge stays open. The second makes it 2, which completes the
            // challenge and disables the option colliders. Because the check uses >=, the
            // challenge also completes if the count ever passes the target.
            correctAnsGivenForCurrentChallenge++;
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                // On completion the final option's TappedOnce is cleared again.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // A challenge counts as a clean success only if no penalised wrong tap came before it.
            // The inner condition reduces to "not the tutorial's first challenge", so in tutorial
            // mode challenge 1 is never counted.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || !(uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId == 1))
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // In the EntryExit experience a wrong option still ends the challenge, with positive
            // audio, the celebrating avatar and disabled colliders. Other experiences get the
            // negative audio and avatar instead.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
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
            // Clearing TappedOnce lets a wrong option be tapped again when repeat taps are
            // allowed.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // The wrong option dims to FadeValue only outside EntryExit, where the tap has not
            // ended the challenge.
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                    FadeOutOptionSprites(tempData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // A wrong tap is penalised unless this is GuidedPractice and the challenge has no
            // penalty set. Only penalised taps raise wrongAnsGivenCount toward the three-wrong
            // skip and block the clean-success count.
            if ((uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice)
                || ((uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                    && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }
        // Applies the tapped option's ShouldStayVisible flag, then runs the fade, pause and
        // timeline step.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// async void: the caller returns at the first await, before the 0.1 s wait and the timeline
    /// jump.
    /// </summary>
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Fading runs when enough correct answers are in, or when the challenge was ended another
        // way, such as a wrong tap in EntryExit.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge || challengeCompleted)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                // Outside EntryExit, only incorrect options fade, and only if the final tap was
                // correct. In EntryExit, every option except the tapped one fades.
                FadeWrongOptionsNew(tempIsCorrect);
            }
            else
            {
                FadeOtherOptionsNew(itemSeqId);
            }
        }
        // The timeline is paused first, and the 0.1 s wait comes before any skip or jump.
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns)
        {
            // The skip path runs only when the penalised count equals exactly 3.
            if (wrongAnsGivenCount == 3)
            {
                // When enabled, every option fades back in before the skip so the whole set shows
                // again.
                if (effectManagerInstance.ShouldWrongAnswerShowBack)
                {
                    for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                    {
                        OptionDataContainer tempData = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                        FadeInOptionSprites(tempData);
                    }
                }
                CallOptionVisibilityDelegate();
                // Waiting FadeSpeed seconds gives the fade-in time to run before
                // SkipAfter3WrongAns.
                await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
                SkipAfter3WrongAns();
            }
            else
            {
                // A wrong option and its parent's first child both wiggle as coroutines that run
                // alongside the timeline jump.
                if (!tempIsCorrect)
                {
                    StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.4f, 2, false));
                    StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent.transform.GetChild(0).transform, 0.4f, 2, false));
                }
                // Each option carries its own timeline time, so the jump plays the response for
                // that particular option.
                JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }
        }
        else
        {
            if (!tempIsCorrect)
            {
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.4f, 2, false));
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent.transform.GetChild(0).transform, 0.4f, 2, false));
            }
            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }

    }



    /// <summary>
    /// EntryExit fade: if the effect manager allows fading after an answer, it dims every option
    /// except the tapped one, along with its parent's first child, to FadeValue. Example: with four
    /// options and itemSeqId 1, options 0, 2 and 3 fade.
    /// </summary>
    void FadeOtherOptionsNew(int itemSeqId)
    {
        if (effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer)
        {
            for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer currentOption = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                if (itemSeqId != i)
                {
                    StartCoroutine(effectManagerInstance.FadeSprite(currentOption.InteractionObject.transform.parent.transform.GetChild(0).GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue));
                    FadeOutOptionSprites(currentOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
            }
        }
    }
    /// <summary>
    /// Fades incorrect options and their parents' first children fully to 0 rather than to
    /// FadeValue, and only when the tapped option was correct.
    /// </summary>
    void FadeWrongOptionsNew(bool tempIsCorrect)
    {
        if (effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer && tempIsCorrect)
        {
            for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer currentOption = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                if (!currentOption.InteractionOptionData.IsCorrect)
                {
                    FadeOutOptionSprites(currentOption, effectManagerInstance.FadeSpeed, 0);
                    StartCoroutine(effectManagerInstance.FadeSprite(currentOption.InteractionObject.transform.parent.transform.GetChild(0).GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0));
                }
            }
        }
    }
    /// <summary>
    /// Fades every option and its parent's first child back in over 0.7 s. The chained
    /// GetChild(0)…parent…GetChild(0) path resolves to the parent's first child again.
    /// </summary>
    public void FadeInSpritesNew()
    {
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<SpriteRenderer>(), 0.7f));
            StartCoroutine(effectManagerInstance.FadeInSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.transform.GetChild(0).transform.parent.transform.GetChild(0).GetComponent<SpriteRenderer>(), 0.7f));
        }
    }

    /// <summary>
    /// Skip: sets the skip state, refreshes option visibility and moves the timeline to the
    /// challenge's skip time. It then, if enabled, fades each option and its parent's first child
    /// to 0 over 0.5 s.
    /// </summary>
    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer currentOption = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(currentOption, 0.5f, 0);
                StartCoroutine(effectManagerInstance.FadeSprite(currentOption.InteractionObject.transform.parent.transform.GetChild(0).transform.parent.transform.GetChild(0).GetComponent<SpriteRenderer>(), 0.5f, 0));
            }
        }
    }
}
