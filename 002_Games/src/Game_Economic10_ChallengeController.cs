/*
 * Specialises the base challenge flow for a game in which options fade in at challenge start, and
 * a middle picture and two question pictures change with each challenge. CheckForCorrectAnswer
 * scores a tap by updating counters, rewards, avatar, sounds and reported results. Both of its
 * branches then hand over to CheckAnswer_OptionSelection. That step fades the remaining options
 * once enough correct answers are in. It then either jumps the timeline to the option's response
 * or, after three penalised wrong answers with skipping enabled, fades everything and skips the
 * challenge. Challenge ids are 1-based, so every array lookup subtracts one.
 */
using System;
using UnityEngine;

public class Game_Economic10_ChallengeController : ChallengeController
{
    /// <summary>
    /// Holds one sprite per challenge, indexed by challenge id minus one in changeMiddleSprite.
    /// </summary>
    [SerializeField]
    private Sprite[] MiddleSprites;

    /// <summary>
    /// Holds two sprites per challenge, left then right. Challenge n uses entries 2(n-1) and
    /// 2(n-1)+1, so challenge 3 uses entries 4 and 5.
    /// </summary>
    [SerializeField]
    private Sprite[] Opportunity_Sprites;

    [SerializeField]
    private SpriteRenderer MiddleSpriteRenderer;

    [SerializeField]
    private SpriteRenderer LeftSpriteRenderer;

    [SerializeField]
    private SpriteRenderer RightSpriteRenderer;

    [SerializeField]
    private RewardController RewardController;
    public override void StartChallenge()
    {
        base.StartChallenge();
        // After the base setup, a FadeInSprite coroutine starts for each option of the current
        // challenge. The coroutines run side by side rather than one after another.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempCurrentOptionDataContainerInLoop = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            StartCoroutine(effectManagerInstance.FadeInSprite(tempCurrentOptionDataContainerInLoop.InteractionObject.GetComponent<SpriteRenderer>(), 0));
        }
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempCurrentOptionDataContainerInLoop = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // The option's flags are already read above, and the base bookkeeping runs before the
        // branches below change any counters.
        SetVariablesBeforeAnswerCheck();

        if (tempIsCorrect)
        {
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            Vector2 position = tempCurrentOptionDataContainerInLoop.InteractionObject.transform.gameObject.transform.position;
            RewardController.PlayRewardsWithoutAsync(position);

            // In first-opportunity tutorial mode, challenge 1 is not reported, and later
            // challenges are reported with their id shifted down by one, so challenge 3 reports as
            // 2. The result string "1" marks a correct answer and is followed by the 1-based
            // option number.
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


            // With repeat tapping allowed, a correct option is marked TappedOnce. The flag is
            // cleared again on the option that completes the challenge.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // The pre-increment counts this answer before the comparison. With a target of 2, the
            // first correct tap gives 1 and play continues. The second gives 2, which completes
            // the challenge and turns option colliders off through ManageOptionColliderActivation.
            if ((++correctAnsGivenForCurrentChallenge) >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                this.challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            }

            // A challenge adds to SuccessfullCompleteChallenges only when it finished with no
            // penalised wrong answer, and never for the tutorial's first challenge.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // In EntryExit mode a wrong answer still ends the challenge and plays the positive
            // sound and the celebration. Other modes wiggle the option and play the negative
            // sound.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {

                base.StartCoroutine(effectManagerInstance.WiggleOption(
                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2));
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

            // With repeat tapping on, a wrong option is left tappable again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Wrong options fade to FadeValue only when the global fade switch is on and the mode
            // is not EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempCurrentOptionDataContainerInLoop, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // Wrong answers are penalised in every mode except guided practice challenges whose
            // data turns the penalty off. Only penalised answers raise wrongAnsGivenCount, which
            // drives the three-strike skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }
        // CheckAnswer_OptionSelection is async void, so this method returns at its first await,
        // before any of its delays finish.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    /// <summary>
    /// Callers cannot await this method. It pauses the timeline and its waits yield to the frame
    /// loop, so the sequence continues over later frames.
    /// </summary>
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once the correct-answer target is met, the remaining options fade. Outside EntryExit the
        // wrong options fade, while inside EntryExit every option except the tapped one fades.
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
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        // The skip runs only when the penalised count equals exactly 3. A count of 2 or 4 takes
        // the normal timeline jump instead.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // If wrong options are set to come back, every option first fades back in. After 0.3
            // s, all option sprites fade to 0 together.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempCurrentOptionDataContainerInLoop = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                    FadeInOptionSprites(tempCurrentOptionDataContainerInLoop);
                }
            }

            await WaitForSecondAsync(0.3f);
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempCurrentOptionDataContainerInLoop = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                StartCoroutine(effectManagerInstance.FadeSprite(tempCurrentOptionDataContainerInLoop.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0));
            }
            // Option-visibility listeners are notified once the fade starts. The 0.75 s wait then
            // passes before the challenge is flagged as timed out.
            CallOptionVisibilityDelegate();

            await WaitForSecondAsync(0.75f);
            isChallengeTimeOut = true;

            // The skipped challenge is reported with empty result and option strings, using the
            // same tutorial id shift as for answers.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1,"","");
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
            // Otherwise the timeline jumps to the tapped option's own response time, for right and
            // wrong answers alike.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }
    public void changeMiddleSprite()
    {
        // The sprite is swapped for each challenge, but it fades in only on the first challenge,
        // where index 0 applies.
        MiddleSpriteRenderer.sprite = MiddleSprites[uniGameControllerInstance.CurrentChallengeId - 1];
        if (uniGameControllerInstance.CurrentChallengeId - 1 == 0)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(MiddleSpriteRenderer,0.2f));
        }
    }

    public void changeQuestionSprites()
    {
        // An out-of-range challenge id leaves both renderers unchanged. Each sprite index is
        // checked on its own, so an odd-length array can set the left sprite of the last challenge
        // without the right one.
        int challengeIndex = uniGameControllerInstance.CurrentChallengeId - 1;
        if (challengeIndex >= 0 && challengeIndex < challengeInfoHolder.Count)
        {
            int leftIndex = challengeIndex * 2; // Each challenge has 2 sprites (left and right)
            int rightIndex = leftIndex + 1;

            // Ensure the indices are within bounds of Opportunity_Sprites
            if (leftIndex < Opportunity_Sprites.Length)
            {
                LeftSpriteRenderer.sprite = Opportunity_Sprites[leftIndex];
            }

            if (rightIndex < Opportunity_Sprites.Length)
            {
                RightSpriteRenderer.sprite = Opportunity_Sprites[rightIndex];
            }
        }
    }
}
