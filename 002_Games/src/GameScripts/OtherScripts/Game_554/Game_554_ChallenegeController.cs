/*
 * Runs one DragDrop challenge whose drop zones form two groups of three. CheckForDDCorrectAnswer
 * judges each drop: a correct one moves the option into the first active zone of its group,
 * deactivates that zone and brings the next replacement option into the emptied slot. A wrong one
 * wiggles the option and either sends it back or, after three misses on one sequence, places the
 * correct option automatically. Update raises an idle prompt and ends the game once no zone is
 * active. StartChallenge disables option colliders and the first QuestionFinished enables them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using Assets.Scripts.GameScripts.OtherScripts.Game_554.Accessibility;

namespace GameScripts.OtherScripts.Game_554
{
    public class Game_554_ChallenegeController : ChallengeController
    {
        /// <summary>
        /// ValidateDropZone reads entries 0-2 for target 0 and 3-5 for target 1, so at least six
        /// are needed; a filled zone's isActive is cleared and Update ends the game when none is
        /// active.
        /// </summary>
        [SerializeField] public List<DropZone> dropZones = new List<DropZone>();
        /// <summary>
        /// Replacement options, brought in one per correct drop in the order 0, 1, 2.
        /// </summary>
        [SerializeField] public List<GameObject> nextOptions = new List<GameObject>();
        [SerializeField] float jumpTime;

        /// <summary>
        /// Shared with the MoveTo callback, which reads belongsToDropZone when the move finishes,
        /// not when the drop happened.
        /// </summary>
        int belongsToObject = -1;
        int belongsToDropZone = -1;
        /// <summary>
        /// Starts at -1 and is pre-incremented on a correct drop while below 2, giving replacement
        /// indices 0, 1 and 2 and then no more.
        /// </summary>
        int nextOptionCout = -1;
        bool gameEnd;
        /// <summary>
        /// letsSkip marks an automatic placement so no reward plays; wrongAnswerFlag keeps that
        /// placement from reporting, celebrating or counting as a success.
        /// </summary>
        bool letsSkip;
        bool wrongAnswerFlag;
        /// <summary>
        /// Both six-slot collections are indexed by sequenceId: one remembers any miss, the other
        /// counts misses toward the threshold of 3.
        /// </summary>
        List<bool> wrongAnsSelectedAtLeastOnce = new List<bool> { false, false, false, false, false, false };
        int globSeqID;
        RewardController rewards;
        int[] wrongAnsSelfCount = new int[6];
        bool callOnce;
        [SerializeField] private List<GameObject> gameObstacle;
        private int wrongAnsCount = 0;
        private GameObject wrongOption = null;
        private Game_554_AccessibilityManager accessibility;

        /// <summary>
        /// Six is the denominator of the end score in Update; the timeout categories are mapped to
        /// this controller's handlers.
        /// </summary>
        protected override void Start()
        {
            StaticGameValues.ChallengeCount = 6;
            StaticGameValues.SeqToBeChecked = 1;
            callOnce = false;
            wrongAnswerFlag = false;
            rewards = FindObjectOfType<RewardController>();
            accessibility = FindObjectOfType<Game_554_AccessibilityManager>(); 
            timeoutActionMap.Add(GameData.TimeoutCategory.Skip, PlaySkipAnimation);
            timeoutActionMap.Add(GameData.TimeoutCategory.AutoComplete, AutoCompleteChallenge);
            timeoutActionMap.Add(GameData.TimeoutCategory.NoTimeout, NoTimeoutChallenge);
        }

        public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj,
            int sequenceId)
        {
            globSeqID = sequenceId;
            // If several targets match collidingObj the last index wins; -1 means the drop hit no
            // target of this sequence.
            int interactingObjIndex = -1;
            for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                     .OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
            {
                if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                        .OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
                {
                    interactingObjIndex = i;
                    belongsToObject = i;
                }
            }

            Transform nextObjectPos;
            if (interactingObjIndex > -1)
            {
                // Reporting: with IsFirstOppTutorial, challenge 1 is never reported and challenge
                // 3 reports as 2; otherwise the number is sequenceId + 1. Nothing is reported
                // while wrongAnswerFlag is set.
                bool flag = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                    .OptionInfoHolder[sequenceId].GetObjDropResult(interactingObjIndex);
                if (flag)
                {
                    if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                    {
                        if (uniGameControllerInstance.CurrentChallengeId != 1 && wrongAnswerFlag == false)
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1",
                                (sequenceId + 1).ToString());
                    }
                    else
                    {
                        if(wrongAnswerFlag == false)
                            QuestionAnswerResult(sequenceId + 1, "1", (sequenceId + 1).ToString());
                    }
                }
                else
                {
                    // The miss is remembered even after a later correct drop, so that sequence
                    // never adds to SuccessfullCompleteChallenges.
                    wrongAnsSelectedAtLeastOnce[sequenceId] = true;
                    if (uniGameControllerInstance.GameData.IsFirstOppTutorial && wrongAnswerFlag == false)
                    {
                        if (uniGameControllerInstance.CurrentChallengeId != 1)
                        {
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0",
                                (sequenceId + 1).ToString());
                        }
                    }
                    else
                    {
                        if(wrongAnswerFlag == false)
                            QuestionAnswerResult(sequenceId + 1, "0", (sequenceId + 1).ToString());
                    }
                }

                if (flag)
                {
                    uniGameControllerInstance.SwitchAvatar(true);
                    if (wrongAnswerFlag == false)
                        activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                    // The current parent is captured before the move so the replacement takes the
                    // same slot.
                    nextObjectPos = optionObj.transform.parent.transform;
                    belongsToDropZone = ValidateDropZone(belongsToObject);
                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId]
                        .TargetObjData[interactingObjIndex].IsOccupied = true;
                    if ((wrongAnswerFlag == false) && wrongAnsSelectedAtLeastOnce[sequenceId] == false)
                        uniGameControllerInstance.SuccessfullCompleteChallenges++;
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(dropZones[belongsToDropZone].dropzone.transform.position,
                        false,
                        obj =>
                        {
                            if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                                    .OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[
                                        sequenceId]
                                    .TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
                            obj.transform.parent = dropZones[belongsToDropZone].dropzone.transform;
                            wrongAnsCount = 0;
                            ResetObjectProperty(obj, sequenceId);
                            if (nextOptionCout < 2)
                                CorrectAnsReactionAfterDrag(optionObj, nextObjectPos, ++nextOptionCout);
                            InputManager();
                        });
                }
                else
                {
                    // Game options are locked before the wiggle; the 0.4 s wait equals
                    // WiggleOption's default wiggleDuration.
                    StaticGameValues.CanClickGameOptions = false;
                    wrongOption = optionObj;
                    audioManagerInstance?.PlaySfxAudios(false);
                    WiggleChallengeOption(optionObj);
                    await WaitForSecondAsync(0.4f);
                    // The third miss on sequence 0 takes wrongAnsSelfCount[0] from 2 to 3, so the
                    // scan stops at index 0, clears it and auto-places that option. On a first
                    // miss no slot reaches 3, the scan runs to index 5 and takes the return
                    // branch.
                    wrongAnsSelfCount[sequenceId] = wrongAnsSelfCount[sequenceId] + 1;
                    for (int i = 0; i < wrongAnsSelfCount.Length; i++)
                    {
                        if (wrongAnsSelfCount[i] >= 3)
                        {
                            letsSkip = true;
                            wrongAnsSelfCount[i] = 0;
                            timeLineControllerInstance.Pause();
                            wrongOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                                .OptionInfoHolder[i]
                                .InteractionObject;
                            // With several correct targets the last one is used; with none,
                            // nothing is placed and the scan continues.
                            GameObject targetObj = null;
                            foreach (TargetObjData targObj in challengeInfoHolder[
                                         uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i]
                                         .TargetObjData
                                         .Where(t => t.IsCorrectTarget))
                            {
                                targetObj = targObj.TargetObject;
                            }

                            if (targetObj)
                            {
                                // An empty result is reported first, then the nested call runs
                                // with wrongAnswerFlag set so it neither reports again nor counts
                                // a success.
                                wrongAnswerFlag = true;
                                QuestionAnswerResult(sequenceId + 1, "", "");
                                CheckForDDCorrectAnswer(wrongOption, targetObj, globSeqID);
                                return;
                            }
                        }
                        else if (i == wrongAnsSelfCount.Length - 1)
                        {
                            // Once the scan has found no option to place, the miss returns the
                            // option and jumps the timeline.
                            MoveObjToAPositionWrongOp(effectManagerInstance.InitialObjPos, wrongOption,
                                uniGameControllerInstance.GameData.CanClickDuringWrongAnswerPrompt);
                            // A TargetObjIntTime of 0 means no jump; any other value restarts the
                            // idle timer and jumps the timeline there.
                            if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                                    .OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime !=
                                0)
                            {
                                StaticGameValues.LastTouchTime = Time.time;
                                JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1]
                                    .OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime);
                            }
                        }
                    }
                }
            }
            else
            {
                // A drop on no target is wiggled and returned through the base MoveObjToAPosition
                // without touching the miss counters.
                StaticGameValues.CanClickGameOptions = false;
                wrongOption = optionObj;
                WiggleChallengeOption(optionObj);
                await WaitForSecondAsync(0.4f);
                MoveObjToAPosition(effectManagerInstance.InitialObjPos, wrongOption,
                    uniGameControllerInstance.GameData.CanClickDuringWrongAnswerPrompt);
            }
            // Cleared at the end of every path except the auto-place return.
            wrongAnswerFlag = false;
        }

        public override void Update()
        {
            // While PromptOnce is false and more than FirstPromptDuration seconds have passed
            // since the last touch, the timer restarts and the prompt plays; PromptFinished,
            // QuestionFinished and InputManager clear PromptOnce again.
            if (uniGameControllerInstance?.CurrentChallengeId > 0 && !challengeCompleted &&
                canStartWaitForAnswer)
            {
                if (Time.time - StaticGameValues.LastTouchTime >
                    uniGameControllerInstance?.GameData?.FirstPromptDuration && !PromptOnce)
                {
                    StaticGameValues.LastTouchTime = Time.time;
                    SetVariablesForPromptTime();
                    CallOptionVisibilityDelegate();
                    PlayMessagePrompt();
                    uniGameControllerInstance?.SwitchAvatar(false);
                }
            }

            // gameEnd limits the end to one run. WrongSelectedOnce uses integer percent: 5
            // successes give 500 / 6 = 83, above 80, so false; 4 give 66, so true.
            if (dropZones.All(dropZone => !dropZone.isActive) && !gameEnd)
            {
                challengeCompleted = true;
                IsChallengeTimeout = false;
                WrongSelectedOnce = ((uniGameControllerInstance.SuccessfullCompleteChallenges * 100) /
                                     StaticGameValues.ChallengeCount) <= 80;
                AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
                gameEnd = true;
                CallEndGame();
            }
        }

        void WiggleChallengeOption(GameObject wiggleObject)
        {
            StartCoroutine(WiggleOption(wiggleObject));
        }

        private Coroutine bounceCoroutine;

        /// <summary>
        /// A running bounce is stopped before a new one starts, so only one runs at a time.
        /// </summary>
        public void BounceOption(GameObject wiggleObject)
        {
            if (bounceCoroutine != null)
            {
                StopCoroutine(bounceCoroutine);
                bounceCoroutine = null;
            }

            bounceCoroutine = StartCoroutine(BounceOnce(wiggleObject));
        }

        public void StopBounceCoroutine()
        {
            if (bounceCoroutine != null)
            {
                StopCoroutine(bounceCoroutine);
                bounceCoroutine = null;
            }
        }

        public override async void StartChallenge()
        {
            // Options are faded with FadeSprite(renderer, 0.35, 0.5); after a 0.35 s wait their
            // BoxCollider2Ds are disabled so nothing can be grabbed before QuestionFinished.
            foreach (OptionDataContainer optionObj in ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(
                    optionObj.InteractionObject.GetComponent<SpriteRenderer>(),
                    0.35f, 0.5f));
            }

            base.StartChallenge();
            await WaitForSecondAsync(0.35f);
            foreach (OptionDataContainer optionObj in ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder)
            {
                optionObj.InteractionObject.GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        public override void PromptFinished()
        {
            base.PromptFinished();
            PromptOnce = false;
        }

        public override void QuestionFinished()
        {
            base.QuestionFinished();
            PromptOnce = false;
            // callOnce limits the collider, obstacle and fade setup to the first QuestionFinished;
            // indices 0 to 2 are enabled, so OptionInfoHolder needs at least three entries.
            if (callOnce)
                return;
            callOnce = true;
            gameEnd = false;
            for (int i = 0; i < 3; i++)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i]
                    .InteractionObject.GetComponent<Collider2D>().enabled = true;
            }

            foreach (GameObject obstacle in gameObstacle)
            {
                obstacle.GetComponent<Collider2D>().enabled = true;
            }

            foreach (OptionDataContainer optionObj in ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(
                    optionObj.InteractionObject.GetComponent<SpriteRenderer>(),
                    0.35f, 1));
            }
        }

        void InputManager()
        {
            // Called from the move callback after each correct placement.
            timeLineControllerInstance.Pause();
            timeLineControllerInstance.JumpToSpecificTime(jumpTime);
            AcceptOptionInput();
            PromptOnce = false;
            audioManagerInstance.ManageBgAudioUp(); 
        }

        void ResetObjectProperty(GameObject obj, int sequenceId)
        {
            // No reward plays for an automatic placement.
            if (rewards != null)
                if(!letsSkip)
                    rewards.PlayRewardsWithAsync(obj.transform.position);
            // The placed option can no longer be dragged, and its zone leaves ValidateDropZone's
            // search and counts toward the end check in Update.
            obj.GetComponent<BoxCollider2D>().enabled = false;
            dropZones[belongsToDropZone].isActive = false;
            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId]
                .TappedOnce = true;
            // Restarting the idle timer here keeps the prompt from firing straight after a
            // placement.
            StaticGameValues.LastTouchTime = Time.time;
            canStartWaitForAnswer = true;
            StartCoroutine(effectManagerInstance.ScaleObject(obj, 0.25f,
                dropZones[belongsToDropZone].dropzone.transform.parent.localScale.x,
                dropZones[belongsToDropZone].dropzone.transform.parent.localScale.y));
            obj.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerName = "Foreground_Mid" ;
            obj.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 21;
            letsSkip = false;
        }

        public virtual void CorrectAnsReactionAfterDrag(GameObject currentObj, Transform nextObjectPos, int seqID)
        {
            // seqID must be 0 to 2. The replacement takes the vacated slot, is swapped into the
            // keyboard list, then reparented with zero local position and unit scale, made
            // clickable and faded in.
            var tempObj = nextOptions[seqID].gameObject;
            tempObj.transform.position = nextObjectPos.position;
            if (accessibility != null)
            {
                accessibility.ReplaceGameObject(currentObj, tempObj);
            }

            tempObj.transform.parent = nextObjectPos;
            tempObj.transform.localPosition = Vector3.zero;
            tempObj.transform.localScale = Vector3.one;
            tempObj.GetComponent<Collider2D>().enabled = true;
            StartCoroutine(effectManagerInstance.FadeSprite(tempObj.GetComponent<SpriteRenderer>(), 0.35f, 1));
            tempObj.SetActive(true);
            letsSkip = false;
        }

        void MoveObjToAPositionWrongOp(Vector2 pos, GameObject objToMove, bool setOppVariable)
        {
            // On arrival the Animator switched off in OnMouseDown is turned back on, layer and
            // transform are reset, and drag variables are reset only when setOppVariable is true.
            objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos, move =>
            {
                if (move.GetComponent<Animator>() != null)
                {
                    move.GetComponent<Animator>().enabled = true;
                }
                
                effectManagerInstance.ResetLayerOfOption(move);
                effectManagerInstance.SetInitialTransformValueOfOption(move);
                if (setOppVariable)
                {
                    ResetVerablesAfterDragDrop();
                }
            });
        }

        int ValidateDropZone(int index)
        {
            // Target 1 searches zones 3-5 and adds 3: with zone 3 filled and 4 active, FindIndex
            // gives 1 and the result is 4. Any index other than 0 or 1 gives zone 0.
            switch (index)
            {
                case 0:
                    return dropZones.GetRange(0, 3).FindIndex(dropZone => dropZone.isActive);
                case 1:
                    return dropZones.GetRange(3, 3).FindIndex(dropZone => dropZone.isActive) + 3;
                default:
                    return 0;
            }
        }

        async void CallEndGame()
        {
            // async void: Update does not wait for it, and gameEnd already blocks a second call.
            await WaitForSecondAsync(0.2f);
            JumpToSpecificTime(uniGameControllerInstance.GameData.EndGameStartTimeOnTimeline);
        }

        IEnumerator WiggleOption(GameObject wiggleObject, float wiggleDuration = 0.4f, int wiggleCycle = 2, bool infiniteWiggle = false)
        {
            var optionTransform = wiggleObject.transform;
            var initialRotation = Quaternion.Euler(0, 0, 0);
            var leftRotation = Quaternion.AngleAxis(6, Vector3.forward);
            var rightRotation = Quaternion.AngleAxis(-6, Vector3.forward);

            var boxCollider2D = wiggleObject.GetComponent<BoxCollider2D>();

            // The collider is off while rotating. A pass turns 6 degrees left for
            // duration/(4*cycles), right for duration/(2*cycles) and back for duration/(4*cycles):
            // with the defaults 0.05 + 0.1 + 0.05 = 0.2 s. Without infiniteWiggle the loop breaks
            // after one pass, and the option ends at zero rotation.
            if (boxCollider2D != null)
            {
                boxCollider2D.enabled = false;
                for (var i = 0; i < wiggleCycle || infiniteWiggle; i++)
                {
                    yield return RotateTo(optionTransform, leftRotation, wiggleDuration / (4 * wiggleCycle));
                    yield return RotateTo(optionTransform, rightRotation, wiggleDuration / (2 * wiggleCycle));
                    yield return RotateTo(optionTransform, initialRotation, wiggleDuration / (4 * wiggleCycle));

                    if (!infiniteWiggle)
                    {
                        break;
                    }
                }

                boxCollider2D.enabled = true;
            }
            else
            {
                Debug.LogError("BoxCollider2D component not found on the provided GameObject.");
            }
        }

        IEnumerator RotateTo(Transform objTransform, Quaternion targetRotation, float duration)
        {
            // Interpolates by the elapsed fraction of duration and snaps to the target at the end;
            // a zero duration sets it at once.
            var startRotation = objTransform.rotation;
            var startTime = Time.time;

            while (Time.time < startTime + duration)
            {
                objTransform.rotation = Quaternion.Lerp(startRotation, targetRotation,
                    (Time.time - startTime) / duration);
                yield return null;
            }

            objTransform.rotation = targetRotation;
        }
        
        public static IEnumerator BounceOnce(GameObject obj, float bounceHeight = 0.2f, float bounceDuration = 0.35f)
        {
            // Rises by bounceHeight and returns, each leg taking bounceDuration; BounceCoroutine
            // re-enables the Animator after each leg.
            var initialPosition = obj.transform.position;
            obj.GetComponent<Animator>().enabled = false;
            yield return BounceCoroutine(obj, initialPosition + new Vector3(0, bounceHeight, 0), bounceDuration);
            yield return BounceCoroutine(obj, initialPosition, bounceDuration);
        }

        
        static IEnumerator BounceCoroutine(GameObject obj, Vector3 targetPosition, float duration)
        {
            float elapsedTime = 0f;
            Vector3 startingPosition = obj.transform.position;
            // Steps by Time.deltaTime, so the last frame may fall short of the target; the final
            // assignment lands exactly on it.
            while (elapsedTime < duration)
            {
                obj.transform.position = Vector3.Lerp(startingPosition, targetPosition, elapsedTime / duration);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            obj.GetComponent<Animator>().enabled = true;
            obj.transform.position = targetPosition;
        }
    }
}
