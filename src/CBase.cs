/*
 * Shows a player's base sprite, or an edge sprite, on the first child renderer and stretches it to
 * cover exactly one world unit on each axis. The renderer is cached in Awake, so both setters must
 * run after it. Player data and sprite tables are read from GameManager.instance on each call.
 */
using UnityEngine;

public class CBase : MonoBehaviour
{
    SpriteRenderer spRender;

    private void Awake()
    {
        spRender = transform.GetChild(0).GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// playerid is 1-based. The player's m_nBaseNo picks the sprite, and bases of zero or below are
    /// also tinted with the player's palette colour.
    /// </summary>
    public void setSprite(int playerid)
    {
        Sprite tempSp = GameManager.instance.baseList[GameManager.instance.m_Players[playerid-1].m_nBaseNo];

        spRender.sprite = tempSp;
        if (GameManager.instance.m_Players[playerid - 1].m_nBaseNo <= 0)
        {
            spRender.color = GameManager.instance.baseColArr[GameManager.instance.m_Players[playerid - 1].m_nBaseColNo];
        }
        else
        {
            spRender.color = Color.white;
        }

        //â─╜╝╗ñ«╞¸âí
        spRender.transform.localScale = Vector3.one;

        // Bounds are in world space and were measured after the scale reset, so dividing by them
        // gives one unit square; a 2 x 0.5 sprite gets scale 0.5, 2. Empty bounds keep scale one
        // and avoid a division by zero.
        Vector2 spSize = spRender.bounds.size;
        if (spSize.x <= 0 || spSize.y <= 0)
            return;
        spRender.transform.localScale = new Vector3(1.0f / spSize.x, 1.0f / spSize.y, 1.0f);
    }

    public void setEdgeSprite(int edgeno)
    {
        Sprite tempSp = GameManager.instance.edgeSpArr[edgeno];

        spRender.sprite = tempSp;
        spRender.color = Color.white;

        //â─╜╝╗ñ«╞¸âí
        spRender.transform.localScale = Vector3.one;


        Vector2 spSize = spRender.bounds.size;
        if (spSize.x <= 0 || spSize.y <= 0)
            return;
        spRender.transform.localScale = new Vector3(1.0f / spSize.x, 1.0f / spSize.y, 1.0f);
    }

}
