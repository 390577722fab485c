/*
 * Marks a drop target as occupied by the first GameOptionsDD object that overlaps it, and flags
 * whether that object is correctObj.
 */
using UnityEngine;

public class Game_622_new_TargetManager : MonoBehaviour
{



    public bool isAlreadyOccupied = false;

    public GameObject collidingObj;

    public GameObject correctObj;

    public bool isCorrectObjPlaced = false;



    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "GameOptionsDD" && collidingObj == null)
        {
            collidingObj = collision.gameObject;
            isAlreadyOccupied = true;
            if (correctObj == collidingObj)
            {
                isCorrectObjPlaced = true;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Stay repeats the enter logic, so a second option that is already overlapping claims the
        // target once the first one leaves.
        if (collision.gameObject.tag == "GameOptionsDD" && collidingObj == null)
        {
            collidingObj = collision.gameObject;
            isAlreadyOccupied = true;

            if (correctObj == collidingObj)
            {
                isCorrectObjPlaced = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Only the tracked object leaving frees the target: if A is tracked and B passes through,
        // B's exit leaves A's claim in place.
        if (collision.gameObject.tag == ("GameOptionsDD") && collision.gameObject == collidingObj)
        {
            isAlreadyOccupied = false;
            isCorrectObjPlaced = false;
            collidingObj = null;
        }
    }
}
