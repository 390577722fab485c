/*
 * Passes a tap on the book to the inspector-assigned controller's AfterBookInteraction, but only
 * while game options are clickable.
 */
using UnityEngine;

public class Game_625_BookInteraction : MonoBehaviour
{
    [SerializeField] private Game_625_ChallengeController game_625_ChallangeController;
    public void OnMouseUpAsButton()
    {
        if (StaticGameValues.CanClickGameOptions)
        {
            game_625_ChallangeController.AfterBookInteraction();
        }
    } 
}
