/*
 * Animates one skin preview cell in a UI grid while the game is stopped, and selects that skin
 * when the cell is clicked. The skin number is the page start curSkNoStart plus the cell's index
 * no, or player 1's current skin when bSkinPage is false. Each tick steps through headAnimCnt
 * frames of frontBList. It draws the skin, a 30% black shadow copy and, for skin 0 only, a frame
 * overlay.
 */
using System;
using Object = UnityEngine.Object;

public class CSkinCell : UnityEngine.MonoBehaviour
{
    public int no;
    private int curFrameNo;
    private float frametime;

    public UnityEngine.UI.Image imgBack;
    private UnityEngine.UI.Image imgSkin;
    private UnityEngine.UI.Image imgSkinShadow;
    private UnityEngine.UI.Image imgSkinFrame;

    private UnityEngine.Color shadowColor = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.3f);
    private UnityEngine.Color baseColor = UnityEngine.Color.white;
    public bool bSkinPage;

    // Use this for initialization
    void Start()
    {
        imgBack = transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
        imgSkinShadow = transform.GetChild(1).GetComponent<UnityEngine.UI.Image>();
        imgSkin = transform.GetChild(2).GetComponent<UnityEngine.UI.Image>();
        imgSkinFrame = transform.GetChild(3).GetComponent<UnityEngine.UI.Image>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.instance.m_bGameStopped) return;
        
        // frametime starts at 0, so the first stopped frame advances at once; after that a frame
        // is shown for headAnimSpeed seconds.
        frametime -= UnityEngine.Time.deltaTime;
        
        if (frametime < 0)
        {
            frametime = Constants.headAnimSpeed;
            curFrameNo++;
            // After the last frame the counter wraps to 0 and skin 0 gets a new random tint from
            // baseColArr, once per loop.
            if (curFrameNo > Constants.headAnimCnt - 1)
            {
                baseColor = GameManager.instance.baseColArr[UnityEngine.Random.Range(0, GameManager.instance.baseColArr.Length)];
                curFrameNo = 0;
            }

            int pNo = GameManager.instance.curSkNoStart + no;
            // Cells past the end of frontBList get -1 and are cleared. E.g. start 8 and no 3 with
            // 10 skins gives 11, which is beyond index 9.
            if (pNo > GameManager.instance.frontBList.Count - 1) pNo = -1;
            if (!bSkinPage) pNo = GameManager.instance.m_Players[0].m_nBaseNo;
            if (pNo >= 0)
            {
                imgSkinFrame.color = UnityEngine.Color.white;
                imgSkinShadow.color = shadowColor;
                
                if (pNo == 0)
                {
                    imgSkin.color = baseColor;
                }
                else
                {
                    imgSkin.color = UnityEngine.Color.white;
                }

                imgSkinShadow.sprite = GameManager.instance.frontBList[pNo][curFrameNo];
                imgSkin.sprite = GameManager.instance.frontBList[pNo][curFrameNo];
                imgSkinFrame.sprite = GameManager.instance.frontFArr[curFrameNo];
                if (pNo > 0)
                {
                    imgSkinFrame.color = UnityEngine.Color.clear;
                }
                else
                {
                    imgSkinFrame.color = UnityEngine.Color.white;
                }

            }
            else
            {
                imgSkinFrame.color = UnityEngine.Color.clear;
                imgSkinShadow.color = UnityEngine.Color.clear;
                imgSkin.color = UnityEngine.Color.clear;
            }
        }
    }

    /// <summary>
    /// Uses the same page offset as Update but ignores bSkinPage. Clicks on cells past the last
    /// skin do nothing.
    /// </summary>
    public void OnBtnClick()
    {
        int pNo = GameManager.instance.curSkNoStart + no;
        if (pNo > GameManager.instance.frontBList.Count - 1) return;
        GameManager.instance.SelectSkin(pNo);
    }
}
