/*
 * Makes the end-game objects clickable: once the controller's endGameStarted is set, clicking
 * endGameObj[0] or [1] jumps the timeline to the matching endGameJumpTime entry.
 */
using UnityEngine;

public class Game_592_EndGameInteractionManager : MonoBehaviour
{
    Game_592_ChallengeController g592cc;

    public void Awake()
    {
        g592cc = FindObjectOfType<Game_592_ChallengeController>();
    }

    public void OnMouseUpAsButton()
    {
        if(gameObject == g592cc.endGameObj[0] && g592cc.endGameStarted)
        {
            g592cc.JumpToSpecificTime(g592cc.endGameJumpTime[0]);

            // After one choice, every end-game object loses its parent's Animator and its
            // collider, so only one choice can be made.
            for(int i=0;i< g592cc.endGameObj.Length; i++)
            {
                g592cc.endGameObj[i].transform.parent.GetComponent<Animator>().enabled = false;
                g592cc.endGameObj[i].GetComponent<Collider2D>().enabled = false;
            }
        }
        else if(gameObject == g592cc.endGameObj[1]  && g592cc.endGameStarted)
        {
            g592cc.JumpToSpecificTime(g592cc.endGameJumpTime[1]);
            for (int i = 0; i < g592cc.endGameObj.Length; i++)
            {
                g592cc.endGameObj[i].transform.parent.GetComponent<Animator>().enabled = false;
                g592cc.endGameObj[i].GetComponent<Collider2D>().enabled = false;
            }
        }
    }
}
