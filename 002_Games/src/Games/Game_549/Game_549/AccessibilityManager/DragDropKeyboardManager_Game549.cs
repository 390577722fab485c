/*
 * Lets the player run this game from the keyboard. The arrow keys move a highlight across tagged
 * game objects, Enter or Space activates the highlighted object, and Alt or Ctrl switches between
 * the game objects and the gear (settings) menu. Start tags every object list, gives each object a
 * hidden LineRenderer border, sizes the gear menu list and measures the camera view. Enter on a
 * drag-drop object clears initDrag, which pauses arrow navigation; OnGUI then moves that object
 * with the Horizontal and Vertical axes, clamped to the view, until a second Enter, Alt or Ctrl,
 * or a mouse interaction drops it. The list an object belongs to (0 to 4) selects its interaction
 * handler.
 */
using Games.Game_549.Game_549.AccessibilityManager.Highlighter;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Games.Game_549.Game_549.AccessibilityManager
{
    public class DragDropKeyboardManager_Game549 : IterationManager
    {
        /// <summary>
        /// Multiplied with the axis value and Time.deltaTime in DragGameObject. At 0.1 with a full
        /// axis, each call moves the object 0.1 × deltaTime world units.
        /// </summary>
        [Tooltip("dragSpeed")]
	    [SerializeField, Range(0.0f, 5.0f)]
	    float dragSpeed = 0.1f;


        /// <summary>
        /// Border colour, width and padding applied by UpdateBorder to every tagged object's
        /// LineRenderer.
        /// </summary>
        [SerializeField] private Color borderColor;

        [SerializeField] private float borderWidth;

        /// <summary>
        /// Added to both sprite dimensions, so the border sits offsetDist / 2 outside each edge.
        /// </summary>
        [SerializeField] private float offsetDist;

        [SerializeField] private Material newMaterial;

        /// <summary>
        /// Index 0's parent carries the GearController and index 3 carries the caption Toggle. The
        /// first 4 or 7 entries become the gear menu list.
        /// </summary>
        [SerializeField] private List<GameObject> uiGameObjects;

        /// <summary>
        /// Needs at least three entries: index 0 is tagged StopButton, and indexes 1 and 2 are
        /// tagged Host.
        /// </summary>
        [SerializeField] private List<GameObject> staticGameObjects;

        [SerializeField] private List<GameObject> gameObstacleObjects;

        [SerializeField] private List<GameObject> addOnGameObjects;

        [SerializeField] private List<GameObject> dragDropObjects;

        /// <summary>
        /// The currently highlighted object, or null when nothing is selected; every interaction
        /// handler reads it.
        /// </summary>
        public GameObject selectedGameObject;

        bool captionToggle;
        /// <summary>
        /// True while no drag-drop object is held. False after Enter picks one up, which stops
        /// arrow navigation and enables dragging.
        /// </summary>
        private bool initDrag;
        /// <summary>
        /// Taken from the selected object's localScale and used as margins when clamping the
        /// dragged position to the view.
        /// </summary>
        float objectHalfWidth;
        float objectHalfHeight;
        /// <summary>
        /// Camera view edges in world units, computed once in Start.
        /// </summary>
        float minX;
        float maxX;
        float minY;
        float maxY;
        EventParam eventParam;
        /// <summary>
        /// Stays null until GetInactivityController is called. Until then UpdateLastTouchTime does
        /// nothing.
        /// </summary>
        GameInactivityController gameInactivityController;
        protected ToggleCaptionSettings toggleCaptionSettings;

        /// <summary>
        /// Its Button is made interactable on each keyboard move and it is deactivated on mouse
        /// use.
        /// </summary>
        [SerializeField] private GameObject dragDropManager;

        /// <summary>
        /// True while navigating game objects, false while the gear menu is open.
        /// </summary>
        bool playGame;
        /// <summary>
        /// Set when Enter activates the stop button, so the next navigation key can stop its
        /// animation.
        /// </summary>
        bool pressStopButton;
        bool isGearTap;


        /// <summary>
        /// Turns off EventSystem navigation events while this component is active, so the UI's own
        /// navigation does not also respond to the arrow keys.
        /// </summary>
        void OnEnable()
        {
           
            EventSystem.current.sendNavigationEvents = false; 
        }

        /// <summary>
        /// UpdateTag must run before any navigation, because FunctionForIteration decides per
        /// object by the tags it assigns.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            
            toggleCaptionSettings = FindObjectOfType<ToggleCaptionSettings>();
            InitializeVariable();
            UpdateGearList();
            HandleCaptionButtons();
           
            UpdateTag();

            SetResolutionToScreenBoundParameters();
        }

        void InitializeVariable()
        {
            playGame = true;
            initDrag = true;
        }
        void UpdateGearList()
        {
            // Captions on gives a 7-entry gear menu, and off gives 4. With captions off, only
            // uiGameObjects[0..3] can be reached.
            captionToggle = this.uiGameObjects[3].GetComponent<Toggle>().isOn;

            UpdateUIElement(captionToggle ? 7 : 4);
        }
        void UpdateTag()
        {
          
            // These tags drive FunctionForIteration: StopButton returns false, and Host depends on
            // the collider.
            this.staticGameObjects[0].tag = "StopButton";
          
            this.staticGameObjects[1].tag = "Host";
            this.staticGameObjects[2].tag = "Host";
        

            ProcessGameObjects(this.gameObstacleObjects, "ExtraOptions");
            ProcessGameObjects(this.dragDropObjects, "GameOptions");
            ProcessGameObjects(this.addOnGameObjects, "GameOptions");

        }

        /// <summary>
        /// Every object gets the tag and a border. Each object needs a SpriteRenderer for
        /// UpdateBorder.
        /// </summary>
        void ProcessGameObjects(IEnumerable<GameObject> gameObjects, string tag)
        {
            foreach (var obj in gameObjects)
            {
                obj.tag = tag;
                UpdateBorder(obj);
            }
        }

        public void GetInactivityController()
        {
            gameInactivityController = FindObjectOfType<GameInactivityController>();
        }

        /// <summary>
        /// selectedGameObject must be non-null. The x and y scale serve as half extents, so a scale
        /// of 0.5 keeps the pivot at least 0.5 units inside each view edge.
        /// </summary>
        private void UpdateElementValues()
        {
            Vector3 objectDimension = this.selectedGameObject.transform.localScale;
            this.objectHalfWidth = objectDimension.x;
            this.objectHalfHeight = objectDimension.y;
        }

        /// <summary>
        /// Swaps the object in every entry of the first challenge's iteration list, then clears the
        /// selection so no handler keeps the replaced object.
        /// </summary>
        public void ReplaceInList(GameObject toReplace , GameObject newGameObject)
        {
            foreach(var item in base.currentChallenge[0].iteration)
            {
                item.ReplaceGameObject(toReplace, newGameObject);
            }
            ResetSelection();
        }
        /// <summary>
        /// Removes the highlight before clearing the base tracking fields. tempIndex goes to -1 and
        /// the challenge index goes to 0.
        /// </summary>
        public void ResetSelection()
        {
            if(selectedGameObject)
            {
                UnHighlightSelectedSprite(selectedGameObject);
            }
            
            this.currentHighlightedObject = null;
            this.previousSelectedGameObject = null;
            this.tempchallengeID = 0;
            this.tempIndex = -1; 
            this.selectedGameObject = null;

        }
        /// <summary>
        /// Disables the Collider2D of every object in all lists except uiGameObjects, so each of
        /// those objects must have one. It then clears the selection and the highlight.
        /// </summary>
        public void EndGameObjectSetter()
        {
            ProcessGameObjectsCollider(dragDropObjects);
            ProcessGameObjectsCollider(staticGameObjects);
            ProcessGameObjectsCollider(addOnGameObjects);
            ProcessGameObjectsCollider(gameObstacleObjects);

            ResetSelection();
            HighlightSelectedSprite(null, false);
        }

        void ProcessGameObjectsCollider(IEnumerable<GameObject> gameObjects)
        {
            foreach (var obj in gameObjects)
            {
                obj.GetComponent<Collider2D>().enabled = false;
            }
        }
        /// <summary>
        /// Assumes an orthographic camera. The width is multiplied before the division, so the math
        /// stays in float. Example: size 5 at 1920×1080 gives horzExtent 8.89, so with the camera
        /// at the origin x spans −8.89..8.89 and y spans −5..5.
        /// </summary>
        private void SetResolutionToScreenBoundParameters()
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

        /// <summary>
        /// The first containing list wins, in the order 0 to 4, and the index matches
        /// HandlePlayerInteraction's cases. An object in no list gives -1.
        /// </summary>
        private int FindListForTheObject(GameObject selectedObject)
        {
            if (uiGameObjects.Contains(selectedObject))
            {
                return 0;
            }
            else if (staticGameObjects.Contains(selectedObject))
            {
                return 1;
            }
            else if (gameObstacleObjects.Contains(selectedObject))
            {
                return 2;
            }
            else if (dragDropObjects.Contains(selectedObject))
            {
                return 3;

            }
            else if (addOnGameObjects.Contains(selectedObject))
            {
                return 4;
            }
            return -1;
        }
        /// <summary>
        /// Arrow navigation only runs in game mode with nothing held. Enter or Space is handled
        /// before the Alt or Ctrl mode switch in the same frame.
        /// </summary>
        void Update()
        {
            if (playGame && initDrag)
            {
                ManagePlayerIteration();
            }
            ManagePlayerInteraction();
            ToggleOptionUsingTab();


        }

        /// <summary>
        /// Opens the gear panel, rebuilds the menu list for the caption state and highlights its
        /// next option.
        /// </summary>
        void ToggleSettingPannel()
        {
            playGame = false;
            uiGameObjects[0].transform.parent.GetComponent<GearController>()?.OnClickGearButton();
            ResetSelection();

            UpdateUIElement(captionToggle ? 7 : 4);
            this.selectedGameObject = MoveToNextOptionForGearButtonObj();
            UpdateElementValues();

            HighlightAndUnHighlightOption(this.selectedGameObject);
            ActivateAccessibility();
        }
        /// <summary>
        /// Closes the gear panel through the outside-area handler and selects a game object through
        /// the right-key move.
        /// </summary>
        void ToggleToGameObject()
        {
            playGame = true;
            uiGameObjects[0].transform.parent.GetComponent<GearController>()?.OnClickOutsideArea();
            ResetSelection();

            this.selectedGameObject = RightKeyPressFunCall();
            UpdateElementValues();

            HighlightAndUnHighlightOption(this.selectedGameObject);
           
        }
        private void ToggleOptionUsingTab()
        {
            // A held drag-drop object is dropped first, so switching modes never leaves it held.
            if (Input.GetKeyDown(Constants.Keys.LAlt) || Input.GetKeyDown(Constants.Keys.RAlt) || Input.GetKeyDown(Constants.Keys.LControl) || Input.GetKeyDown(Constants.Keys.RControl))
            {
                UpdateLastTouchTime();
                StopButtonActivityCheck();

                if (!initDrag)
                {
                    InteractWithDDGameObject();
                }
                if (playGame)
                {
                    ToggleSettingPannel();
                }
                else
                {
                    ToggleToGameObject();
                }
            }

            // In the gear menu, up or left go to the previous option and down or right go to the
            // next.
            if (!playGame)
            {
                if (Input.GetKeyDown(Constants.Keys.UpArrow) || Input.GetKeyDown(Constants.Keys.LeftArrow))
                {
                    UpdateLastTouchTime();
                    this.selectedGameObject = MoveToPreviousOptionForGearButtonObj();
                    UpdateElementValues();

                    HighlightAndUnHighlightOption(this.selectedGameObject);
                    ActivateAccessibility();
                }

                if (Input.GetKeyDown(Constants.Keys.DownArrow) || Input.GetKeyDown(Constants.Keys.RightArrow))
                {
                    UpdateLastTouchTime();
                    this.selectedGameObject = MoveToNextOptionForGearButtonObj();
                    UpdateElementValues();

                    HighlightAndUnHighlightOption(this.selectedGameObject);
                    ActivateAccessibility();
                }
            }
        }

        /// <summary>
        /// StopButtonActivityCheck runs before the selection changes, so it inspects the object
        /// being left.
        /// </summary>
        void ManagePlayerIteration()
        {
            if (Input.GetKeyDown(Constants.Keys.UpArrow))
            {
                UpdateLastTouchTime();
                StopButtonActivityCheck();

                this.selectedGameObject = UpKeyPressFunCall();
                UpdateElementValues();

                HighlightAndUnHighlightOption(this.selectedGameObject);
                ActivateAccessibility();
            }

            if (Input.GetKeyDown(Constants.Keys.DownArrow))
            {
                UpdateLastTouchTime();
                StopButtonActivityCheck();
                this.selectedGameObject = DownKeyPressFunCall();
                UpdateElementValues();

                HighlightAndUnHighlightOption(this.selectedGameObject);
                ActivateAccessibility();
            }

            if (Input.GetKeyDown(Constants.Keys.LeftArrow))
            {
                UpdateLastTouchTime();
                StopButtonActivityCheck();
                this.selectedGameObject = LeftKeyPressFunCall();
                UpdateElementValues();

                HighlightAndUnHighlightOption(this.selectedGameObject);
                ActivateAccessibility();
            }

            if (Input.GetKeyDown(Constants.Keys.RightArrow))
            {
                UpdateLastTouchTime();
                StopButtonActivityCheck();
                this.selectedGameObject = RightKeyPressFunCall();
                UpdateElementValues();

                HighlightAndUnHighlightOption(this.selectedGameObject);
                ActivateAccessibility();
            }
        }

        /// <summary>
        /// Ignores the frame unless Enter or Space was pressed and something is selected.
        /// </summary>
        void ManagePlayerInteraction()
        {
            if (!(Input.GetKeyDown(Constants.Keys.Enter) || Input.GetKeyDown(Constants.Keys.Space)))
            {
                return;
            }
            if (!selectedGameObject)
            {
                return;
            }

            UpdateLastTouchTime();

            // While game options are locked, drag-drop objects and obstacles ignore activation.
            // Other lists still respond.
            if (!StaticGameValues.CanClickGameOptions)
            {
                if (this.dragDropObjects.Contains(this.selectedGameObject))
                    return;
                if (this.gameObstacleObjects.Contains(this.selectedGameObject))
                    return;
            }

            // -1 means the object is in no list, so the selection is cleared.
            int callIndex = FindListForTheObject(selectedGameObject);
            if (callIndex != -1)
            {
                HandlePlayerInteraction(callIndex);
            }
            else
            {
                ResetSelection();
            }
        }

        void HandlePlayerInteraction(int callIndex)
        {
            switch (callIndex)
            {
                case 0: InteractWithSettingButton(); break;
                case 1: InteractWithStaticElement(); break;
                case 2: InteractWithGameObstacle(); break;
                case 3: InteractWithDDGameObject(); break;
                case 4: InteractWithAddOnButton(); break;
                default: ResetSelection(); break;
            }
        }

        /// <summary>
        /// Reads the StopButtonController from the selected object's parent and stops its animation
        /// once after a press.
        /// </summary>
        void StopButtonActivityCheck()
        {
            if (this.selectedGameObject)        
            {
                StopButtonController stopButtonController = this.selectedGameObject.transform.parent.GetComponent<StopButtonController>();

                if (stopButtonController)     
                {
                    if (this.pressStopButton)       
                    {
                        stopButtonController.StopStopButtonAnimation(false);
                        this.pressStopButton = false;          
                    }
                }
            }
        }

        /// <summary>
        /// Simulates a click on the add-on button. The selection is cleared only if the component
        /// is present.
        /// </summary>
        void InteractWithAddOnButton()
        {
            Games.Game_Game_9.GreenButtonManager_Game549 greenButtonManager = this.selectedGameObject.GetComponent<Games.Game_Game_9.GreenButtonManager_Game549>();
            if (greenButtonManager)
            {
                greenButtonManager.OnMouseUpAsButton();
                ResetSelection();
            }
        }

        /// <summary>
        /// Simulates a full click with mouse down followed by up-as-button.
        /// </summary>
        void InteractWithGameObstacle()
        {
            ObstacleInteractionManager_Game549 obstacleInteractionManager = selectedGameObject.GetComponent<ObstacleInteractionManager_Game549>();
            if (obstacleInteractionManager)
            {
                obstacleInteractionManager.OnMouseDown();
                obstacleInteractionManager.OnMouseUpAsButton();
                ResetSelection();
            }
        }

        /// <summary>
        /// Checks in order for Host, then Avatar, then a stop button on the parent. Only the stop
        /// button keeps the selection and sets pressStopButton.
        /// </summary>
        void InteractWithStaticElement()
        {
            HostController hostController = this.selectedGameObject.GetComponent<HostController>();
            if (hostController)
            {
                hostController.OnMouseDown();
                ResetSelection();
                return;
            }

            AvatarController avatarController = this.selectedGameObject.GetComponent<AvatarController>();
            if (avatarController)
            {
                avatarController.OnMouseDown();
                ResetSelection();
                return;
            }

            StopButtonController stopButtonController = this.selectedGameObject.transform.parent.GetComponent<StopButtonController>();
            if (stopButtonController)
            {
                pressStopButton = true;
                stopButtonController.OnStopButtonClick();
            }
        }

        void InteractWithSettingButton()
        {
            // The gear toggle ends handling; more than one of the later checks can match the same
            // object, and each runs independently.
            if (this.selectedGameObject && this.selectedGameObject.transform.parent.GetComponent<GearController>())
            {
                if (this.playGame)
                {
                    ToggleSettingPannel();
                }
                else
                {
                    // Leaving the menu from the gear itself also unhighlights it.
                    ToggleToGameObject();

                    UnHighlightSelectedSprite(this.selectedGameObject);
                }

                return;
            }

            // Volume buttons sit two levels below their VolumeSliderController.
            if (this.selectedGameObject && this.selectedGameObject.transform.parent.parent.GetComponent<VolumeSliderController>())
            {
                HandleVolumeButtons();
            }

            if (this.selectedGameObject && this.selectedGameObject.GetComponent<SwitchToggle>())
            {
                HandleCaptionButtons();
            }

            if (this.selectedGameObject && this.selectedGameObject.name.Contains("FontSize"))
            {
                HandleCaptionFontSize();
            }
        }

        /// <summary>
        /// Only objects named exactly "Plus Button" or "Minus Button" change the volume. Other
        /// names do nothing.
        /// </summary>
        void HandleVolumeButtons()
        {
            VolumeSliderController volumeSliderController = this.selectedGameObject.transform.parent.parent.GetComponent<VolumeSliderController>();
            if (volumeSliderController == null)
                return;  
            string objectName = this.selectedGameObject.name;

            switch (objectName)
            {
                case "Plus Button":
                    volumeSliderController.ChangeVolumeLevel(true);
                    break;
                case "Minus Button":
                    volumeSliderController.ChangeVolumeLevel(false);
                    break;
            }
        }
        /// <summary>
        /// Rereads the caption Toggle and resizes the gear menu list to 7 or 4 entries.
        /// </summary>
        void HandleCaptionButtons()
        {
            captionToggle = this.uiGameObjects[3].GetComponent<Toggle>().isOn;

            UpdateUIElement(captionToggle ? 7 : 4);
           
        }

        /// <summary>
        /// Small maps to 3, Medium to 2 and Large to 1. Each matching word triggers its own call.
        /// </summary>
        void HandleCaptionFontSize()
        {
            if (this.selectedGameObject.name.Contains("Small"))
            {
                this.toggleCaptionSettings.ChangeFontSize(3);
            }

            if (this.selectedGameObject.name.Contains("Medium"))
            {
                this.toggleCaptionSettings.ChangeFontSize(2);
            }

            if (this.selectedGameObject.name.Contains("Large"))
            {
                this.toggleCaptionSettings.ChangeFontSize(1);
            }
        }

        /// <summary>
        /// Take yields at most elementNumber items, so a shorter list gives fewer. A new list
        /// replaces GearButtonObj each time.
        /// </summary>
        void UpdateUIElement(int elementNumber)
        {
            var takeElement = this.uiGameObjects.Take(elementNumber);
            this.GearButtonObj = new List<GameObject>();
            this.GearButtonObj.AddRange(takeElement);
        }

        /// <summary>
        /// Toggles between pick-up and drop. Pick-up simulates down and up-as-button, and drop
        /// simulates mouse up. initDrag flips even when the object has no
        /// InteractionManager_Game549_Override.
        /// </summary>
        void InteractWithDDGameObject()
        {

            if (this.initDrag)
            {
                if (this.selectedGameObject.GetComponent<InteractionManager_Game549_Override>())
                {
                    this.selectedGameObject.GetComponent<InteractionManager_Game549_Override>().OnMouseDown();
                    this.selectedGameObject.GetComponent<InteractionManager_Game549_Override>().OnMouseUpAsButton();
                }

                this.initDrag = false;

            }
            else
            {
                if (this.selectedGameObject.GetComponent<InteractionManager_Game549_Override>())
                {
                    this.selectedGameObject.GetComponent<InteractionManager_Game549_Override>().OnMouseUp();
                }

                this.initDrag = true;
            }
        }
        void OnGUI()
        {
            DragGameObject();
        }

        /// <summary>
        /// Moves only a held drag-drop object, and only while game options are clickable.
        /// </summary>
        void DragGameObject()
        {
            if (!initDrag && this.selectedGameObject && StaticGameValues.CanClickGameOptions && dragDropObjects.Contains(selectedGameObject))
            {
                float horizontal = Input.GetAxis("Horizontal");
                float vertical = Input.GetAxis("Vertical");

                if(horizontal != 0 || vertical != 0)
                {
                    UpdateLastTouchTime();

                    horizontal *= dragSpeed * Time.deltaTime;
                    vertical *= dragSpeed * Time.deltaTime;

                    Vector3 moveDirection = new Vector3(horizontal, vertical, 0);
                    Vector3 newPosition = this.selectedGameObject.transform.position + moveDirection;

                    // Example: minX −8.89 with half width 0.5 limits x to −8.39..8.39.
                    newPosition.x = Mathf.Clamp(newPosition.x, minX + objectHalfWidth, maxX - objectHalfWidth);
                    newPosition.y = Mathf.Clamp(newPosition.y, minY + objectHalfHeight, maxY - objectHalfHeight);

                    this.selectedGameObject.transform.position = newPosition;
                }
            }
        }

        /// <summary>
        /// Does nothing without an inactivity controller. Otherwise it reports a touch at zero and
        /// stamps LastTouchTime.
        /// </summary>
        void UpdateLastTouchTime()
        {
            if(gameInactivityController)
            {
                this.eventParam.touchPosition = Vector3.zero;
                this.gameInactivityController.TouchEndMethod(this.eventParam);
                StaticGameValues.LastTouchTime = Time.time;
            }
        }

        /// <summary>
        /// Requires a Button on dragDropManager, and reactivates that object if it was hidden.
        /// </summary>
        void ActivateAccessibility()
        {
            if (!dragDropManager.gameObject.activeSelf)
            {
                dragDropManager.gameObject.SetActive(true);
            }
            dragDropManager.gameObject.GetComponent<Button>().interactable = true;
        }

        void DeactivateAccessibility()
        {
            if (dragDropManager.gameObject.activeSelf)
            {
                dragDropManager.gameObject.SetActive(false);
            }
      
        }

        /// <summary>
        /// ExtraOptions and GameOptions objects defer to CheckColliderSize only when active with an
        /// enabled collider, and otherwise fall through to true. StopButton gives false, Host gives
        /// true only with its collider disabled, and any other tag gives true.
        /// </summary>
        public override bool FunctionForIteration(GameObject tempObject)
        {
            switch (tempObject.tag)
            {
                case "ExtraOptions":
                    if (tempObject.activeInHierarchy && tempObject.GetComponent<Collider2D>().isActiveAndEnabled)
                    {
                        return CheckColliderSize(tempObject);
                    }
                    break;

                case "GameOptions":
                    if (tempObject.activeInHierarchy && tempObject.GetComponent<Collider2D>().isActiveAndEnabled)
                    {
                        return CheckColliderSize(tempObject);
                    }
                    break;

                case "StopButton":
                    return false;
                   
                case "Host":
                    return !tempObject.GetComponent<Collider2D>().isActiveAndEnabled;
            }
            return true;
        }

        /// <summary>
        /// Mouse use leaves the gear menu, drops any held object and clears the keyboard selection.
        /// </summary>
        public void OnMouseInteraction()
        {
            DeactivateAccessibility();
            if(!playGame)
            {
                ToggleToGameObject();
                DeactivateAccessibility();
            }

            if (!this.initDrag)
            {
                InteractWithDDGameObject();
            }

            ResetSelection();
        }

        /// <summary>
        /// Objects without a sprite get no border. The rectangle is in local space, so it follows
        /// the object.
        /// </summary>
        void UpdateBorder(GameObject highlightedObject)
        {
            SpriteRenderer sprendr = highlightedObject.GetComponent<SpriteRenderer>();
            if (sprendr.sprite == null)
            {
                return;
            }
            // Reuses an existing LineRenderer instead of adding a second one.
            LineRenderer lnRend = (highlightedObject.GetComponent<LineRenderer>()) ? lnRend = highlightedObject.GetComponent<LineRenderer>() : lnRend = highlightedObject.AddComponent<LineRenderer>();


            lnRend.material = newMaterial;
            lnRend.startColor = borderColor;
            lnRend.endColor = borderColor;
            lnRend.startWidth = borderWidth;
            lnRend.endWidth = borderWidth;

            lnRend.useWorldSpace = false;


            Sprite sprite = sprendr.sprite;
            // Example: a 2×1 sprite with offsetDist 0.2 gives corners at (±1.1, ±0.6).
            Vector2 dimension = new Vector2(sprite.bounds.size.x + offsetDist, sprite.bounds.size.y + offsetDist);
            var points = new Vector3[] {
            new Vector3(-dimension.x / 2, - dimension.y / 2, 0),
            new Vector3(dimension.x / 2, - dimension.y / 2, 0),
            new Vector3(dimension.x / 2, dimension.y / 2, 0),
            new Vector3(-dimension.x / 2, dimension.y / 2, 0)
        };
            // Loop closes the rectangle back to its first corner.
            lnRend.loop = true;
            lnRend.positionCount = points.Length;
            lnRend.SetPositions(points);


            // Matches the sprite's sorting so the border draws in the same layer and order.
            lnRend.sortingOrder = sprendr.sortingOrder;
            lnRend.sortingLayerName = sprendr.sortingLayerName;


            // Created hidden.
            lnRend.enabled = false;
        }


        /// <summary>
        /// Restores EventSystem navigation events.
        /// </summary>
        void OnDisable()
        {
            EventSystem.current.sendNavigationEvents = true;
        }

    }
}
