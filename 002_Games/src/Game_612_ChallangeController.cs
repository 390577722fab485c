/*
 * Runs a counting challenge on top of the shared ChallengeController timeline flow. Fruits are
 * dragged into a basket first, and then an answer option is chosen. Each challenge uses the Fruit
 * entry at CurrentChallengeId minus one: the controller shows that entry's fruit group, sets the
 * basket sprites, and switches fruit colliders on or off as the timeline moves between the drag
 * phase (fruitDragInteraction) and option selection. Drops arrive through
 * CheckForDDCorrectAnswerNew, which reveals basket fruits one at a time and jumps to the special
 * animation once all are shown. Answers then go through CheckForCorrectAnswer,
 * CheckAnswer_OptionSelection and CorrectAnswerFinished. A separate end sequence drops fruits, and
 * tapped fruits move to fixed slots counted by endSequenceCounter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game_612_ChallangeController : ChallengeController
{
    #region Getter Setter
    public bool FruitDragInteraction { get => fruitDragInteraction; set => fruitDragInteraction = value; }
    public bool StartFruitFalling { get => startFruitFalling; set => startFruitFalling = value; }
    #endregion
    /// <summary>
    /// There is one entry per challenge, indexed by CurrentChallengeId minus one, because challenge
    /// ids start at 1.
    /// </summary>
    [SerializeField] private List<Fruit> fruits;
    [SerializeField] private List<GameObject> fruitsEndSequence;
    /// <summary>
    /// These are indexed by endSequenceCounter, so there must be at least as many slots as fruits
    /// the player can tap in the end sequence.
    /// </summary>
    [SerializeField] private List<Transform> fruitsEndSequencePositions;
    [SerializeField] RewardController reward;
    [SerializeField] GameObject tree;
    [SerializeField] Transform AvatarHead;
    [SerializeField] Transform Basket;
    [SerializeField] SpriteRenderer basketNumberObject;
    [SerializeField] SpriteRenderer basketEquation;
    [SerializeField] ParticleSystem sparkle;
    [SerializeField] ParticleSystem outroSparkle;
    [SerializeField] ParticleSystem outroSparkleBasket;
    bool fruitDragInteraction;
    bool startFruitFalling;
    /// <summary>
    /// Becomes true once any end-sequence fruit reaches its slot. ToPlaySparkleOrNot reads it.
    /// </summary>
    bool singleFruitAddedToBasket;
    /// <summary>
    /// Reset to -1 each challenge and pre-incremented on every drop, so the first drop reveals
    /// basket fruit 0.
    /// </summary>
    private int fruitBasketCounter;
    private int endSequenceCounter;
    private Game_612_KeyboardAccessibility game_612_KeyboardAccessibility;

    protected override void Start()
    {
        base.Start();
        // Starts at -1 because MoveFruitToBasket pre-increments it, so the first tapped fruit goes
        // to slot 0.
        endSequenceCounter = -1;
    }

    public override void Awake()
    {
        base.Awake();
        game_612_KeyboardAccessibility = FindObjectOfType<Game_612_KeyboardAccessibility>();
    }

    public override void Update()
    {
        // Idle prompt. It fires when a challenge is running and waiting for an answer, the time
        // since the last touch exceeds FirstPromptDuration, and PromptOnce is false. If GameData
        // is null, the lifted comparison is false and no prompt fires. Resetting LastTouchTime
        // restarts the idle timer.
        if (uniGameControllerInstance?.CurrentChallengeId > 0)
        {
            if (!challengeCompleted && canStartWaitForAnswer)
            {
                if (Time.time - StaticGameValues.LastTouchTime > uniGameControllerInstance?.GameData?.FirstPromptDuration && !PromptOnce)
                {
                    StaticGameValues.LastTouchTime = Time.time;
                    CallOptionVisibilityDelegate();
                    PlayMessagePrompt();
                    uniGameControllerInstance?.SwitchAvatar(false);
                }
            }
        }
    }

    public override void PlayMessagePrompt()
    {
        // During the drag phase, the prompt replays the challenge prompt and wiggles every fruit
        // of the current group. Otherwise it sets up prompt-time state and jumps to the
        // auto-complete point.
        if (fruitDragInteraction)
        {
            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangePromptTime);
            foreach (GameObject go in fruits[uniGameControllerInstance.CurrentChallengeId - 1].FruitList)
            {
                StartCoroutine(effectManagerInstance.WiggleOption(go.transform, 0.4f, 2, false));
            }
        }
        else
        {
            SetVariablesForPromptTime();
            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeAutoCompleteTime);
        }
    }

    public async override void StartChallenge()
    {
        // Because this is async void, the caller regains control at the first await, and the rest
        // of the setup runs after the 0.05 s wait.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        // Resets every option to unit scale, because a correct answer scales its option through
        // ScaleObject.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localScale = Vector3.one;
        }

        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer currentData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(currentData);
            }
        }
        basketNumberObject.sprite = fruits[uniGameControllerInstance.CurrentChallengeId - 1].BasketNumberSprite;
        basketEquation.sprite = fruits[uniGameControllerInstance.CurrentChallengeId - 1].BasketEquationSprite;
        fruitDragInteraction = false;
        // Pre-incremented by each drop. See CheckForDDCorrectAnswerNew.
        fruitBasketCounter = -1;
        StartCoroutine(effectManagerInstance.FadeSprite(basketEquation, 0.35f, 1f));
        // From challenge 2 on, it hides the previous challenge's fruit group (the parent of its
        // first fruit) and shows the current one. Example: challenge 3 hides fruits[1] and shows
        // fruits[2]. The fruits are faded back to alpha 1 because CorrectAnswerFinished faded them
        // to 0. Each FruitList must have at least one element.
        if (uniGameControllerInstance.CurrentChallengeId != 1)
        {
            fruits[uniGameControllerInstance.CurrentChallengeId - 2].FruitList[0].gameObject.transform.parent.gameObject.SetActive(false);
            fruits[uniGameControllerInstance.CurrentChallengeId - 1].FruitList[0].gameObject.transform.parent.gameObject.SetActive(true);
            FadeFruits(1f);
        }
        else
        {
            fruits[uniGameControllerInstance.CurrentChallengeId - 1].FruitList[0].gameObject.transform.parent.gameObject.SetActive(true);
        }
        // Fruits cannot be dragged or clicked until AcceptFruitInteraction turns their colliders
        // back on.
        ControlFruitColliders(false);
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer currentOptionUsed = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {
            // Correct path. It disables fruit colliders, plays the reward at the option, marks the
            // challenge complete, celebrates with the avatar and fades in the basket number.
            ControlFruitColliders(false);
            reward.PlayRewardsWithAsync(currentOptionUsed.InteractionObject.transform.position);
            challengeCompleted = true;
            StartCoroutine(effectManagerInstance.ScaleObject(currentOptionUsed.InteractionObject));
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            sparkle.Play();
            StartCoroutine(effectManagerInstance.FadeSprite(basketNumberObject, 0.2f, 1f));
            // With the first-opportunity tutorial, challenge 1 is not reported and later ids shift
            // down by one. Challenge 2 is reported as 1. The chosen option is reported 1-based.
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
            // The pre-increment counts this answer before the comparison. With
            // TotalCorrectOptionsInEachChallenge set to 1, the first correct answer finishes the
            // challenge and turns off the option colliders.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // A success is counted only if no penalised wrong answer came earlier in this
            // challenge, and never for the tutorial challenge 1.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if ((!uniGameControllerInstance.GameData.IsFirstOppTutorial) ||
                  (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                {
                    //If got the correct answer without any retries
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
            }
        }
        else
        {
            StartCoroutine(VisualEffetManager.MouseOverEffect(currentOptionUsed.InteractionObject));

            ControlFruitColliders(false);
            // In the EntryExit experience, a wrong answer still completes the challenge with the
            // positive sound and a celebration. Other experiences hide the avatar and play the
            // negative sound.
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
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                // Wrong options fade only outside EntryExit, where the challenge has already
                // ended.
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    FadeOutOptionSprites(currentOptionUsed, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
            }

            // A wrong answer counts toward wrongSelectedOnce and the skip-after-three rule unless
            // this is GuidedPractice without the IncorrectAnswerHasPenlty flag.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
              (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
               challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once enough correct answers are in, non-EntryExit games fade the wrong options and
        // EntryExit fades every option except the chosen one.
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
        // Pauses the timeline before deciding where to jump next. The 0.1 s wait runs after this
        // async void method has already returned to CheckForCorrectAnswer.
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        // The skip fires only when the penalised wrong count is exactly 3. It can bring faded
        // options back first, then hands over to SkipAfter3WrongAns.
        if ((uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns) && (wrongAnsGivenCount == 3))
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer currentData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(currentData);
                }
            }
            CallOptionVisibilityDelegate();
            SkipAfter3WrongAns();
        }
        else if (tempIsCorrect)
        {
            // Jumps to the chosen option's own timeline point, dims every incorrect option to
            // 0.25, and stops any fruit still wiggling. Every fruit needs a
            // Game_612_InteractionManager.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer currentData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                if (!currentData.InteractionOptionData.IsCorrect)
                {
                    FadeOutOptionSprites(currentData, effectManagerInstance.FadeSpeed, 0.25f);
                }
            }
            foreach (GameObject go in fruits[uniGameControllerInstance.CurrentChallengeId - 1].FruitList)
            {
                if (go.GetComponent<Game_612_InteractionManager>().WiggleCorputine != null)
                {
                    go.GetComponent<Game_612_InteractionManager>().FruitWiggleStop();
                }
            }
        }
        else
        {
            // A wrong answer below the skip threshold plays the failed prompt.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeFailedPromptTime);
        }
    }

    public async override void CorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();
        // When the challenge is done, the correct options dim, the basket sprites and fruits fade
        // to 0 over 0.35 s and scales reset. After 0.8 s, it either advances through the progress
        // delegate, pauses for input, or jumps to the skip or special-animation point.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer currentData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                if (currentData.InteractionOptionData.IsCorrect)
                {
                    FadeOutOptionSprites(currentData, effectManagerInstance.FadeSpeed, 0.25f);
                }
            }
            StartCoroutine(effectManagerInstance.FadeSprite(basketNumberObject, 0.35f, 0f));
            StartCoroutine(effectManagerInstance.FadeSprite(basketEquation, 0.35f, 0f));
            FadeFruits(0f);

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localScale = Vector3.one;
            }
            await WaitForSecondAsync(0.8f);
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                AddChallengeProgressData(challengeStartTime, System.DateTime.Now.ToString());
                CallChallengeUpdateDelgate(false);
            }
            else if (uniGameControllerInstance.GameData.IsInputRequiredForSpecialAnimation)
            {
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
        else
        {
            // Not finished yet: option input reopens and the idle timer restarts from now.
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            // The chained assignment gives both the challenge start time and the last touch time
            // the same current time.
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }

    public override void StartEndGameAnimation()
    {
        // Hides the tree and fades every option before jumping to the end-game part of the
        // timeline.
        FadeTree(0f);
        FadeAllOptions(0.35f);
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(uniGameControllerInstance.GameData.EndGameStartTimeOnTimeline);
    }

    public async override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer currentData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(currentData, 0.75f, 0f);
            }
        }
        // Stops running wiggles so no fruit is left rotated while it fades out.
        foreach (GameObject go in fruits[uniGameControllerInstance.CurrentChallengeId - 1].FruitList)
        {
            if (go.GetComponent<Game_612_InteractionManager>().WiggleCorputine != null)
            {
                go.GetComponent<Game_612_InteractionManager>().FruitWiggleStop();
            }
        }
        StartCoroutine(effectManagerInstance.FadeSprite(basketNumberObject, 0.75f, 0f));
        StartCoroutine(effectManagerInstance.FadeSprite(basketEquation, 0.75f, 0f));
        foreach (GameObject go in fruits[uniGameControllerInstance.CurrentChallengeId - 1].FruitList)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(go.GetComponent<SpriteRenderer>(), 0.75f, 0f));
        }
        foreach (GameObject go in fruits[uniGameControllerInstance.CurrentChallengeId - 1].BasketFruitList)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(go.GetComponent<SpriteRenderer>(), 0.75f, 0f));
        }
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer currentData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            FadeOutOptionSprites(currentData, effectManagerInstance.FadeSpeed, 0.25f);
        }
        // The 0.8 s wait is longer than the 0.75 s fades started above, so they have finished
        // before SkipAnimFinished runs.
        await WaitForSecondAsync(0.8f);
        SkipAnimFinished();
    }

    public async void CheckForDDCorrectAnswerNew(GameObject optionObj)
    {
        // Every drop counts toward the basket, wherever the fruit is released. The dragged fruit
        // is hidden and its stored transform restored, then after 0.05 s the next basket fruit
        // appears. This relies on the drops never exceeding BasketFruitList.Count.
        fruitBasketCounter++;
        effectManagerInstance.ResetLayerOfOption(optionObj);
        optionObj.SetActive(false);
        effectManagerInstance.SetInitialTransformValueOfOption(optionObj);
        await WaitForSecondAsync(0.05f);
        fruits[uniGameControllerInstance.CurrentChallengeId - 1].BasketFruitList[fruitBasketCounter].SetActive(true);
        // Ends the drag phase when the last basket fruit appears. With four basket fruits, the
        // fourth drop sets the counter to 3, and 3 + 1 equals 4. The timeline then jumps to the
        // special animation and option input opens.
        if (fruitBasketCounter + 1 == fruits[uniGameControllerInstance.CurrentChallengeId - 1].BasketFruitList.Count)
        {
            ShowSpriteImmediately(0.35f);
            fruitDragInteraction = false;
            timeLineControllerInstance.Pause();
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);
            AcceptOptionInput();
            hostTouchCount = 0;
        }
        else
        {
            // More fruits remain, so waiting (and the idle prompt) resumes.
            canStartWaitForAnswer = true;
        }
    }

    public void FadeFruits(float FadeValue = 0)
    {
        // Fades both the draggable and the basket fruits of the current challenge over 0.35 s. The
        // default target 0 hides them, and StartChallenge passes 1 to show them.
        foreach (GameObject go in fruits[uniGameControllerInstance.CurrentChallengeId - 1].FruitList)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(go.GetComponent<SpriteRenderer>(), 0.35f, FadeValue));
        }
        foreach (GameObject go in fruits[uniGameControllerInstance.CurrentChallengeId - 1].BasketFruitList)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(go.GetComponent<SpriteRenderer>(), 0.35f, FadeValue));
        }
    }
    public void FadeTree(float FadeValue = 0)
    {
        StartCoroutine(effectManagerInstance.FadeSprite(tree.GetComponent<SpriteRenderer>(), 0.35f, FadeValue));
    }

    public void FruitSectionPause()
    {
        // Opens the drag phase and the idle prompt wait. Colliders stay as they are until
        // AcceptFruitInteraction enables them.
        PauseTimeline();
        canStartWaitForAnswer = true;
        fruitDragInteraction = true;
    }

    public void AcceptFruitInteraction()
    {
        fruitDragInteraction = true;
        ControlFruitColliders(true);
    }

    public void CallEndSequenceFruits()
    {
        // Every end-sequence object must carry Game_612FruitsMoveDown, or GetComponent returns
        // null and the call throws.
        foreach (var item in fruitsEndSequence)
        {
            item.GetComponent<Game_612FruitsMoveDown>().CallLerping();
        }
    }

    public void MoveFruitToBasket(GameObject fruitObj)
    {
        // The n-th tapped fruit goes to slot n-1 and gets n-1 as its sorting offset.
        endSequenceCounter++;
        MoveObjToAPositionNew(fruitsEndSequencePositions[endSequenceCounter].position, fruitObj, endSequenceCounter);
    }

    public void MoveObjToAPositionNew(Vector2 pos, GameObject objToMove, int Add)
    {
        // If the fruit has no TransformAnimation, the null-conditional skips both the move and the
        // arrival callback.
        objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos, (a) =>
        {
            if (a.GetComponent<UnityEngine.Rendering.SortingGroup>() != null)
            {
                a.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerName = "Foreground_Mid";
            }
            // Sorting order becomes 14 + Add + 1, so the first fruit (Add 0) gets 15 and the
            // second gets 16. Later arrivals draw above earlier ones.
            a.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 14;
            a.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = a.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder + Add + 1;
            // Reparents the fruit under the slots' shared parent so it follows that object. It
            // disables the collider so the fruit cannot be tapped again, then plays the sparkle
            // and sound at its landing spot.
            a.transform.parent = fruitsEndSequencePositions[0].parent;
            a.GetComponent<Collider2D>().enabled = false;

            outroSparkle.transform.position = a.transform.position;
            outroSparkle.Play();
            audioManagerInstance?.PlaySfxAudios(true);
            singleFruitAddedToBasket = true;
        });
    }

    public void FruitEndSequenceFade()
    {
        foreach (var item in fruitsEndSequence)
        {
            // Only fruits whose fall coroutine handle is still set fade out over 0.1 s. Colliders
            // on all of them turn off so no further taps register.
            if (item.GetComponent<Game_612FruitsMoveDown>().MovingDown != null)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(item.GetComponent<SpriteRenderer>(), 0.1f, 0f));
            }
            item.GetComponent<Collider2D>().enabled = false;
        }
        game_612_KeyboardAccessibility.UnHighlightTheObjectNew();
    }

    public void ControlFruitColliders(bool IsTrue)
    {
        // Only the current challenge's draggable fruits are affected, not the basket fruits.
        foreach (GameObject go in fruits[uniGameControllerInstance.CurrentChallengeId - 1].FruitList)
        {
            go.GetComponent<Collider2D>().enabled = IsTrue;
        }
    }

    public void PlaceBasketInHead()
    {
        // Once parented to the avatar head, the basket follows the head's movement.
        Basket.transform.parent = AvatarHead;
    }

    public void UnHighlightSame(GameObject Obj)
    {
        game_612_KeyboardAccessibility.UnHighlightTheSameObjectNew(Obj);
    }

    public void ToPlaySparkleOrNot()
    {
        // The basket sparkle plays only if at least one end-sequence fruit reached its slot.
        if (singleFruitAddedToBasket)
        {
            outroSparkleBasket.Play();
        }
    }
}
