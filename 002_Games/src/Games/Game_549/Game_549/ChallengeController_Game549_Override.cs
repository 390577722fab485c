/*
 * Runs a drag-and-drop challenge: each correct drop fills one zone of a target's pair and raises a
 * replacement option. CheckForDDCorrectAnswer matches the object hit against the dropped option's
 * targets and reports the answer. A correct option is animated into the first free zone of its
 * pair and a replacement from nextOptions rises into the slot it left; a wrong option is wiggled
 * and sent back. Update drives the idle prompt, the overall time limit, and the end of the game
 * once no drop zone is active, with gameEnd keeping the end path from running twice. Option
 * colliders stay off from StartChallenge until the first QuestionFinished.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace Games.Game_549.Game_549
{
    public class ChallengeController_Game549_Override : ChallengeController
    {
        /// <summary>
        /// Read as three pairs by ValidateDropZone: entries 0–1, 2–3 and 4–5. A zone turns inactive
        /// once filled, and Update ends the game when none is active; an empty list counts as all
        /// inactive.
        /// </summary>
        [SerializeField] public List<DropZone> dropZones = new List<DropZone>();
        
        /// <summary>
        /// Indexed 0 to 2 by CorrectAnsReactionAfterDrag; each correct drop raises the next entry
        /// into the slot the dropped option came from.
        /// </summary>
        [SerializeField] public List<GameObject> nextOptions = new List<GameObject>();

        /// <summary>
        /// Its children are particle systems, and the same random index also picks the clip from
        /// celebrationAudio, so that list needs at least as many clips as there are children.
        /// </summary>
        [SerializeField] private GameObject celebrationParticle;
        [SerializeField] private List<AudioClip> celebrationAudio;
        /// <summary>
        /// Child index used by the last celebration; -1 means none yet, so the first pick is
        /// unrestricted.
        /// </summary>
        private int previousVal = -1;


        /// <summary>
        /// gameStart is set by the first QuestionFinished and enables the time-limit check; gameEnd
        /// keeps the timeout and completion paths from both running.
        /// </summary>
        private bool gameStart;
        private bool gameEnd;
        private float gameStartTime;

        private int globSequenceId;
        /// <summary>
        /// Index in TargetObjData of the target hit by the last drop, and the drop zone chosen from
        /// it; set in CheckForDDCorrectAnswer and read by ResetObjectProperty after the move
        /// animation ends.
        /// </summary>
        private int belongsToObject = -1;
        private int belongsToDropZone = -1;

        /// <summary>
        /// Starts at -1 and is pre-incremented before use, so successive correct drops pass 0, 1
        /// and 2 to CorrectAnsReactionAfterDrag, and later drops raise nothing.
        /// </summary>
        private int nextOptionCout = -1;
        /// <summary>
        /// Guards QuestionFinished so the start-of-game setup runs only once.
        /// </summary>
        private bool callOnce;
        private GameObject wrongOption;

        [SerializeField] private List<GameObject> gameObstacle;
        // reference
        private Game_549_KeyboardAccessibilityManager dropKeyboardManagerGame549;

        
        /// <summary>
        /// Registers this game's timeout handlers and fixes the challenge count at six, the
        /// denominator of the score test in Update.
        /// </summary>
        protected override void Start()
        {
            dropKeyboardManagerGame549 = FindObjectOfType<Game_549_KeyboardAccessibilityManager>();
            
            StaticGameValues.ChallengeCount = 6;
            StaticGameValues.SeqToBeChecked = 1;

            timeoutActionMap.Add(GameData.TimeoutCategory.Skip, PlaySkipAnimation);
            timeoutActionMap.Add(GameData.TimeoutCategory.AutoComplete, AutoCompleteChallenge);
            timeoutActionMap.Add(GameData.TimeoutCategory.NoTimeout, NoTimeoutChallenge);
        }

        /// <summary>
        /// Judges a dropped option against the object it hit; async so the wrong-answer path can
        /// wait for the wiggle before sending the option back.
        /// </summary>
        public override async void CheckForDDCorrectAnswer(GameObject optionObj,
            GameObject collidingObj, int sequenceId)
        {
            globSequenceId = sequenceId;
            var interactingObjIndex = -1;

            // Keeps the last TargetObjData index whose TargetObject is the hit object, so an
            // option can be accepted on any of several targets; -1 means the drop hit nothing of
            // this option.
            for (var t = 0; t < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId]
                    .TargetObjData.Length; t++) // for allow drop on many correct zone
            {
                if (collidingObj != ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId]
                        .TargetObjData[t]
                        .TargetObject) continue;
                interactingObjIndex = t;
                belongsToObject = t;
            }

            if (interactingObjIndex > -1)
            {
                var result = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId]
                    .GetObjDropResult(interactingObjIndex);

                if (result)
                {
                    // An extra success is counted only if no wrong drop was made and the challenge
                    // is already flagged complete; with the first-time tutorial on, challenge 1 is
                    // excluded.
                    if (!wrongSelectedOnce && challengeCompleted)
                    {
                        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || 
                            uniGameControllerInstance.GameData.IsFirstOppTutorial &&
                            uniGameControllerInstance.CurrentChallengeId != 1)
                            
                            uniGameControllerInstance.SuccessfullCompleteChallenges++;
                    }

                    // With the tutorial on, challenge 1 is not reported and later challenges are
                    // reported one lower, so challenge 3 is sent as 2; the option index is sent
                    // 1-based.
                    if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                    {
                        if (uniGameControllerInstance.CurrentChallengeId != 1)
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1",
                                (sequenceId + 1).ToString());
                    }
                    else
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1",
                            (sequenceId + 1).ToString());
                }
                else
                {
                    if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                    {
                        if (uniGameControllerInstance.CurrentChallengeId != 1)
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0",
                                (sequenceId + 1).ToString());
                    }
                    else
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0",
                            (sequenceId + 1).ToString());
                }

                if (result)
                {
                    uniGameControllerInstance.SwitchAvatar(true);
                    activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

                    CorrectAnswerCelebration(collidingObj.transform);

                    // Slot the option was dragged from, captured before the move, where its
                    // replacement will appear.
                    var nextObjectPos = optionObj.transform.parent.transform;

                    // Must run before the move starts, because the arrival callback and
                    // ResetObjectProperty read belongsToDropZone.
                    belongsToDropZone =
                        ValidateDropZone(belongsToObject);

                    ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[
                        interactingObjIndex].IsOccupied = true;

                    uniGameControllerInstance.SuccessfullCompleteChallenges++;

                    // Everything after the option reaches the zone runs in this callback: show the
                    // target sprite, lock the option, raise a replacement, then hand input back.
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(
                        dropZones[belongsToDropZone].dropzone.transform.parent.position, false, (obj) =>
                        {
                            if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId]
                                    .TargetObjData[interactingObjIndex].SpriteObject)
                                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId]
                                    .TargetObjData[interactingObjIndex]
                                    .SpriteObject.SetActive(true);

                            ResetObjectProperty(obj, sequenceId);

                            if (nextOptionCout < 2) CorrectAnsReactionAfterDrag(optionObj, nextObjectPos, ++nextOptionCout);
                            dropKeyboardManagerGame549.ResetSelection();
                            InputManager();
                        });
                }
                else
                {
                    // Blocks further picks until the option returns; the 0.4 s wait matches
                    // WiggleOption's default duration.
                    StaticGameValues.CanClickGameOptions = false;

                    wrongOption = optionObj;
                    audioManagerInstance?.PlaySfxAudios(false);
                    WiggleChallengeOption(optionObj);
                    await WaitForSecondAsync(0.4f);

                    MoveObjToAPositionWrongOp(effectManagerInstance.InitialObjPos, wrongOption,
                        uniGameControllerInstance.GameData.CanClickDuringWrongAnswerPrompt);
                    dropKeyboardManagerGame549.ResetSelection();
                    // A nonzero TargetObjIntTime names a timeline point to play for this wrong
                    // target; LastTouchTime is reset so the idle prompt does not start over it.
                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[
                            interactingObjIndex].TargetObjIntTime != 0)
                    {
                        StaticGameValues.LastTouchTime = Time.time;
                        JumpToSpecificTime(
                            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId]
                                .TargetObjData[interactingObjIndex].TargetObjIntTime);
                    }
                }
            }
            else
            {
                // A drop on nothing of this option gets the same wiggle and return, but through
                // the base MoveObjToAPosition, with no wrong-answer sound or report.
                StaticGameValues.CanClickGameOptions = false;
                wrongOption = optionObj;
                WiggleChallengeOption(optionObj);
                await WaitForSecondAsync(0.4f);
                
                MoveObjToAPosition(effectManagerInstance.InitialObjPos, wrongOption,
                    uniGameControllerInstance.GameData.CanClickDuringWrongAnswerPrompt);
            }
        }

        #region Drag and Drop Functions

        /// <summary>
        /// Locks a placed option: its collider goes off so it cannot be dragged again, and its zone
        /// is marked inactive for the all-zones check in Update. It is then scaled over 0.25 s to
        /// the zone parent's scale.
        /// </summary>
        private void ResetObjectProperty(GameObject obj, int sequenceId)
        {
            obj.GetComponent<BoxCollider2D>().enabled = false;

            dropZones[belongsToDropZone].isActive = false;
            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TappedOnce = true;

            // Restarts the idle timer and re-arms prompt waiting in Update.
            StaticGameValues.LastTouchTime = Time.time;

            canStartWaitForAnswer = true;

            var localScaleX = dropZones[belongsToDropZone].dropzone.transform.parent.localScale.x;
            var localScaleY = dropZones[belongsToDropZone].dropzone.transform.parent.localScale.y;

            StartCoroutine(effectManagerInstance.ScaleObject(obj, 0.25f, localScaleX, localScaleY));

            obj.GetComponent<SortingGroup>().sortingLayerName = "Foreground_Mid";
        }

        /// <summary>
        /// Pauses the timeline at a fixed point, reopens option input and clears PromptOnce so a
        /// later idle prompt can play again.
        /// </summary>
        private void InputManager()
        {
            timeLineControllerInstance.Pause();
            timeLineControllerInstance.JumpToSpecificTime(127.800);

            AcceptOptionInput();
            PromptOnce = false;

            audioManagerInstance.ManageBgAudioUp();
        }

        /// <summary>
        /// Turns every option's collider off 0.35 s after the base start; the first
        /// QuestionFinished turns the first three back on.
        /// </summary>
        public override async void StartChallenge()
        {
            base.StartChallenge();

            await WaitForSecondAsync(0.35f);
            
            foreach (var t in ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder)
            {
                t.InteractionObject.GetComponent<BoxCollider2D>().enabled = false;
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

            // Only the first finished question starts the clock and enables options 0 to 2 and all
            // obstacles, so at least three OptionInfoHolder entries are expected.
            if (callOnce) return;

            callOnce = true;
            GameStart();

            for (var i = 0; i < 3; i++)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject
                    .GetComponent<Collider2D>().enabled = true;
            }

            foreach (var t in gameObstacle)
            {
                t.GetComponent<Collider2D>().enabled = true;
            }
        }
        #endregion


        private void GameStart()
        {
            gameStart = true;
            gameEnd = false;
            gameStartTime = Time.time;
        }

        public override void Update()
        {
            if (uniGameControllerInstance?.CurrentChallengeId > 0)
            {
                // The idle prompt fires once LastTouchTime is older than FirstPromptDuration and
                // no prompt is pending. Resetting LastTouchTime restarts the wait. With GameData
                // null, the lifted comparison is false and neither branch fires.
                if (!challengeCompleted && canStartWaitForAnswer)
                {
                    if (Time.time - StaticGameValues.LastTouchTime >
                        uniGameControllerInstance?.GameData?.FirstPromptDuration
                        && !PromptOnce)
                    {
                        StaticGameValues.LastTouchTime = Time.time;
                        SetVariablesForPromptTime();
                        CallOptionVisibilityDelegate();
                        PlayMessagePrompt();
                        uniGameControllerInstance?.SwitchAvatar(false);
                    }
                    else if (gameStart)
                    {
                        // The time limit is measured from GameStart, not from the last touch.
                        if (Time.time - gameStartTime >
                            uniGameControllerInstance?.GameData?.MaxDurationForChallenge)
                        {
                            isChallengeTimeOut = true;
                            challengeCompleted = true;
                            canStartWaitForAnswer = false;
                            // Forces release of any option still being dragged, with its collider
                            // off, so it cannot land after time runs out.
                            if (InteractionManager_Game549_Override.grabObject)
                            {
                                InteractionManager_Game549_Override.grabObject.GetComponent<Collider2D>().enabled = false;
                                InteractionManager_Game549_Override.grabObject.GetComponent<InteractionManager_Game549_Override>().OnMouseUp();
                            }
                            Input.GetMouseButtonUp(0);
                            StaticGameValues.CanClickGameOptions = false;
                            gameEnd = true;

                            foreach (var t in ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder)
                            {
                                t.InteractionObject.GetComponent<BoxCollider2D>().enabled = false;
                                t.InteractionObject.GetComponent<SortingGroup>().sortingLayerName = "Foreground_Mid";
                                t.InteractionObject.GetComponent<SortingGroup>().sortingOrder = 16;
                            }

                            // Success percentage uses integer division. Four successes give 400 /
                            // 6 = 66, which is at most 80, so WrongSelectedOnce is true; five give
                            // 83, so it is false.
                            WrongSelectedOnce =
                                (uniGameControllerInstance.SuccessfullCompleteChallenges * 100) /
                                StaticGameValues.ChallengeCount <= 80;

                            IsChallengeTimeout = false;
                            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", 1.ToString());
                            AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
                            CallEndGame();
                        }
                    }
                }
            }

            // Checked every frame whatever the challenge state; gameEnd, set here and on timeout,
            // lets it fire only once.
            if (dropZones.All(dropZone => !dropZone.isActive) && !gameEnd)
            {
                challengeCompleted = true; // only once will be called
                IsChallengeTimeout = false;

                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", 1.ToString());
                AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
                gameEnd = true;
                CallEndGame();
            }
        }

        /// <summary>
        /// Waits briefly, then clears keyboard selection, sets end-game objects and jumps the
        /// timeline to the end sequence.
        /// </summary>
        private async void CallEndGame()
        {
            await WaitForSecondAsync(0.2f);
            dropKeyboardManagerGame549. ResetSelection();
            dropKeyboardManagerGame549.EndGameObjectSetter();
            JumpToSpecificTime(uniGameControllerInstance.GameData.EndGameStartTimeOnTimeline);
        }

        /// <summary>
        /// The replacement starts at the slot's x but at y -10 and is animated up. On arrival it is
        /// parented to the slot at zero local offset, its collider is enabled, and it takes
        /// currentObj's place in the keyboard navigation list.
        /// </summary>
        public virtual void CorrectAnsReactionAfterDrag(GameObject currentObj, Transform nextObjectPos, int seqID)
        {
            var nextOptionObj = nextOptions[seqID];
            nextOptionObj.transform.position = new Vector3(nextObjectPos.position.x, -10, nextObjectPos.position.z);

            var target = nextObjectPos.position;

            nextOptionObj.SetActive(true);

            nextOptionObj.GetComponent<TransformAnimation>()?.MoveTo(target, false, nextOption =>
            {
                effectManagerInstance.ResetLayerOfOption(nextOption);
                nextOption.transform.parent = nextObjectPos;
                nextOption.transform.localPosition = Vector3.zero;
                nextOption.GetComponent<Collider2D>().enabled = true;
                dropKeyboardManagerGame549.ReplaceInList(currentObj, nextOption);
            });
        }

        
        /// <summary>
        /// Redraws the random child until it differs from the last one, so one effect does not play
        /// twice in a row, then plays the matching clip with the effect moved to the answer.
        /// </summary>
        public async void CorrectAnswerCelebration(Transform correctAnswerTransform)
        {
            var next = UnityEngine.Random.Range(0, celebrationParticle.transform.childCount);
            while (next == previousVal) next = UnityEngine.Random.Range(0, celebrationParticle.transform.childCount);
            previousVal = next;

            audioManagerInstance?.PlayAudioClip(celebrationAudio[next]);
            celebrationParticle.transform.position = correctAnswerTransform.position;
            celebrationParticle.transform.GetChild(next).GetComponent<ParticleSystem>().Play();

            await WaitForSecondAsync(0.01f);
        }

        /// <summary>
        /// On arrival, the Animator turned off at pickup runs again, the layer is reset, and the
        /// current transform is stored as the new start; drag variables reset only when
        /// setOppVariable is true.
        /// </summary>
        private void MoveObjToAPositionWrongOp(Vector2 pos, GameObject objToMove, bool setOppVariable)
        {
            objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos, (move) =>
            {
                if (move.GetComponent<Animator>())
                    move.GetComponent<Animator>().enabled = true;
                effectManagerInstance.ResetLayerOfOption(move);
                effectManagerInstance.SetInitialTransformValueOfOption(move);

                if (setOppVariable) ResetVerablesAfterDragDrop();
            });
        }

        /// <summary>
        /// Maps a target index to the first active zone in its pair. Example: index 1, with zone 2
        /// inactive and zone 3 active, gives FindIndex 1 plus 2, so 3. Cases 1 and 2 need six zones
        /// or GetRange throws, and other indices return 0.
        /// </summary>
        private int ValidateDropZone(int index)
        {
            switch (index)
            {
                case 0:
                    return dropZones.GetRange(0, 2).FindIndex(dropZone => dropZone.isActive);
                case 1:
                    return dropZones.GetRange(2, 2).FindIndex(dropZone => dropZone.isActive) + 2;
                case 2:
                    return dropZones.GetRange(4, 2).FindIndex(dropZone => dropZone.isActive) + 4;
                default:
                    return 0;
            }
        }

        void WiggleChallengeOption(GameObject wiggleObject)
        {
            StartCoroutine(WiggleOption(wiggleObject));
        }

        /// <summary>
        /// Turns the collider off while rotating to 6°, then to -6°, then back, splitting each
        /// cycle's time 1/4, 1/2 and 1/4. The defaults give steps of 0.05, 0.1 and 0.05 s. Unless
        /// infiniteWiggle is set, the loop breaks after its first pass, so one 0.2 s swing runs.
        /// </summary>
        IEnumerator WiggleOption(GameObject wiggleObject,
            float wiggleDuration = 0.4f, int wiggleCycle = 2, bool infiniteWiggle=false)
        {
            var optionTransform=wiggleObject.transform;
            var initialRotation = Quaternion.Euler(0f, 0f, 0f);
            var leftRotation = Quaternion.AngleAxis(6, Vector3.forward);
            var rightRotation = Quaternion.AngleAxis(-6, Vector3.forward);

            var boxCollider2D=wiggleObject.GetComponent<BoxCollider2D>();
            
            if (boxCollider2D != null)
            {
                boxCollider2D.enabled = false;
                for (var i = 0; i < wiggleCycle | infiniteWiggle; i++)
                {
                    yield return RotateTo(optionTransform, leftRotation, wiggleDuration / (4f * wiggleCycle));
                    yield return RotateTo(optionTransform, rightRotation, wiggleDuration / (2f * wiggleCycle));
                    yield return RotateTo(optionTransform, initialRotation, wiggleDuration / (4f * wiggleCycle));

                    if (!infiniteWiggle)
                        break;
                }
                boxCollider2D.enabled = true;
            }
            else
            {
                Debug.LogError("BoxCollider2D component not found on the provided GameObject.");
            }
        }

        /// <summary>
        /// Interpolates by elapsed fraction each frame, then sets the target exactly, so a zero
        /// duration or the last frame still ends on it.
        /// </summary>
        IEnumerator RotateTo(Transform objTransform, Quaternion targetRotation, float duration)
        {
            var startRotation = objTransform.rotation;
            float startTime = Time.time;

            while (Time.time < startTime + duration)
            {
                objTransform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - startTime) / duration);
                yield return null;
            }

            objTransform.rotation = targetRotation;
        }

        
    }
}
