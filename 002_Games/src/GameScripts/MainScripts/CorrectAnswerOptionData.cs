using System;
using UnityEngine;

/// <summary>
/// Game 568, per challenge and by gem number: the correct option, the gem it becomes on the
/// bracelet and the bracelet slot it flies to.
/// </summary>
[Serializable]
public class CorrectAnswerOptionData
{
    public GameObject[] correctOption;
    public GameObject[] bracelateGem;
    public Transform[] bracelatePosition;
}
