/*
 * Groups nine cursor textures in one serializable struct, so a field of this type shows them
 * together in the Inspector.
 */
using UnityEngine;

[System.Serializable]
struct CustomCursor
{
    public Texture2D attack;
    public Texture2D conquer;
    public Texture2D flankingRear;
    public Texture2D flankingSide;
    public Texture2D hireUnit;
    public Texture2D move;
    public Texture2D rangedAttack;
    public Texture2D rotate;
    public Texture2D standard;
}
