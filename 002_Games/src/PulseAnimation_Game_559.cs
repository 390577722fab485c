using System.Collections;
using UnityEngine;

/// <summary>
/// Scales an object up and back along a curve for a fixed time, then restores its starting scale.
/// </summary>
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


    void InitPulseVariables()
    {
        m_startSize = pulseObject.transform.localScale;
        // Multiplier, not an offset: an expandAmount of 1.2 on a scale of (1,1,1) targets
        // (1.2,1.2,1.2).
        m_targetSize = m_startSize * expandAmount;
    }

    public void PlayPulseAnimation(GameObject pulseObject)
    {
        this.pulseObject = pulseObject;
        InitPulseVariables();
        StartCoroutine(RunPulseAnimation());
    }

    IEnumerator RunPulseAnimation()
    {
        float startTime = Time.time;

        while(Time.time < startTime+pulseDuration)
        {
            // m_scrollAmount is never reset, so a second pulse on this component starts further
            // along the curve than the first.
            m_scrollAmount += Time.deltaTime * expandSpeed;
            float value = expandCurve.Evaluate(m_scrollAmount);

            // Converting to Vector2 drops z, so the lerped scale gets z = 0 while the pulse runs.
            pulseObject.transform.localScale = Vector2.Lerp(m_startSize, m_targetSize, value);
            yield return null;
        }

        pulseObject.transform.localScale = m_startSize;
    }


    public void TerminatePulse()
    {
        // Stops every coroutine on this component, not just the pulse.
        StopAllCoroutines();

        if (pulseObject != null)
        {
            pulseObject.transform.localScale = m_startSize;
        }
    }
}
