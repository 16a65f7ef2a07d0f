/*
 * Draws one segment of a player's road as a sprite on child 0, and toggles a glow sprite on child
 * 1. setSprite picks a straight or corner sprite from the player's skin, tints and flips it, and
 * sizes it to one world unit. adjustScale instead stretches the segment between two points. Awake
 * must run first, because every method uses the renderers it caches.
 */
using System;
using Object = UnityEngine.Object;

public class CRoad : UnityEngine.MonoBehaviour
{
    private UnityEngine.SpriteRenderer spRender;
    private UnityEngine.SpriteRenderer spRGlow;
    private UnityEngine.Sprite tempSp;

    private UnityEngine.Vector3 tempVec3 = UnityEngine.Vector3.zero;
    private UnityEngine.Vector2 tempVec2 = UnityEngine.Vector2.zero;

    // Use this for initialization
    void Awake()
    {
        spRender = transform.GetChild(0).GetComponent<UnityEngine.SpriteRenderer>();
        spRGlow = transform.GetChild(1).GetComponent<UnityEngine.SpriteRenderer>();
    }

    /// <summary>
    /// playerid is 1-based, so it indexes m_Players at playerid - 1. An even pieceno gives the
    /// straight sprite from roadlineList and an odd one the corner from roadcornerList, both
    /// indexed by the player's m_nBaseNo. Pieces 1, 3 and 5 are mirrored on X, on X and Y, and on
    /// Y; all others are unflipped.
    /// </summary>
    public void setSprite(int playerid, int pieceno)
    {
        tempSp = GameManager.instance.roadlineList[GameManager.instance.m_Players[playerid - 1].m_nBaseNo];
        if (pieceno % 2 == 1)
        {
            tempSp = GameManager.instance.roadcornerList[GameManager.instance.m_Players[playerid - 1].m_nBaseNo];
        }
        spRender.sprite = tempSp;
        // Skins numbered 0 or below take their colour from baseColArr[m_nBaseColNo]; other skins
        // are drawn untinted.
        if (GameManager.instance.m_Players[playerid - 1].m_nBaseNo <= 0)
        {
            spRender.color = GameManager.instance.baseColArr[GameManager.instance.m_Players[playerid - 1].m_nBaseColNo];
        }
        else
        {
            spRender.color = UnityEngine.Color.white;
        }
        // Scale is reset before bounds are read because bounds are in world space and include the
        // current scale. Dividing by them then makes the sprite exactly one world unit on each
        // side.
        spRender.transform.localScale = UnityEngine.Vector3.one;
        if (pieceno == 1)
        {
            
            spRender.flipX = true;
            spRender.flipY = false;
            
        }
        else if (pieceno == 3)
        {
            
            spRender.flipX = true;
            spRender.flipY = true;
            
        }
        else if (pieceno == 5)
        {
            spRender.flipX = false;
            spRender.flipY = true;
        }
        else
        {
            spRender.flipX = false;
            spRender.flipY = false;
        }
        tempVec2 = spRender.bounds.size;
        // With no sprite the bounds are zero, so the scale is left at one rather than dividing by
        // zero.
        if (tempVec2.x <= 0 || tempVec2.y <= 0)
        {
            return;
        }
        spRender.transform.localScale = new UnityEngine.Vector3(1 / tempVec2.x, 1 / tempVec2.y, 1);    
    }

    public void setOneScale()
    {
        spRender.transform.localScale = UnityEngine.Vector3.one;
        tempVec2 = spRender.bounds.size;
        if (tempVec2.x <= 0 || tempVec2.y <= 0)
        {
            return;
        }
        
        spRender.transform.localScale = new UnityEngine.Vector3(1 / tempVec2.x, 1 / tempVec2.y, 1);
       
    }

    
    /// <summary>
    /// Centres the object between the previous and current points. The sprite spans them along the
    /// move axis and stays one unit thick. E.g. prev (2,5), cur (6,5), direction right: position
    /// (4,5,0) and a 4 x 1 unit piece.
    /// </summary>
    public void adjustScale(float prevx, float prevy, float curx, float cury, int direction)
    {
        spRender.transform.localScale = UnityEngine.Vector3.one;
        tempVec3.x = prevx + (curx - prevx) * 0.5f;
        tempVec3.y = prevy + (cury - prevy) * 0.5f;
        tempVec3.z = 0;
        transform.position = tempVec3;
        tempVec2 = spRender.bounds.size;
        tempVec3.x = 0;
        tempVec3.y = 0;
        tempVec3.z = 0;
        if (direction == MoveD.left || direction == MoveD.right)
        {
            tempVec3.y = 1 / tempVec2.y;
            tempVec3.x = UnityEngine.Mathf.Abs(curx - prevx) / tempVec2.x;
            tempVec3.z = 1;
        }
        else
        {
            tempVec3.x = 1 / tempVec2.x;
            tempVec3.y = UnityEngine.Mathf.Abs(cury - prevy) / tempVec2.y;
            tempVec3.z = 1;
        }
        spRender.transform.localScale = tempVec3;   
    }
    

    /// <summary>
    /// The glow shows as red and hides by becoming fully transparent; both calls always return
    /// true.
    /// </summary>
    public bool setGlowShow()
    {

        spRGlow.color = UnityEngine.Color.red;
        
        return true;
    }

    public bool setGlowHide()
    {
        spRGlow.color = UnityEngine.Color.clear;
       
        return true;
    }
}
