/*
 * Handles the release of a dragged option in a drag-and-drop challenge. When a drop is allowed, it
 * collects the correct targets that this object's 2D collider is touching and picks the nearest
 * one. The challenge controller then checks that target, or the object is moved back to its start
 * position if collidingObj is still null. MultipleObjectList is a field, so targets stay in it
 * between releases until a later release finds them no longer touching. Clearing shouldMove at the
 * end closes the drag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Game_607InteractionManager : InteractionManager
{
    /// <summary>
    /// Holds the correct targets this object touched on its latest release; the Contains checks
    /// before Add and Remove keep each target in it at most once.
    /// </summary>
    List<TargetObjData> MultipleObjectList = new List<TargetObjData>();

    public override void OnMouseUp()
    {
        // Runs only when options are clickable, this object is being dragged (shouldMove) and the
        // game is of the DragDrop type.
        if (StaticGameValues.CanClickGameOptions && shouldMove && gameControllerInstance.GameData.GameType == GameData.GameCategory.DragDrop)
        {
            StaticGameValues.LastTouchTime = Time.time;
            // CurrentChallengeId counts from 1, hence the -1 index into ChallengeInfoHolder.
            // Targets are scanned only for an option whose InteractionObject is this object and
            // which is marked correct.
            for (int i = 0; i < challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer option = challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                if (option.InteractionObject == this.gameObject && option.InteractionOptionData.IsCorrect == true)
                {
                    for (int j = 0; j < challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData.Length; j++)
                    {
                        TargetObjData targetData = challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].TargetObjData[j];
                        // A target stays listed only while it is both touching and flagged
                        // correct; any other target is removed, so a target left behind on an
                        // earlier drop drops out.
                        if (this.gameObject.GetComponent<Collider2D>().IsTouching(targetData.TargetObject.GetComponent<Collider2D>()) && targetData.IsCorrectTarget == true)
                        {
                            if (!MultipleObjectList.Contains(targetData))
                            {
                                MultipleObjectList.Add(targetData);
                            }
                        }
                        else
                        {
                            if (MultipleObjectList.Contains(targetData))
                            {
                                MultipleObjectList.Remove(targetData);
                            }
                        }
                    }
                }
            }

            // With several touched targets the nearest wins: distances 1.2 and 0.8 give a minimum
            // of 0.8, so the second target is taken. The break keeps the first target on an exact
            // tie.
            if (MultipleObjectList.Count > 1)
            {
                List<float> distToTargetList = new List<float>();
                for (int i = 0; i < MultipleObjectList.Count; i++)
                {
                    distToTargetList.Add(Vector2.Distance(this.transform.position, MultipleObjectList[i].TargetObject.transform.position));
                }
                for (int i = 0; i < MultipleObjectList.Count; i++)
                {
                    if (Vector2.Distance(this.transform.position, MultipleObjectList[i].TargetObject.transform.position) == distToTargetList.Min())
                    {
                        collidingObj = MultipleObjectList[i].TargetObject;
                        break;
                    }
                }
            }
            else if (MultipleObjectList.Count == 1)
            {
                collidingObj = MultipleObjectList[0].TargetObject;
            }

            // Answer-check state is prepared before both outcomes, the checked drop and the return
            // to start.
            challengeControllerInstance.SetVariablesBeforeAnswerCheck();
            if (collidingObj != null)
            {
                challengeControllerInstance.CheckForDDCorrectAnswer(this.gameObject, collidingObj, sequanceId);
            }
            else
            {
                challengeControllerInstance.MoveObjToAPosition(effectManagerInstance.InitialObjPos, this.gameObject, true);
            }
            // No further release handling happens until a new drag sets shouldMove again.
            shouldMove = false;
        }
    }
}
