using UnityEngine;
using UnityEngine.U2D.Animation;
/// <summary>
/// Class extended from ChallengeController
/// It inherit of features form ChallengeController class
/// It define pre-challenge call and complete challenge actions as per its need
/// </summary>
public class GP_Game_525_ChallengeController : ChallengeController
{
    #region Unity Parameters

    /// <summary>
    /// One card sprite per challenge, read by id minus 1, so the array needs at least as many
    /// entries as there are challenges.
    /// </summary>
    [SerializeField] private Sprite[] answerCardSprite;

    [SerializeField] public SpriteResolver mouthSprite1;               // Reference to mouth sprite
    [SerializeField] public SpriteResolver mouthSprite2;               // Reference to mouth sprite
    /// <summary>
    /// The option index that is answered automatically in challenge 1; it must point to an existing
    /// option, and the answer is counted as correct only if that option is marked correct.
    /// </summary>
    [SerializeField] private int tutorialId;                       // Id of correct option for tutorial
    [SerializeField] private GameObject answerObj;

    #endregion

    private RewardController rewardController;                     // Instance variable for reward controller

    #region Unity Functions

    /// <summary>
    /// Unity function which is called when script instance is called
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // Needs exactly one RewardController in the scene; if none is found, correct answers fail
        // when they play the reward.
        rewardController = FindObjectOfType<RewardController>();     // Find reward controller in scene to get reference

    }

    #endregion

    /// <summary>
    /// Call when intro is finished
    /// </summary>
    public override void IntroFinished()
    {
        base.IntroFinished();
        // Mouth 1 is set once the intro ends, and the end-game animation switches it to mouth 0.
        ChangeMouthSprite(1);
    }

    /// <summary>
    /// Call just before challenge start
    /// </summary>
    public override void StartChallenge()
    {
        // Scale and the card sprite are set after the base start, so they apply to the challenge
        // the base has just made current.
        base.StartChallenge();
        ResetScale();
        // Throws if the array has fewer entries than the current challenge id.
        answerObj.GetComponent<SpriteRenderer>().sprite = answerCardSprite[uniGameControllerInstance.CurrentChallengeId - 1];
    }

    /// <summary>
    /// Call to start end game animation
    /// </summary>
    public override void StartEndGameAnimation()
    {
        base.StartEndGameAnimation();
        ChangeMouthSprite(0);
    }

    /// <summary>
    /// Call to start audio of question and shift timeline to question section
    /// </summary>
    public override void QuestionFinished()
    {
        // Audio, touch time and avatar are set before the challenge-1 check, so the tutorial
        // challenge also gets them.
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);

        if (uniGameControllerInstance.CurrentChallengeId != 1)
        {
            if (uniGameControllerInstance.GameData.IsPromptSameAsQustion)
            {
                if (QuestionNotPrompt) QuestionNotPrompt = false;
                else
                {
                    PromptFinished();
                    return;
                }
            }
            
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            
            // Always false here, because this branch runs only when the id is not 1.
            if (uniGameControllerInstance.CurrentChallengeId == 1)
            {
                TutHandSwitch(true);                                // Call to start tut/retry loop
            }
        }


        else
        {
            // Challenge 1 answers the configured tutorialId option itself instead of waiting for a
            // tap.
            CheckForCorrectAnswer(tutorialId);
        }

    }



    /// <summary>
    /// Call when any option is selected by user to check if it is correct or wrong and do operation as per it
    /// </summary>
    /// <param name="itemSeqId">Id of option which is selected by user</param>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool isCorrect = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;                         // Refer option correct status from OptionInfoHolder
        bool shouldOptionStayVisible = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;   // Refer option visibility status from OptionInfoHolder
        OptionDataContainer tempOption = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId];                                       // Refer option specific data refering from OptionInfoHolder
        
        // Levels every card before scoring, since wiggles here are not tracked and cannot be
        // stopped.
        ResetRotation();

        SetVariablesBeforeAnswerCheck();                                                                                                                // Call to set common variables at first in answercheck
      
        if (isCorrect)                                                                                                                                  // Check if option selected is correct
        {
            // Child 0 of a correct card is shown at full opacity; FadeOutCorrectAndMiddleObject
            // hides it again.
            tempOption.InteractionObject.transform.GetChild(0).gameObject.SetActive(true);
            tempOption.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            audioManagerInstance.PlaySfxAudios(true);
            // The scale is multiplied rather than set, so two taps on one card give 1.21;
            // ResetScale at the next start brings it back to 1.
            tempOption.InteractionObject.transform.localScale = tempOption.InteractionObject.transform.localScale * 1.1f;
            rewardController.PlayRewardsWithAsync(tempOption.InteractionObject.transform.position);                                                     // Play reward
            uniGameControllerInstance.SwitchAvatar(true);

            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");                                                    // Audio for expert character
           
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;

            correctAnsGivenForCurrentChallenge++;
            // The challenge finishes once the required number of correct options is reached; the
            // colliders turn off so no more taps register.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)               // Check condition to determine if all correct options are selected or not
            {
                challengeCompleted = true;
                                                                                                                                            // To handle case that, if only one correct option is out of 4 correct is left and someone passes time line to skip challenge at that moment and answers it, it will be counted both in VerifyIfLastOption & in skip process
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
                                                                                                                                            // This portion run when selected option is incorrect
        else
        {
            StartCoroutine(effectManagerInstance.WiggleOption(tempOption.InteractionObject.transform, 0.4f, 2, false));
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {                                                                                                                                   // Added to consider entry exit type question, where there are only incorrect answers
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");                                               // Audio for expert character
            }
            else
            {
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);                                                                                // Audio for setting behaviour character
            }

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
            }
            else QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());


            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // In guided practice, a wrong tap counts toward the skip only when the current
            // challenge sets IncorrectAnswerHasPenlty; other experience sets always count it.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || 
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&  challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))   
                wrongAnsGivenCount++;
        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldOptionStayVisible);   // Maintain Vibility of options according to ShouldStayVisible in CheckForCorrectAnswer function           
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);                                                              // Handle post observation of option 
    }

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)                                           // Handle post observation of option
    {
        // Fades the remaining options once all correct answers are in; Entry/Exit keeps only the
        // tapped option.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)               // To handle issue, if last correct answer is given from option click and wrong answer fade is inactive, it will still fade the wrong options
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

        // Challenge 1 neither pauses nor jumps the timeline, so the tutorial keeps playing on its
        // own track.
        if (uniGameControllerInstance.CurrentChallengeId != 1) timeLineControllerInstance.Pause();                                                                                         // Pause timeline to mege faster
        await WaitForSecondAsync(0.1f);

        // Triggers only on exactly the third counted wrong tap; PlaySkipAnimation then records an
        // empty answer.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)                                 // Conditioin added to jump timeline 
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)                                                                    // Show back cards after 3 wrong answer to show user correct options
            {
                for (int i = 0; i < challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempOption = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempOption);
                }
            }
            CallOptionVisibilityDelegate();

            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            PlaySkipAnimation();
        }
        else if (uniGameControllerInstance.CurrentChallengeId != 1)
        {
            // Code to jum to timing associated with option
            JumpToSpecificTime(challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    /// <summary>
    /// Call when time to skip this challenge because of timout
    /// </summary>
    public override async void PlaySkipAnimation()
    {
        // A skipped challenge counts as a success only with no earlier wrong pick, and records
        // empty answer and option values, again shifted down one id when the tutorial is on.
        if (!wrongSelectedOnce)
            uniGameControllerInstance.SuccessfullCompleteChallenges++;
        if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
        {
            if (uniGameControllerInstance.CurrentChallengeId != 1)
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
        }
        else QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");

        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();

        for (int i = 0; i < challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOption = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
                FadeOutOptionSprites(tempOption, 0.75f, 0);
        }
        // The 1 s wait covers the 0.75 s option fades and the 0.5 s card fade before
        // SkipAnimFinished.
        FadeMiddleOptions(false);
        await WaitForSecondAsync(1f);
        SkipAnimFinished();
    }

    /// <summary>
    /// The card fade is restarted once for each correct option, so several correct options start
    /// several overlapping fades on the same sprite.
    /// </summary>
    public void FadeOutCorrectAndMiddleObject()
    {
        for (int i = 0; i < challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOption = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[i];
            if (tempOption.InteractionOptionData.IsCorrect)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(tempOption.InteractionObject.GetComponent<SpriteRenderer>(), 0.4f, 0));
                FadeMiddleOptions(false);
                tempOption.InteractionObject.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void FadeInAllOptions()
    {
        for (int i = 0; i < challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOption = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[i];
            StartCoroutine(effectManagerInstance.FadeSprite(tempOption.InteractionObject.GetComponent<SpriteRenderer>(), 0.4f, 1));
        }
        // After fading the cards in, only the border for the current challenge is left shown.
        ChangeOptionBorder();
    }

    public void RotateRightOption()
    {
        // Always targets option 1 of challenge 1, whatever challenge is current.
        StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[0].OptionInfoHolder[1].InteractionObject.transform, 0.4f, 2, true));
    }

    public void FadeMiddleOptions(bool status)
    {
        if (!status)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(answerObj.GetComponent<SpriteRenderer>(), 0.5f, 0));
        }
        else
        {
            StartCoroutine(effectManagerInstance.FadeSprite(answerObj.GetComponent<SpriteRenderer>(), 0.5f, 1));
        }
    }

    public void ResetRotation()
    {
        for (int i = 0; i < challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
        }
    }

    public void ResetScale()
    {
        for (int i = 0; i < challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[i].InteractionObject.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Id 0 uses mouthSprite1 and id 1 uses mouthSprite2; any other id changes nothing. A
    /// CharacterAnimator is expected on this object.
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

    public void ChangeOptionBorder()
    {
        
        for (int i = 0; i < challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOption = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId) - 1].OptionInfoHolder[i];
            for (int j = 0; j < tempOption.InteractionObject.transform.childCount; j++)
            {
                // Child j is shown when j equals the current challenge id, so challenge 1 shows
                // child 1 and child 0 stays hidden here. Ids at or above the child count show no
                // border.
                if (j == uniGameControllerInstance.CurrentChallengeId)
                {
                    tempOption.InteractionObject.transform.GetChild(j).gameObject.SetActive(true); ;
                    StartCoroutine(effectManagerInstance.FadeSprite(tempOption.InteractionObject.transform.GetChild(j).gameObject.GetComponent<SpriteRenderer>(), 0.4f, 1));
                }
                else
                {
                    tempOption.InteractionObject.transform.GetChild(j).gameObject.SetActive(false);
                    StartCoroutine(effectManagerInstance.FadeSprite(tempOption.InteractionObject.transform.GetChild(j).gameObject.GetComponent<SpriteRenderer>(), 0.4f, 0));
                }
            }
        }
    }
}
