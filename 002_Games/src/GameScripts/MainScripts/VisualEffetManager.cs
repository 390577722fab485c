using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Visual feedback on options: fades, wiggle, scale and the press effect (coroutines on game
/// time), the drag layer and the transform an option returns to after a drag.
/// </summary>
public class VisualEffetManager : MonoBehaviour
{
    [SerializeField] private float fadeSpeed = 0.35f;
    [SerializeField] private float fadeValue = 0.3f;
    [SerializeField] private bool shouldWrongAnswerShowBack = true;
    [SerializeField] private bool shouldAllOptionsFadeInSkip;
    [SerializeField] private bool shouldOptionsFadeInOnStart;
    [SerializeField] private bool shouldCorrectOptionsFadesBeforeChallengeEnds;
    [SerializeField] private bool shouldOptionsFadesAfterCorrectAnswer = true;
    [SerializeField] private bool isMouseOverEffect = true;
    /// <summary>Sorting order added to an option while it is dragged, so it draws above the targets.</summary>
    [SerializeField] private int dragSortingOrderOffset = 10;
    private Vector3 initialObjPos;
    private Vector3 initialObjScale = Vector3.one;
    private Quaternion initialObjRotation = Quaternion.identity;
    // Sorting order of each lifted option before it was lifted.
    private readonly Dictionary<GameObject, int> liftedOptions = new Dictionary<GameObject, int>();

    /// <summary>Seconds of an option fade.</summary>
    public float FadeSpeed => fadeSpeed;
    /// <summary>Alpha a wrong option fades to.</summary>
    public float FadeValue => fadeValue;
    public bool ShouldWrongAnswerShowBack => shouldWrongAnswerShowBack;
    public bool ShouldAllOptionsFadeInSkip => shouldAllOptionsFadeInSkip;
    public bool ShouldOptionsFadeInOnStart => shouldOptionsFadeInOnStart;
    public bool ShouldCorrectOptionsFadesBeforeChallengeEnds => shouldCorrectOptionsFadesBeforeChallengeEnds;
    public bool ShouldOptionsFadesAfterCorrectAnswer => shouldOptionsFadesAfterCorrectAnswer;
    public bool IsMouseOverEffect => isMouseOverEffect;
    /// <summary>Position of the option last picked up; a wrong drop sends it back here.</summary>
    public Vector3 InitialObjPos => initialObjPos;
    public Vector3 InitialObjScale => initialObjScale;

    /// <summary>Fades the sprite's alpha to alpha over duration seconds.</summary>
    public IEnumerator FadeSprite(SpriteRenderer sr, float duration, float alpha)
    {
        Color start = sr.color;
        Color end = new Color(start.r, start.g, start.b, alpha);
        float startTime = Time.time;
        while (Time.time < startTime + duration)
        {
            sr.color = Color.Lerp(start, end, (Time.time - startTime) / duration);
            yield return null;
        }
        sr.color = end;
    }

    public IEnumerator FadeInSprite(SpriteRenderer sr, float duration)
    {
        return FadeSprite(sr, duration, 1f);
    }

    /// <summary>
    /// Wiggles the option around z: each cycle a quarter swing left, a half swing right and a
    /// quarter back. loop keeps wiggling until the coroutine is stopped.
    /// </summary>
    public IEnumerator WiggleOption(Transform t, float duration = 0.4f, int count = 2, bool loop = false)
    {
        if (count < 1)
            count = 1;
        Quaternion rest = t.rotation;
        Quaternion left = rest * Quaternion.AngleAxis(6, Vector3.forward);
        Quaternion right = rest * Quaternion.AngleAxis(-6, Vector3.forward);
        for (int i = 0; i < count || loop; i++)
        {
            yield return RotateTo(t, left, duration / (4 * count));
            yield return RotateTo(t, right, duration / (2 * count));
            yield return RotateTo(t, rest, duration / (4 * count));
        }
    }

    private IEnumerator RotateTo(Transform t, Quaternion target, float duration)
    {
        Quaternion start = t.rotation;
        float startTime = Time.time;
        while (Time.time < startTime + duration)
        {
            t.rotation = Quaternion.Lerp(start, target, (Time.time - startTime) / duration);
            yield return null;
        }
        t.rotation = target;
    }

    /// <summary>
    /// Scales the object up to zoomedScale in the first half of duration, then to normalScale.
    /// With both equal it is a plain scale to that size (e.g. 1.1 marks a correct option).
    /// </summary>
    public IEnumerator ScaleObject(GameObject obj, float duration = 0.3f, float normalScale = 1.1f, float zoomedScale = 1.1f)
    {
        yield return ScaleTo(obj.transform, new Vector3(zoomedScale, zoomedScale, 1f), duration / 2);
        yield return ScaleTo(obj.transform, new Vector3(normalScale, normalScale, 1f), duration / 2);
    }

    private IEnumerator ScaleTo(Transform t, Vector3 target, float duration)
    {
        Vector3 start = t.localScale;
        float startTime = Time.time;
        while (Time.time < startTime + duration)
        {
            t.localScale = Vector3.Lerp(start, target, (Time.time - startTime) / duration);
            yield return null;
        }
        t.localScale = target;
    }

    /// <summary>Press effect: the option pops up by a tenth and back.</summary>
    public IEnumerator MouseOverEffect(GameObject obj)
    {
        Vector3 scale = obj.transform.localScale;
        yield return ScaleTo(obj.transform, scale * 1.1f, 0.1f);
        yield return ScaleTo(obj.transform, scale, 0.1f);
    }

    /// <summary>Lifts a picked-up option above the other sprites.</summary>
    public void SetLayerOfOption(GameObject obj)
    {
        SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
        if (!liftedOptions.ContainsKey(obj))
            liftedOptions[obj] = sr.sortingOrder;
        sr.sortingOrder = liftedOptions[obj] + dragSortingOrderOffset;
    }

    /// <summary>Puts a lifted option back on its own sorting order.</summary>
    public void ResetLayerOfOption(GameObject obj)
    {
        if (liftedOptions.TryGetValue(obj, out int order))
        {
            obj.GetComponent<SpriteRenderer>().sortingOrder = order;
            liftedOptions.Remove(obj);
        }
    }

    /// <summary>Stores the picked-up option's transform so it can be sent back.</summary>
    public void GetTransformValueOfOption(GameObject obj)
    {
        initialObjPos = obj.transform.position;
        initialObjScale = obj.transform.localScale;
        initialObjRotation = obj.transform.rotation;
    }

    /// <summary>Puts back the position, scale and rotation stored at pick-up.</summary>
    public void SetInitialTransformValueOfOption(GameObject obj)
    {
        obj.transform.position = initialObjPos;
        obj.transform.localScale = initialObjScale;
        obj.transform.rotation = initialObjRotation;
    }
}
