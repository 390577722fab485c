/*
 * Moves a timeline forward one entry per green-button tap: each tap jumps to the next time in
 * introGreenBtnJumpTime and plays the tap sound.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Games.Game_Game_9
{
    public class GreenButtonManager_Game549 : MonoBehaviour
    {
        [SerializeField] List<double> introGreenBtnJumpTime = new List<double>();
        [SerializeField] AudioClip greenBtnTapAudio;
        protected TimeLineManager timeLineControllerInstance;
        protected AudioManager audioManagerInstance;
        private static int _tapCount = 0;
        public virtual void Awake()
        {
            // _tapCount is static, so all instances share it; resetting it to -1 makes the first
            // tap's pre-increment read index 0.
            _tapCount = -1;
            timeLineControllerInstance = FindObjectOfType<TimeLineManager>();
            audioManagerInstance = FindObjectOfType<AudioManager>();
        }
        public void OnMouseUpAsButton()
        {
            timeLineControllerInstance.JumpToSpecificTime(introGreenBtnJumpTime[++_tapCount]);
            audioManagerInstance.PlayAudioClip(greenBtnTapAudio);
        }
        public void IncrementTapCount(int value)
        {
            // Sets the shared counter directly, so the next tap reads index value + 1.
            _tapCount = value;
        }
    }
}
