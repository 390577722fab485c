/*
 * Handles a click on one game 603 option, and the serialized option type picks the reaction. Egg
 * options go to the basket, the green button submits an answer check, show-answer options activate
 * a box, and numerical options fill a number into the active box. Every game-specific reaction is
 * passed to the Game_603_ChallengeController found in Awake, while answer state is read through
 * the base class's challenge controller.
 */
using Debug = UnityEngine.Debug;
using UnityEngine;

#region [NameSpaces]
#pragma warning disable
#endregion

/// <summary>
/// this class is responsible for all the player interaction related stuffs
/// </summary>
public class Game_603_InteractionManager : InteractionManager
{
    /// <summary>
    /// Picks which branch of OnMouseUpAsButton runs; only eggs is handled outside the tapped-once
    /// and challenge-completed check.
    /// </summary>
    public enum OptionType
    {
        numerical,
        greenbutton,
        showAnswers,
        eggs
    }
    #region [Serialize Fields]
    #region [Public/Protected Serialize Fields]

    #region [Private Serialize Fields]
    [SerializeField] OptionType optionType;
    #endregion

    #endregion
#endregion

    #region [Private Member Fields]
    Game_603_ChallengeController challengeControllerInstanceNew;
    #endregion

    #region [Public Member Fields]

    public int optionID;
    public int numberHold;

    /// <summary>
    /// Set when the player clicks the egg, so PlayAutoComplete leaves eggs the player already
    /// placed alone.
    /// </summary>
    bool isEggPlaced = false;

    #endregion

    #region [Unity Methods]
    //CALLS THE INITIAL METHODS
    public override void Awake()
    {
        challengeControllerInstanceNew = FindObjectOfType<Game_603_ChallengeController>();
        base.Awake();
    }

    

    //WHEN PLAYER CLICKS TO AN OPTION
    
    public override void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;
        // The egg branch runs before the gate below, so an egg click is handled whatever the
        // activity, option lock or game type; disabling the collider stops a second click on the
        // same egg.
        if (optionType == OptionType.eggs)
        {
            challengeControllerInstanceNew.IncreaseggIndex();
            this.gameObject.GetComponent<Collider2D>().enabled = false;
            isEggPlaced = true;
            challengeControllerInstanceNew.PlayEggsInBasket(this.gameObject);
        }
        // ALL OPTIONS WILL NOT FUNCTION UNTIL THE ACTUAL GAME BEGINS
        if (!this.gameObject.activeInHierarchy ||
            !StaticGameValues.CanClickGameOptions ||
            gameControllerInstance.GameData.GameType == GameData.GameCategory.DragDrop)
            return;

        //INITIALLY CHECKS IF THE QUESTION IS STILL UNANSWERD AND NOT ANY QUESTION BEING SHOWN
        if (!challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TappedOnce
            && !StaticGameValues.IsChallengeCompleted)
        {
            // Reached only while this option's TappedOnce flag is false and the challenge is not
            // completed; the flag is looked up by current challenge (ids are 1-based, hence the
            // minus one) and sequanceId.
            switch (optionType)
            {
                case OptionType.greenbutton:
                    {
                        StartCoroutine(VisualEffetManager.MouseOverEffect(this.gameObject));
                        challengeControllerInstance.CheckForCorrectAnswer(0);
                        break;
                    }
                case OptionType.showAnswers:
                    {
                        // Once the controller's ischangespritedone flag is set this does nothing;
                        // until then, the box at optionID in the current challenge's data becomes
                        // the active box.
                        if (!challengeControllerInstanceNew.ischangespritedone)
                        challengeControllerInstanceNew.ChangeToActiveBox(
                            challengeControllerInstanceNew.game_603_Options_Data[gameControllerInstance.CurrentChallengeId - 1].boxData[optionID]);
                        break;
                    }
                case OptionType.numerical:
                    {
                        // Turns the option orange and starts the coroutine that returns it to
                        // white. Then it passes the first child's sprite and numberHold to the
                        // active box.
                        this.gameObject.GetComponent<SpriteRenderer>().sprite = challengeControllerInstanceNew.orangeSpriteForOpt;
                        StartCoroutine(challengeControllerInstanceNew.ChangespriteTowhite(this.gameObject));
                        challengeControllerInstanceNew.FillTheAnswerToActiveObject(this.gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite, numberHold);
                        break;
                    }
            }   

        }
    }

    /// <summary>
    /// Each egg not yet placed by a click loses its collider and gets the eggDown animation
    /// trigger.
    /// </summary>
    public void PlayAutoComplete()
    {
        if (!isEggPlaced)
        {
            this.gameObject.GetComponent<Collider2D>().enabled = false;
            this.gameObject.GetComponent<Animator>().SetTrigger("eggDown");
        }
    }


    #endregion
}
