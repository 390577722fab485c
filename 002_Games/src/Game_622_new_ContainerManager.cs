/*
 * Holds an inspector-set array of Game_622_new_ContainerScript references and has no behaviour of
 * its own.
 */
using UnityEngine;
public class Game_622_new_ContainerManager : MonoBehaviour
{
    
    [SerializeField]
    public Game_622_new_ContainerScript []game_622_GameContainerScripts;
}
