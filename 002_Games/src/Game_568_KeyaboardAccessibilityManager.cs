/*
 * Decides, for each object that keyboard navigation visits, whether it should be passed over:
 * FunctionForIteration returns true for objects that cannot be used right now and false for ones
 * that can.
 */
using UnityEngine;

public class Game_568_KeyaboardAccessibilityManager : KeyboardAccessibilityManagerGenericScript
{
    public override bool FunctionForIteration(GameObject tempObject)
    {


        // Extra options stay reachable only while active in the hierarchy, with an enabled
        // collider, and while CheckColliderSize returns false.
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            if (!tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled ||
                    CheckColliderSize(tempObject))
            {
                return true;
            }
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            // Game options depend on the shared CanClickGameOptions flag instead of hierarchy
            // activity.
            if (!StaticGameValues.CanClickGameOptions || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled   || CheckColliderSize(tempObject))
            {
                return true;
            }

        }
        else if (tempObject.tag == "StopButton")
        {
            // The stop button is never passed over.
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            // Host and avatar can be reached only after the intro and before the end challenge is
            // completed.
            if (!isIntrofinished || isEndChallengeCompleted)
            {
                return true;
            }
        }
        else if (tempObject.tag == "Avatar")
        {
            if (!isIntrofinished || isEndChallengeCompleted)
            {
                return true;
            }
            
        }
        else
        {
            // Any other tag is always passed over.
            return true;
        }
        return false;


    }

}
