using UnityEngine;

namespace Challenges
{
    /// <summary>
    /// Pulses a hinted object (through its ObjPulse) from PlayPulseAnimation, which the timeline
    /// calls, until TerminatePulse, which the controller calls once an answer is given.
    /// </summary>
    public class PulseAnim : MonoBehaviour
    {
        private ObjPulse pulsingObject;

        public void PlayPulseAnimation(GameObject pulseObject)
        {
            TerminatePulse();
            pulsingObject = pulseObject.GetComponent<ObjPulse>();
            if (pulsingObject == null)
                pulsingObject = pulseObject.AddComponent<ObjPulse>();
            pulsingObject.StartPulsing();
        }

        /// <summary>Stops the pulse, if one runs, and restores the object's scale.</summary>
        public void TerminatePulse()
        {
            if (pulsingObject == null)
                return;
            pulsingObject.StopPulsing();
            pulsingObject = null;
        }
    }
}
