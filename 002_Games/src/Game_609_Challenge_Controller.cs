/*
 * Runs a drag-and-drop challenge in which options are dropped onto tray targets and then checked
 * with a green button, followed by a timed tap phase. Drops reported by the interaction manager
 * reach CheckForDDCorrectAnswer, which records option ids in correctAnsId or incorrectAnsId.
 * Tapping the button calls CheckForCorrectAnswer, which grades the whole set, sends wrong options
 * back and jumps the timeline. The id lists, draggedObjects and oldLocalPos are shared with
 * Game_609_Intraction_Manager through public properties, and are indexed by option sequence id.
 * StartChallenge clears them, and StoreLocalPos must refill oldLocalPos before any option is sent
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 


/// <summary>
/// THis class controls the Game_609 challenge
/// </summary>
public class Game_609_Challenge_Controller : ChallengeController
{
    [Header("GAME 609 VARIABLES")]
    [SerializeField]
    private GameObject[] TrayArray;

    #region VARIABLES
    /// <summary>
    /// Sequence ids of options dropped on a target, each kept once. The interaction manager adds an
    /// id on release and removes it when the option is pulled off a target; a failed check also
    /// removes ids of options it sends back. FadeOutShapes and FadeInSkip use these ids as indices
    /// into both the option list and oppObj.
    /// </summary>
    [SerializeField]
    private List<int> draggedId = new List<int>();
    /// <summary>
    /// Ids of options whose drop was judged correct, each kept once, so
    /// correctAnsGivenForCurrentChallenge counts each option only once.
    /// </summary>
    [SerializeField]
    private List<int> correctAnsId = new List<int>();
    /// <summary>
    /// Ids of wrongly dropped options since the last check; a non-empty list fails the check even
    /// when enough correct drops exist, and the failure branch clears it.
    /// </summary>
    [SerializeField]
    private List<int> incorrectAnsId = new List<int>();
    /// <summary>
    /// Options resting on a target; Update enables the green button collider only while this list
    /// is non-empty.
    /// </summary>
    [SerializeField]
    private List<GameObject> draggedObjects = new List<GameObject>();
    /// <summary>
    /// Starting world positions of the options, filled by StoreLocalPos in OptionInfoHolder order
    /// and read by index when an option is sent back.
    /// </summary>
    private List<Vector3> oldLocalPos = new List<Vector3>();

    [SerializeField]
    private RewardController rewardController;
    /// <summary>
    /// Timeline time per challenge, indexed by challenge id minus one, jumped to after a fully
    /// correct check.
    /// </summary>
    [SerializeField]
    private float[] timeOfCorrectClip;

    /// <summary>
    /// Tap count raised by the cookie objects; their script stops the wait once it reaches 15.
    /// </summary>
    [SerializeField]
    public int noOfTapsClick;
    /// <summary>
    /// Set by StopGivenCourotine to end the loop in CoockisChallenegewait early.
    /// </summary>
    bool isBreak = false;

    [SerializeField]
    private GameObject ovarlayepooof;
    [SerializeField]
    public AudioClip playCrunchAudio;
    #endregion

    #region PROPERTIES
    /// <summary>
    /// Public wrappers so the interaction manager can read and change the shared lists and button
    /// sprites.
    /// </summary>
    public List<UnityEngine.GameObject> DraggedObjects { get => draggedObjects; set => draggedObjects = value; }
    public List<ListOfOpp> Targets { get => TargetList; set => TargetList = value; }
    public List<int> CorrectAnsId { get => correctAnsId; set => correctAnsId = value; }
    public List<int> IncorrectAnsId { get => incorrectAnsId; set => incorrectAnsId = value; }
    public List<int> DraggedId { get => draggedId; set => draggedId = value; }
    public GameObject GreenButton { get => greenButton; set => greenButton = value; }
    public Sprite YellowButton { get => yellowButton ; set => yellowButton = value; }
    public Sprite GreenSprite { get => greenSprite; set => greenSprite = value; }
    #endregion

    #region INSPECTOR_ASSIGNABLE_VARIABLES
    [SerializeField]
    private CharacterAnimator characterAnimator;


    #endregion

    #region PRIVATE_VARIABLES
    private int ansId;
    /// <summary>
    /// Set when a failed check sent at least one option back; it selects the failed-prompt jump
    /// over the auto-complete jump, and is cleared in IncorrectAnswerFinished and ResetLists.
    /// </summary>
    private bool atLeastOneInCorrectAnsSelected = false;
    private GameObject objToMove;
    #endregion
    
    /// <summary>
    /// True from the button tap until IncorrectAnswerFinished or the next ResetLists, which keeps
    /// the green button collider off in Update.
    /// </summary>
    bool disableCollider = false;

    [Header("New Implementation:")]
    [SerializeField]
    GameObject greenButton;
    [SerializeField]
    GameObject cookieTray;
    [SerializeField]
    private Sprite yellowButton;
    [SerializeField]
    private Sprite greenSprite;

    private bool turnOffCollider;

    /// <summary>
    /// Evaluated every frame, so the button collider follows draggedObjects and disableCollider
    /// without other code toggling it.
    /// </summary>
    public override void Update()
    {
        if(draggedObjects.Count != 0 && disableCollider==false)
            GreenButton.GetComponent<Collider2D>().enabled = true;
        else
            GreenButton.GetComponent<Collider2D>().enabled = false;
        base.Update();
    }

    public override void StartChallenge()
    {
        // The lists are cleared before the base start so no ids or positions from the previous
        // challenge carry over.
        ResetLists();
        base.StartChallenge();
        for (int i = 0; i < TrayArray.Length; i++)
        {
            // Challenge ids start at 1; for id 2, only TrayArray[1] stays active.
            if (i == (uniGameControllerInstance.CurrentChallengeId - 1))
            {
                TrayArray[i].SetActive(true);
            }
            else
                TrayArray[i].SetActive(false);
        }

    }

    public override void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        // Finds which of this option's targets was hit; with several matches the last one wins,
        // and -1 means the drop missed every target of this option.
        int index = -1;
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
        {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
            {
                index = i;
            }
        }
        ansId = sequenceId;

        if (index > -1)
        {
            if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(index))
            {
                // The first correct drop of the challenge is added without a scan.
                if (correctAnsId == null || correctAnsId.Count < 1)
                {
                    correctAnsGivenForCurrentChallenge++;
                    correctAnsId.Add(sequenceId);

                }
                else
                {
                    // The scan sets println only when it reaches the last entry without a match.
                    // With correctAnsId = [2, 5], id 3 is added and counted, while id 5 breaks out
                    // at its own entry and is ignored.
                    bool println = false;
                    for (int i = 0; i < correctAnsId.Count; i++)
                    {
                        if (correctAnsId[i] == sequenceId)
                        {
                            break;
                        }
                        else if (correctAnsId[i] != sequenceId && i == correctAnsId.Count - 1 && i >= 0)
                        {
                            println = true;
                            break;
                        }
                    }
                    if (println)
                    {
                        correctAnsGivenForCurrentChallenge++;
                        correctAnsId.Add(sequenceId);
                    }
                }

                // Any correct drop switches to the happy avatar and plays its celebration.
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            }
            else
            {
                // canAddToList becomes true when the id is already stored, so a wrong id is added
                // only once.
                bool canAddToList = false;
                for (int i = 0; i < incorrectAnsId.Count; i++)
                {
                    if (incorrectAnsId[i] == sequenceId)
                    {
                        canAddToList = true; break;
                    }
                }
                if (!canAddToList)
                    incorrectAnsId.Add(sequenceId);

                // In the EntryExit experience, a wrong drop still marks the challenge complete and
                // celebrates, and the wrong option is not faded.
                if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
                {
                    challengeCompleted = true;
                    uniGameControllerInstance.SwitchAvatar(true);
                    activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                    
                }
                else
                    uniGameControllerInstance.SwitchAvatar(false);


                if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    OptionDataContainer loopNode = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId];
                    FadeOutOptionSprites(loopNode, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }

            }
            GameData.ExperianceGroup experianceType = uniGameControllerInstance.GameData.ExperianceSet;

            // Both correct and wrong drops that hit a target snap to that target's sprite object.
            // Once there, option clicks are re-enabled and the option joins draggedObjects, which
            // lets Update enable the green button.
            if (StaticGameValues.ShouldCorrectObjMoveToTarget)
            {
                collidingObj = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[index].SpriteObject;
                optionObj.GetComponent<TransformAnimation>()?.MoveTo(collidingObj.transform.position, false, (i) =>
                {
                    effectManagerInstance.ResetLayerOfOption(i);
                    {
                        StaticGameValues.LastTouchTime = Time.time; ;

                        // Waiting for an answer restarts only if the timeline is already paused.
                        if (timeLineControllerInstance.isTimelinePaused)
                            canStartWaitForAnswer = true;
                        StaticGameValues.CanClickGameOptions = true;
                        draggedObjects.Add(i);
                    };
                });
            }
        }

        else
        {
            // A drop that hit none of this option's targets passes the effect manager's initial
            // position to MoveObjToAPosition with setOppVariable true.
            MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, true);
        }
    }

    /// <summary>
    /// Grades everything dropped so far when the green button is tapped. It passes only when the
    /// correct count reaches TotalCorrectOptionsInEachChallenge and no wrong id is stored. For
    /// example, with 3 required, 3 correct and 0 wrong passes, while 3 correct and 1 wrong fails.
    /// </summary>
    public void CheckForCorrectAnswer()
    {
        // Keeps the green button collider off through the result so it cannot be tapped again
        // mid-check.
        disableCollider = true;
        SetVariablesBeforeAnswerCheck();
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge && incorrectAnsId.Count == 0)
        {
            rewardController.PlayRewardsWithAsync(greenButton.transform.position);
            challengeCompleted = true;
            ManageOptionColliderActivation(false);

            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", 1.ToString());
            // The success counter rises only for a challenge that was never failed, and in
            // tutorial mode not for challenge 1.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
            // Every option collider is switched off, so nothing can be dragged after success.
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = false;
            }
            JumpToSpecificTime(timeOfCorrectClip[uniGameControllerInstance.CurrentChallengeId - 1]);
        }

        else
        {
            wrongSelectedOnce = true;
            audioManagerInstance?.PlaySfxAudios(false);

            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", 2.ToString());
            wrongAnsGivenCount++;
            // An option goes back when it is a wrong option at all or matches a stored wrong id,
            // but only while at least one wrong id is stored; with none, the inner loop never runs
            // and nothing moves.
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                for (int j = 0; j < incorrectAnsId.Count; j++)
                {
                    if (!challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect || challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.OptionId == incorrectAnsId[j])
                    {

                        // The option's id leaves draggedId so the later fades do not treat it as
                        // placed.
                        for (int k = 0; k < draggedId.Count; k++)
                        {
                            if (draggedId[k] == challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.OptionId)
                                draggedId.RemoveAt(k);
                        }
                        atLeastOneInCorrectAnsSelected = true;
                        objToMove = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject;
                        // The option returns to the position stored for option index i;
                        // draggedObjects loses it only when the move finishes.
                        objToMove.GetComponent<TransformAnimation>()?.MoveTo(oldLocalPos[i], false, (objToMove) =>
                        {
                            StaticGameValues.LastTouchTime = Time.time;
                            draggedObjects.Remove(objToMove);
                        });

                    }
                }
            }
            // The third failed check ends the challenge through the timeout action for the
            // configured TimeoutType; the early return skips clearing incorrectAnsId.
            if (wrongAnsGivenCount == 3)
            {
                Debug.Log("outofloop");
                isChallengeTimeOut = true;
                disableCollider = true;
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
                timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType]();
                return;
            }
            else
            {
                // If nothing was sent back, too few correct drops were placed, so the
                // auto-complete section plays; otherwise the failed prompt plays.
                if (!atLeastOneInCorrectAnsSelected)
                    JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeAutoCompleteTime);
                else
                    JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeFailedPromptTime);
            }
            // Cleared so the next check sees only wrong drops made after this one.
            incorrectAnsId.Clear();
        }
    }
    /// <summary>
    /// Once enough correct drops exist, fades the wrong options and waits 0.8 seconds. It then
    /// records progress and moves on, pauses for input, or jumps to the skip or special-animation
    /// time, depending on GameData. Otherwise it reopens input for more drops.
    /// </summary>
    public override async void CorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer loopNode = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                if (!loopNode.InteractionOptionData.IsCorrect)
                {
                    FadeOutOptionSprites(loopNode, effectManagerInstance.FadeSpeed);
                }
            }
            // The wait lets the fades run before the timeline moves on; because the method is
            // async void, callers do not wait for it.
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
                    JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
                else
                {
                         
                    JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);
                }
            }
        }
        else
        {
            // Too few correct drops so far, so input is reopened and the idle timers restart from
            // now.
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            CurrentChallengeStartTime = StaticGameValues.LastTouchTime = Time.time;
        }
    }
    public void Removehandgesture(bool temp)
    {
        characterAnimator.IsHandGestureRequired = temp;
    }

    public override void QuestionFinished()
    {
        base.QuestionFinished();
        // Stops the green button pulse, which StartPulsing turns on through the same parent
        // Animator.
        greenButton.transform.parent.GetComponent<Animator>().enabled = false;
    }

    public override void PromptFinished()
    {
        base.PromptFinished();
        greenButton.transform.parent.GetComponent<Animator>().enabled = false;
    }

    /// <summary>
    /// Animates an option back to oldLocalPos[Id], using Id as the option index. It then re-enables
    /// the option's Animator, which was switched off at pick-up, restores its layer and, when
    /// setOppVariable is set, resets the drag-drop state.
    /// </summary>
    public void MoveObjToAPosition(Vector2 pos, GameObject objToMove, bool setOppVariable, int Id)
    {
        objToMove.GetComponent<TransformAnimation>()?.MoveTo(oldLocalPos[Id], (a) =>
        {
            if (a.GetComponent<Animator>() != null)
                a.GetComponent<Animator>().enabled = true;
            effectManagerInstance.ResetLayerOfOption(a);
            if (setOppVariable)
                ResetVerablesAfterDragDrop();
        });
    }

    /// <summary>
    /// Clears the failure flags so the next check starts fresh; disableCollider is reset last so
    /// Update can enable the green button again.
    /// </summary>
    public override void IncorrectAnswerFinished()
    {
        atLeastOneInCorrectAnsSelected = false;
        base.IncorrectAnswerFinished();
        disableCollider = false;
    }

    /// <summary>
    /// Swaps each dragged option for its matching oppObj and fades that object, then fades every
    /// correctly dropped option. draggedId and correctAnsId values are used directly as indices, so
    /// option id k must match oppObj[k] and OptionInfoHolder[k].
    /// </summary>
    public void FadeOutShapes()
    {
        audioManagerInstance.PlaySfxAudios(true);
        for (int i = 0; i < TargetList[uniGameControllerInstance.CurrentChallengeId - 1].oppObj.Count; i++)
        {
            for (int j = 0; j < draggedId.Count; j++)
            {

                if (draggedId[j] == i)
                {
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.SetActive(false);
                    TargetList[uniGameControllerInstance.CurrentChallengeId - 1].oppObj[i].SetActive(true);
                    StartCoroutine(effectManagerInstance.FadeSprite(TargetList[uniGameControllerInstance.CurrentChallengeId - 1].oppObj[i].GetComponent<SpriteRenderer>(), 0.75f, 0));
                }
            }
        }
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            for (int j = 0; j < correctAnsId.Count; j++)
            {
                if (correctAnsId[j] == i)
                {
                    StartCoroutine(effectManagerInstance.FadeSprite(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<SpriteRenderer>(), 0.75f, 0));
                }
            }
        }

    }
    /// <summary>
    /// Performs the same swap as FadeOutShapes, then starts a fade on every oppObj of the
    /// challenge, so swapped objects receive two fades.
    /// </summary>
    public void FadeInSkip()
    {
        for (int i = 0; i < TargetList[uniGameControllerInstance.CurrentChallengeId - 1].oppObj.Count; i++)
        {
            for (int j = 0; j < draggedId.Count; j++)
            {
                if (draggedId[j] == i)
                {
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.SetActive(false);
                    TargetList[uniGameControllerInstance.CurrentChallengeId - 1].oppObj[i].SetActive(true);
                    StartCoroutine(effectManagerInstance.FadeSprite(TargetList[uniGameControllerInstance.CurrentChallengeId - 1].oppObj[i].GetComponent<SpriteRenderer>(), 0.75f, 0));
                }
            }
        }
        for (int i = 0; i < TargetList[uniGameControllerInstance.CurrentChallengeId - 1].oppObj.Count; i++)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(TargetList[uniGameControllerInstance.CurrentChallengeId - 1].oppObj[i].GetComponent<SpriteRenderer>(), 0.75f, 0));
        }

    }
    public void StartPulsing()
    {

        greenButton.transform.parent.GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Appends each option's current world position; it must run after ResetLists so that index i
    /// lines up with OptionInfoHolder[i].
    /// </summary>
    public void StoreLocalPos()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            oldLocalPos.Add(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.position);
        }
    }
    /// <summary>
    /// Also clears disableCollider and atLeastOneInCorrectAnsSelected, so a new challenge starts
    /// with the button usable.
    /// </summary>
    private void ResetLists()
    {
        correctAnsId.Clear();
        incorrectAnsId.Clear();
        draggedObjects.Clear();
        oldLocalPos.Clear();
        draggedId.Clear();
        disableCollider = false;
        atLeastOneInCorrectAnsSelected = false;
    }
    /// <summary>
    /// For each correct id, shows the sprite object of the option's first target in its place and
    /// hides the option.
    /// </summary>
    public void ActivateTrayElements()
    {
        for (int i = 0; i < correctAnsId.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[correctAnsId[i]].TargetObjData[0].SpriteObject.SetActive(true);
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[correctAnsId[i]].InteractionObject.SetActive(false);
        }
    }
    public void PlaySparkleAudio()
    {
        audioManagerInstance.PlaySfxAudios(true);
    }

    public void PlayFittingSound()
    {
    }


    #region SECOND_PART

    [SerializeField]
    private List<ListOfOpp> TargetList;

    #endregion

    /// <summary>
    /// Pauses the timeline for the tap phase and starts a wait that jumps to a fixed timeline time
    /// afterwards.
    /// </summary>
    public void WaitForCoockiesEatChallenge()
    {
        
        timeLineControllerInstance.Pause();
        StartCoroutine(CoockisChallenegewait(614.9f));
    }
    /// <summary>
    /// Counts frame time up to 20 seconds. Setting isBreak ends the loop at the next frame, and the
    /// jump to time follows either way, so stopping early only makes the jump come sooner.
    /// </summary>
    private IEnumerator CoockisChallenegewait(double time)
    {
        float _timer = 0;
        isBreak = false;
        while (_timer < 20)
        {
            _timer += Time.deltaTime;
            if (isBreak)
            {
                break;
            }
            yield return null;
        }
             
        JumpToSpecificTime(time);
    }
     

    /// <summary>
    /// Hides the overlay and sets isBreak so the running wait exits and jumps on the next frame.
    /// </summary>
    public void StopGivenCourotine()
    {
        ovarlayepooof.SetActive(false);
        this.isBreak = true;
        StopCoroutine("CoockisChallenegewait");
    }
    public void PlayCrunchAudioClip()
    {
        audioManagerInstance.PlayAudioClip(playCrunchAudio);
    }
    public void FadeGameobject(GameObject gameObject)
    {
        StartCoroutine(effectManagerInstance.FadeSprite(gameObject.GetComponent<SpriteRenderer>(), 0.25f, 0.5f));
    }
    public void FadeIngameObject(GameObject gameObject)
    {
        StartCoroutine(effectManagerInstance.FadeInSprite(gameObject.GetComponent<SpriteRenderer>(), 0.25f));
    }
    #region INNER_CLASS

    /// <summary>
    /// Serializable wrapper so the Inspector can show a list of object lists.
    /// </summary>
    [System.Serializable]
    public class ListOfOpp
    {
        public List<GameObject> oppObj;
    }


    #endregion
}
