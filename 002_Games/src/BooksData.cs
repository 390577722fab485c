/*
 * Serializable settings for one book, edited in the Unity Inspector: five float values named as
 * jump points, each starting at zero, and one GameObject for a text region. Each value is read and
 * written through a property that wraps its field.
 */
using UnityEngine;
using static GameData;

[System.Serializable]
public class BooksData
{
    [SerializeField] private float startBookOrOpenBookJump = 0f;
    [SerializeField] private float reverseStartBook = 0f;
    [SerializeField] private float fadeBookJump = 0f;
    [SerializeField] private float readBookTextJump = 0f;
    [SerializeField] private float idleAnimationJump = 0f;

    /// <summary>
    /// Object used as the text region, exposed through TextRegion. Unset until assigned in the
    /// Inspector or through the setter.
    /// </summary>
    [SerializeField] private GameObject textRegion;

    public float StartBookOrOpenBookJump { get => startBookOrOpenBookJump; set => startBookOrOpenBookJump = value; }
    public float ReverseStartBook { get => reverseStartBook; set => reverseStartBook = value; }
    public float FadeBookJump { get => fadeBookJump; set => fadeBookJump = value; }
    public float ReadBookTextJump { get => readBookTextJump; set => readBookTextJump = value; }
    public float IdleAnimationJump { get => idleAnimationJump; set => idleAnimationJump = value; }
    public GameObject TextRegion { get => textRegion; set => textRegion = value; }
}
