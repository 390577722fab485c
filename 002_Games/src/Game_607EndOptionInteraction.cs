/*
 * Makes an option draggable by mouse or touch in drag-and-drop games. It keeps the option inside
 * the camera view and stacks each dropped option above the earlier ones. OnMouseDown picks it up
 * and records the pointer offset; OnMouseDrag follows the pointer within bounds computed once in
 * Awake. OnMouseUp drops it using the z position and sorting order shared through
 * Game_607ChallangeController. Every handler returns early unless options are clickable and the
 * game type is DragDrop.
 */
using UnityEngine;

/// <summary>
/// this class is reponsible for interaction purposes between the player and th end Game button
/// </summary>
public class Game_607EndOptionInteraction : InteractionManager
{
    #region [Public Member Fields]

    protected Game_607ChallangeController challengeControllerInstanceNew;

    protected float minX, maxX, minY, maxY;


    #endregion

    #region [Unity Methods]
    public override void Awake()
    {
        base.Awake();
        challengeControllerInstanceNew = FindObjectOfType<Game_607ChallangeController>();
        SetResolutionToScreenBoundParameters();
    }
    /// it checks if the current option is being dragged and handles the opperations for it
    public override void OnMouseDown()
    {
        StaticGameValues.LastTouchTime = Time.time;
        if (!StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
            return;
        // shouldMove blocks a second pickup while one is in progress; the animator is disabled so
        // animation doesn't drive the transform during the drag.
        if (!shouldMove)
        {
            shouldMove = true;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(this.gameObject);
            effectManagerInstance.GetTransformValueOfOption(this.gameObject);
            if (this.gameObject.GetComponent<Animator>() != null)
            {
                this.gameObject.GetComponent<Animator>().enabled = false;
            }
            // The offset between pointer and object keeps the grab point under the pointer instead
            // of snapping the object's centre to it.
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - this.transform.position.x;
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - this.transform.position.y;
        }
    }

    /// it checks if the current option is being dragged and handles the opperations for it

    public override void OnMouseDrag()
    {
        if (!StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
            return;
        if (shouldMove)
        {
            StaticGameValues.LastTouchTime = Time.time;
            Vector2 newPos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            this.transform.position = new Vector3(newPos.x - offsetX, newPos.y - offsetY, this.transform.position.z);
            Vector3 position = transform.position;
            // Clamps the pivot to the camera bounds; parts of the sprite can still extend past the
            // edge.
            position.x = Mathf.Clamp(position.x, minX, maxX);
            position.y = Mathf.Clamp(position.y, minY, maxY);
            transform.position = position;
        }
    }

    /// it places the dragged option on top of the others when it is released
    public override void OnMouseUp()
    {
        // Ignores release events when no drag was started by OnMouseDown.
        if (!StaticGameValues.CanClickGameOptions || !shouldMove || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
            return;
        // Each drop takes the next lower shared z and the next higher shared sorting order: from 0
        // and 30, the first drop gets z -0.001 and order 31.
        challengeControllerInstanceNew.OverAll_Z_Position -= 0.001f;
        challengeControllerInstanceNew.OverallIndexNumber += 1;
        this.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, challengeControllerInstanceNew.OverAll_Z_Position);
        this.gameObject.transform.localScale = effectManagerInstance.InitialObjScale;
        effectManagerInstance.ResetLayerOfOption(this.gameObject);
        shouldMove = false;
        GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = challengeControllerInstanceNew.OverallIndexNumber;
    }


    /// it gets the resolution for the screen
    protected virtual void SetResolutionToScreenBoundParameters()
    {
        // The orthographic size is the half-height, and multiplying it by the aspect ratio gives
        // the half-width. Example: size 5 at 1920x1080 gives aspect about 1.78, so x spans camera
        // x ± 8.89 and y spans camera y ± 5.
        Camera mainCamera = Camera.main;
        float camHeight = mainCamera.orthographicSize;
        float camWidth = (float)Screen.width / (float)Screen.height;
        var position = mainCamera.transform.position;
        minX = position.x - camHeight * camWidth;
        maxX = position.x + camHeight * camWidth;
        minY = position.y - camHeight;
        maxY = position.y + camHeight;
    }
    #endregion
}
