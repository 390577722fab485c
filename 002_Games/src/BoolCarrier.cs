/*
 * Serializable holder that groups a bool array, a Vector3 array and a GameObject array.
 */
using UnityEngine;

[System.Serializable]
public class BoolCarrier
{
	public bool[] isRight;
	public Vector3[] finalScale;
	public GameObject[] targetObj;
	
}
