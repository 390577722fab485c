/*
 * Serializable record of one option slot, holding its object, its sequence id (-1 when empty) and
 * a taken flag that SetVariables and ResetVariables both clear.
 */
using UnityEngine;

[System.Serializable]
public class Opp4Tracker
{
    public GameObject currentObj;
    public int objId = -1;
    bool isTaken;
    public bool IsTaken
    {
        get
        {
            return isTaken;
        }
    }

    public Opp4Tracker()
    {
        objId = -1;
        isTaken = false;
    }

    public void ResetVariables()
    {
        currentObj = null;
        objId = -1;
        isTaken = false;
    }

    public void SetVariables(GameObject optionObj, int sequenceId)
    {
        currentObj = optionObj;
        objId = sequenceId;
        isTaken = false;
    }
}
