/*
 * Makes a sprite into a tap-to-eat cookie: each tap shows the next sprite, raises the controller's
 * shared noOfTapsClick and plays the crunch clip. When the sprites run out, the collider turns
 * off, and a shared count of 15 stops the controller's wait.
 */
using UnityEngine;

public class Game_609_EndGameChallengeEatCoockies : MonoBehaviour
{
    int notap = -1;
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Sprite[] sprites;

    Game_609_Challenge_Controller game_609_Challenge_Controller;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();

        game_609_Challenge_Controller = FindObjectOfType<Game_609_Challenge_Controller>();
    }

    public void OnMouseUpAsButton()
    {

        // notap starts at -1, so the first tap shows sprites[0]; with 4 sprites, the fifth tap
        // disables the collider.
        notap = notap + 1;

        if (notap < sprites.Length)
        {
            
            spriteRenderer.sprite = sprites[notap];
            game_609_Challenge_Controller.noOfTapsClick = game_609_Challenge_Controller.noOfTapsClick + 1;
            game_609_Challenge_Controller.PlayCrunchAudioClip();
        }
        else
        {
            GetComponent<Collider2D>().enabled = false;
        }
        if(game_609_Challenge_Controller.noOfTapsClick >= 15)
        {
            game_609_Challenge_Controller.StopGivenCourotine();
        }

        
    }

   
}
