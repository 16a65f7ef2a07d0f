/*
 * Shows the shadow sprite for a player's base on the first child renderer. It is tinted from the
 * palette when m_nBaseNo is zero or below and fitted to one world unit square.
 */
using UnityEngine;

public class CHeadShadow : MonoBehaviour
{
    SpriteRenderer spRender;

    private void Awake()
    {
        spRender = transform.GetChild(0).GetComponent<SpriteRenderer>();
    }

    public void setSprite(int playerid)
    {
        Sprite tempSp = GameManager.instance.hshadowList[GameManager.instance.m_Players[playerid - 1].m_nBaseNo];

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

        // Measured after the scale reset, so the 1/size factor gives an absolute size. Empty
        // bounds keep scale one.
        Vector2 spSize = spRender.bounds.size;
        if (spSize.x <= 0 || spSize.y <= 0)
            return;
        spRender.transform.localScale = new Vector3(1.0f / spSize.x, 1.0f / spSize.y, 1.0f);
    }

}
