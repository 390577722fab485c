using System;
using System.Collections.Generic;
using UnityEngine;

public class Game_618_ChallangeController : ChallengeController
{
    [Serializable]
    public class OppData
    {
        public Sprite questionSprite;
        public Sprite answerSprite;
    }
        
    [SerializeField] private GameObject answerBox1;
    [SerializeField] private GameObject answerBox2;

    [SerializeField] private SpriteRenderer questionSpriteRenderer;
    [SerializeField] private SpriteRenderer answerSpriteRenderer;
    
    [SerializeField] private SpriteRenderer opp4QuestionSpriteRenderer;
    [SerializeField] private SpriteRenderer opp4AnswerSpriteRenderer;

    [SerializeField] private float pjOutTime;

    [SerializeField] private AudioClip frogJump;

    [SerializeField] List<OppData> data;

    private RewardController rewardController;

    public AudioClip FrogJump { get => frogJump; }

    public override void Awake()
    {
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();
    }

    public override void StartChallenge()
    {
        if (uniGameControllerInstance.CurrentChallengeId < 4)
        {
            questionSpriteRenderer.sprite = data[uniGameControllerInstance.CurrentChallengeId - 1].questionSprite;
            answerSpriteRenderer.sprite = data[uniGameControllerInstance.CurrentChallengeId - 1].answerSprite;
            StartCoroutine(effectManagerInstance.FadeSprite(questionSpriteRenderer, 0.0f, 1f));
        }
        else
        {
            opp4QuestionSpriteRenderer.sprite = data[uniGameControllerInstance.CurrentChallengeId - 1].questionSprite;
            opp4AnswerSpriteRenderer.sprite = data[uniGameControllerInstance.CurrentChallengeId - 1].answerSprite;
            StartCoroutine(effectManagerInstance.FadeSprite(opp4QuestionSpriteRenderer, 0.0f, 1f));
        }

        base.StartChallenge();
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempshouldJustTurnVisibilityOnTrue = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOptionInfoHolder = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);
#if UNITY_WEBGL
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("S_Celebration");
#else
            uniGameControllerInstance.SwitchAvatar(true);            
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("S_Celebration");
#endif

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
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            //if no of correct ans is equal to 
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            //Update success count
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
            }
        }
        else
        {
            //in joinfive game ending we define that if any mistake happend we do not avatar will say "sorry" so i changed here
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;

                audioManagerInstance?.PlaySfxAudios(true);
#if UNITY_WEBGL
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
#else
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
#endif
            }
            else
            {
#if UNITY_WEBGL
                uniGameControllerInstance.SwitchAvatar(false);
#else
                uniGameControllerInstance.SwitchAvatar(false);
#endif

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


            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeOutOptionSprites(tempOptionInfoHolder, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);



            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice
                || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice
                && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempshouldJustTurnVisibilityOnTrue);

        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            //lets say in joinfive game we do not have to fade any wrong answer 
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeWrongOptions(tempIsCorrect);
            else
                FadeOtherOptions(itemSeqId);
        }



        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f);

        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            //show all the sprites back 
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempOptionInfoHolder = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempOptionInfoHolder);
                }
            }
            //make the opt visibility false and call skip time function
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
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
            timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType].Invoke();
        }
        else
        {
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
        if (!tempIsCorrect)
        {
            StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform));
        }
        else
        {
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(1.5f);
            timeLineControllerInstance.Play();
        }
    }

    public override async void PlaySkipAnimation()
    {
        //make all the variable true to let all iterate again
        SetVariablesForSkipTime();
        //call this function to hide all the options
        CallOptionVisibilityDelegate();
        //fade out all the options one by one
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOptionInfoHolder = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(tempOptionInfoHolder, 0.75f, 0);
            }
        }

        if (uniGameControllerInstance.CurrentChallengeId < 4)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(questionSpriteRenderer, 0.75f, 0.0f));
        }
        else
        {
            StartCoroutine(effectManagerInstance.FadeSprite(opp4QuestionSpriteRenderer, 0.75f, 0.0f));

        }
        //then wait for some time
        await WaitForSecondAsync(0.8f);

        //now change the timeline pos and play from there
        SkipAnimFinished();
    }

    public void PJOut()
    {
        timeLineControllerInstance.Pause();
        JumpToSpecificTime(pjOutTime);
        timeLineControllerInstance.Play();
    }

    public void PlayCelebration()
    {
        if (rewardController)
        {
            if (uniGameControllerInstance.CurrentChallengeId < 4)
                rewardController.PlayRewardsWithAsync(answerBox1.transform.position);
            else
                rewardController.PlayRewardsWithAsync(answerBox2.transform.position);
        }

    }

}
