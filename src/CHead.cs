/*
 * Draws a player's head as two stacked sprites: a face on child 0 and a frame overlay on child 1.
 * A dead player gets a closed-face pose, and a living one gets an animation frame. Vertical
 * directions use the front-facing sets and horizontal ones the side sets, mirrored for right and
 * up. The face is fitted to a fixed world size, and the frame is then given the same local scale.
 */
using UnityEngine;

public class CHead : MonoBehaviour
{
    SpriteRenderer spRhead;
    /// <summary>
    /// Frame overlay. It is hidden with a clear colour for players whose m_nBaseNo is above zero.
    /// </summary>
    SpriteRenderer spRframe;

    /// <summary>
    /// Scratch values reused across calls. tempVec2 keeps the face's measured bounds so the frame
    /// can be scaled by the same factor.
    /// </summary>
    Sprite tempSp;
    Vector2 tempVec2 = Vector2.zero;

    /// <summary>
    /// Target sizes in world units: 1.2 for tinted heads at base zero or below, and 1.4 for heads
    /// with their own artwork.
    /// </summary>
    float defaultScale0 = 1.2f;
    float defaultScale1 = 1.4f;

    private void Awake()
    {
        spRhead = transform.GetChild(0).GetComponent<SpriteRenderer>();
        spRframe = transform.GetChild(1).GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// playerid is 1-based. When bDied is false, frameno must be in range for both the per-base
    /// animation arrays and the shared frame arrays. When bDied is true, frameno is ignored and the
    /// frame uses index Constants.headAnimCnt.
    /// </summary>
    public void setSprite(int playerid, int frameno, bool bDied, int direct)
    {
        if (bDied)
        {
            //â”╛©ú┘é¬
            if (direct == MoveD.down || direct == MoveD.up)
            {
                tempSp = GameManager.instance.closeFaceDownList[GameManager.instance.m_Players[playerid - 1].m_nBaseNo];
            }
            else
            {
                tempSp = GameManager.instance.closeFaceLeftList[GameManager.instance.m_Players[playerid - 1].m_nBaseNo];
            }

            //ë╧éôé┼é®éÚõ¨é╠é┼
            if (direct == MoveD.right)
            {
                // Right reuses the left art mirrored on X, and up reuses the front art mirrored on
                // Y. A direct outside these four values leaves the previous flip state.
                spRhead.flipX = true;
                spRhead.flipY = false;
                spRframe.flipX = true;
                spRframe.flipY = false;
            }
            else if (direct == MoveD.left)
            {
                spRhead.flipX = false;
                spRhead.flipY = false;
                spRframe.flipX = false;
                spRframe.flipY = false;
            }
            else if (direct == MoveD.down)
            {
                spRhead.flipX = false;
                spRhead.flipY = false;
                spRframe.flipX = false;
                spRframe.flipY = false;
            }
            else if (direct == MoveD.up)
            {
                spRhead.flipX = false;
                spRhead.flipY = true;
                spRframe.flipX = false;
                spRframe.flipY = true;
            }

            spRhead.sprite = tempSp;

            float defaultScale = defaultScale0;
            // Bases of zero or below are tinted from the palette and keep the white frame. Others
            // show their own colours and hide the frame.
            if (GameManager.instance.m_Players[playerid - 1].m_nBaseNo <= 0)
            {
                spRhead.color = GameManager.instance.baseColArr[GameManager.instance.m_Players[playerid - 1].m_nBaseColNo];
                spRframe.color = Color.white;
                defaultScale = defaultScale0;
            }
            else
            {
                spRhead.color = Color.white;
                spRframe.color = Color.clear;
                defaultScale = defaultScale1;
            }

            //â─╜╝╗ñ«╞¸âí
            spRhead.transform.localScale = Vector3.one;

            // The local scale was reset before measuring, so the result does not depend on the
            // previous call. Example: a 0.6 x 0.8 face with scale 1.2 gets local scale 2, 1.5 and
            // ends up 1.2 units square. Zero bounds return early, leaving the frame sprite
            // unchanged.
            tempVec2 = spRhead.bounds.size;
            if (tempVec2.x <= 0 || tempVec2.y <= 0)
                return;
            spRhead.transform.localScale = new Vector3(defaultScale / tempVec2.x, defaultScale / tempVec2.y, 1.0f);



            if (direct == MoveD.down || direct == MoveD.up)
            {
                tempSp = GameManager.instance.frontFArr[Constants.headAnimCnt];
            }
            else
            {
                tempSp = GameManager.instance.headFArr[Constants.headAnimCnt];
            }
            spRframe.sprite = tempSp;

            //â─╜╝╗ñ«╞¸âí
            spRframe.transform.localScale = Vector3.one;

            if (tempVec2.x <= 0 || tempVec2.y <= 0)
                return;
            // The face's bounds are used here rather than the frame's own, so frame and face end
            // with the same local scale.
            spRframe.transform.localScale = new Vector3(defaultScale / tempVec2.x, defaultScale / tempVec2.y, 1.0f);
        }
        else
        {
            if (direct == MoveD.down || direct == MoveD.up)
            {
                // A living head indexes the per-base animation by frameno, the same index later
                // used for the frame overlay.
                tempSp = GameManager.instance.frontBList[GameManager.instance.m_Players[playerid - 1].m_nBaseNo][frameno];
            }
            else
            {
                tempSp = GameManager.instance.headBList[GameManager.instance.m_Players[playerid - 1].m_nBaseNo][frameno];
            }

            //ë╧éôé┼é®éÚõ¨é╠é┼
            if (direct == MoveD.right)
            {
                spRhead.flipX = true;
                spRhead.flipY = false;
                spRframe.flipX = true;
                spRframe.flipY = false;
            }
            else if (direct == MoveD.left)
            {
                spRhead.flipX = false;
                spRhead.flipY = false;
                spRframe.flipX = false;
                spRframe.flipY = false;
            }
            else if (direct == MoveD.down)
            {
                spRhead.flipX = false;
                spRhead.flipY = false;
                spRframe.flipX = false;
                spRframe.flipY = false;
            }
            else if (direct == MoveD.up)
            {
                spRhead.flipX = false;
                spRhead.flipY = true;
                spRframe.flipX = false;
                spRframe.flipY = true;
            }

            spRhead.sprite = tempSp;

            float defaultScale = 1.3f;
            if (GameManager.instance.m_Players[playerid - 1].m_nBaseNo <= 0)
            {
                spRhead.color = GameManager.instance.baseColArr[GameManager.instance.m_Players[playerid - 1].m_nBaseColNo];
                spRframe.color = Color.white;
                defaultScale = defaultScale0;
            }
            else
            {
                spRhead.color = Color.white;
                spRframe.color = Color.clear;
                defaultScale = defaultScale1;
            }


            //â─╜╝╗ñ«╞¸âí
            spRhead.transform.localScale = Vector3.one;

            // This is the same fitting as in the died branch. A zero-size face returns before the
            // frame is updated.
            tempVec2 = spRhead.bounds.size;
            if (tempVec2.x <= 0 || tempVec2.y <= 0)
                return;
            spRhead.transform.localScale = new Vector3(defaultScale / tempVec2.x, defaultScale / tempVec2.y, 1.0f);



            if (direct == MoveD.down || direct == MoveD.up)
            {
                tempSp = GameManager.instance.frontFArr[frameno];
            }
            else
            {
                tempSp = GameManager.instance.headFArr[frameno];
            }
            spRframe.sprite = tempSp;

            //â─╜╝╗ñ«╞¸âí
            spRframe.transform.localScale = Vector3.one;

            if (tempVec2.x <= 0 || tempVec2.y <= 0)
                return;
            spRframe.transform.localScale = new Vector3(defaultScale / tempVec2.x, defaultScale / tempVec2.y, 1.0f);
        }
    }
}
