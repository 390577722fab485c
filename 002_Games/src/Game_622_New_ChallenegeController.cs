/*
 * Runs the interactive challenges of one game on top of the shared ChallengeController. It
 * prepares each challenge's options when the challenge starts, judges taps and drag-drops, and
 * turns each verdict into timeline jumps, rewards, sounds and avatar changes. Challenge ids are
 * 1-based and index challengeInfoHolder at id minus 1. Challenge 2 needs two correct taps,
 * challenge 5 is a drag-drop puzzle whose four slots are judged together through a green button,
 * and every other challenge needs one correct answer. Both answer checks update the shared
 * counters (correctAnsGivenForCurrentChallenge, wrongAnsGivenCount, wrongSelectedOnce,
 * challengeCompleted) and then hand off to CheckAnswer_OptionSelection, which picks what plays
 * next. A book overlay hides and disables the options while it is open, and isBookClick blocks
 * host prompts until it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;

/// <summary>
/// Works through members inherited from ChallengeController, such as uniGameControllerInstance,
/// timeLineControllerInstance, effectManagerInstance, audioManagerInstance and the answer counters,
/// so these methods change state that the base class also reads.
/// </summary>
public class Game_622_New_ChallenegeController : ChallengeController
{
    /// <summary>
    /// Star sprites used only in challenge 2. StartChallenge makes them transparent and then
    /// activates them there, deactivates them in every other challenge, and PlaySkipAnimation fades
    /// them out.
    /// </summary>
    [SerializeField]
    private GameObject[] stars;
    /// <summary>
    /// Drop slots of the challenge 5 puzzle. The green-button check counts their isCorrectObjPlaced
    /// flags, and both placement checks count isAlreadyOccupied. Each count is compared with the
    /// literal 4, not with the array length.
    /// </summary>
    public Game_622_new_TargetManager[] game_622_New_TargetManagers;
    /// <summary>
    /// Plays the reward effect at a world position once a challenge is completed with a correct
    /// answer.
    /// </summary>
    [SerializeField]
    private RewardController rewardController;
    /// <summary>
    /// Played when a correct tap does not yet complete the challenge, for example the first of the
    /// two correct taps in challenge 2.
    /// </summary>
    [SerializeField]
    private AudioClip playPositivesound;
    /// <summary>
    /// Green button of challenge 5. Its first child holds the sprite that is faded in and out, and
    /// its own Collider2D is enabled only while four slots are occupied.
    /// </summary>
    [SerializeField]
    private GameObject greenButtonOpp5;
    /// <summary>
    /// At the start of challenge 5, opp5Obj is shown and AllObj is hidden, which swaps in the
    /// puzzle group.
    /// </summary>
    [SerializeField]
    private GameObject opp5Obj;
    [SerializeField]
    private GameObject AllObj;
    /// <summary>
    /// Challenge 5 target sprites with colliders. They fade in at the start, and they are faded and
    /// disabled while the book is open.
    /// </summary>
    [SerializeField]
    private GameObject[] targetObj;
    /// <summary>
    /// Receives closebook through ReplaceBookElements, with true when the book opens and false when
    /// it closes.
    /// </summary>
    public Game_622_Keyboard_Accessibility game_622_Keyboard;
    /// <summary>
    /// Played both when the book is opened and when it is closed.
    /// </summary>
    public AudioClip greenbuttonsound;
    [SerializeField]
    private List<GameObject> targetContainerObj;
    [SerializeField]
    private GameObject closebook;

    public bool closeBookClickChange;
    public bool isletterPromotOn;
    /// <summary>
    /// True while the book overlay is open. PlayHostPrompt ignores host taps during that time.
    /// </summary>
    public bool isBookClick;
    /// <summary>
    /// Set by the placement checks when four slots are occupied, and cleared after a wrong
    /// green-button answer. While it is true, PauseTimeLineToPlayGreenButtonPrompt returns without
    /// calling QuestionFinished.
    /// </summary>
    public bool isAllObjFilled;
    /// <summary>
    /// Public copy of the inherited wrongAnsGivenCount. It is rewritten each time a penalised wrong
    /// answer increments that field.
    /// </summary>
    public int WrongAnsGivenCount { get; set; }

    [SerializeField]
    public List<Vector2> letterColliderOffset;
    [SerializeField]
    public List<Vector2> letterColliderSize;
    public override void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Method would be called when challenge would start to play
    /// </summary>
    public override async void StartChallenge()
    {        
        // Clears the public wrong-answer copy before the challenge's data is applied.
        WrongAnsGivenCount = 0;
        // Ids are 1-based, so challenge 3 reads challengeInfoHolder entry 2. The timeline is moved
        // to that challenge's start time.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        // Waits 0.05 s after the jump before firing the init delegate. Because the method is async
        // void, its caller has already returned by the time the rest runs.
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();

        // Challenge 5 swaps in the puzzle group and fades the target sprites in over 0.5 s. It
        // also brings the green button graphic only to half opacity, because FadeInSpritegame_622
        // stops at alpha 0.5; the button stays unclickable until four slots are filled.
        if (uniGameControllerInstance.CurrentChallengeId == 5)
        {
            opp5Obj.SetActive(true);
            AllObj.SetActive(false);
            for (int i = 0; i < targetObj.Length; i++)
            {
                StartCoroutine(effectManagerInstance.FadeInSprite(targetObj[i].GetComponent<SpriteRenderer>(), 0.5f));
            }
            StartCoroutine(FadeInSpritegame_622(greenButtonOpp5.transform.GetChild(0).GetComponent<SpriteRenderer>(), 0.5f));
        }

        // Challenge 2 completes only after two correct answers, and every other challenge after
        // one. Both answer checks compare the pre-incremented correctAnsGivenForCurrentChallenge
        // with this value.
        if (uniGameControllerInstance.CurrentChallengeId == 2)
        {
            uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = 2;
        }
        else
        {
            uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = 1;
        }

        // Every option sprite is first set to alpha 0. Options therefore stay invisible unless the
        // fade-in below runs or other code shows them.
        for (int x = 0; x < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; x++)
        {
            OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[x];
            Color spriteColorThirdChild = tempOption.InteractionObject.GetComponent<SpriteRenderer>().color;
            spriteColorThirdChild.a = 0.0f;
            tempOption.InteractionObject.GetComponent<SpriteRenderer>().color = spriteColorThirdChild;
        }

        // When options fade in on start, each is scaled to 1.5 on x and y (z is kept) before
        // fading. A correct tap later adds 0.2 on top of that, for example 1.5 becomes 1.7.
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                tempOption.InteractionObject.transform.localScale = new Vector3(1.5f, 1.5f, tempOption.InteractionObject.transform.localScale.z);
                FadeInOptionSprites(tempOption);
            }
        }

        // Notifies subscribers once options are prepared and before the stars are set up. With no
        // subscriber, the null-conditional call does nothing.
        Game_622_onstartChallenege?.Invoke();


        // In challenge 2 the stars are set to alpha 0 before being activated, so they appear
        // invisible until something fades them in. In other challenges they are switched off.
        if (uniGameControllerInstance.CurrentChallengeId == 2)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                Color colour = stars[i].GetComponent<SpriteRenderer>().color;

                colour.a = 0;
                stars[i].GetComponent<SpriteRenderer>().color = colour;
            }
            for (int i = 0; i < stars.Length; i++)
            {
                
                stars[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(false);
            }
        }


    }
    /// <summary>
    /// Method would be checked for dragDrop Correctness
    /// </summary>
    public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        // Searches the option's own target list for the object it touched. The index stays -1 if
        // that object is not in the list. If the same target appears twice, the last index wins.
        int interactingObjIndex = -1;
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
        {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
            {
                interactingObjIndex = i;
            }
        }
        // There are three outcomes: a listed target that accepts the drop, a listed target that
        // rejects it, or an unlisted object. The last two send the option back to its saved start
        // position and scale.
        if (interactingObjIndex > -1)
        {
            if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(interactingObjIndex))
            {
                // A correct drop snaps the option onto the target only when
                // ShouldCorrectObjMoveToTarget is set. Otherwise this method leaves the option
                // where it was dropped.
                if (StaticGameValues.ShouldCorrectObjMoveToTarget)
                {
                    MoveObjToAPosition(collidingObj.transform.position, optionObj, true);
                    // If the slot's collidingObj is some other, non-null object, that occupant is
                    // sent back to its start position and scale, so a slot ends up showing only
                    // the newly dropped option. The occupant is read from the target manager as it
                    // stands when this line runs.
                    if (optionObj != collidingObj.GetComponent<Game_622_new_TargetManager>().collidingObj && collidingObj.GetComponent<Game_622_new_TargetManager>().collidingObj != null)
                    {
                        MoveObjToAPosition(collidingObj.GetComponent<Game_622_new_TargetManager>().collidingObj.GetComponent<Game_622_New_InteractionManager>().ObjInitailPos, collidingObj.GetComponent<Game_622_new_TargetManager>().collidingObj, true);

                        collidingObj.GetComponent<Game_622_new_TargetManager>().collidingObj.transform.localScale = collidingObj.GetComponent<Game_622_new_TargetManager>().collidingObj.GetComponent<Game_622_New_InteractionManager>().ObjInitialScale;
                    }
                }
                     
            }
            else
            {
                // A rejected drop returns the option and restores the scale saved by its
                // Game_622_New_InteractionManager.
                MoveObjToAPosition(optionObj.GetComponent<Game_622_New_InteractionManager>().ObjInitailPos,optionObj,true);
                optionObj.transform.localScale = optionObj.GetComponent<Game_622_New_InteractionManager>().ObjInitialScale;

                // A nonzero TargetObjIntTime gives this wrong target its own feedback. The wrong
                // sound plays, and after 0.5 s the timeline jumps to that time. A value of 0 means
                // the option just returns with no sound or jump.
                if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime != 0)
                {
                    audioManagerInstance?.PlaySfxAudios(false);
                    await WaitForSecondAsync(0.5f);
                    JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime);
                }

            }

        }
        else
        {
            // The option touched nothing in its target list, so it only goes back to its start
            // position and scale.
            MoveObjToAPosition(optionObj.GetComponent<Game_622_New_InteractionManager>().ObjInitailPos, optionObj, true);
            optionObj.transform.localScale = optionObj.GetComponent<Game_622_New_InteractionManager>().ObjInitialScale;
        }
    }

    /// <summary>
    /// Used to move option to a particular position
    /// </summary>
    public override void MoveObjToAPosition(Vector2 pos, GameObject objToMove, bool setOppVariable)
    {
        // Movement happens only if the object has a TransformAnimation. The callback runs on
        // arrival: it re-enables any Animator, restores the option's render layer and, when
        // setOppVariable is true, resets the shared drag-drop state. The challenge 5 wrong-answer
        // path passes false, so those returns leave that state untouched.
        objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos, (a) => {
            if (a.GetComponent<Animator>() != null)
            {
                a.GetComponent<Animator>().enabled = true;
            }

            effectManagerInstance.ResetLayerOfOption(a);
            if (setOppVariable)
            {
                ResetVerablesAfterDragDrop();
            }
            
        });
    }
    /// <summary>
    /// Checks for Correct Answer When 4 blanks spaces are filled
    /// </summary>
    public void CheckForCorrectAnswerForGreenButton(int itemSeqId)
    {
         bool tempIsCorrect;
       


        // itemSeqId does not decide correctness here. It still selects the option whose visibility
        // flag, sprites and TappedOnce are used below, and its 1-based number is what gets
        // reported.
        bool shouldItemStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        // The verdict ignores the tapped item's own IsCorrect. It is true only when exactly four
        // slots report isCorrectObjPlaced. For example, three correct slots and one wrong slot
        // give false.
        int correctItemsPlacedCount = 0;
        for (int i = 0; i < game_622_New_TargetManagers.Length; i++)
        {
            if (game_622_New_TargetManagers[i].isCorrectObjPlaced)
                correctItemsPlacedCount++;
        }
        if (correctItemsPlacedCount == 4)
        {
            tempIsCorrect = true;
        }
        else { 
            tempIsCorrect = false; 
        }
        if (tempIsCorrect)
        {


            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<Animator>()?.SetTrigger("S_Celebration");

            // In the first-opportunity tutorial, challenge 1 is not reported and later ids shift
            // down by one, so challenge 5 reports as 4. Otherwise the real id is used. The result
            // is "1" for correct and "0" for wrong, with itemSeqId + 1 as the option number.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            // When repeated taps are allowed, TappedOnce is cleared so the same option can be
            // answered again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            // The pre-increment counts this answer before the comparison. With a target of 1 the
            // first correct answer completes the challenge, which disables the option colliders
            // and clears TappedOnce.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;

                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // A challenge counts as a clean success only if it was completed without a penalised
            // wrong answer. In the tutorial, challenge 1 never counts.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial ||
                   (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // In EntryExit a wrong answer still marks the challenge completed and plays the
            // positive sound and celebration. correctAnsGivenForCurrentChallenge is not raised,
            // though, so the later branch treats it as not completed.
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
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            // Wrong options fade only outside EntryExit, using the effect manager's FadeSpeed and
            // FadeValue.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // A wrong answer is penalised unless this is GuidedPractice without
            // IncorrectAnswerHasPenlty. Penalised answers block the clean-success count and feed
            // the three-wrong skip.
            if ((uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice) ||
                 (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                  challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                // Increments the inherited counter and copies the new value into the public
                // property in one step. For example, a second penalised answer leaves both at 2.
                WrongAnsGivenCount = ++wrongAnsGivenCount;
            }
        }
        // Both paths end by applying option visibility and passing the verdict on.
        // CheckAnswer_OptionSelection then chooses between a reward, a retry and a skip.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldItemStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    /// <summary>
    /// Check for correct awnser when is clicked once
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {





        // Unlike the green-button check, the verdict comes straight from the tapped option's data.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldItemStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {


            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<Animator>()?.SetTrigger("S_Celebration");



            // A correct option grows by 0.2 on x and y, for example from 1.5 to 1.7, while z is
            // kept.
            tempOption.InteractionObject.transform.localScale = new Vector3(tempOption.InteractionObject.transform.localScale.x + 0.2f,
                  tempOption.InteractionObject.transform.localScale.y + 0.2f, tempOption.InteractionObject.transform.localScale.z);
            // In challenge 2 the correct option's collider is disabled, so it cannot be tapped
            // again and counted twice toward the two answers needed. The parent's child at index 1
            // also fades in over 0.4 s.
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                tempOption.InteractionObject.GetComponent<Collider2D>().enabled = false;
                StartCoroutine(effectManagerInstance.FadeInSprite(tempOption.InteractionObject.transform.parent.GetChild(1).GetComponent<SpriteRenderer>(), 0.4f));
            }
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            // Worked case for challenge 2: the first correct tap makes the count 1, which is below
            // 2, so nothing completes yet. CheckAnswer_OptionSelection then plays the positive
            // sound and keeps clicks enabled. The second correct tap makes the count 2 and
            // completes the challenge.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;

                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial ||
                   (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // Same wrong-answer handling as the green-button check: EntryExit celebrates and
            // completes, while the other sets switch the avatar and play the negative sound.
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
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // A penalty applies unless GuidedPractice data waives it. Only penalised answers count
            // toward the three-wrong skip checked in CheckAnswer_OptionSelection.
            if ((uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice) ||
                 (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                  challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                WrongAnsGivenCount = ++wrongAnsGivenCount;
            }
        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldItemStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    /// <summary>
    /// Checks for Awnser after OptionSelection
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {

        // Once the required correct count is reached, the remaining options are faded. Outside
        // EntryExit this uses FadeWrongOptions, and in EntryExit it uses FadeOtherOptions with the
        // tapped index.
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

        // A 0.1 s pause comes before branching. Since the method is async void, the answer check
        // that called it has already finished.
        await WaitForSecondAsync(0.1f);

        // The skip fires only at exactly three penalised wrong answers, and only when
        // ShouldSkipAfter3WrongAns is set. Options may fade back in first, and after FadeSpeed
        // seconds SkipAfter3WrongAns runs. A fourth wrong answer does not match.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempOption);
                }
            }

            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge & tempIsCorrect)
        {
            timeLineControllerInstance.Pause();

            // Challenge 5 jumps to its ChallangeFailedPromptTime and plays the reward at the green
            // button's position.
            if (uniGameControllerInstance.CurrentChallengeId == 5)
            {
                
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeFailedPromptTime);
                rewardController.PlayRewardsWithAsync(greenButtonOpp5.transform.position);

            }
            else
            {
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);

                // Challenge 2 plays a reward at every option marked correct, for example two
                // rewards for its two correct options. Other challenges reward only the tapped
                // option.
                if (uniGameControllerInstance.CurrentChallengeId == 2)
                {
                    for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                    {
                        if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect)
                        {
                            rewardController.PlayRewardsWithAsync(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.position);
                        }
                    }
                }
                else
                {

                    rewardController.PlayRewardsWithAsync(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.position);
                }
            }
        }
        else
        {
            // This branch covers answers that did not complete the challenge. In challenge 5 that
            // is a green-button press that was not correct. The green button then fades and is
            // disabled, isAllObjFilled is cleared, and the timeline pauses and jumps to
            // ChallengeSpecialAnimTime.
            if (uniGameControllerInstance.CurrentChallengeId == 5)
            {


                for (int i = 0; i < game_622_New_TargetManagers.Length; i++)
                {
                    
                    // Only slots without a correct object send their object back, with
                    // setOppVariable false. Correctly placed objects stay where they are.
                    if (!game_622_New_TargetManagers[i].isCorrectObjPlaced)
                    {
                        MoveObjToAPosition(game_622_New_TargetManagers[i].collidingObj.GetComponent<Game_622_New_InteractionManager>().ObjInitailPos, game_622_New_TargetManagers[i].collidingObj,false);
                        game_622_New_TargetManagers[i].collidingObj.transform.localScale = game_622_New_TargetManagers[i].collidingObj.GetComponent<Game_622_New_InteractionManager>().ObjInitialScale;
                    }
                }


                StartCoroutine(effectManagerInstance.FadeSprite(greenButtonOpp5.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>(), 0.3f, 0.5f));
                isAllObjFilled = false;
                greenButtonOpp5.GetComponent<Collider2D>().enabled = false;
                timeLineControllerInstance.Pause();
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);


            }
            else {
             
            // A correct tap that does not complete the challenge keeps options clickable and plays
            // the positive sound, with no timeline jump. A wrong tap pauses the timeline, zeroes
            // the option's rotation so the wiggle starts level, wiggles it and jumps to its
            // feedback time.
            if (tempIsCorrect)
            {
                canStartWaitForAnswer = false;
                StaticGameValues.CanClickGameOptions = true;
                audioManagerInstance.PlayAudioClip(playPositivesound);
            }
            else
            {
                timeLineControllerInstance.Pause();
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                StartCoroutine(WiggleOptionForWrongans(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform));
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }
            }
        }
    }


    /// <summary>
    /// Rotates the transform to +6 degrees about z, across to -6, then back to its entry rotation,
    /// once per cycle. These angles are absolute, not offsets from the entry rotation. With the
    /// defaults, a left phase lasts 0.4 / (4*2) = 0.05 s and the right phase 0.4 / (2*2) = 0.1 s. A
    /// cycle therefore takes 0.2 s, and two cycles fill the 0.4 s duration, plus one extra frame
    /// per phase.
    /// </summary>
    public IEnumerator WiggleOptionForWrongans(Transform optionTransform, float _wiggleDuration = 0.4f, int wiggleCycle = 2, bool infinteWiggle = false)
    {
        Quaternion initialRotation = optionTransform.rotation;
        Quaternion leftRotation = Quaternion.AngleAxis(6, Vector3.forward);
        Quaternion rightRotation = Quaternion.AngleAxis(-6, Vector3.forward);

        // Cycle counts below 1 are raised to 1, so the phase-time divisions never use zero or a
        // negative count.
        if (wiggleCycle <= 1) { wiggleCycle = 1; }

        float startTime = Time.time;
        float leftRotationTime = _wiggleDuration / (4 * wiggleCycle);
        float rightRotationTime = _wiggleDuration / (2 * wiggleCycle);
        for (int i = 0; i < wiggleCycle; i++)
        {

            while (Time.time < startTime + leftRotationTime)
            {
                // t runs from 0 toward 1. For example, 0.025 s into a 0.05 s phase gives t = 0.5,
                // which is halfway to +6 degrees.
                optionTransform.rotation = Quaternion.Lerp(initialRotation, leftRotation, (Time.time - startTime) / leftRotationTime);

                yield return null;
            }

            // Snaps to the exact end angle, because the last lerp frame usually stops short of t =
            // 1.
            Quaternion curentRot = optionTransform.rotation = leftRotation;

            yield return null;
            startTime = Time.time;
            while (Time.time < startTime + rightRotationTime)
            {
                optionTransform.rotation = Quaternion.Lerp(curentRot, rightRotation, (Time.time - startTime) / rightRotationTime);

                yield return null;
            }
            curentRot = optionTransform.rotation = rightRotation;
            yield return null;
            startTime = Time.time;
            while (Time.time < startTime + leftRotationTime)
            {
                optionTransform.rotation = Quaternion.Lerp(curentRot, initialRotation, (Time.time - startTime) / leftRotationTime);

                yield return null;
            }

            optionTransform.rotation = initialRotation;
            yield return null;
            startTime = Time.time;
            // Resetting the counter restarts the cycles. With the default two cycles the loop then
            // never exits, so an infinite wiggle runs until the coroutine is stopped.
            if (infinteWiggle)
            {
                i = 0;
            }

        }
        // Ends at zero rotation, not at the rotation the transform had on entry.
        optionTransform.rotation = Quaternion.identity;
    }
    /// <summary>
    /// Recounts the occupied slots after the book closes and updates the green button to match. It
    /// uses the same count as CheckAllObjectPlaced but never plays the green-button prompt.
    /// </summary>
    public async void CheckAllObjectPlacedNewForBookAnimation()
    {
        // Occupancy is read 0.5 s after the call, not at the moment of the call.
        await WaitForSecondAsync(0.5f);
        int filledObjCount = 0;
        for (int i = 0; i < game_622_New_TargetManagers.Length; i++)
        {
            if (game_622_New_TargetManagers[i].isAlreadyOccupied)
            {
                filledObjCount++;
            }
        }
        // Exactly four occupied slots fade the green button in and enable its collider. Any other
        // count, for example 3, fades it, disables it and clears isAllObjFilled.
        if (filledObjCount == 4)
        {
            FadeInObject(greenButtonOpp5.transform.GetChild(0).gameObject);
            greenButtonOpp5.GetComponent<Collider2D>().enabled = true;
            isAllObjFilled = true;
        }
        else
        {
            StartCoroutine(effectManagerInstance.FadeSprite(greenButtonOpp5.transform.GetChild(0).GetComponent<SpriteRenderer>(), 0.3f, 0.5f));
            greenButtonOpp5.GetComponent<Collider2D>().enabled = false;
            isAllObjFilled = false;
        }
    }
    /// <summary>
    /// Check if 4 Spaces has been filled with right or wrong option
    /// </summary>
    public async void CheckAllObjectPlaced()
    {
        // Waits 0.5 s and then counts occupied slots the same way as the book variant.
        await WaitForSecondAsync(0.5f);
        int filledObjCount = 0;
        for (int i = 0; i < game_622_New_TargetManagers.Length; i++)
        {
            if (game_622_New_TargetManagers[i].isAlreadyOccupied)
            {
                filledObjCount++;
            }
        }
        if (filledObjCount == 4)
        {
            FadeInObject(greenButtonOpp5.transform.GetChild(0).gameObject);
            greenButtonOpp5.GetComponent<Collider2D>().enabled = true;
            isAllObjFilled = true;
            // Only this variant moves on to the green-button prompt once the fourth slot is
            // filled.
            PlayPromptAfterAllOptionsFilled();
        }
        else
        {
            StartCoroutine(effectManagerInstance.FadeSprite(greenButtonOpp5.transform.GetChild(0).GetComponent<SpriteRenderer>(), 0.3f, 0.5f));
            greenButtonOpp5.GetComponent<Collider2D>().enabled = false;
            isAllObjFilled = false;
        }
    }
    /// <summary>
    /// Plays the green button prompt when 4 Space has been filled up with any of the option
    /// </summary>
    public void PlayPromptAfterAllOptionsFilled()
    {
        // The prompt starts only while the timeline is paused. If it is playing, this call does
        // nothing. canStartWaitForAnswer is cleared before the jump to the auto-complete time.
        if (timeLineControllerInstance.isTimelinePaused)
        {
            canStartWaitForAnswer = false;
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeAutoCompleteTime);
        }
    }
    /// <summary>
    /// Method would be called when clicked on Green Button
    /// </summary>
    public void PauseTimeLineToPlayGreenButtonPrompt()
    {
        // While four slots are filled this call stops here. QuestionFinished runs only when
        // isAllObjFilled is false.
        if (isAllObjFilled)
        {
            return;
        }
        QuestionFinished();
    }



    /// <summary>
    /// Signature of the parameterless event raised by StartChallenge.
    /// </summary>
    public delegate void Game_622_OnstartChallenege();


    /// <summary>
    /// Raised after option sprites are prepared and before the challenge 2 stars are set.
    /// </summary>
    public event Game_622_OnstartChallenege Game_622_onstartChallenege;
    /// <summary>
    /// method to play host character prompt on Host Character Click
    /// </summary>
    public override void PlayHostPrompt()
    {
        // Host taps count only while the timeline is paused, options are clickable and the book is
        // closed. Only the first two counted taps play a prompt; later ones still increment
        // hostTouchCount but play nothing.
        if(timeLineControllerInstance.isTimelinePaused && StaticGameValues.CanClickGameOptions && !isBookClick)
        {
            hostTouchCount++;
            if (hostTouchCount <= 2)
            {
                canStartWaitForAnswer = false;
                // GuidedPractice uses the host character prompt, and the other experience sets use
                // the message prompt.
                if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                {
                    PlayHostCharacterPrompt();
                }
                else
                {
                    PlayMessagePrompt();
                }
            }
        }
    }
    /// <summary>
    /// Method would play skip animation of the game
    /// </summary>
    public override void PlaySkipAnimation()
    {
        // Skip state is set and the visibility delegate fires before the jump to the skip time.
        // Options and stars then fade to 0 over 0.5 s, and in challenge 5 the green button and
        // targets fade through FadeObject.
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);

        for (int x = 0; x < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; x++)
        {
            OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[x];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(tempOption, 0.5f, 0);
            }
        }
        for (int i = 0; i < stars.Length; i++)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(stars[i].GetComponent<SpriteRenderer>(), 0.5f, 0));
        }
        if (uniGameControllerInstance.CurrentChallengeId == 5)
        {
            FadeObject(greenButtonOpp5.transform.GetChild(0).gameObject);
            for (int i = 0; i < targetObj.Length; i++)
            {
                FadeObject(targetObj[i]);
            }
        }
    }
    /// <summary>
    /// Use to fade an object
    /// </summary>
    public void FadeObject(GameObject obj)
    {
        // Needs a SpriteRenderer on obj itself. Children are not faded, which is why callers pass
        // the green button's child rather than the button.
        StartCoroutine(effectManagerInstance.FadeSprite(obj.GetComponent<SpriteRenderer>(), 0.2f, 0.0f));
    }
    /// <summary>
    /// Use to fadeIn an Object
    /// </summary>
    public void FadeInObject(GameObject obj)
    {
        // Fades obj's own SpriteRenderer in over 0.2 s. Like FadeObject, it does not touch
        // children.
        StartCoroutine(effectManagerInstance.FadeInSprite(obj.GetComponent<SpriteRenderer>(), 0.2f));
    }
    /// <summary>
    /// Plays an audio clip Without Timeline
    /// </summary>
    public void PlayAudioLipSyncwithoutimeline(AudioClip audioClip)
    {
        audioManagerInstance.PlayAudioClipForLipSync(audioClip);
    }

    /// <summary>
    /// Holds only the most recently started wiggle. Starting another replaces the reference, so
    /// StopWiggle can stop only that latest one.
    /// </summary>
    Coroutine wiggleObjectCoroutine;
    public void WiggleObject(GameObject wiggleThis)
    {
        // Uses the default 0.4 s, two-cycle wiggle.
        wiggleObjectCoroutine = StartCoroutine(WiggleOptionGame622(wiggleThis.transform));
    }
    public void StopWiggle()
    {
        // The wiggle is started by reference, so it is stopped by that reference.
        if (wiggleObjectCoroutine != null)
        {
            // A stopped wiggle leaves the object at whatever angle it had reached, because the
            // coroutine's final rotation reset never runs.
            StopCoroutine(wiggleObjectCoroutine);
            wiggleObjectCoroutine = null;
        }
    }

    /// <summary>
    /// Wiggle
    /// </summary>
    public IEnumerator WiggleOptionGame622(Transform optionTransform, float _wiggleDuration = 0.4f, int wiggleCycle = 2, bool infinteWiggle = false)
    {
        // Same motion and timing as WiggleOptionForWrongans: +6 degrees, then -6, then back, with
        // 0.05 s, 0.1 s and 0.05 s phases under the defaults.
        Quaternion initialRotation = optionTransform.rotation;
        Quaternion leftRotation = Quaternion.AngleAxis(6, Vector3.forward);
        Quaternion rightRotation = Quaternion.AngleAxis(-6, Vector3.forward);

        if (wiggleCycle <= 1) { wiggleCycle = 1; }

        float startTime = Time.time;
        float leftRotationTime = _wiggleDuration / (4 * wiggleCycle);
        float rightRotationTime = _wiggleDuration / (2 * wiggleCycle);
        for (int i = 0; i < wiggleCycle; i++)
        {

            while (Time.time < startTime + leftRotationTime)
            {
                optionTransform.rotation = Quaternion.Lerp(initialRotation, leftRotation, (Time.time - startTime) / leftRotationTime);

                yield return null;
            }

            Quaternion curentRot = optionTransform.rotation = leftRotation;

            yield return null;
            startTime = Time.time;
            while (Time.time < startTime + rightRotationTime)
            {
                optionTransform.rotation = Quaternion.Lerp(curentRot, rightRotation, (Time.time - startTime) / rightRotationTime);

                yield return null;
            }
            curentRot = optionTransform.rotation = rightRotation;
            yield return null;
            startTime = Time.time;
            while (Time.time < startTime + leftRotationTime)
            {
                optionTransform.rotation = Quaternion.Lerp(curentRot, initialRotation, (Time.time - startTime) / leftRotationTime);

                yield return null;
            }

            optionTransform.rotation = initialRotation;
            yield return null;
            startTime = Time.time;
            if (infinteWiggle)
            {
                i = 0;
            }

        }
        // Ends level at zero rotation, whatever the entry rotation was.
        optionTransform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }


    public bool canClickTheBook = true;

    /// <summary>
    /// Opens the book overlay. It hides and disables every option and, in challenge 5, the targets
    /// and green button. It pairs with FadeInObjectsWhenClickedGreenButton, which restores them.
    /// </summary>
    public void FadeObjectsWhenClickedCloseBook()
    {

        game_622_Keyboard.ReplaceBookElements(closebook, true);
        audioManagerInstance.PlayAudioClip(greenbuttonsound);

        // Jumps to the prompt time and pauses the timeline. canStartWaitForAnswer is cleared and
        // isBookClick is set, so host taps are ignored while the book is open.
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangePromptTime);
        timeLineControllerInstance.Pause();
        canStartWaitForAnswer = false;
        isBookClick = true;
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            // An option that is its parent's only child fades by itself. With two children, both
            // fade, including the index-1 child that challenge 2 fades in on a correct tap.
            // Parents with more children fade nothing here.
            if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.childCount == 1)
            {
                FadeObject(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject);
            }
            else if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.childCount == 2)
            {
                FadeObject(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.GetChild(0).gameObject);
                FadeObject(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.GetChild(1).gameObject);
            }

            // Every option's collider is disabled, answered or not. Closing the book decides which
            // colliders come back.
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = false;





        }
        // In challenge 5 the targets and green button are also faded and disabled, so no drop or
        // press can happen under the book.
        if (uniGameControllerInstance.CurrentChallengeId == 5)
        {
            for (int i = 0; i < targetObj.Length; i++)
            {
                FadeObject(targetObj[i]);
                targetObj[i].GetComponent<Collider2D>().enabled = false;
            }
            FadeObject(greenButtonOpp5.transform.GetChild(0).gameObject);
            greenButtonOpp5.GetComponent<Collider2D>().enabled = false;
        }

    }
    /// <summary>
    /// Closes the book. The timeline resumes only after 0.7 s, and isBookClick is cleared at the
    /// same point, so host taps stay blocked during the wait.
    /// </summary>
    public async void FadeInObjectsWhenClickedGreenButton()
    {
        game_622_Keyboard.ReplaceBookElements(closebook, false);
        audioManagerInstance.PlayAudioClip(greenbuttonsound);
        await WaitForSecondAsync(0.7f);
        timeLineControllerInstance.Play();
        isBookClick = false;

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.childCount == 1)
            {
                FadeInObject(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject);
            }
            else if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.childCount == 2)
            {
                FadeInObject(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.GetChild(0).gameObject);
                // The index-1 child reappears only in challenge 2 and only for options whose
                // isObjectClicked is set, which matches what a correct tap had revealed.
                if (uniGameControllerInstance.CurrentChallengeId == 2)
                {
                    if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Game_622_New_InteractionManager>().isObjectClicked)
                    {
                        FadeInObject(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.GetChild(1).gameObject);
                    }
                }
            }

            // Wrong options get their colliders back. Correct options get theirs back only while
            // they have not been clicked, so an answered correct option stays locked.
            if (!challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = true;

            }
            if (!challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Game_622_New_InteractionManager>().isObjectClicked &&
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = true;
            }

            
        }
        if (uniGameControllerInstance.CurrentChallengeId == 5)
        {
            for (int i = 0; i < targetObj.Length; i++)
            {
                FadeInObject(targetObj[i]);
                targetObj[i].GetComponent<Collider2D>().enabled = true;
            }
            // Recounts the slots to restore the green button's state, without replaying its
            // prompt.
            CheckAllObjectPlacedNewForBookAnimation();
        }
    }
    /// <summary>
    /// fadeIn a Sprite
    /// </summary>
    public IEnumerator FadeInSpritegame_622(SpriteRenderer objectSprite, float duration)
    {
        // Lerps from the current colour to the same colour at alpha 0.5. For example, starting
        // from alpha 0 over 0.5 s, the alpha is 0.25 at 0.25 s. The final line sets 0.5 exactly,
        // and a starting alpha above 0.5 fades down instead.
        Color initialColour = objectSprite.color;
        Color spriteColour = objectSprite.color;
        spriteColour.a = 0.5f;

        float startTime = Time.time;
        while (Time.time < startTime + duration)
        {
            objectSprite.color = Color.Lerp(initialColour, spriteColour, (Time.time - startTime) / duration);

            yield return null;
        }
        Color fadeSpriteColour = objectSprite.color;
        fadeSpriteColour.a = 0.5f;
        objectSprite.color = fadeSpriteColour;
    }
}
