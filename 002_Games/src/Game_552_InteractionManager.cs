using UnityEngine;

/// <summary>
/// Option input for game 552; a tapped vehicle only hops, and other taps go through the normal
/// answer check.
/// </summary>
public class Game_552_InteractionManager : InteractionManager
{
    Game_552_ChallangeController game_552_ChallangeController;

    public override void Awake()
    {
        base.Awake();
        game_552_ChallangeController = FindObjectOfType<Game_552_ChallangeController>();
    }

    public override void OnMouseUpAsButton()
    {
        // An object under VehicleParent's children counts as a vehicle, so it hops and is never
        // scored.
        if (base.gameObject.transform.parent.parent.gameObject == game_552_ChallangeController.VehicleParent)
        {
            // The third child's animator plays a "Lines" effect.
            base.gameObject.transform.GetChild(2).GetComponent<Animator>().SetTrigger("Lines");
            // Disabled until JumpVehicle re-enables it, so repeated taps cannot start overlapping
            // hops.
            base.gameObject.GetComponent<Collider2D>().enabled = false;
            StartCoroutine(game_552_ChallangeController.JumpVehicle());
            // Returning early skips the touch-time stamp and the answer check.
            return;
        }
        //storing the current time (which will be used for double touch prevention)
        StaticGameValues.LastTouchTime = Time.time;

        // Actions that need to be done should be done only if this gameObject is active. Otherwise players may see errors
        // Also if players are not allowed to click on the game options nothing should happen
        if (base.gameObject.activeInHierarchy && StaticGameValues.CanClickGameOptions)
        {
            // Flow manager does not include DragDrop experience because dragdrop options have a completely different option selection method
            // If there is a COP in the flow that includes a dragdrop option the stream will gel destroyed because we are preventing it here.
            if (gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
            {
                // If players are able to select incorrect options again and again tap' will be kept every time'e.
                if (!challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TappedOnce && !StaticGameValues.IsChallengeCompleted)
                {
                    // If the mouse pressed effect prefence is set to play in this experience set it to play'
                    if (effectManagerInstance.IsMouseOverEffect)
                    {
                        // Only the visual effect; scoring happens in CheckForCorrectAnswer.
                        StartCoroutine(VisualEffetManager.MouseOverEffect(this.gameObject));
                    }

                    // If the current experience set is not the drag-drop experience
                    // Call the correct answer or incorrect answer check' With this function' for each challenge
                    // if the exit button is pressed( which has a different challenge sequence ID into experience ) this function does not do anything.
                    challengeControllerInstance.CheckForCorrectAnswer(sequanceId);
                }
            }
        }
    }
    /// <summary>
    /// A vehicle leaving the exit area starts the next vehicle, giving an endless loop of one at a
    /// time.
    /// </summary>
    protected override void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "ExitArea")
        {
            if (base.gameObject.transform.parent.parent.gameObject == game_552_ChallangeController.VehicleParent)
            {
                game_552_ChallangeController.StartVehicles();
            }
        }
        // Base handling still runs for every trigger exit.
        base.OnTriggerExit2D(collision);
    }

    /// <summary>
    /// A vehicle entering the exit area can no longer be tapped.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "ExitArea")
        {
            if (base.gameObject.transform.parent.parent.gameObject == game_552_ChallangeController.VehicleParent)
            {
                // A vehicle that is not tappable as it leaves cannot hop as it departs.
                base.gameObject.GetComponent<Collider2D>().enabled = false;
                return;
                
            }
        }
    }
}
