/*
 * Scores taps on a challenge's options and then drives the timeline. StartChallenge fades in every
 * option sprite of the current challenge, and CheckForCorrectAnswer scores the tapped option
 * before handing off to CheckAnswer_OptionSelection. That method fades options and either jumps
 * the timeline to the option's interaction time or, at the third counted wrong answer when
 * skipping is on, hides every option and ends the challenge as timed out. Challenge data is read
 * at CurrentChallengeId - 1, a one-based id against a zero-based list. The counters
 * correctAnsGivenForCurrentChallenge, wrongAnsGivenCount and wrongSelectedOnce are updated before
 * the hand-off that reads them.
 */
using System;
using UnityEngine;

public class Override_Game_551_ChallengeController : ChallengeController
{
    /// <summary>
    /// Serialized reference played at the tapped option's position on a correct answer.
    /// </summary>
    [SerializeField] private RewardController rewardController;
    
    public override void StartChallenge()
    {
        base.StartChallenge();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer _optionDataContainer =
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            // Each fade runs as its own coroutine, so all options fade in together; every
            // InteractionObject needs a SpriteRenderer.
            StartCoroutine(effectManagerInstance.FadeInSprite(_optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>(),0));
        }
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {

        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
            .OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible =
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
                .InteractionOptionData.ShouldStayVisible;
        OptionDataContainer _optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();
        Vector2 position;
        if (isCorrect)
        {
            uniGameControllerInstance.SwitchAvatar(true);
            position = (Vector2)_optionDataContainer.InteractionObject
                .transform.gameObject.transform.position;
            rewardController.PlayRewardsWithAsync(position);
            // In the first-opportunity tutorial, challenge 1 reports nothing and later challenges
            // report under id - 1; item numbers are sent one-based. Example: tutorial on,
            // challenge 3, option index 0 reports challenge 2, answer "1", item "1".
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if(uniGameControllerInstance.CurrentChallengeId!=1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1,"1",
                        (itemSeqId+1).ToString());
            }
            else
            { 
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId,"1",
                    (itemSeqId+1).ToString());
            }
            // A correct option stays answered, so it cannot be tapped and counted again; only
            // incorrect options may be tapped again when repeated taps are allowed.
            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
                .TappedOnce = true;

            correctAnsGivenForCurrentChallenge += 1;
            // Example: with TotalCorrectOptionsInEachChallenge = 2, the first correct tap sets the
            // count to 1 and the second to 2, which completes the challenge. Option colliders are
            // then disabled and this option's TappedOnce is reset to false.
            if (correctAnsGivenForCurrentChallenge >=uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
                    .TappedOnce = false;
            }

            // A challenge adds to SuccessfullCompleteChallenges only when it completed with no
            // counted wrong answer and is not challenge 1 of a first-opportunity tutorial.
            if (!wrongSelectedOnce&&challengeCompleted &&(!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
            }
        }
        else
        {
            // In EntryExit any wrong answer still completes the challenge and plays the same
            // feedback as a correct one (SwitchAvatar(true), PlaySfxAudios(true)) plus the
            // celebration animation. Other experiences wiggle the option and play the false
            // variants.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                StartCoroutine(effectManagerInstance.WiggleOption(
                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                        .OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f,
                    2,false));
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
            }
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if(uniGameControllerInstance.CurrentChallengeId!=1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1,"0",
                        (itemSeqId+1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId,"0",
                    (itemSeqId+1).ToString());
            }    

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
                    .TappedOnce = false;
            }

            // Wrong options are faded only when fading is globally on and the experience is not
            // EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade &&
                uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(_optionDataContainer, effectManagerInstance.FadeSpeed,
                    effectManagerInstance.FadeValue);
            }

            // A wrong answer is counted and blocks the success count in every experience except
            // GuidedPractice, where it counts only if the challenge's IncorrectAnswerHasPenlty is
            // set.
            if(uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || 
               (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice
               && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty) 
              )  
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount += 1;
            }
           
        }
        
        // Uses the ShouldStayVisible flag read at the start of the method.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId,tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId,isCorrect);
    }
    
    /// <summary>
    /// Because this is async void, callers cannot await it and its exceptions do not reach them.
    /// The timeline is paused at once and the rest runs after a 0.1 s wait.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {

        // Once enough correct options are found, non-EntryExit experiences fade the wrong options,
        // while EntryExit fades every option except the one tapped.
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
        // The test is for exactly 3, so the skip runs only at the third counted wrong answer; any
        // other count takes the timeline jump below.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount==3)
        {
            // Options are first faded back in when ShouldWrongAnswerShowBack is set, then after
            // 0.3 s every option is faded out.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer _optionDataContainer =
                        challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(_optionDataContainer);
                }
            }
            
            await WaitForSecondAsync(0.3f);
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer _optionDataContainer =
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                StartCoroutine(effectManagerInstance.FadeSprite(_optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>(),
                    effectManagerInstance.FadeSpeed,0f));
            }
            
            // Visibility listeners are notified, then after 0.75 s the challenge is marked timed
            // out. An empty result is reported with the same tutorial numbering as a scored answer
            // before SkipAnimFinished runs.
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(0.75f);
            isChallengeTimeOut = true;
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if(uniGameControllerInstance.CurrentChallengeId!=1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1,"","");
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId,"","");
            }
            
            SkipAnimFinished();
        }
        else
        {
            // Otherwise the timeline moves to the tapped option's interaction time.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                .OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
           
        }
      
    }
  
}
