using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Drag handling for a single option: tracks which targets the option overlaps, highlights the
/// nearest one, and hands the drop to the challenge controller.
/// </summary>
public class Game_555InteractionManager : InteractionManager
{
    /// <summary>
    /// Targets currently overlapped by this option, in the order they were entered.
    /// </summary>
    private List<TargetObjData> MultipleObjectList = new List<TargetObjData>();

    /// <summary>
    /// To check for any collisions with the colloder attached with another sprite 
    /// </summary>
    /// <param name="collision">Colloder that is attached with gameObject that have this script attached to</param>
    protected override void OnTriggerStay2D(Collider2D collision)
    {
        // Updated every physics step while overlapping and no target is tracked; once targets are
        // tracked, DragPart chooses the drop target.
        if (MultipleObjectList.Count == 0)
            collidingObj = collision.gameObject;
    }

    /// <summary>
    /// To check for any collisions with the colloder attached with another sprite 
    /// </summary>
    /// <param name="collision">Colloder that is attached with gameObject that have this script attached to</param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Candidate targets are always read from option 0 of the current challenge, so all options
        // are assumed to share the same target list.
        for (int i = 0; i < challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData.Length; i++)
        {
            TargetObjData Temp = challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData[i];

            if (collision.gameObject == Temp.TargetObject)
            {
                MultipleObjectList.Add(Temp);
            }
        }
    }

    /// <summary>
    /// To check if the gameObject is no more in contact with the colloder
    /// </summary>
    /// <param name="collision">Colloder that is attached with gameObject that have this script attached to</param>
    protected override void OnTriggerExit2D(Collider2D collision)
    {
        
        for (int i = 0; i < challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData.Length; i++)
        {
            TargetObjData Temp = challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData[i];

            if (collision.gameObject == Temp.TargetObject)
            {
                unHighlightAllObjects(false, Temp);
                MultipleObjectList.Remove(Temp);
            }
        }
        // Cleared on any exit, even when another target is still overlapped; the next stay or
        // DragPart call sets it again.
        collidingObj = null;
    }

    /// <summary>
    /// When the user touches the sprite
    /// </summary>
    public override void OnMouseDown()
    {
        StaticGameValues.LastTouchTime = Time.time;
        // Keeps the touch time current even when input is blocked, so the idle timer does not fire
        // while the child is tapping.
        if (!StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop) { return; }
        // shouldMove stops repeated presses from restarting the pick-up while a drag is already in
        // progress.
        if (!shouldMove)
        {
            shouldMove = true;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(gameObject);
            effectManagerInstance.GetTransformValueOfOption(gameObject);
            if (gameObject.GetComponent<Animator>() != null)
                gameObject.GetComponent<Animator>().enabled = false;
            /// <summary>
            /// calculate the distance between the position at which user has pressed in th sprite and the center position of that sprite
            /// </summary>
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;

            /// <summary>
            /// calculate the distance between the position at which user has pressed in th sprite and the center position of that sprite
            /// </summary>
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
            // Overlaps from an earlier drag are cleared so only targets entered during this drag
            // are considered.
            MultipleObjectList.Clear();
            gameObject.transform.localScale = new Vector3(0.52f, 0.52f, 0.52f);
        }
    }

    /// <summary>
    /// To move the game object while moves the mouse cursor with the help of mouse cursor
    /// </summary>
    public override void OnMouseDrag()
    {
        if (!StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop) { return; }

        if (shouldMove)
        {

            DragPart();
            StaticGameValues.LastTouchTime = Time.time;
            Vector2 objPos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            transform.position = new Vector3(objPos.x - offsetX, objPos.y - offsetY, transform.position.z);

        }
    }

    /// <summary>
    /// When user releases the game object, this method will  be called
    /// </summary>
    public override void OnMouseUp()
    {
        if (!StaticGameValues.CanClickGameOptions || !shouldMove || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop) { return; }


        StaticGameValues.LastTouchTime = Time.time;
        challengeControllerInstance.SetVariablesBeforeAnswerCheck();

        if (collidingObj != null)
        {
            // collidingObj is kept, so the overlap list can be cleared before the answer is
            // checked.
            MultipleObjectList.Clear();
            challengeControllerInstance.CheckForDDCorrectAnswer(gameObject, collidingObj, sequanceId);
        }
        else
        {
            challengeControllerInstance.MoveObjToAPosition(effectManagerInstance.InitialObjPos, gameObject, true);
        }


        // Reset last so a blocked release above leaves the drag active.
        shouldMove = false;
    }
    
    /// <summary>
    /// Makes the target at index the drop target and turns on child 0 of both its target and sprite
    /// objects as the highlight.
    /// </summary>
    public void ManageHighlights(int index)
    {
        if (index < MultipleObjectList.Count)
        {          
            collidingObj = MultipleObjectList[index].TargetObject;
            MultipleObjectList[index].TargetObject.transform.GetChild(0)?.gameObject.SetActive(true);
            MultipleObjectList[index].SpriteObject.transform.GetChild(0)?.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// With AllFalse, clears the drop target and every target's highlight; otherwise only the given
    /// target's highlight is turned off.
    /// </summary>
    public void unHighlightAllObjects(bool AllFalse = false, TargetObjData TempObject = null)
    {
        if (AllFalse)
        {
            collidingObj = null;
            for (int i = 0; i < challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData.Length; i++)
            {
                TargetObjData Temp = challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData[i];

                Temp.TargetObject.transform.GetChild(0)?.gameObject.SetActive(false);
                Temp.SpriteObject.transform.GetChild(0)?.gameObject.SetActive(false);
            }
        }
        else
        {
            if (TempObject != null)
            {
                TempObject.TargetObject.transform.GetChild(0)?.gameObject.SetActive(false);
                TempObject.SpriteObject.transform.GetChild(0)?.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called every drag frame: when two targets overlap, the closer one becomes the drop target
    /// and the other loses its highlight. Only the first two entries are compared.
    /// </summary>
    public void DragPart()
    {
        if(MultipleObjectList.Count > 1)
        {
          float  dist1 =  Vector2.Distance(gameObject.transform.position, MultipleObjectList[0].TargetObject.transform.position);
          float  dist2 =  Vector2.Distance(gameObject.transform.position, MultipleObjectList[1].TargetObject.transform.position);

            if(dist1 < dist2)
            {
                ManageHighlights(0);
                unHighlightAllObjects(false, MultipleObjectList[1]);
            }
            else
            {
                ManageHighlights(1);
                unHighlightAllObjects(false, MultipleObjectList[0]);
            }
        }
        else if(MultipleObjectList.Count == 1)
        {
            ManageHighlights(0);
        }
        else
        {
            unHighlightAllObjects(true);
        }

    }
}
