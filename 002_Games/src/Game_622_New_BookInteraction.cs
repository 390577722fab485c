/*
 * Handles clicks on the parts of an animated book: pages flip, a letter page plays the prompt for
 * the page on show, a close-book control centres the book and reveals a green button, and the
 * green button sends the book aside. Behaviour is picked by the serialized objectType and by the
 * book Animator's current state name. Two flags on the challenge controller gate it all:
 * canClickTheBook is cleared for 1.1 s after each handled click, and isletterPromotOn blocks other
 * clicks while a prompt plays. Start must find the controller, subtitle extractor and renderer
 * before any click.
 */
using System.Collections;
using IgniteAccessibilityOptions.ClosedCaptioning;
using UnityEngine;


public class Game_622_New_BookInteraction : MonoBehaviour
{
    /// <summary>
    /// Its state names (Book_P1 to Book_P5 and the transitions into them) tell which page is open,
    /// and its children 0, 4, 5 and 6 carry the colliders switched on and off here.
    /// </summary>
    [SerializeField] private Animator bookANimator;
    [SerializeField] private Animator greenButton;
    [SerializeField] private Animator yellowHighlight;

    public enum ObjectType
    {
        leftPage,
        rightPage,
        letterPage,
        closeBook,
        greenButton
    }

    /// <summary>
    /// Set per instance, so one script serves every clickable part of the book.
    /// </summary>
    [SerializeField] private ObjectType objectType;
    [SerializeField] private AudioSource sfxAudioSource;
    [SerializeField] private AudioSource altrAudioSource;
    [SerializeField] private AudioClip bookFlip;
    /// <summary>
    /// Indexed by page, 0 for page 1 up to 4 for page 5, in step with the parsed subtitle entries
    /// of the same index.
    /// </summary>
    [SerializeField] private AudioClip[] promptAudio;
    [SerializeField] private Animator poofGreenButton;
    [SerializeField] private AudioSource altCharAudioSource;
    private Game_622_New_ChallenegeController game_622_New_ChallenegeController;
    private SRTRenderer _renderer;

    private Game_622_new_SRTController _extractor;

    /// <summary>
    /// Looks up scene objects by type, so the scene needs one of each; every book part instance
    /// also runs the extra one-shot subtitle parse used by the letter prompts.
    /// </summary>
    private void Start()
    {
        game_622_New_ChallenegeController = FindObjectOfType<Game_622_New_ChallenegeController>();
        _extractor = FindObjectOfType<Game_622_new_SRTController>();
        _renderer = FindObjectOfType<SRTRenderer>();
        _extractor.ParseExtraOneShotAudios();
    }

    /// <summary>
    /// Presses the green button by showing its second child in place of the first, only while the
    /// book is clickable and no letter prompt plays.
    /// </summary>
    void OnMouseDown()
    {
        if ((objectType == ObjectType.greenButton) && game_622_New_ChallenegeController.canClickTheBook &&
            !game_622_New_ChallenegeController.isletterPromotOn)
        {
            this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            this.gameObject.transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Restores the normal child on every release, even when the press was ignored, so the button
    /// cannot stay shown as pressed.
    /// </summary>
    void OnMouseUp()
    {
        if ((objectType == ObjectType.greenButton))
        {
            this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Public so the keyboard manager can trigger it too; it does nothing while game options are
    /// locked.
    /// </summary>
    public void OnMouseUpAsButton()
    {
        if (!StaticGameValues.CanClickGameOptions)
        {
            return;
        }

        if ((objectType == ObjectType.letterPage) && game_622_New_ChallenegeController.canClickTheBook &&
            !game_622_New_ChallenegeController.isletterPromotOn)
        {
            // A page counts as shown both when resting on it and while turning back to it from the
            // next page, e.g. Book_P2_toP1 selects the page-1 prompt; page 5 has no later page, so
            // only its resting state counts.
            if (bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P1") ||
                bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P2_toP1"))
            {
                // The flag goes up before the audio starts and is cleared by the coroutine once
                // the clip length has passed, blocking other book clicks meanwhile.
                game_622_New_ChallenegeController.isletterPromotOn = true;
                yellowHighlight.SetTrigger("Highlight_1");
                game_622_New_ChallenegeController.PlayAudioLipSyncwithoutimeline(promptAudio[0]);
                _renderer.RenderSrtFromCode(_extractor.ExtraAudioToPlayParsedSRT[0], promptAudio[0],
                    altCharAudioSource);
                StartCoroutine(EnableClicksAfterLetterPrompt(promptAudio[0].length));
            }
            else if (bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P2") ||
                     bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P3_toP2"))
            {
                game_622_New_ChallenegeController.isletterPromotOn = true;
                yellowHighlight.SetTrigger("Highlight_2");
                game_622_New_ChallenegeController.PlayAudioLipSyncwithoutimeline(promptAudio[1]);
                _renderer.RenderSrtFromCode(_extractor.ExtraAudioToPlayParsedSRT[1], promptAudio[1],
                    altCharAudioSource);
                StartCoroutine(EnableClicksAfterLetterPrompt(promptAudio[1].length));
            }
            else if (bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P3") ||
                     bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P4_toP3"))
            {
                game_622_New_ChallenegeController.isletterPromotOn = true;
                yellowHighlight.SetTrigger("Highlight_3");
                game_622_New_ChallenegeController.PlayAudioLipSyncwithoutimeline(promptAudio[2]);
                _renderer.RenderSrtFromCode(_extractor.ExtraAudioToPlayParsedSRT[2], promptAudio[2],
                    altCharAudioSource);
                StartCoroutine(EnableClicksAfterLetterPrompt(promptAudio[2].length));
            }
            else if (bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P4") ||
                     bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P5_toP4"))
            {
                game_622_New_ChallenegeController.isletterPromotOn = true;
                yellowHighlight.SetTrigger("Highlight_4");
                game_622_New_ChallenegeController.PlayAudioLipSyncwithoutimeline(promptAudio[3]);
                _renderer.RenderSrtFromCode(_extractor.ExtraAudioToPlayParsedSRT[3], promptAudio[3],
                    altCharAudioSource);
                StartCoroutine(EnableClicksAfterLetterPrompt(promptAudio[3].length));
            }
            else if (bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P5"))
            {
                game_622_New_ChallenegeController.isletterPromotOn = true;
                yellowHighlight.SetTrigger("Highlight_5");
                game_622_New_ChallenegeController.PlayAudioLipSyncwithoutimeline(promptAudio[4]);
                _renderer.RenderSrtFromCode(_extractor.ExtraAudioToPlayParsedSRT[4], promptAudio[4],
                    altCharAudioSource);
                StartCoroutine(EnableClicksAfterLetterPrompt(promptAudio[4].length));
            }
        }

        // After a letter prompt starts, this block is skipped because the flag was just set; a
        // letter page that matched no page state still reaches it and only locks clicks for 1.1 s.
        if (game_622_New_ChallenegeController.canClickTheBook && !game_622_New_ChallenegeController.isletterPromotOn)
        {
            if (objectType == ObjectType.rightPage)
            {
                sfxAudioSource.PlayOneShot(bookFlip);
                // Turning forward from page 5 first switches off the colliders on children 4 to 6
                // and switches on child 0's collider, then fires the trigger.
                if (bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P5"))
                {
                    bookANimator.transform.GetChild(4).GetComponent<Collider2D>().enabled = false;
                    bookANimator.transform.GetChild(5).GetComponent<Collider2D>().enabled = false;
                    bookANimator.transform.GetChild(6).GetComponent<Collider2D>().enabled = false;
                    bookANimator.transform.GetChild(0).GetComponent<Collider2D>().enabled = true;
                }

                bookANimator.SetTrigger("MoveToNextpage");
            }
            else if (objectType == ObjectType.leftPage)
            {
                sfxAudioSource.PlayOneShot(bookFlip);
                // Turning back from page 1 does the same collider swap as turning forward from
                // page 5.
                if (bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P1") ||
                    bookANimator.GetCurrentAnimatorStateInfo(0).IsName("Book_P2_toP1"))
                {
                    bookANimator.transform.GetChild(4).GetComponent<Collider2D>().enabled = false;
                    bookANimator.transform.GetChild(5).GetComponent<Collider2D>().enabled = false;
                    bookANimator.transform.GetChild(6).GetComponent<Collider2D>().enabled = false;
                    bookANimator.transform.GetChild(0).GetComponent<Collider2D>().enabled = true;
                }

                bookANimator.SetTrigger("MoveToPreviousPage");
            }
            else if (objectType == ObjectType.closeBook)
            {
                // closeBookClickChange alternates the close-book control: the first click centres
                // the book and brings in the green button, the next flips a page and restores the
                // page colliders.
                if (!game_622_New_ChallenegeController.closeBookClickChange)
                {
                    bookANimator.SetTrigger("MoveBookToCenter");
                    greenButton.SetTrigger("PoofIn");
                    poofGreenButton.SetTrigger("Poof");
                    greenButton.transform.GetComponent<Collider2D>().enabled = true;
                    game_622_New_ChallenegeController.closeBookClickChange = true;
                    game_622_New_ChallenegeController.FadeObjectsWhenClickedCloseBook();
                }
                else
                {
                    sfxAudioSource.PlayOneShot(bookFlip);
                    bookANimator.SetTrigger("MoveToNextpage");
                    bookANimator.transform.GetChild(4).GetComponent<Collider2D>().enabled = true;
                    bookANimator.transform.GetChild(5).GetComponent<Collider2D>().enabled = true;
                    bookANimator.transform.GetChild(6).GetComponent<Collider2D>().enabled = true;
                    bookANimator.transform.GetChild(0).GetComponent<Collider2D>().enabled = false;
                }
            }
            else if (objectType == ObjectType.greenButton)
            {
                // Sends the book aside, disables every book collider and the button's own, and
                // resets closeBookClickChange so the close-book control starts over; child 0's
                // collider comes back after 1.1 s.
                bookANimator.SetTrigger("TouchGreenButton");
                bookANimator.SetTrigger("MoveBookSide");
                bookANimator.transform.GetChild(4).GetComponent<Collider2D>().enabled = false;
                bookANimator.transform.GetChild(5).GetComponent<Collider2D>().enabled = false;
                bookANimator.transform.GetChild(6).GetComponent<Collider2D>().enabled = false;
                bookANimator.transform.GetChild(0).GetComponent<Collider2D>().enabled = false;
                greenButton.transform.GetComponent<Collider2D>().enabled = false;
                game_622_New_ChallenegeController.closeBookClickChange = false;
                poofGreenButton.SetTrigger("Poof");
                greenButton.SetTrigger("PoofOut");
                game_622_New_ChallenegeController.FadeInObjectsWhenClickedGreenButton();
                StartCoroutine(EnableclickForCloseBook());
            }

            // Every click handled in this block locks the book for 1.1 s.
            game_622_New_ChallenegeController.canClickTheBook = false;
            StartCoroutine(Enableclick());
        }
    }


    /// <summary>
    /// Returns the green button to its normal child after 0.2 s, the same end state as OnMouseUp.
    /// </summary>
    private IEnumerator ChangeSprite()
    {
        yield return new WaitForSeconds(0.2f);
        this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// Polls Time.time each frame; e.g. a 2.5 s clip started at 10 s clears the flag on the first
    /// frame after 12.5 s. Time.time is scaled, so a lower timeScale lengthens the wait.
    /// </summary>
    private IEnumerator EnableClicksAfterLetterPrompt(float time)
    {
        float startTime = Time.time;
        float currentTime = startTime;
        while (currentTime - startTime <= time)
        {
            currentTime = Time.time;
            yield return null;
        }

        game_622_New_ChallenegeController.isletterPromotOn = false;
    }

    /// <summary>
    /// Uses scaled time; the 1.1 s wait ends the lock set after each handled click.
    /// </summary>
    private IEnumerator Enableclick()
    {
        yield return new WaitForSeconds(1.1f);
        game_622_New_ChallenegeController.canClickTheBook = true;
    }

    /// <summary>
    /// Re-enables only child 0's collider and clears the TouchGreenButton trigger so an unconsumed
    /// trigger does not fire on a later transition.
    /// </summary>
    private IEnumerator EnableclickForCloseBook()
    {
        yield return new WaitForSeconds(1.1f);
        bookANimator.transform.GetChild(0).GetComponent<Collider2D>().enabled = true;
        bookANimator.ResetTrigger("TouchGreenButton");
    }
}
