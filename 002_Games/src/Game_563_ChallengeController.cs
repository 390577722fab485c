/*
 * Checks answers for game 563. Challenge ids are 1-based, so CheckForCorrectAnswer looks the
 * tapped option up at CurrentChallengeId - 1. A correct answer enlarges the option, plays success
 * audio, rewards and celebration, and counts toward TotalCorrectOptionsInEachChallenge. A wrong
 * answer wiggles the option and then either completes the challenge (EntryExit) or records a
 * penalty. Both outcomes report through QuestionAnswerResult, then update option visibility and
 * call CheckAnswer_OptionSelection. CorrectAnswerFinished sets every option's scale back to one,
 * and QuestionFinished unlocks game-option clicks.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Game_563_ChallengeController : ChallengeController
{
    private RewardController rewardController;
    public override void Awake()
    {
        // The RewardController is looked up only after base initialization.
        base.Awake();
        
        rewardController = FindObjectOfType<RewardController>();
    }
    
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // itemSeqId indexes the option list of the current challenge, so challenge 2, option 0
        // reads challengeInfoHolder[1].OptionInfoHolder[0].
        bool isRight = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool allowOptionVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        
        OptionDataContainer selectedOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        
        SetVariablesBeforeAnswerCheck();

        if (isRight)
        {               
            // Grows the option to 1.15 over 0.4 seconds; ResetOptionScale brings it back to one in
            // CorrectAnswerFinished.
            EnlargeImage(selectedOption.InteractionObject, new Vector3(1.15f, 1.15f, 1f));            
            audioManagerInstance.PlaySfxAudios(true);
            rewardController.PlayRewardsWithAsync(selectedOption.InteractionObject.transform.position);            

            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");            

            // With a first-opportunity tutorial, challenge 1 is not reported and later ids are
            // sent one lower, so challenge 3 goes out as 2. Items are sent 1-based, so itemSeqId 0
            // becomes "1".
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1,"1", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                // With multiple taps allowed, a correct option is marked as tapped.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // The counter is pre-incremented. With two correct options needed, the first correct
            // tap makes it 1, and the second makes it 2, which completes the challenge, disables
            // option colliders and clears TappedOnce on that last option.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            
            if (!wrongSelectedOnce && challengeCompleted)
            {
                // A challenge counts as successful only if it completed with no wrong answer; the
                // tutorial's challenge 1 is excluded.
                if ((!uniGameControllerInstance.GameData.IsFirstOppTutorial) || 
                  (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
            }
        }
        else
        {
            Wiggle(selectedOption.InteractionObject);
            
            // In EntryExit, a wrong answer still completes the challenge, with success audio and a
            // celebrating avatar.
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
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1,"0", (itemSeqId + 1).ToString());
                }
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                // With multiple taps allowed, a wrong option's tapped flag is cleared.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Wrong options fade only when the global fade flag is on and the experience is not
            // EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(selectedOption, effectManagerInstance.FadeSpeed,
                    effectManagerInstance.FadeValue);
            }
            // A wrong answer is penalized unless it is guided practice whose challenge has
            // IncorrectAnswerHasPenlty off.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }

        // Both outcomes reach these calls, with the option's ShouldStayVisible setting passed on.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, allowOptionVisible);
        CheckAnswer_OptionSelection(itemSeqId, isRight);
    }
    public void Wiggle(GameObject item)
    {
        // Runs the effect manager's wiggle coroutine on the option's transform.
        StartCoroutine(effectManagerInstance.WiggleOption(item.transform,0.4f,
            2,false));       
    }

    public override void QuestionFinished()
    {
        // Replaces the base behaviour: finishing a question only unlocks game-option clicks.
        StaticGameValues.CanClickGameOptions = true;
    }
    
    private void EnlargeImage(GameObject objectToScale, Vector3 targetScale)
    {
        StartCoroutine(EnlargeImageAnim(objectToScale, targetScale));
    }

    IEnumerator EnlargeImageAnim(GameObject objectToScale, Vector3 targetScale)
    {
        float duration = 0.4f;
        float startTime = Time.time;
        // The start scale is read at launch, so the growth begins from whatever scale the option
        // has at that moment.
        Vector3 startScale = objectToScale.transform.localScale;

        while (Time.time < startTime + duration)
        {
            // The fraction runs from 0 toward 1 over 0.4 seconds. At 0.2 seconds it is 0.5, so a
            // scale of 1 becomes 1.075.
            objectToScale.transform.localScale = Vector3.Lerp(startScale, targetScale, (Time.time - startTime) / duration);
            yield return null;
        }
    }

    public override void CorrectAnswerFinished()
    {
        base.CorrectAnswerFinished();
        
        // Runs after the base handling.
        ResetOptionScale();
    }
    
    void ResetOptionScale()
    {
        foreach (OptionDataContainer optionData in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder)
        {
            // Every option of the current challenge is set to Vector3.one, not back to its earlier
            // scale.
            optionData.InteractionObject.transform.localScale = Vector3.one;
        }
    }
}
