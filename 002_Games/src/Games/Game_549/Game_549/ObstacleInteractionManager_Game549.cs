/*
 * Lets a tap on an obstacle replay part of the timeline. A press records its time and sets
 * isTapOnOption, and a release clears it. A press and release under 0.35 s apart, before the
 * challenge completes, pauses the timeline, jumps to audioTineOnTineline and plays from there.
 */
using Games.Game_549.Game_549;
using UnityEngine;

namespace Games.Game_549.Game_549
{
    public class ObstacleInteractionManager_Game549 : MonoBehaviour
    {
        [SerializeField] private double audioTineOnTineline;
        private bool isTapOnOption;
        private bool playAudio;
        private float tapTime;

        protected TimeLineManager timeLineControllerInstance;
        private ChallengeController_Game549_Override challengeController;

        private void Awake()
        {
            timeLineControllerInstance = FindObjectOfType<TimeLineManager>();
            challengeController = FindObjectOfType<ChallengeController_Game549_Override>();
        }

        public void OnMouseDown()
        {
            tapTime = Time.time;
            isTapOnOption = true;
        }

        public void OnMouseUp()
        {
            isTapOnOption = false;
        }

        public void OnMouseUpAsButton()
        {
            if (isTapOnOption && Time.time - tapTime < 0.35f && !challengeController.ChallengeCompleted)
            {
                // Keeps Update's idle prompt from starting over this audio.
                challengeController.PromptOnce = true;

                timeLineControllerInstance.Pause();
                timeLineControllerInstance.JumpToSpecificTime(audioTineOnTineline);
                timeLineControllerInstance.Play();
            }
        }
    }
}
