using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keyboard play for a game. Tab moves the highlight (a border) through the objects of the current
/// stage that FunctionForIteration does not skip, then through the canvas elements; the arrows
/// move it along the neighbour links. Enter or Space submits the highlighted object by its tag: a
/// tap option is answered, a drag option is picked up, moved with the Horizontal/Vertical axes
/// and dropped by the next submit.
/// </summary>
public class KeyboardAccessibilityManagerGenericScript : IterationScript
{
    /// <summary>Keyboard order per stage: 0 the intro, then the challenges, the last the end challenge.</summary>
    public List<ChallengeIteration> currentChallenge = new List<ChallengeIteration>();
    /// <summary>UI elements Tab reaches after the stage's objects.</summary>
    [SerializeField] private List<GameObject> canvasOptions = new List<GameObject>();
    [SerializeField] protected SpriteBorder spriteBorder;
    /// <summary>True when extra options carry a game's own script instead of an InteractionManager.</summary>
    [SerializeField] protected bool isAnyColliderObjHasDiffScript;
    /// <summary>Index into currentChallenge of the stage being played.</summary>
    [SerializeField] protected int tempchallengeID;
    // World units a full axis tilt moves a held option per second.
    [SerializeField] protected float dragSpeed = 5f;

    protected GameObject tempHighlightedObject;
    protected GameObject previousSelectedGameObject;
    /// <summary>Position of the highlight in the Tab order; -1 = start from the first.</summary>
    protected int tempIndex = -1;
    protected activeArray _activeObjArray = activeArray.Option_Array;
    /// <summary>True while a drag option is held by the keyboard.</summary>
    protected bool initDrag;
    protected bool isIntrofinished;
    protected bool isEndChallengeCompleted;
    protected GameController _uniGameControllerInstanceTwo;
    protected GameInactivityController _gameInactivityControllerInstance;
    protected float objectHalfWidth, objectHalfHeight;
    protected float minX, maxX, minY, maxY;
    private EventParam eventParam;

    protected bool _isCanvasActive => _activeObjArray == activeArray.Canvas_Array;

    protected virtual void Awake()
    {
        _uniGameControllerInstanceTwo = FindObjectOfType<GameController>();
        _gameInactivityControllerInstance = FindObjectOfType<GameInactivityController>();
        _uniGameControllerInstanceTwo.OnEndAnimStartDelegate += EndChallenegeCompleted;
    }

    protected virtual void OnEnable()
    {
    }

    // A switched-off keyboard script leaves no border behind.
    protected virtual void OnDisable()
    {
        UnHighlightSelectedSprite(tempHighlightedObject);
        tempHighlightedObject = null;
        tempIndex = -1;
    }

    protected virtual void Start()
    {
        RefreshBorders();
        SetResolutionToScreenBoundParameters();
        InitializeVariable();
        GameController.OnUpdateChallengeData += OptionsUpdated;
    }

    private void Update()
    {
        // While an option is held the arrows belong to the drag axes, so the highlight stays; once a
        // challenge change has dropped the highlight, nothing is held any more.
        if (!initDrag || tempHighlightedObject == null)
        {
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                UpdateLastTouchTime();
                TabToNextOption();
            }
            GameObject arrowTarget = null;
            bool arrow = true;
            if (Input.GetKeyDown(KeyCode.LeftArrow)) arrowTarget = LeftKeyPressFunCall();
            else if (Input.GetKeyDown(KeyCode.RightArrow)) arrowTarget = RightKeyPressFunCall();
            else if (Input.GetKeyDown(KeyCode.UpArrow)) arrowTarget = UpKeyPressFunCall();
            else if (Input.GetKeyDown(KeyCode.DownArrow)) arrowTarget = DownKeyPressFunCall();
            else arrow = false;
            if (arrow)
            {
                UpdateLastTouchTime();
                HighlightAndUnHighlightOption(arrowTarget);
            }
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Space))
        {
            UpdateLastTouchTime();
            SubmitOptionHighlighted();
        }
        // Only a highlighted object can be held and moved.
        if (tempHighlightedObject != null)
            ToCheckObjectDrag();
    }

    /// <summary>
    /// Moves the highlight to the next object in the Tab order (the stage's objects, then the
    /// canvas elements), wrapping round; objects FunctionForIteration skips are passed over.
    /// </summary>
    private void TabToNextOption()
    {
        List<GameObject> order = new List<GameObject>();
        foreach (Option option in currentChallenge[tempchallengeID].iteration)
            order.Add(option.currentOption);
        int optionCount = order.Count;
        order.AddRange(canvasOptions);
        int start = tempHighlightedObject != null ? order.IndexOf(tempHighlightedObject) : tempIndex;
        for (int step = 1; step <= order.Count; step++)
        {
            int i = (start + step) % order.Count;
            bool isCanvas = i >= optionCount;
            GameObject next = order[i];
            if (next == null || (isCanvas ? !next.activeInHierarchy : FunctionForIteration(next)))
                continue;
            _activeObjArray = isCanvas ? activeArray.Canvas_Array : activeArray.Option_Array;
            previousSelectedGameObject = tempHighlightedObject;
            HighlightAndUnHighlightOption(next);
            tempIndex = i;
            return;
        }
    }

    /// <summary>Enter or Space on the highlighted object, routed by its tag.</summary>
    protected virtual void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject == null)
            return;
        switch (_activeObjArray)
        {
            case activeArray.Option_Array:
                switch (tempHighlightedObject.tag)
                {
                    case "Host":
                    case "Avatar":
                        UnHighlightSelectedSprite(tempHighlightedObject);
                        HostCharacterSelect();
                        ClearHighlight();
                        break;
                    case "StopButton":
                        // The stop button keeps its highlight, so the next submit resumes.
                        StopButtonSelect();
                        HighlightSelectedSprite(tempHighlightedObject, false);
                        break;
                    case "ExtraOptionsOS":
                        UnHighlightSelectedSprite(tempHighlightedObject);
                        if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            tempHighlightedObject.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
                        ClearHighlight();
                        break;
                    case "ExtraOptionsDD":
                    case "Anonymous":
                        UnHighlightSelectedSprite(tempHighlightedObject);
                        ClearHighlight();
                        break;
                    case "GameOptionsOS":
                        UnHighlightSelectedSprite(tempHighlightedObject);
                        if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                        ClearHighlight();
                        break;
                    case "GameOptionsDD":
                        UpdateLastTouchTime();
                        // While options are locked, the challenge's own drag options ignore submit.
                        if (!StaticGameValues.CanClickGameOptions)
                        {
                            foreach (Option option in currentChallenge[1].iteration)
                            {
                                if (option.currentOption == tempHighlightedObject)
                                    return;
                            }
                        }
                        InteractWithDDGameObject();
                        break;
                }
                break;
            case activeArray.Canvas_Array:
                HighlightSelectedSprite(tempHighlightedObject, false);
                try
                {
                    CanvasHandlerFun();
                }
                catch (Exception e)
                {
                    Debug.Log("Error Caught at CC" + e);
                }
                break;
        }
    }

    private void ClearHighlight()
    {
        tempIndex = -1;
        tempHighlightedObject = null;
    }

    /// <summary>
    /// First submit picks the drag option up as a mouse press does; the next drops it through
    /// OnMouseUp, so the usual drop check runs.
    /// </summary>
    protected virtual void InteractWithDDGameObject()
    {
        InteractionManager option = tempHighlightedObject.GetComponent<InteractionManager>();
        if (!initDrag)
        {
            if (option)
            {
                option.OnMouseDown();
                option.OnMouseUpAsButton();
            }
            initDrag = true;
        }
        else
        {
            UnHighlightSelectedSprite(tempHighlightedObject);
            if (option)
                option.OnMouseUp();
            initDrag = false;
            ClearHighlight();
        }
    }

    /// <summary>Moves a held option with the axes, kept whole inside the screen.</summary>
    protected virtual void ToCheckObjectDrag()
    {
        if (!initDrag || !tempHighlightedObject || !StaticGameValues.CanClickGameOptions)
            return;
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        if (horizontal == 0 && vertical == 0)
            return;
        UpdateLastTouchTime();
        Vector3 position = tempHighlightedObject.transform.position
            + new Vector3(horizontal * dragSpeed * Time.deltaTime, vertical * dragSpeed * Time.deltaTime, 0);
        position.x = Mathf.Clamp(position.x, minX + objectHalfWidth, maxX - objectHalfWidth);
        position.y = Mathf.Clamp(position.y, minY + objectHalfHeight, maxY - objectHalfHeight);
        tempHighlightedObject.transform.position = position;
    }

    /// <summary>True when keyboard navigation must pass over the object now.</summary>
    public virtual bool FunctionForIteration(GameObject tempObject)
    {
        switch (tempObject.tag)
        {
            case "ExtraOptionsOS":
            case "ExtraOptionsDD":
                return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
            case "GameOptionsOS":
            case "GameOptionsDD":
                return !StaticGameValues.CanClickGameOptions || !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
            case "StopButton":
                return false;
            case "Host":
            case "Avatar":
                return !isIntrofinished || isEndChallengeCompleted;
        }
        return true;
    }

    /// <summary>
    /// The challenge data changed (a new challenge, or the intro ended): drop a highlight left on
    /// an option and switch to the current challenge's list.
    /// </summary>
    public virtual void OptionsUpdated()
    {
        isIntrofinished = true;
        if (!_isCanvasActive && (tempHighlightedObject == null || IsOptionTag(tempHighlightedObject.tag)))
        {
            UnHighlightSelectedSprite(tempHighlightedObject);
            ClearHighlight();
        }
        // With per-challenge lists the list follows the challenge; otherwise list 1 serves them all.
        tempchallengeID = currentChallenge.Count > 3 ? _uniGameControllerInstanceTwo.CurrentChallengeId : 1;
        RefreshBorders();
    }

    /// <summary>The end challenge began: host and avatar leave the keyboard order, the end list takes over.</summary>
    public virtual void EndChallenegeCompleted()
    {
        isEndChallengeCompleted = true;
        if (tempHighlightedObject != null && (tempHighlightedObject.tag == "Host" || tempHighlightedObject.tag == "Avatar"))
        {
            UnHighlightSelectedSprite(tempHighlightedObject);
            tempHighlightedObject = null;
        }
        tempchallengeID = currentChallenge.Count - 1;
        RefreshBorders();
    }

    private static bool IsOptionTag(string tag)
    {
        return tag == "GameOptionsOS" || tag == "GameOptionsDD" || tag == "ExtraOptionsOS" || tag == "ExtraOptionsDD";
    }

    // Builds a hidden border on each option of the current list.
    private void RefreshBorders()
    {
        foreach (Option option in currentChallenge[tempchallengeID].iteration)
        {
            if (option.currentOption != null && IsOptionTag(option.currentOption.tag))
            {
                spriteBorder.UpdateBorder(option.currentOption);
                UnHighlightSelectedSprite(option.currentOption);
            }
        }
    }

    protected virtual void HighlightAndUnHighlightOption(GameObject tempObject)
    {
        HighlightSelectedSprite(tempObject, true);
        if (tempHighlightedObject != null && tempHighlightedObject != tempObject)
            UnHighlightSelectedSprite(tempHighlightedObject);
        tempHighlightedObject = tempObject;
    }

    /// <summary>
    /// Shows the object's border. ishighlightow: the highlight moves onto it now, so its border is
    /// built if missing and its size kept for the drag bounds.
    /// </summary>
    protected void HighlightSelectedSprite(GameObject tempObject, bool ishighlightow = false)
    {
        if (tempObject == null)
            return;
        if (ishighlightow)
        {
            Collider2D collider = tempObject.GetComponent<Collider2D>();
            objectHalfWidth = collider ? collider.bounds.size.x / 2 : 0;
            objectHalfHeight = collider ? collider.bounds.size.y / 2 : 0;
            if (!tempObject.GetComponent<LineRenderer>())
                spriteBorder.UpdateBorder(tempObject);
        }
        LineRenderer border = tempObject.GetComponent<LineRenderer>();
        if (border)
            border.enabled = true;
    }

    protected void UnHighlightSelectedSprite(GameObject tempObject)
    {
        if (tempObject == null)
            return;
        LineRenderer border = tempObject.GetComponent<LineRenderer>();
        if (border)
            border.enabled = false;
    }

    /// <summary>A collider shrunk to nothing takes its object out of play.</summary>
    protected bool CheckColliderSize(GameObject tempObject)
    {
        Vector3 size = tempObject.GetComponent<Collider2D>().bounds.size;
        return size.x <= 0 || size.y <= 0;
    }

    /// <summary>
    /// Passes the object over while it is outside the camera (true = skip, as FunctionForIteration).
    /// </summary>
    protected bool InsidetheFieldOfView(GameObject tempObject)
    {
        Vector3 viewport = Camera.main.WorldToViewportPoint(tempObject.transform.position);
        return viewport.x < 0 || viewport.x > 1 || viewport.y < 0 || viewport.y > 1;
    }

    /// <summary>A key press counts as a touch for the idle prompts and the inactivity pause.</summary>
    protected void UpdateLastTouchTime()
    {
        if (_gameInactivityControllerInstance)
        {
            eventParam.touchPosition = Vector3.zero;
            _gameInactivityControllerInstance.TouchEndMethod(eventParam);
        }
        StaticGameValues.LastTouchTime = Time.time;
    }

    /// <summary>
    /// Host and avatar alike: a tap on the character (its own reaction), and the host replays the
    /// prompt.
    /// </summary>
    protected void HostCharacterSelect()
    {
        tempHighlightedObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        FindObjectOfType<ChallengeController>().PlayHostPrompt();
    }

    protected void StopButtonSelect()
    {
        StopButtonController stopButton = tempHighlightedObject.GetComponent<StopButtonController>();
        if (!stopButton && tempHighlightedObject.transform.parent)
            stopButton = tempHighlightedObject.transform.parent.GetComponent<StopButtonController>();
        if (stopButton)
            stopButton.OnStopButtonClick();
    }

    /// <summary>Submit on a canvas element clicks its Button (throws when it has none).</summary>
    protected void CanvasHandlerFun()
    {
        tempHighlightedObject.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>Keyboard state as at the start: nothing highlighted or held, focus on the options.</summary>
    protected void InitializeVariable()
    {
        UnHighlightSelectedSprite(tempHighlightedObject);
        ClearHighlight();
        previousSelectedGameObject = null;
        initDrag = false;
        _activeObjArray = activeArray.Option_Array;
    }

    /// <summary>World bounds of the orthographic main camera, for the drag clamp.</summary>
    protected void SetResolutionToScreenBoundParameters()
    {
        Camera cam = Camera.main;
        float vertExtent = cam.orthographicSize;
        float horzExtent = vertExtent * Screen.width / Screen.height;
        Vector3 camPosition = cam.transform.position;
        minX = camPosition.x - horzExtent;
        maxX = camPosition.x + horzExtent;
        minY = camPosition.y - vertExtent;
        maxY = camPosition.y + vertExtent;
    }

    /// <summary>The current list's entry for the object; the list's first entry when it has none.</summary>
    protected IterationReference GetIterationReferenceByCurrentOption(GameObject tempObject)
    {
        return FindReference(tempObject) ?? currentChallenge[tempchallengeID].iteration[0];
    }

    private IterationReference FindReference(GameObject tempObject)
    {
        if (tempObject == null)
            return null;
        return currentChallenge[tempchallengeID].iteration.Find(option => option.currentOption == tempObject);
    }

    public virtual GameObject LeftKeyPressFunCall()
    {
        return MoveByArrow(r => MoveToPreviousOptionLeftRight(r.leftSideOption, r.leftSideOption),
            r => MoveToPreviousOptionLeftRight(r.topSideOption, r.topSideOption));
    }

    public virtual GameObject RightKeyPressFunCall()
    {
        return MoveByArrow(r => MoveToNextOptionLeftRight(r.rightSideOption, r.rightSideOption),
            r => MoveToNextOptionLeftRight(r.bottomSideOption, r.bottomSideOption));
    }

    public virtual GameObject UpKeyPressFunCall()
    {
        return MoveByArrow(r => MoveToPreviousOptionUpDown(r.topSideOption, r.topSideOption),
            r => MoveToPreviousOptionUpDown(r.rightSideOption, r.rightSideOption));
    }

    public virtual GameObject DownKeyPressFunCall()
    {
        return MoveByArrow(r => MoveToNextOptionUpDown(r.bottomSideOption, r.bottomSideOption),
            r => MoveToNextOptionUpDown(r.rightSideOption, r.rightSideOption));
    }

    /// <summary>
    /// With nothing highlighted any arrow starts at the list's first reachable object; otherwise
    /// it follows one link, and a second one when the first leads back to the same object.
    /// </summary>
    private GameObject MoveByArrow(Func<IterationReference, GameObject> move, Func<IterationReference, GameObject> fallback)
    {
        _activeObjArray = activeArray.Option_Array;
        previousSelectedGameObject = tempHighlightedObject;
        IterationReference reference = GetIterationReferenceByCurrentOption(tempHighlightedObject);
        if (tempHighlightedObject == null)
            return MoveToNextOptionLeftRight(reference.currentOption, reference.currentOption);
        GameObject next = move(reference);
        return next == previousSelectedGameObject ? fallback(reference) : next;
    }

    protected GameObject MoveToNextOptionLeftRight(GameObject nextOption, GameObject firstOption)
    {
        return FollowLinks(nextOption, firstOption, r => r.rightSideOption);
    }

    protected GameObject MoveToPreviousOptionLeftRight(GameObject nextOption, GameObject firstOption)
    {
        return FollowLinks(nextOption, firstOption, r => r.leftSideOption);
    }

    protected GameObject MoveToNextOptionUpDown(GameObject nextOption, GameObject firstOption)
    {
        return FollowLinks(nextOption, firstOption, r => r.bottomSideOption);
    }

    protected GameObject MoveToPreviousOptionUpDown(GameObject nextOption, GameObject firstOption)
    {
        return FollowLinks(nextOption, firstOption, r => r.topSideOption);
    }

    /// <summary>
    /// From nextOption, follows one kind of link past the objects FunctionForIteration skips. At a
    /// dead end, or back at firstOption, the highlight stays where it was.
    /// </summary>
    private GameObject FollowLinks(GameObject nextOption, GameObject firstOption, Func<IterationReference, GameObject> link)
    {
        GameObject candidate = nextOption;
        for (int hops = 0; candidate != null && hops <= currentChallenge[tempchallengeID].iteration.Count; hops++)
        {
            if (!FunctionForIteration(candidate))
                return candidate;
            IterationReference reference = FindReference(candidate);
            candidate = reference == null ? null : link(reference);
            if (candidate == firstOption)
                break;
        }
        return previousSelectedGameObject;
    }
}
