/*
 * Runs one challenge of a timeline-driven option game. Starting a challenge jumps the timeline to
 * its start, shows the uncut middle sprite and fades the options in. A selected option is scored,
 * reported and given feedback, then CheckAnswer_OptionSelection pauses the timeline and jumps to
 * that option's segment, or skips after three wrong answers. Challenge data is always indexed with
 * CurrentChallengeId - 1, so challenge ids are 1-based. ChangeSpriteToCuttSprite reverses the
 * start-time sprite swap.
 */
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using System;
using UnityEngine.Playables;
public class Game_608_ChallengeController : ChallengeController
{
    [SerializeField]
    private RewardController rewardController;

    /// <summary>
    /// Both sprite arrays are indexed by CurrentChallengeId - 1 and need one entry per challenge.
    /// The uncut sprite is shown on the first child of midObj's parent, not on midObj.
    /// </summary>
    [SerializeField] private Sprite[] midOBjSprite;
    [SerializeField] private Sprite[] midOBJSpriteWithouCut;
    [SerializeField] private GameObject midObj;
    public override async void StartChallenge()
    {
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        // CallInitNextChallengeDelegate runs only after a 0.05-second wait following the timeline
        // jump. Because the method is async void, callers do not wait for it.
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        midObj.SetActive(false);
        midObj.transform.parent.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = midOBJSpriteWithouCut[uniGameControllerInstance.CurrentChallengeId - 1];
        midObj.transform.parent.GetChild(0).gameObject.SetActive(true);
        // Each option and its parent sprite fade in. The parent scale is reset to 1, which undoes
        // the +0.1 enlargement a correct answer applies in CheckForCorrectAnswer.
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                StartCoroutine(effectManagerInstance.FadeInSprite(option.InteractionObject.GetComponent<SpriteRenderer>(), 0.01f));
                StartCoroutine(effectManagerInstance.FadeInSprite(option.InteractionObject.transform.parent.gameObject.GetComponent<SpriteRenderer>(), 0.01f));
                option.InteractionObject.transform.parent.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
    /// <summary>
    /// itemSeqId is the zero-based index into the current challenge's OptionInfoHolder; reports
    /// send itemSeqId + 1.
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool isOptionCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldOptionStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer selectedOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();
        if (isOptionCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<Animator>()?.SetTrigger("S_Celebration");
            rewardController.PlayRewardsWithAsync(selectedOption.InteractionObject.transform.position);
            // Grows the option's parent by 0.1 on x and y only, e.g. a scale of 1 becomes 1.1.
            selectedOption.InteractionObject.transform.parent.localScale = new Vector3(selectedOption.InteractionObject.transform.parent.localScale.x + 0.1f, selectedOption.InteractionObject.transform.parent.localScale.y + 0.1f, selectedOption.InteractionObject.transform.parent.localScale.z);
            // In first-opportunity tutorial mode, challenge 1 is not reported and later ids are
            // shifted down by one, e.g. challenge 3 is reported as 2.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult((uniGameControllerInstance.CurrentChallengeId - 1), "1", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult((uniGameControllerInstance.CurrentChallengeId), "1", (itemSeqId + 1).ToString());
            }
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // The pre-increment counts this answer. With TotalCorrectOptionsInEachChallenge at 2,
            // the second correct answer completes the challenge, turns the option colliders off
            // and clears this option's TappedOnce.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // A completion counts as successful only if no penalised wrong answer was given and,
            // in tutorial mode, the challenge is not challenge 1.
            if (!wrongSelectedOnce && challengeCompleted)
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
        }
        else
        {
            StartCoroutine(effectManagerInstance.WiggleOption(selectedOption.InteractionObject.transform.parent, 0.4f, 2));
            // In the EntryExit group a wrong answer still completes the challenge and plays the
            // success sound and celebration.
            if(uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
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
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId+1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId+1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
           
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(selectedOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // In guided practice, a wrong answer raises wrongSelectedOnce and wrongAnsGivenCount
            // only when the challenge's guided-practice data has the penalty flag; in every other
            // group it always does.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }

        }
        // Visibility is settled before the answer is handed to CheckAnswer_OptionSelection, which
        // moves the timeline.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldOptionStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, isOptionCorrect);
    }
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // When the required correct count is reached outside EntryExit, the wrong options fade. If
        // the last answer was correct, the parent sprite of every incorrect option also fades to 0
        // over 0.5. In EntryExit, all options except the chosen one are faded instead.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptions(tempIsCorrect);
                if (tempIsCorrect)
                {
                    for (int optionIndex = 0; optionIndex < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; optionIndex++)
                    {
                        OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];
                        if (!option.InteractionOptionData.IsCorrect)
                        {
                            StartCoroutine(effectManagerInstance.FadeSprite(option.InteractionObject.transform.parent.GetComponent<SpriteRenderer>(), 0.5f, 0.0f));
                        }
                    }
                }
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }
        // The timeline is paused for 0.1 seconds before either branch moves it.
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);

        // The check uses equality, so only the third penalised wrong answer triggers the skip.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {

            // Options are faded back in before skipping, and the FadeSpeed wait gives that fade
            // time to play.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int optionIndex = 0; optionIndex < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; optionIndex++)
                {
                    OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];
                    FadeInOptionSprites(option);
                }
            }
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {
            // Otherwise the timeline jumps to the selected option's own interaction time, which
            // plays that option's feedback.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }
    /// <summary>
    /// Resets state for skipping, updates option visibility, then jumps to the challenge's skip
    /// time. When ShouldAllOptionsFadeInSkip is set, every option and its parent sprite fade to 0
    /// over 0.5.
    /// </summary>
    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(option, 0.5f, 0);
                StartCoroutine(effectManagerInstance.FadeSprite(option.InteractionObject.transform.parent.GetComponent<SpriteRenderer>(), 0.5f, 0));

            }
        }
    }
    /// <summary>
    /// Shows midObj with this challenge's cut sprite and hides the uncut first child, reversing the
    /// swap made in StartChallenge.
    /// </summary>
    public void ChangeSpriteToCuttSprite()
    {
        midObj.GetComponent<SpriteRenderer>().sprite = midOBjSprite[uniGameControllerInstance.CurrentChallengeId -1];
        midObj.SetActive(true);
        midObj.transform.parent.GetChild(0).gameObject.SetActive(false);
    }
    
   
}
