/*
 * Raises the static bookInteractionDone event on a tap while the object is active and game options
 * are clickable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Game_623BookInteraction : MonoBehaviour
{
    public delegate void BookInteractionDone();
    public static event BookInteractionDone bookInteractionDone;

    public void OnMouseUpAsButton()
    {
        if (gameObject.activeInHierarchy && StaticGameValues.CanClickGameOptions)
        {
            bookInteractionDone?.Invoke();
        }
    }
}
