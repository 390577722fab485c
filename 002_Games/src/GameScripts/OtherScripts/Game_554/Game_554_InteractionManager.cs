/*
 * Adds game-specific input on top of InteractionManager. A press starts a drag only while game
 * options are clickable in a DragDrop game. A quick tap replays audio from a set point on the
 * timeline, and a release clears the shared grabObject.
 */
using UnityEngine;

namespace GameScripts.OtherScripts.Game_554
{
    public class Game_554_InteractionManager : InteractionManager
    {
        [SerializeField] private double audioTineOnTimeline = 0;
        float tapTime;
        TimeLineManager timeLineControllerInstance;
        public static GameObject grabObject;
        Vector3 initialObjPos = new Vector3();
        Vector3 initialObjScale = new Vector3();

        public override void Awake()
        {
            base.Awake();
            timeLineControllerInstance = FindObjectOfType<TimeLineManager>();
        }

        public override void OnMouseDown()
        {
            // Both times are recorded before the gate, so even a refused press restarts the idle
            // timer and can still count as a tap.
            StaticGameValues.LastTouchTime = Time.time;
            tapTime = Time.time;
            if (!StaticGameValues.CanClickGameOptions ||
                gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
                return;

            // shouldMove blocks a second start while a drag is in progress;
            // MoveObjToAPositionWrongOp re-enables the Animator turned off below.
            if (shouldMove) return;
            shouldMove = true;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(gameObject);
            effectManagerInstance.GetTransformValueOfOption(gameObject.transform.parent.gameObject);
            if (gameObject.GetComponent<Animator>() != null)
            {
                gameObject.GetComponent<Animator>().enabled = false;   
            }
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x -
                  this.transform.position.x;
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y -
                  this.transform.position.y;
        }

        public void GetTransformValueOfOption(GameObject currentGameObject)
        {
            initialObjPos = currentGameObject.transform.position;
            initialObjScale = currentGameObject.transform.GetChild(0).transform.localScale;
        }

        public override void OnMouseUpAsButton()
        {
            // A release within 0.35 s of the press is a tap: PromptOnce is set and the timeline
            // plays from audioTineOnTimeline. The keyboard path calls OnMouseDown and
            // OnMouseUpAsButton in the same frame, so for it this test always passes.
            if (Time.time - tapTime < 0.35F && !challengeControllerInstance.ChallengeCompleted 
                                            && StaticGameValues.CanClickGameOptions)
            {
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
            // grabObject is static, so this clears it for every instance.
            grabObject = null;
        }
    }
}
