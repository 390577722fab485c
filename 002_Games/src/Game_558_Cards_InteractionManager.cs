/*
 * Runs the card selection. OnCardClick cancels any selection still running and starts
 * OnClickedCard. That coroutine restores the other unanswered cards, clears the central sprite and
 * fills it with the clicked card's image, jumps the timeline to that card's challenge prompt and
 * hides the card. After each selection it rewires the keyboard-navigation neighbours in iterations
 * 6 and 9 of currentChallenge[1] on the accessibility component, so arrow keys do not land on
 * hidden cards.
 */
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

public class Game_558_Cards_InteractionManager : InteractionManager
{
    [SerializeField] private TimeLineManager timeLineControllerInstance;
    /// <summary>
    /// Central renderer that takes over the clicked card's sprite.
    /// </summary>
    [SerializeField] public SpriteRenderer tobeChestSprite;
    private Sprite bigCardSprite;
    /// <summary>
    /// Six cards are expected, at indices 0 to 5, and each needs a Game_558_CardInteractionHandler
    /// and a Collider2D, which OnClickedCard reads.
    /// </summary>
    [SerializeField] public SpriteRenderer[] cardSprites;
    [SerializeField] private int opportunityNumber;
    /// <summary>
    /// Both handles are kept so the next click can stop them.
    /// </summary>
    private IEnumerator fadeOutClickedSpriteCoroutine;
    private IEnumerator cardFadeManagerCoroutine;
    private Game_558_KeyboardAccessibility _game_558_KeyboardAccessibility;

    private bool isFirstRowComplete;
    private bool isSecondRowComplete;
    private bool isThirdRowComplete;

    private void OnEnable()
    {
        // Looked up on every enable; if none is in the scene, the neighbour updates at the end of
        // OnClickedCard fail.
        _game_558_KeyboardAccessibility = FindObjectOfType<Game_558_KeyboardAccessibility>();
    }
    public void OnCardClick(GameObject card, int cardId)
    {
        // cardFadeManagerCoroutine is never cleared when a selection ends, so after the first
        // click this branch always runs. It stops the previous card's 0.2 s fade if that is still
        // going, and any selection still in its 0.12 s wait.
        if ((cardFadeManagerCoroutine != null))
        {
            if ((fadeOutClickedSpriteCoroutine != null))
            {
                StopCoroutine(fadeOutClickedSpriteCoroutine);
                fadeOutClickedSpriteCoroutine = null;
            }
            StopCoroutine(cardFadeManagerCoroutine);
            cardFadeManagerCoroutine = null;
        }
        cardFadeManagerCoroutine = OnClickedCard(card, cardId);
        StartCoroutine(cardFadeManagerCoroutine);
    }

    /// <summary>
    /// Cards are treated as rows of pairs: 0-1, 2-3 and 4-5. Each block may overwrite leftSideOption,
    /// so the value left after the call comes from the last block that assigns: cardSprites[1] when the third
    /// row completes on this call, else cardSprites[3] while card 3 is still visible; a hidden card left there gives
    /// way to the first card still shown. The row flags are never reset.
    /// </summary>
    private void CheckAndReplaceHostSprite()
    {
        #region Host sprite handling (left side card sprite)

        // Example on a first call with only cards 0 and 1 hidden: this block picks card 3 and
        // marks the first row, the second block overwrites it with card 1, and the third block's
        // else-if puts back card 3 because it is shown.
        if (!isFirstRowComplete && !isSecondRowComplete && !cardSprites[0].gameObject.activeInHierarchy && !cardSprites[1].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[6].leftSideOption = cardSprites[3].gameObject;
            isFirstRowComplete = true;
        }
        else
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[6].leftSideOption = cardSprites[5].gameObject;
        }

        if (!isSecondRowComplete && !isThirdRowComplete && !cardSprites[2].gameObject.activeInHierarchy && !cardSprites[3].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[6].leftSideOption = cardSprites[5].gameObject;
            isSecondRowComplete = true;
        }
        else
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[6].leftSideOption = cardSprites[1].gameObject;
        }

        if (!isThirdRowComplete && !isFirstRowComplete && !cardSprites[4].gameObject.activeInHierarchy && !cardSprites[5].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[6].leftSideOption = cardSprites[1].gameObject;
            isThirdRowComplete = true;
        }
        else if (cardSprites[3].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[6].leftSideOption = cardSprites[3].gameObject;
        }

        // The blocks above can still leave a hidden card (5 or 1); fall back to the first card still shown.
        GameObject hostLeft = _game_558_KeyboardAccessibility.currentChallenge[1].iteration[6].leftSideOption;
        // If all six cards are hidden the loop finds none and the hidden card stays; a null value
        // is left as it is.
        if (hostLeft != null && !hostLeft.activeInHierarchy)
        {
            foreach (int k in new[] { 3, 5, 1, 2, 4, 0 })
            {
                if (cardSprites[k].gameObject.activeInHierarchy)
                {
                    _game_558_KeyboardAccessibility.currentChallenge[1].iteration[6].leftSideOption = cardSprites[k].gameObject;
                    break;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Top neighbour becomes the first still-visible card in the order 5, 2, 3, 0, 1 once card 4 is
    /// hidden. The bottom checks run from most hidden cards to fewest, so when several match, the
    /// first matching check wins.
    /// </summary>
    private void CheckAndReplaceStopTopAndDownObject()
    {
        // While card 4 is shown, none of the top checks match and topSideOption keeps its value.
        if (!cardSprites[4].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[9].topSideOption = cardSprites[5].gameObject;
        }

        if (!cardSprites[5].gameObject.activeInHierarchy && !cardSprites[4].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[9].topSideOption = cardSprites[2].gameObject;
        }

        if (!cardSprites[2].gameObject.activeInHierarchy && !cardSprites[5].gameObject.activeInHierarchy && !cardSprites[4].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[9].topSideOption = cardSprites[3].gameObject;
        }

        if (!cardSprites[3].gameObject.activeInHierarchy && !cardSprites[2].gameObject.activeInHierarchy && !cardSprites[5].gameObject.activeInHierarchy && !cardSprites[4].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[9].topSideOption = cardSprites[0].gameObject;
        }

        if (!cardSprites[0].gameObject.activeInHierarchy && !cardSprites[3].gameObject.activeInHierarchy && !cardSprites[2].gameObject.activeInHierarchy && !cardSprites[5].gameObject.activeInHierarchy && !cardSprites[4].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[9].topSideOption = cardSprites[1].gameObject;
        }


        // Example: with cards 0 and 1 hidden and card 2 shown, only the fourth check matches, so
        // the bottom neighbour becomes card 2. While card 0 is shown, bottomSideOption is left
        // unchanged.
        if (!cardSprites[4].gameObject.activeInHierarchy && !cardSprites[0].gameObject.activeInHierarchy && !cardSprites[1].gameObject.activeInHierarchy && !cardSprites[2].gameObject.activeInHierarchy && !cardSprites[3].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[9].bottomSideOption = cardSprites[5].gameObject;
        }

        else if (!cardSprites[3].gameObject.activeInHierarchy && !cardSprites[0].gameObject.activeInHierarchy && !cardSprites[1].gameObject.activeInHierarchy && !cardSprites[2].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[9].bottomSideOption = cardSprites[4].gameObject;
        }

        else if (!cardSprites[2].gameObject.activeInHierarchy && !cardSprites[0].gameObject.activeInHierarchy && !cardSprites[1].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[9].bottomSideOption = cardSprites[3].gameObject;
        }

        else if (!cardSprites[1].gameObject.activeInHierarchy && !cardSprites[0].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[9].bottomSideOption = cardSprites[2].gameObject;
        }

        else if (!cardSprites[0].gameObject.activeInHierarchy)
        {
            _game_558_KeyboardAccessibility.currentChallenge[1].iteration[9].bottomSideOption = cardSprites[1].gameObject;
        }
    }

    public IEnumerator OnClickedCard(GameObject card, int cardId)
    {
        challengeControllerInstance.ResetInteractionOptionTapValue();

        if (effectManagerInstance.IsMouseOverEffect)
        {
            // The hover effect plays on this manager's own object, not on the card.
            StartCoroutine(VisualEffetManager.MouseOverEffect(gameObject));
        }

        for (int i = 0; i < cardSprites.Length; i++)
        {
            // Cards are compared by sprite, not by object. Every unanswered card whose image
            // differs from the clicked one is shown again, turned white and made clickable, which
            // brings back the card hidden by the previous click. The clicked card, any card
            // sharing its sprite and all answered cards lose their collider.
            if (card.GetComponent<SpriteRenderer>().sprite != cardSprites[i].sprite && !cardSprites[i].gameObject.GetComponent<Game_558_CardInteractionHandler>().isAnswerd)
            {
                cardSprites[i].gameObject.SetActive(true);
                cardSprites[i].color = Color.white;
                cardSprites[i].gameObject.GetComponent<Collider2D>().enabled = true;
            }
            else
            {
                cardSprites[i].gameObject.GetComponent<Collider2D>().enabled = false;
            }
        }

        // The central sprite fades to zero over 0.1 s and is cleared only after a 0.12 s wait, so
        // the fade ends before its image goes.
        StartCoroutine(effectManagerInstance.FadeSprite(tobeChestSprite, 0.1f, 0));
        yield return new WaitForSeconds(0.12f);
        tobeChestSprite.sprite = null;

        timeLineControllerInstance.Pause();
        // cardId is used as the 1-based challenge id: a card with id 3 jumps to the prompt time of
        // ChallengeInfoHolder[2].
        gameControllerInstance.CurrentChallengeId = cardId;
        timeLineControllerInstance.JumpToSpecificTime(challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangePromptTime);
        timeLineControllerInstance.Play();

        fadeOutClickedSpriteCoroutine = effectManagerInstance.FadeSprite(card.GetComponent<SpriteRenderer>(), 0.2f, 0);
        
        StartCoroutine(fadeOutClickedSpriteCoroutine);

        // The sprite is read before the card is deactivated, and the central sprite then fades in
        // over 0.35 s showing it.
        bigCardSprite = card.GetComponent<SpriteRenderer>().sprite;
        tobeChestSprite.sprite = bigCardSprite;
       
        card.SetActive(false);
        StartCoroutine(effectManagerInstance.FadeInSprite(tobeChestSprite, 0.35f));
        // These run after SetActive(false), so the clicked card already counts as hidden in their
        // activeInHierarchy checks.
        CheckAndReplaceHostSprite();
        CheckAndReplaceStopTopAndDownObject();
    }
    /// <summary>
    /// Converts the seconds to a TimeSpan and awaits a UniTask delay of that length.
    /// </summary>
    protected async Task WaitForSecondAsync(float waitValue)
    {
        await Cysharp.Threading.Tasks.UniTask.Delay(System.TimeSpan.FromSeconds(waitValue));
    }
}
