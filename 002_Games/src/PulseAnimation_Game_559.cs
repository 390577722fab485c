/*
 * Pulses a GameObject's scale. PlayPulseAnimation first stops a running pulse and restores that
 * object's size. It then takes the new object's current scale as the start, with start ×
 * expandAmount as the peak, and runs a coroutine that lerps between them along expandCurve for
 * pulseDuration seconds before snapping back. TerminatePulse stops it early and restores the start
 * size.
 */
using System.Collections;
using UnityEngine;

public class PulseAnimation_Game_559 : MonoBehaviour
{
    public GameObject pulseObject;
    [Space]
    [Header("Pulse Variables")]
    [SerializeField] AnimationCurve expandCurve;
    [SerializeField] float expandAmount;
    [Range(0, 2)]
    [SerializeField] float expandSpeed;
    [SerializeField] float pulseDuration;

    Vector3 m_startSize;
    Vector3 m_targetSize;
    float m_scrollAmount;
    Coroutine m_pulseRoutine;


    void InitPulseVariables()
    {
        // With expandAmount 1.2 and a scale of (1,1,1), the peak is (1.2,1.2,1.2). A running pulse
        // is undone before this, so re-pulsing the same object captures its rest size.
        m_startSize = pulseObject.transform.localScale;
        m_targetSize = m_startSize * expandAmount;
    }

    public void PlayPulseAnimation(GameObject pulseObject)
    {
        if (m_pulseRoutine != null)
        {
            StopCoroutine(m_pulseRoutine);
            if (this.pulseObject != null)
            {
                this.pulseObject.transform.localScale = m_startSize;
            }
        }
        this.pulseObject = pulseObject;
        InitPulseVariables();
        m_pulseRoutine = StartCoroutine(RunPulseAnimation());
    }

    IEnumerator RunPulseAnimation()
    {
        float startTime = Time.time;
        m_scrollAmount = 0f;

        // Duration is measured in time, while the curve input grows by expandSpeed per second.
        // With expandSpeed 0.5 and pulseDuration 2, the curve is read from 0 to about 1.
        while(Time.time < startTime+pulseDuration)
        {
            // m_scrollAmount is reset at the start of each pulse, so every pulse starts at the
            // beginning of the curve.
            m_scrollAmount += Time.deltaTime * expandSpeed;
            float value = expandCurve.Evaluate(m_scrollAmount);

            // Lerping as Vector3 keeps z scaling along with x and y while the pulse runs.
            pulseObject.transform.localScale = Vector3.Lerp(m_startSize, m_targetSize, value);
            yield return null;
        }

        pulseObject.transform.localScale = m_startSize;
        m_pulseRoutine = null;
    }


    public void TerminatePulse()
    {
        // Stops every coroutine on this component, not only the pulse.
        StopAllCoroutines();
        m_pulseRoutine = null;

        if (pulseObject != null)
        {
            pulseObject.transform.localScale = m_startSize;
        }
    }
}
