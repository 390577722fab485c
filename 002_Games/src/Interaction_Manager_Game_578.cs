/*
 * Handles one game option, which is either tapped as an answer or dragged onto target objects,
 * depending on the serialized optionType. A mouse drag runs OnMouseDown, then OnMouseDrag each
 * frame, then OnMouseUp. The down step records the grab offset, the drag step moves the piece and
 * picks the nearest touched target as collidingObj (its first child is shown as a highlight), and
 * the up step asks the challenge controller whether that target is accepted. setPos remembers
 * whether the piece rests on a target, and that decides where a rejected drop is sent.
 * InteractionManagerForAccessibility repeats the target search for keyboard moves.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Interaction_Manager_Game_578 : InteractionManager
{
    /// <summary>
    /// Set in the inspector. Every mouse handler and the keyboard entry point compare against it to
    /// decide whether this object is dragged or only tapped.
    /// </summary>
    [SerializeField]
    OptionType optionType;

    /// <summary>
    /// Challenge controller found once in Awake. It owns the challenge data, the dragged-object
    /// records and the green button state read by the handlers below.
    /// </summary>
    Challenge_Controller_Game_578 controllerInstance;

    protected GameController uniGameControllerInstance;
    /// <summary>
    /// Time.time of the last press. OnMouseUpAsButton compares it on release to tell a short tap
    /// from a hold.
    /// </summary>
    float buttonPressTime;
    /// <summary>
    /// True once the controller accepted a drop on a target. It is cleared when the piece is sent
    /// back to its initialPositionObjects entry.
    /// </summary>
    public bool setPos;
    /// <summary>
    /// Set on pick-up and cleared on every release. The drag loops only re-enable a recorded
    /// target's collider while it is true.
    /// </summary>
    public bool isdragging;
    public override void Awake()
    {
        // Scene managers are looked up by type once. setPos starts false, so the first pick-up
        // reads the option's transform through GetTransformValueOfOption.
        gameControllerInstance = FindObjectOfType<GameController>();
        effectManagerInstance = FindObjectOfType<VisualEffetManager>();
        audioManagerInstance = FindObjectOfType<AudioManager>();
        controllerInstance = FindObjectOfType<Challenge_Controller_Game_578>();
        uniGameControllerInstance = GameObject.FindAnyObjectByType<GameController>();
        setPos = false;


    }


    /// <summary>
    /// Left empty, so the base class's stay handling does not run for this option. Targets are
    /// found with IsTouching during the drag instead.
    /// </summary>
    protected override void OnTriggerStay2D(Collider2D collision)
    {

    }

    protected override void OnTriggerExit2D(Collider2D collision)
    {


        // Leaving a collider tagged "GameOptions" keeps the current target. Leaving any other
        // collider drops it.
        if (collision.gameObject.tag != "GameOptions")
        {
            collidingObj = null;
        }
    }


    /// <summary>
    /// Target of the last accepted drop, set in OnMouseUp.
    /// </summary>
    public GameObject comparingObj;
    public override void OnMouseDown()
    {
        // Both times are recorded before the guard, so even a press that is then ignored updates
        // the timing values.
        buttonPressTime = Time.time;
        StaticGameValues.LastTouchTime = Time.time;

        if (!StaticGameValues.CanClickGameOptions || optionType != OptionType.DragDrop)
        {
            return;
        }
        // The shouldMove guard makes a second press during an active drag do nothing.
        if (shouldMove == false)
        {
            shouldMove = true;
            isdragging = true;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            controllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(gameObject);
            // Only a piece that is not placed has its transform read here. A placed piece dropped
            // off target returns to controllerInstance.initialPositionObjects instead.
            if (!setPos)
            {
                effectManagerInstance.GetTransformValueOfOption(gameObject);
            }



            // Disabling the Animator stops any animation on the option while it is carried.
            if (gameObject.GetComponent<Animator>() != null)
            {
                gameObject.GetComponent<Animator>().enabled = false;
            }
            // The offset keeps the grab point under the cursor instead of snapping the center to
            // it. Example: cursor x 3.0 and piece x 2.5 give offsetX 0.5; when the cursor later
            // reaches 4.0, the drag step puts the piece at 3.5.
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;


        }
    }

    public override void OnMouseDrag()
    {
        if (!StaticGameValues.CanClickGameOptions || optionType != OptionType.DragDrop)
        {
            return;
        }
        if (shouldMove == true)
        {

            StaticGameValues.LastTouchTime = Time.time;

            Vector2 mousePos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            // z is kept, so the sorting depth set on pick-up is not changed by dragging.
            transform.position = new Vector3(mousePos.x - offsetX, mousePos.y - offsetY, transform.position.z);
            
            // For the record that links this piece to a target (obj.name), that target's collider
            // is re-enabled once it is no longer the chosen target, so it can be touched again.
            // break stops after the first matching record.
            foreach (Challenge_Controller_Game_578.DraggedObjectData obj in controllerInstance.draggedObjectDataList)
            {
                if (isdragging &&  obj.optionobj == gameObject && obj.name != collidingObj)
                {
                    obj.name.GetComponent<BoxCollider2D>().enabled = true;
                    break;
                }
                
            }

            // The loop bound and the body both read the current challenge's targets.
            for (int j = 0; j < controllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData.Length; j++)
            {
                // Every option is tested against the target list of option 0 in the current
                // challenge. CurrentChallengeId is 1-based, so challenge 1 reads index 0.
                TargetObjData tempObject = controllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData[j];
                // Touching targets are added once. Targets that no longer touch are removed and
                // unhighlighted, so after the loop the list matches the current overlap.
                if (GetComponent<BoxCollider2D>().IsTouching(tempObject.TargetObject.GetComponent<BoxCollider2D>()))//incase of touch
                {
                    if (!MultipleObjectList.Contains(tempObject))//incase of touch
                    {
                        MultipleObjectList.Add(tempObject);
                    }
                }
                else if (MultipleObjectList.Contains(tempObject))//incase of not touch but in the list
                {
                    MultipleObjectList.Remove(tempObject);
                    unHighlightAllObjects(false, tempObject);
                }
            }
            
            // When several targets touch, the nearest target center wins. Example: distances 1.2
            // and 0.8 pick the second entry; it is highlighted and the first is unhighlighted.
            if (MultipleObjectList.Count > 1) //these are forobjects which are overlapping eachoter 
            {
                List<float> distanceList = new List<float>();

                for (int k = 0; k < MultipleObjectList.Count; k++)// we are first storing the distance separately in a different list
                {
                    distanceList.Add(Vector2.Distance(transform.position, MultipleObjectList[k].TargetObject.transform.position));
                }

                for (int l = 0; l < MultipleObjectList.Count; l++)
                {
                    // The same distance is recomputed, so equality with the minimum is exact. On a
                    // tie the earlier entry wins because the loop breaks at its first match.
                    if (Vector2.Distance(transform.position, MultipleObjectList[l].TargetObject.transform.position) == distanceList.Min())
                    {
                        collidingObj = MultipleObjectList[l].TargetObject;
                        collidingObj.transform.GetChild(0).gameObject.SetActive(true);
                        for (int m = 0; m < MultipleObjectList.Count; m++)
                        {
                            if (l != m)
                            {
                                unHighlightAllObjects(false, MultipleObjectList[m]);
                            }
                        }

                        break;
                    }
                }
            }
            else if (MultipleObjectList.Count == 1)//when only single objects are overlapping
            {

                // A single touched target becomes the drop target and is highlighted without any
                // distance check.
                collidingObj = MultipleObjectList[0].TargetObject;
                collidingObj.transform.GetChild(0).gameObject.SetActive(true);

            }
            else//when no target object is touched
            {
                // With no touch the target is cleared, so a release at this point is handled as a
                // drop on nothing.
                collidingObj = null;
            }
        }
    }
    
    private void OnCollisionExit(Collision collision)
    {
        
        // Also clears the target when a 3D collision with it ends.
        if(collision.gameObject == collidingObj)
        {
            collidingObj=null;
        }
    }
    
    public override void OnMouseUp()
    {
        // Cleared before the guards, so every release ends the collider re-enable behaviour of the
        // drag loops.
        isdragging = false;
        if (StaticGameValues.CanClickGameOptions)
        {
            if (shouldMove == true && optionType == OptionType.DragDrop)
            {
                // Every touched target loses its highlight on release, whichever one was chosen.
                // The list itself is not cleared; the next drag's touch check removes stale
                // entries.
                if(MultipleObjectList.Count > 0)
                {
                    for (int n = 0; n < MultipleObjectList.Count; n++)
                    {
                        unHighlightAllObjects(false, MultipleObjectList[n]);
                    }
                }
                 
                StaticGameValues.LastTouchTime = Time.time;

                effectManagerInstance.ResetLayerOfOption(gameObject);
               
                // The controller is prepared before either the answer check or a move back.
                controllerInstance.SetVariablesBeforeAnswerCheck();

                
                if (collidingObj != null)
                {

                    // CheckIfTargetObj decides whether this target is accepted for this option's
                    // sequanceId. Only then is the piece marked placed, the answer checked and
                    // comparingObj set.
                    if (controllerInstance.CheckIfTargetObj(collidingObj, sequanceId))
                    {
                        setPos = true;
                        controllerInstance.CheckForDDCorrectAnswer(gameObject, collidingObj, sequanceId);
                        comparingObj = collidingObj;

                    }
                    else
                    {
                        // A rejected drop on a piece that is not placed slides it back to the
                        // saved start position.
                        if (!setPos)
                        {
                           
                            controllerInstance.MoveObjToAPosition(effectManagerInstance.InitialObjPos, gameObject, true);
                        }
                        else
                        {
                            
                            // A rejected drop on a placed piece takes it off its target. The piece
                            // returns to its initialPositionObjects slot, its record is removed
                            // and that target's collider is turned back on so another piece can
                            // use it.
                            setPos = false;
                            controllerInstance.MoveObjToAPositionNew(controllerInstance.initialPositionObjects[sequanceId], gameObject, true);
                            foreach (Challenge_Controller_Game_578.DraggedObjectData obj in controllerInstance.draggedObjectDataList)
                            {
                                if (obj.optionobj == gameObject)
                                {
                                    obj.name.GetComponent<BoxCollider2D>().enabled = true;
                                    // The removal inside foreach is followed by break, so the
                                    // enumerator is never advanced after the list changes.
                                    controllerInstance.draggedObjectDataList.Remove(obj);
                                    // With exactly 4 records left after the removal,
                                    // JumpToGreenBtn runs. Any other count hides the green button,
                                    // disables its collider and clears isgreenbtnpromt.
                                    if (controllerInstance.draggedObjectDataList.Count == 4)
                                    {
                                        controllerInstance.JumpToGreenBtn();
                                    }
                                    else
                                    {
                                        controllerInstance.greenbtn.SetActive(false);
                                        controllerInstance.greenbtn.GetComponent<Collider2D>().enabled = false;
                                        controllerInstance.isgreenbtnpromt = false;
                                    }
                                    break;
                                }
                            }
                        }


                    }
                }
                else
                {
                    // A drop on nothing follows the same return rules as a rejected target. Here
                    // setPos is cleared after the record is removed.
                    if (!setPos)
                    {
                        controllerInstance.MoveObjToAPosition(effectManagerInstance.InitialObjPos, gameObject, true);
                    }
                    else
                    {
                        
                        controllerInstance.MoveObjToAPositionNew(controllerInstance.initialPositionObjects[sequanceId], gameObject, true);
                        foreach (Challenge_Controller_Game_578.DraggedObjectData obj in controllerInstance.draggedObjectDataList)
                        {
                            if (obj.optionobj == gameObject)
                            {
                                obj.name.GetComponent<BoxCollider2D>().enabled = true;
                                controllerInstance.draggedObjectDataList.Remove(obj);
                                if (controllerInstance.draggedObjectDataList.Count == 4)
                                {

                                controllerInstance.JumpToGreenBtn();
                                }
                                else
                                {
                                    controllerInstance.greenbtn.SetActive(false);
                                    controllerInstance.greenbtn.GetComponent<Collider2D>().enabled = false;
                                    controllerInstance.isgreenbtnpromt = false;
                                }
                                break;
                            }
                        }
                        setPos = false;
                    }


                }
                // Reset only when a drag drop was handled. This lets the next press start a new
                // drag.
                shouldMove = false;
            }

        }
    }

    /// <summary>
    /// Runs three independent checks on release: a tap sound for drag options, the dragged-object
    /// pass for "ExtraOptionsOS", and the answer check for selection options.
    /// </summary>
    public override void OnMouseUpAsButton()
    {

        StaticGameValues.LastTouchTime=Time.time;


        if (gameObject.activeInHierarchy && StaticGameValues.CanClickGameOptions)
        {
            if (optionType == OptionType.DragDrop)
            {
                if (gameObject.tag =="GameOptionsDD")
                {
                    // A press shorter than 0.35 s counts as a tap. Example: pressed at 10.00 and
                    // released at 10.20 gives 0.20, so the season sound plays.
                    if(Time.time - buttonPressTime < 0.35f) 
                    {
                        controllerInstance.playSeasonSounds(gameObject);
                    }
                }
            }
        }


        if (gameObject.tag == "ExtraOptionsOS" && StaticGameValues.CanClickGameOptions)
        {
            controllerInstance.IterateDraggedObjects();
        }
        // An option already tapped once is not answered again. CurrentChallengeId minus 1 and
        // sequanceId index the current challenge's option info.
        if (!controllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TappedOnce)
        {
            if (!StaticGameValues.IsChallengeCompleted && optionType == OptionType.OptionSelection && StaticGameValues.CanClickGameOptions)
            {
                if (effectManagerInstance.IsMouseOverEffect)
                {
                    StartCoroutine(VisualEffetManager.MouseOverEffect(gameObject));
                }

                // Reached only while the challenge is unfinished, clicks are allowed and this is a
                // selection option.
                controllerInstance.CheckForCorrectAnswer(sequanceId);
            }
        }
    }
    /// <summary>
    /// Targets the piece currently touches. It is rebuilt incrementally on each drag frame and
    /// shared by the mouse and keyboard paths.
    /// </summary>
    List<TargetObjData> MultipleObjectList = new List<TargetObjData>();
    /// <summary>
    /// With ApplyAll, clears the drop target and hides child 0 of every target listed for this
    /// option's sequanceId. Otherwise it hides only the given target's child, and a null TempObject
    /// does nothing.
    /// </summary>
    public void unHighlightAllObjects(bool ApplyAll = false, TargetObjData TempObject = null)
    {
        if (ApplyAll)
        {
            collidingObj = null;
            for (int i=0; i < challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TargetObjData.Length; i++)
            {
                challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TargetObjData[i].TargetObject.transform.GetChild(0)?.gameObject.SetActive(false);
            }
        }
        else
        {
            TempObject?.TargetObject.transform.GetChild(0)?.gameObject.SetActive(false);

        }
    }


    /// <summary>
    /// Keyboard counterpart of OnMouseDrag, with the same guards, collider re-enable and
    /// nearest-target choice, but it does not move the object. The keyboard manager calls it before
    /// applying that frame's move, so targets are judged at the previous position.
    /// </summary>
    public void InteractionManagerForAccessibility()
    {
        if (!StaticGameValues.CanClickGameOptions || optionType != OptionType.DragDrop)
        {
            return;
        }
        if (shouldMove == true)
        {

            
            StaticGameValues.LastTouchTime = Time.time;


            foreach (Challenge_Controller_Game_578.DraggedObjectData obj in controllerInstance.draggedObjectDataList)
            {
                if (isdragging && obj.optionobj == gameObject && obj.name != collidingObj)
                {
                    obj.name.GetComponent<BoxCollider2D>().enabled = true;
                    break;
                }

            }

            // This shares the current-challenge loop bound of the mouse version.
            for (int j = 0; j < controllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData.Length; j++)
            {
                TargetObjData tempObject = controllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData[j];
                if (GetComponent<BoxCollider2D>().IsTouching(tempObject.TargetObject.GetComponent<BoxCollider2D>()))//incase of touch
                {
                    if (!MultipleObjectList.Contains(tempObject))//incase of touch
                    {
                        MultipleObjectList.Add(tempObject);
                    }
                }
                else if (MultipleObjectList.Contains(tempObject))//incase of not touch but in the list
                {
                    MultipleObjectList.Remove(tempObject);
                    unHighlightAllObjects(false, tempObject);
                }
            }
            
            if (MultipleObjectList.Count > 1) //these are forobjects which are overlapping eachoter 
            {
                List<float> distanceList = new List<float>();

                for (int k = 0; k < MultipleObjectList.Count; k++)// we are first storing the distance separately in a different list
                {
                    distanceList.Add(Vector2.Distance(transform.position, MultipleObjectList[k].TargetObject.transform.position));
                }

                for (int l = 0; l < MultipleObjectList.Count; l++)
                {
                    if (Vector2.Distance(transform.position, MultipleObjectList[l].TargetObject.transform.position) == distanceList.Min())
                    {
                        collidingObj = MultipleObjectList[l].TargetObject;
                        collidingObj.transform.GetChild(0).gameObject.SetActive(true);
                        for (int m = 0; m < MultipleObjectList.Count; m++)
                        {
                            if (l != m)
                            {
                                unHighlightAllObjects(false, MultipleObjectList[m]);
                            }
                        }

                        break;
                    }
                }
            }
            else if (MultipleObjectList.Count == 1)//when only single objects are overlapping
            {

                collidingObj = MultipleObjectList[0].TargetObject;
                collidingObj.transform.GetChild(0).gameObject.SetActive(true);

            }
            else//when no target object is touched
            {
                collidingObj = null;
            }
        }

    }

    /// <summary>
    /// Values stored by the serialized optionType field. DragDrop enables the drag handlers;
    /// OptionSelection enables the answer tap.
    /// </summary>
    private enum OptionType
    {
        OptionSelection = 0,
        DragDrop = 1,
    }


}
