/*
 * Runs a tap-to-choose challenge with a middle image that changes for each challenge.
 * StartChallenge moves the timeline to the challenge start, prepares the options and sets the
 * middle sprite. Each tap goes to CheckForCorrectAnswer, which scores the option, reports the
 * result and hands over to CheckAnswer_OptionSelection. That method decides the timeline's next
 * step: skip after three penalised wrong taps, jump to the tapped option's timeline time on
 * completion or on a wrong tap, or keep waiting after a correct tap that is not the last one.
 * PlaySkipAnimation jumps to the skip point and fades the options and the middle image out.
 */
using UnityEngine;

public class Game_582_ChallenegController : ChallengeController
{
    [SerializeField] private RewardController rewardController;
    /// <summary>
    /// Sprite shown between the options; it is swapped for each challenge and faded out on skip.
    /// </summary>
    [SerializeField] private GameObject middleObj;
    /// <summary>
    /// Indexed by challenge id minus one, so it needs an entry for every challenge; challenge 3
    /// shows midlsprite[2].
    /// </summary>
    [SerializeField] private Sprite[] midlsprite;

    public async override void StartChallenge()
    {
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        // The next-challenge delegate runs only after the jump plus a 0.05-second wait.
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();

        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(tempContainer);
                tempContainer.InteractionObject.transform.localScale = new Vector3(1f,1f,1f);
            }
        }

        // Every option's scale is reset to 1 at each start, which undoes the 0.1 growth given to
        // correct taps in challenges 1 and 2.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localScale = new Vector3(1f,1f,1f);
        }

        ChangeTheMiddleImg();
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        // Holds the tapped option in both branches, right or wrong.
        OptionDataContainer correctOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            rewardController.PlayRewardsWithAsync(correctOption.InteractionObject.transform.position);
            // Correct taps in challenges 1 and 2 grow by 0.1 on x and y, e.g. from 1 to 1.1; z is
            // left as it is.
            if(uniGameControllerInstance.CurrentChallengeId == 1 || uniGameControllerInstance.CurrentChallengeId == 2)
            {
                correctOption.InteractionObject.transform.localScale = new Vector3(correctOption.InteractionObject.transform.localScale.x + 0.1f,correctOption.InteractionObject.transform.localScale.y + 0.1f,correctOption.InteractionObject.transform.localScale.z);
            }
            // With its collider off, a correct option cannot be tapped again.
            correctOption.InteractionObject.GetComponent<Collider2D>().enabled = false;

            // In a first-opportunity tutorial, challenge 1 is not reported and later challenges
            // are reported one lower, e.g. challenge 2 as 1.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if(uniGameControllerInstance.CurrentChallengeId != 1)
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

            // The pre-increment counts this tap first. With 2 required, the second correct tap
            // completes the challenge and switches every option collider off.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // A challenge adds to SuccessfullCompleteChallenges only when it is completed with no
            // penalised wrong tap. Challenge 1 of a tutorial is never added.
            if (!wrongSelectedOnce && challengeCompleted)
            {   if(!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId!=1))
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // EntryExit treats a wrong tap as completing the challenge with the celebration and
            // the positive sound. correctAnsGivenForCurrentChallenge is not raised.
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
            // The tapped option wiggles in every experience set, EntryExit included.
            StartCoroutine(effectManagerInstance.WiggleOption(correctOption.InteractionObject.transform, 0.4f, 2, false));

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if(uniGameControllerInstance.CurrentChallengeId != 1)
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

            // A wrong option is faded out, except in EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(correctOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // Only penalised wrong taps set wrongSelectedOnce and raise wrongAnsGivenCount. These
            // two values drive the success count and the three-wrong skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount += 1;
            }
        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        // Runs for every tap, after visibility has been updated.
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once the required correct count is reached, the other options fade: the wrong ones in
        // normal sets, every option but the tapped one in EntryExit.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if(uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit){
                FadeWrongOptions(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
            
        }

        // Fires when the count is exactly 3 and is checked before completion; a fourth penalised
        // tap does not fire it again.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(0.1f);

            if(uniGameControllerInstance.CurrentChallengeId != 1 || uniGameControllerInstance.CurrentChallengeId != 2)
            {
                // Child 1 of each option's parent is hidden before the skip.
                for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.GetChild(1).gameObject.SetActive(false);
                }
            }

            // Options fade back in only when the effect manager is set to show them again after
            // wrong answers.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                 for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempContainer);
                }
            }

            CallOptionVisibilityDelegate();
            // Waits one fade duration, so the fades finish before SkipAfter3WrongAns runs.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge & tempIsCorrect)
        {
            // Completion by a correct tap: child 1 of each option's parent is hidden, then the
            // timeline plays from the tapped option's interaction time.
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(0.1f);
            
            if(uniGameControllerInstance.CurrentChallengeId != 1 || uniGameControllerInstance.CurrentChallengeId != 2)
            {
                for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.GetChild(1).gameObject.SetActive(false);
                }
            }

            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
        else if (tempIsCorrect)
        {
            // A correct tap that is not the last one: waiting resumes only if the timeline is
            // paused, and options become clickable again.
            await WaitForSecondAsync(0.1f);

            if(timeLineControllerInstance.isTimelinePaused)
                canStartWaitForAnswer = true;
            else
                canStartWaitForAnswer = false;
            StaticGameValues.CanClickGameOptions = true;
            
            
            if(uniGameControllerInstance.CurrentChallengeId != 1 || uniGameControllerInstance.CurrentChallengeId != 2)
            {
                // Child 1 of the tapped option's parent is shown again.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent.GetChild(1).gameObject.SetActive(true);
            }  
        }
        else
        {
            // A wrong tap that did not trigger the skip: the timeline plays from the tapped
            // option's interaction time.
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(0.1f);
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }
    
    public override void PlaySkipAnimation()
    {
        // Sets the skip state, updates option visibility and jumps to the challenge's skip time.
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            // Options fade to alpha 0 over 0.5 seconds only when the flag is set; the middle image
            // below always fades.
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(tempContainer, 0.5f, 0f);
            }
        }
        StartCoroutine(effectManagerInstance.FadeSprite(middleObj.GetComponent<SpriteRenderer>(), 0.5f, 0f));
    }

     /// <summary>
     /// Starts one 0.1-second fade-in coroutine per option sprite; they all run at the same time.
     /// </summary>
     public void FadeInOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<SpriteRenderer>(), 0.1f));
        }
    }

     public void fadeInObj(GameObject obj)
     {
         // 0.2-second fade-in of the object's SpriteRenderer, so the object needs one.
         StartCoroutine(effectManagerInstance.FadeInSprite(obj.GetComponent<SpriteRenderer>(), 0.2f));
     }

    public void ChangeTheMiddleImg()
    {
        // Called from StartChallenge, so the middle sprite follows the current challenge id.
        middleObj.GetComponent<SpriteRenderer>().sprite= midlsprite[uniGameControllerInstance.CurrentChallengeId - 1];
    }
}
