/*
 * Forwards a tap on the page text to the book controller, unless clicks are off, book regions are
 * not enabled, or a book transition is running. The touch time is updated even when the tap is
 * ignored.
 */
using UnityEngine;

public class Game_624_PageTextInteraction : InteractionManager
{
    private Game_624_ChallangeController game_624_ChallangeController;
    private void Start()
    {
        game_624_ChallangeController = FindObjectOfType<Game_624_ChallangeController>();
    }

    public override void OnMouseUpAsButton()
    {
       
            StaticGameValues.LastTouchTime = Time.time;
            if (!gameObject.activeInHierarchy || !StaticGameValues.CanClickGameOptions || !game_624_ChallangeController.CanClickBookRegions || game_624_ChallangeController.BookTransitionRegionActive)
            {
                return;
            }

            game_624_ChallangeController.PageTextClicked();
    }
}
