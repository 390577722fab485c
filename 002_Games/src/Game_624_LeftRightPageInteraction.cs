/*
 * Handles a tap on the left or right page of the open book: the left page moves the controller's
 * page index back by one and the right page moves it forward by one, then the controller is told
 * which page was tapped. The index is not bounded here, and taps are ignored while clicks are off,
 * book regions are locked, or a transition is running.
 */
using UnityEngine;


public class Game_624_LeftRightPageInteraction : InteractionManager
{
    private Game_624_ChallangeController game_624_ChallangeController;
    private void Start()
    {
        game_624_ChallangeController = FindObjectOfType<Game_624_ChallangeController>();
    }

    public override void OnMouseUpAsButton()
    {
            
             // The touch time is updated before the guard, so a tap that is ignored still counts
             // as activity.
             StaticGameValues.LastTouchTime = Time.time;
            if (!gameObject.activeInHierarchy || !StaticGameValues.CanClickGameOptions || !game_624_ChallangeController.CanClickBookRegions ||game_624_ChallangeController.BookTransitionRegionActive)
            {
                return;
            }


            if (game_624_ChallangeController.LeftPage == gameObject)
            {
                game_624_ChallangeController.ActiveBookPageindexNumber--;
            }
                
            if (game_624_ChallangeController.RightPage == gameObject)
            {
                game_624_ChallangeController.ActiveBookPageindexNumber++;
            }
            game_624_ChallangeController.PagesClicked(gameObject);
    }
}
