/*
 * Steps a player's head death animation one frame per call on the first child renderer. Heads at
 * base zero or below are tinted from the palette, and sprites stay at their native size.
 */
using UnityEngine;

public class CHeadDie : MonoBehaviour
{
    SpriteRenderer spRender;

    Sprite tempSp;

    private void Awake()
    {
        spRender = transform.GetChild(0).GetComponent<SpriteRenderer>();
    }

    public bool setSprite(int playerid, int frameno)
    {
        // Returns false without touching the sprite once frameno passes the last frame of this
        // base's death sequence. This marks the end of the sequence.
        if (frameno > (GameManager.instance.headDieList[GameManager.instance.m_Players[playerid - 1].m_nBaseNo].Length - 1))
            return false;

        tempSp = GameManager.instance.headDieList[GameManager.instance.m_Players[playerid - 1].m_nBaseNo][frameno];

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

        return true;
    }
}
