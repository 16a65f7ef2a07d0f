/*
 * Shows one frame of a player's tail death animation, picked from tailDieList by the player's skin
 * and tinted like road pieces.
 */
using System;
using Object = UnityEngine.Object;

/// <summary>
/// Death animation at the cut of a killed player's trail, drawn with that player's skin.
/// </summary>
public class CTailDie : UnityEngine.MonoBehaviour
{
    private UnityEngine.SpriteRenderer spRender;
    private UnityEngine.Sprite tempSp;

    // Use this for initialization
    void Awake()
    {
        spRender = transform.GetChild(0).GetComponent<UnityEngine.SpriteRenderer>();
    }

    /// <summary>
    /// Returns false without drawing once frameno is past the skin's last frame, so the caller can
    /// stop stepping; playerid is 1-based. Unlike the road, the scale is reset to one and not
    /// fitted to the sprite's size.
    /// </summary>
    public bool setSprite(int playerid, int frameno)
    {
        if (frameno > GameManager.instance.tailDieList[GameManager.instance.m_Players[playerid - 1].m_nBaseNo].Length - 1)
        {
            return false;
        }
        tempSp = GameManager.instance.tailDieList[GameManager.instance.m_Players[playerid - 1].m_nBaseNo][frameno];
        spRender.sprite = tempSp;
        if (GameManager.instance.m_Players[playerid - 1].m_nBaseNo <= 0)
        {
           spRender.color = GameManager.instance.baseColArr[GameManager.instance.m_Players[playerid - 1].m_nBaseColNo];
        }
        else
        {
            spRender.color = UnityEngine.Color.white;
        }
        spRender.transform.localScale = UnityEngine.Vector3.one;
       
        return true;
    }

   
}
