/*
 * Tracks which draggable option sits inside each container. A trigger stores any overlapping
 * collider tagged "GameOptionsDD" and clears it on exit, and the manager holds the containers so
 * they can be looked up.
 */
using UnityEngine;

public class ContainerManager_Game_578 : MonoBehaviour
{
    [SerializeField]
    public ContainerScript_Game_578[] containerScript_Game_578;
}

public class ContainerScript_Game_578 : MonoBehaviour
{
    [SerializeField]
    public GameObject filledObject;

    public void ObjectContainer()
    {
        filledObject = null;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "GameOptionsDD")
        {
            filledObject = collision.gameObject;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "GameOptionsDD")
        {
            filledObject = null;
        }
    }
}
