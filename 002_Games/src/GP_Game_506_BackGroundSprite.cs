/*
 * Wraps one background sprite so arrays of it serialize in Unity.
 */
using UnityEngine;

[System.Serializable]
public class GP_Game_506_BackGroundSprite
{
    public Sprite backgroudimg;
}
