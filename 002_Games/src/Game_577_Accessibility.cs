/*
 * After options change, marks the intro finished and clears a highlight that is empty or on a game
 * or extra option while no canvas is active. It then turns off the LineRenderer on every game and
 * extra option of the current challenge slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Game_577_Accessibility : KeyboardAccessibilityManagerGenericScript 
{   
    public override void OptionsUpdated()
    {
        if (!isIntrofinished)
        {
            isIntrofinished = !isIntrofinished;
        }

        Debug.Log("Log ::  Canvas Acctive" + _isCanvasActive);
        if (!_isCanvasActive)
        {
            if (tempHighlightedObject ? (tempHighlightedObject.tag == "GameOptionsOS" || tempHighlightedObject.tag == "GameOptionsDD" || tempHighlightedObject.tag == "ExtraOptionsOS" || tempHighlightedObject.tag == "ExtraOptionsDD") : true)
            {
                tempIndex = -1;

                if (tempHighlightedObject != null)
                {
                    UnHighlightSelectedSprite(tempHighlightedObject);
                }

                tempHighlightedObject = null;
            } 
        }

        // With more than three challenge slots the slot is CurrentChallengeId; otherwise slot 1 is
        // used.
        if(currentChallenge.Count>3)
        {
            tempchallengeID = _uniGameControllerInstanceTwo.CurrentChallengeId;
        }
        else
        {
            tempchallengeID = 1;
        }

        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsDD" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD")
            {
                // Every option with one of these tags needs a LineRenderer, otherwise GetComponent
                // returns null and the call throws.
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }
}
