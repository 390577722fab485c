using System.Collections;
using UnityEngine;

/// <summary>
/// Pulses its object's scale up by expandAmount and back, over and over, from StartPulsing until
/// StopPulsing, which restores the scale it had.
/// </summary>
public class ObjPulse : MonoBehaviour
{
    [SerializeField] private float expandAmount = 1.1f;
    // Seconds of one pulse, up and back.
    [SerializeField] private float pulseDuration = 0.8f;
    private Vector3 m_startSize;
    private Coroutine pulseCoroutine;

    public void StartPulsing()
    {
        if (pulseCoroutine != null)
            return;
        m_startSize = transform.localScale;
        pulseCoroutine = StartCoroutine(RunPulse());
    }

    public void StopPulsing()
    {
        if (pulseCoroutine == null)
            return;
        StopCoroutine(pulseCoroutine);
        pulseCoroutine = null;
        transform.localScale = m_startSize;
    }

    // A disabled object's coroutines stop; the scale goes back so a later StartPulsing begins from it.
    private void OnDisable()
    {
        StopPulsing();
    }

    private IEnumerator RunPulse()
    {
        float startTime = Time.time;
        while (true)
        {
            float value = Mathf.PingPong((Time.time - startTime) * 2f / pulseDuration, 1f);
            transform.localScale = Vector3.Lerp(m_startSize, m_startSize * expandAmount, value);
            yield return null;
        }
    }
}
