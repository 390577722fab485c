/*
 * Handles dragging one option toward the current challenge's targets and dropping it. A press
 * pauses the timeline, clears the highlights and records the grab offset. Each drag frame moves
 * the option, keeps MultipleObjectList in step with the targets its collider touches, and
 * highlights the nearest one as collidingObj. On release, collidingObj goes to
 * CheckForDDCorrectAnswer; if no target is chosen, the option returns to its start.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class InteractionManager_Game_583 : InteractionManager
{
    /// <summary>
    /// Targets the option touches now; kept across frames and trimmed as contact ends.
    /// </summary>
    private List<TargetObjData> MultipleObjectList = new List<TargetObjData>();
    private GameObject tempobj;
    protected ChallangeController_Game_583 challengeControllerInstanceNew;

    public override void Awake()
    {
        base.Awake();
        // Found once so the drag code can reach SingleCall and NewLastTouchTime.
        challengeControllerInstanceNew = FindObjectOfType<ChallangeController_Game_583>();
    }

    protected override void OnTriggerStay2D(Collider2D collision)
    {
        // Only a target of the challenge (its highlight is child 0) can be the drop target; while
        // several are touched, the nearest one chosen in OnMouseDrag is kept.
        if (gameControllerInstance.CurrentChallengeId < 1 || MultipleObjectList.Count > 1 || collision.transform.childCount == 0
            || !challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData.Any(data => data.TargetObject == collision.gameObject))
        {
            return;
        }
        collidingObj = collision.gameObject;
        tempobj = collidingObj.transform.GetChild(0).gameObject;
    }
    
    public override void OnMouseDown()
    {
        // Set before the guard, so even a refused press restarts the idle prompt timer.
        StaticGameValues.LastTouchTime = Time.time;
        if (!StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
        {
            return;
        }
        if (!shouldMove)
        {
            // The first pickup starts the challenge timeout, unless QuestionFinished already did.
            if(!challengeControllerInstanceNew.SingleCall)
            {
                challengeControllerInstanceNew.SingleCall = true;
                challengeControllerInstanceNew.NewLastTouchTime = Time.time;
            }
            challengeControllerInstance.PauseTimeline();
            // Clears collidingObj and every highlight of this option's targets before a new drag
            // starts.
            unHighlightAllObjects(true);
            shouldMove = true;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(gameObject);
            effectManagerInstance.GetTransformValueOfOption(gameObject);
            
            // The Animator is switched off so it cannot drive the transform while the option
            // follows the pointer.
            if(gameObject.GetComponent<Animator>() != null)
            {
                gameObject.GetComponent<Animator>().enabled = false;
            }
            
            // Keeps the grab point under the pointer: a pointer at x 2.5 and an option at 2.0 give
            // an offset of 0.5, so moving the pointer to 4.0 puts the option at 3.5.
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
        }
    }

    public override  void OnMouseDrag()
    {
        if (!StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
        {
            return;
        }
        if (shouldMove)
        {
            // Dragging counts as activity for the idle prompt.
            StaticGameValues.LastTouchTime = Time.time;
            var pos = (Vector2)Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            // z is kept, so the option's depth does not change during the drag.
            transform.position = new Vector3(pos.x - offsetX, pos.y - offsetY, transform.position.z);

            for (int i = 0; i < challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData.Length; i++)
            {
                TargetObjData data = challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData[i];
                // Contact is tested for each target on every frame; a target no longer touched
                // leaves the list and loses its highlight.
                if (gameObject.GetComponent<Collider2D>().IsTouching(data.TargetObject.GetComponent<Collider2D>()))
                {
                    if (!MultipleObjectList.Contains(data))
                    {
                        MultipleObjectList.Add(data);
                    }
                }
                else
                {
                    if (MultipleObjectList.Contains(data))
                    {
                        MultipleObjectList.Remove(data);
                        unHighlightAllObjects(false, data);
                    }
                }
            }
            
            // With several targets touched, the first one at the minimum distance wins, e.g.
            // distances 1.2 and 0.8 pick the second; the others are unhighlighted.
            if(MultipleObjectList.Count > 1)
            {
                List<float> disatnceValues = new List<float>();
                for (int i = 0; i < MultipleObjectList.Count; i++)
                { 
                    disatnceValues.Add(Vector2.Distance(transform.position, MultipleObjectList[i].TargetObject.transform.position));
                }
                for (int i = 0; i < MultipleObjectList.Count; i++)
                { 
                    if(Vector2.Distance(transform.position, MultipleObjectList[i].TargetObject.transform.position) == disatnceValues.Min())
                    {
                        collidingObj = MultipleObjectList[i].TargetObject;
                        collidingObj.transform.GetChild(0).gameObject.SetActive(true);
                        for (int j = 0; j < MultipleObjectList.Count; j++)
                        { 
                            if(i != j)
                            {
                                unHighlightAllObjects(false, MultipleObjectList[j]);
                            }
                        }
                        break;
                    }
                }
            }
            else if(MultipleObjectList.Count == 1)
            {
                collidingObj = MultipleObjectList[0].TargetObject;
                collidingObj.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                // With no contact there is no drop target, so a release sends the option back.
                collidingObj = null;
            }
        }
    }
    
    public override void OnMouseUp()
    {
        if (!StaticGameValues.CanClickGameOptions)
        {
            return;
        }
        if (!shouldMove || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
        {
            return;
        }
        // Highlights of all touched targets are cleared before the answer is checked.
        if(MultipleObjectList.Count > 0)
        {
            for (int i = 0; i < MultipleObjectList.Count; i++)
            { 
                unHighlightAllObjects(false, MultipleObjectList[i]);
            }
        }
        StaticGameValues.LastTouchTime = Time.time;
        // Pre-check state is set before either outcome.
        challengeControllerInstance.SetVariablesBeforeAnswerCheck();
        if (collidingObj != null)
        {
            challengeControllerInstance.CheckForDDCorrectAnswer(gameObject, collidingObj, sequanceId);
        }
        else
        {
            challengeControllerInstance.MoveObjToAPosition(effectManagerInstance.InitialObjPos, gameObject, true);
        }
        // Cleared last, so drag frames do nothing until the next accepted press.
        shouldMove = false;
    }

    /// <summary>
    /// ApplyAll clears collidingObj and hides child 0 of every target of this option. Otherwise
    /// only TempObject's child 0 is hidden, and a null TempObject does nothing.
    /// </summary>
    public void unHighlightAllObjects(bool ApplyAll = false, TargetObjData TempObject = null)
    {
        if(ApplyAll)
        {
            collidingObj = null;

            for (int i = 0; i < challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TargetObjData.Length; i++)
            {
                challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TargetObjData[i].TargetObject.transform.GetChild(0)?.gameObject.SetActive(false);
            }
        }
        else
        {
            if(TempObject != null	)
            {
                TempObject.TargetObject.transform.GetChild(0)?.gameObject.SetActive(false);
            }
        }
    }
}
