/*
 * Handles pointer input on a draggable option. A press records the touch time and, if options can
 * be clicked in a drag-and-drop game, starts a drag. The drag stores the object in grabObject,
 * raises its layer, fixes its scale and records the pointer offset. A release within 0.35 s of the
 * press counts as a tap and replays the option's timeline audio; any release clears grabObject.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

namespace Games.Game_549.Game_549
{
    public class InteractionManager_Game549_Override : InteractionManager
    {
        [SerializeField] private double audioTineOnTimeline;
        private float tapTime;
        private TimeLineManager timeLineControllerInstance;
        /// <summary>
        /// Static so the challenge controller can force-release the dragged option when time runs
        /// out.
        /// </summary>
        public static GameObject grabObject;

        public override void Awake()
        {
            base.Awake();
            timeLineControllerInstance = FindObjectOfType<TimeLineManager>();
        }
        
        public override void OnMouseDown()
        {
            // Recorded before the click checks, so even a blocked press delays the idle prompt.
            StaticGameValues.LastTouchTime = Time.time;
            tapTime = Time.time;
            if (!StaticGameValues.CanClickGameOptions ||
                gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
                return;
            if (shouldMove) return;
            shouldMove = true;
             grabObject = gameObject;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);

            effectManagerInstance.SetLayerOfOption(gameObject);
            
            effectManagerInstance.GetTransformValueOfOption(gameObject);
            gameObject.transform.localScale = new Vector3(0.65222f,0.65222f,0.65222f);
            if (gameObject.GetComponent<Animator>() != null)
                gameObject.GetComponent<Animator>().enabled = false;
            
            // The offset keeps the object from jumping to the cursor when the drag starts.
            offsetX =
                Camera.main.ScreenToWorldPoint(Input.mousePosition).x -
                transform.position.x;
            offsetY =
                Camera.main.ScreenToWorldPoint(Input.mousePosition).y -
                transform.position.y;
        }
        public override void OnMouseUpAsButton()
        {
            if (Time.time - tapTime < 0.35f && !challengeControllerInstance.ChallengeCompleted && StaticGameValues.CanClickGameOptions)
            {   
                // Keeps the idle prompt from playing over the replayed audio.
                challengeControllerInstance.PromptOnce = true;

                timeLineControllerInstance.Pause();
                timeLineControllerInstance.JumpToSpecificTime(audioTineOnTimeline);
                timeLineControllerInstance.Play();
            }
            base.OnMouseUpAsButton();
        }

        public override void OnMouseUp()
        {
            base.OnMouseUp();
            grabObject = null;
        }
        
       
    }
}
