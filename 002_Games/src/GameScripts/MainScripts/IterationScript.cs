using UnityEngine;

/// <summary>
/// Base of the keyboard scripts: names the two lists keyboard focus can be in.
/// </summary>
public class IterationScript : MonoBehaviour
{
    /// <summary>Option_Array: the challenge's scene objects; Canvas_Array: UI elements on the canvas.</summary>
    public enum activeArray
    {
        Option_Array,
        Canvas_Array
    }
}
