using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One keyboard-reachable object and its arrow-key neighbours (null where there is none).
/// </summary>
[Serializable]
public class IterationReference
{
    public GameObject currentOption;
    public GameObject leftSideOption;
    public GameObject rightSideOption;
    public GameObject topSideOption;
    public GameObject bottomSideOption;

    /// <summary>Puts newObject wherever oldObject stood, as the object itself or as a neighbour.</summary>
    public void ReplaceGameObject(GameObject oldObject, GameObject newObject)
    {
        if (currentOption == oldObject) currentOption = newObject;
        if (leftSideOption == oldObject) leftSideOption = newObject;
        if (rightSideOption == oldObject) rightSideOption = newObject;
        if (topSideOption == oldObject) topSideOption = newObject;
        if (bottomSideOption == oldObject) bottomSideOption = newObject;
    }
}

[Serializable]
public class Option : IterationReference
{
}

/// <summary>
/// The keyboard order of one stage of the game (an element of currentChallenge): entry 0 is the
/// intro, then one per challenge (or a single shared one), and the last is the end challenge.
/// </summary>
[Serializable]
public class ChallengeIteration
{
    public List<Option> iteration = new List<Option>();
}
