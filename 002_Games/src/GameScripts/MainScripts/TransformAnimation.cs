using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves its object to a world position over moveDuration seconds of game time, then calls back
/// with the moved object.
/// </summary>
public class TransformAnimation : MonoBehaviour
{
    [SerializeField] private float moveDuration = 0.35f;
    private Coroutine moveCoroutine;

    public void MoveTo(Vector3 target, Action<GameObject> customCallback)
    {
        MoveTo(target, false, customCallback);
    }

    /// <summary>
    /// smooth eases the move in and out; otherwise it runs at constant speed. A new move replaces
    /// one still running.
    /// </summary>
    public void MoveTo(Vector3 target, bool smooth, Action<GameObject> customCallback = null)
    {
        if (moveCoroutine != null)
            StopCoroutine(moveCoroutine);
        moveCoroutine = StartCoroutine(Move(target, smooth, customCallback));
    }

    private IEnumerator Move(Vector3 target, bool smooth, Action<GameObject> customCallback)
    {
        Vector3 start = transform.position;
        float startTime = Time.time;
        while (Time.time < startTime + moveDuration)
        {
            float t = (Time.time - startTime) / moveDuration;
            transform.position = Vector3.Lerp(start, target, smooth ? Mathf.SmoothStep(0f, 1f, t) : t);
            yield return null;
        }
        transform.position = target;
        moveCoroutine = null;
        customCallback?.Invoke(gameObject);
    }
}
