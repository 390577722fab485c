/*
 * Every frame, fits one shared BoxCollider2D to whichever of the five pages under _pages is
 * active. The offset and size come from the challenge controller's letterColliderOffset and
 * letterColliderSize arrays, at the page's index. UpdateBorder then moves and scales the collider
 * object onto that page's second child, gives it the matching text sprite and has spriteBorder
 * rebuild the border around it. The controller arrays and pagesTextSprite are all indexed by page
 * position, so their order must match the order of the children of _pages.
 */
using UnityEngine;
using IgniteAccessibilityOptions.ClosedCaptioning;
using System.Collections.Generic;

public class Game_622_PageColliderActivator : MonoBehaviour
{
    [SerializeField] GameObject _pages;
    [SerializeField] GameObject _collider;
    Game_622_New_ChallenegeController game_622_New_ChallenegeController;
    [SerializeField] List<SpriteRenderer> pagesTextSprite;
    public SpriteBorder spriteBorder;

    private void Start()
    {
        game_622_New_ChallenegeController= FindObjectOfType<Game_622_New_ChallenegeController>();
     

    }
    private void Update()
    {
        
        // Runs every frame, so page changes made elsewhere are picked up on the next frame without
        // any event.
        Activator(); 
    }

    void Activator()
    {
        // The five checks are independent; if several pages are active, the highest index runs
        // last and its settings remain.
        if (_pages.transform.GetChild(0).gameObject.activeSelf == true)
        {
            _collider.GetComponent<BoxCollider2D>().offset = game_622_New_ChallenegeController.letterColliderOffset[0];
            _collider.GetComponent<BoxCollider2D>().size = game_622_New_ChallenegeController.letterColliderSize[0];
            UpdateBorder(0);
        }
        if (_pages.transform.GetChild(1).gameObject.activeSelf == true)
        {
            _collider.GetComponent<BoxCollider2D>().offset = game_622_New_ChallenegeController.letterColliderOffset[1];
            _collider.GetComponent<BoxCollider2D>().size = game_622_New_ChallenegeController.letterColliderSize[1];
            UpdateBorder(1);
        }
        if (_pages.transform.GetChild(2).gameObject.activeSelf == true)
        {
            _collider.GetComponent<BoxCollider2D>().offset = game_622_New_ChallenegeController.letterColliderOffset[2];
            _collider.GetComponent<BoxCollider2D>().size = game_622_New_ChallenegeController.letterColliderSize[2];
            UpdateBorder(2);
        }
        if (_pages.transform.GetChild(3).gameObject.activeSelf == true)
        {
            _collider.GetComponent<BoxCollider2D>().offset = game_622_New_ChallenegeController.letterColliderOffset[3];
            _collider.GetComponent<BoxCollider2D>().size = game_622_New_ChallenegeController.letterColliderSize[3];
            UpdateBorder(3);
        }
        if (_pages.transform.GetChild(4).gameObject.activeSelf == true)
        {           
            _collider.GetComponent<BoxCollider2D>().offset = game_622_New_ChallenegeController.letterColliderOffset[4];
            _collider.GetComponent<BoxCollider2D>().size = game_622_New_ChallenegeController.letterColliderSize[4];
             UpdateBorder(4);
        }
    }


    private void UpdateBorder( int index) {
        // The renderer is added on first use, so the sprite assignment below always has a target.
        if (_collider.GetComponent<SpriteRenderer>() == null)
            _collider.AddComponent<SpriteRenderer>();
        // Placement comes from index 1 among the page's children, so each page needs at least two
        // children.
        _collider.transform.localPosition = _pages.transform.GetChild(index).GetChild(1).transform.localPosition;
        _collider.transform.localScale = _pages.transform.GetChild(index).transform.GetChild(1).transform.localScale;
        SpriteRenderer _colliderSprite = _collider.GetComponent<SpriteRenderer>();
        _colliderSprite.sortingLayerName = "Foreground";
        _colliderSprite.sortingOrder = 25;
        _colliderSprite.sprite = pagesTextSprite[index].sprite;
        spriteBorder.UpdateBorder(_collider);
        // The renderer only carries the sprite for spriteBorder.UpdateBorder; disabling it keeps
        // the collider object itself from being drawn.
        _colliderSprite.enabled = false;
    }
}
