/*
 * Handles taps on the closed, red and purple books, the purple one being the controller's
 * BlueBook. Switching to the other book starts it at its first page, while tapping the same book
 * again moves one page forward. It fades the tapped book down, fades the other back up, sets which
 * book region is active and allows page taps.
 */
using UnityEngine;
using static Game_624_ChallangeController;

public class Game_624_Red_PurpleBookInteraction : InteractionManager
{
    private Game_624_ChallangeController game_624_ChallangeController;
    private void Start()
    {
        game_624_ChallangeController = FindObjectOfType<Game_624_ChallangeController>();
    }

    public override void OnMouseUpAsButton()
    {
            // The intro tap on the closed book runs before the guard below, so it works even while
            // game clicks are off.
            if (game_624_ChallangeController.IntroBookInteractionBool && game_624_ChallangeController.ClosedBook == gameObject)
                game_624_ChallangeController.IntroBookInteraction();
            // The touch time is updated before the guard, so ignored taps still count as activity.
            StaticGameValues.LastTouchTime = Time.time;
            if (!gameObject.activeInHierarchy ||!StaticGameValues.CanClickGameOptions || game_624_ChallangeController.BookTransitionRegionActive)
            {
                return;
            }

            // Enables the page and page-text taps, which check CanClickBookRegions.
            game_624_ChallangeController.CanClickBookRegions = true;

            // When the tapped book is not the one whose region is active, the index is set to -1
            // and then raised to 0, so the new book opens at its first page.
            if (( game_624_ChallangeController.RedBook == gameObject && game_624_ChallangeController.BlueBookregionActive) || (game_624_ChallangeController.BlueBook == gameObject && game_624_ChallangeController.RedBookregionActive))
            {
                game_624_ChallangeController.ActiveBookPageindexNumber = -1;
                game_624_ChallangeController.ActiveBookPageindexNumber++;
                // The book that was active fades back to 1 over 0.25, undoing the 0.3 fade it got
                // when it was picked.
                if (game_624_ChallangeController.RedBook == gameObject && game_624_ChallangeController.BlueBookregionActive)
                    game_624_ChallangeController.FadeSprites(game_624_ChallangeController.BlueBook, 0.25f, 1f);
                else
                    game_624_ChallangeController.FadeSprites(game_624_ChallangeController.RedBook, 0.25f, 1f);
            }
            else
            {
                // Tapping the active book again, or any tap with no book region active, moves the
                // page index forward by one; a red book tapped twice goes from 0 to 1.
                game_624_ChallangeController.ActiveBookPageindexNumber++;
            }

            // The tapped book fades to 0.3 and becomes the only active region; the closed book
            // changes neither flag.
            if (game_624_ChallangeController.RedBook == gameObject)
            {
                game_624_ChallangeController.FadeSprites(gameObject, 0.25f, 0.3f);
                game_624_ChallangeController.RedBookregionActive = true;
                game_624_ChallangeController.BlueBookregionActive = false;
            }
            else if (game_624_ChallangeController.BlueBook == gameObject)
            {
                game_624_ChallangeController.FadeSprites(gameObject, 0.25f, 0.3f);
                game_624_ChallangeController.BlueBookregionActive = true;
                game_624_ChallangeController.RedBookregionActive = false;
            }
            game_624_ChallangeController.Red_PurpleBookClicked(gameObject);
    }
}
