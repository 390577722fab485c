/*
 * Supplies the tag-based availability test that the generic keyboard manager uses while iterating
 * objects; all other keyboard handling is inherited unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game_581_KeyBoardAccessibility : KeyboardAccessibilityManagerGenericScript
{
    #region RT Methods

    /// <summary>
    /// This overriden function for changing the functionality after iteration on diffrent gameObjects based on their tag.
    /// </summary>
    /// <param name="tempObject">Gameobject</param>
    /// <returns>a bool value</returns>
    public override bool FunctionForIteration(GameObject tempObject)
    {

        // Returns true for extra options that are inactive, collider-disabled or fail
        // CheckColliderSize, and for game options while clicks are locked or their collider is
        // off. Host and avatar return true before the intro or after the end challenge, and
        // unknown tags always do. The stop button always returns false.
        if (tempObject.tag == "ExtraOptionsOS" ||
            tempObject.tag == "ExtraOptionsDD")
        {
            return (!tempObject.activeInHierarchy) ||
                (!tempObject.GetComponent<Collider2D>().isActiveAndEnabled) ||
                CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "GameOptionsOS" ||
            tempObject.tag == "GameOptionsDD")
        {
            return (!StaticGameValues.CanClickGameOptions) ||
                (!tempObject.GetComponent<Collider2D>().isActiveAndEnabled);
        }
        else if (tempObject.tag == "StopButton")
        {
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            return (!isIntrofinished || isEndChallengeCompleted);
        }
        else if (tempObject.tag == "Avatar")
        {
            return (!isIntrofinished || isEndChallengeCompleted);
        }
        else
            return true;

    }
    #endregion
}
