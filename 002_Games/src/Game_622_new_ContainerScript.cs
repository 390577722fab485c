/*
 * Records which GameOptionsDD object overlaps this container, using its trigger callbacks.
 */
using UnityEngine;

public class Game_622_new_ContainerScript : MonoBehaviour
{
    [SerializeField]
    public GameObject filledObject;

    /// <summary>
    /// Clears the record; the next trigger stay from an overlapping option sets it again.
    /// </summary>
    public void ObjectContainer()
    {
        filledObject = null;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag== "GameOptionsDD")
        {
            filledObject = collision.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag=="GameOptionsDD")
        {
            filledObject = null;
        }
    }
}
