/*
 * Runs one grid player, human or AI, including movement, trail laying, territory capture, boost
 * and death. FixedUpdate moves the head in world space along m_nDirect. When the head has gone
 * more than a cell from the centre of startHeadPos, it steps startHeadPos to endHeadPos and
 * records the step through refreshPath. Leaving the own base fills pathGPos and pooled CRoad
 * objects, and re-entering it calls completePath, which turns the enclosed cells into base.
 * checkRoad settles collisions: it kills a rival on their road, or starts this player's death
 * animation, which ends in setDiedState and showGameOver. Timed work runs through Invoke and
 * InvokeRepeating by method name, so renaming those methods stops them without any compile error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class CPlayer : MonoBehaviour
{
    /// <summary>
    /// Gates movement, input, chase scanning and boost charging. setPlayerInfo and startGameOver
    /// clear it, and setActive sets it again after resetPlayer or revivePlayer.
    /// </summary>
    private bool m_bActive = true;
    /// <summary>
    /// Set on the first setDiedState call, so the cleanup runs once even though both the head and
    /// tail death animations end by calling it.
    /// </summary>
    private bool m_bDied;
    /// <summary>
    /// Set by setKilled so a second kill on the same life is ignored. It is also passed to every
    /// head sprite frame so the killed look persists.
    /// </summary>
    private bool m_bKilled;

    //player information
    public int m_nKills;
    /// <summary>
    /// Grows by the fixed time step while the player is active and is reset by spawn. startGameOver
    /// stores it truncated to whole seconds.
    /// </summary>
    public float m_fSurviveTime;
    /// <summary>
    /// Reset to zero by spawn. setCamera reads it to choose the zoom level, and startGameOver reads
    /// it for the best and last scores and the leaderboard report.
    /// </summary>
    public int m_nScore;

    public int m_nBaseNo;
    public int m_nBaseColNo;
    public int m_nHeadNo;

    public string m_Playername = "default";
    public int m_nPlayerID = 1;

    /// <summary>
    /// Scales both the chase search radius and the random leg lengths of AI roaming paths.
    /// </summary>
    private int m_nAILevel = 1;
    /// <summary>
    /// Number of square rings CheckChasePos searches around the head. It is recomputed as
    /// chaseDepthUnit times the AI level in setPlayerInfo and spawn.
    /// </summary>
    private int m_nChaseDepth = 5;

    /// <summary>
    /// Holds the AI state and aiPath, a queue of target cells. FixedUpdate steers toward aiPath[0]
    /// and removes it once the head's cell equals it.
    /// </summary>
    public AILogic aiLogic = new AILogic();

    //road control object
    private List<CRoad> roadCRoadList = new List<CRoad>();
    /// <summary>
    /// Road pieces that are not in use, parked at GameData.delpt. freeUpRoadGOList moves every
    /// active piece from roadCRoadList into this pool, and getFreeCRoad takes from its front, so
    /// piece objects are reused across trails.
    /// </summary>
    private List<CRoad> roadCRoadPool = new List<CRoad>();
    /// <summary>
    /// Loaded once in Awake. It is instantiated only when the pool is empty.
    /// </summary>
    private GameObject prefabRoad;

    /// <summary>
    /// The head object's transform position is the head's actual world position. FixedUpdate
    /// advances it each step, and cell logic compares it with cell centres.
    /// </summary>
    public CHead cHead;
    public CHeadDie cHeadDie;
    public CTailDie cTailDie;
    public CHeadShadow cHeadShadow;

    public TextMesh txtName;


    /// <summary>
    /// True for the human-controlled player. AI-only methods return early when it is set, and only
    /// a human drives the camera, turbo sprite and stored scores.
    /// </summary>
    public bool m_bPlayer;
    /// <summary>
    /// Current heading as a MoveD value. It gives the velocity through getDirectVec and decides
    /// which neighbour becomes endHeadPos after each cell step.
    /// </summary>
    public int m_nDirect;
    /// <summary>
    /// True while the head is outside its base laying a trail. refreshPath sets it on leaving and
    /// clears it after completePath.
    /// </summary>
    private bool m_bPathStart;
    /// <summary>
    /// World units per second before the boost multiplier. For example, 8 × 2 × 0.02 s moves the
    /// head 0.32 units per fixed step while boosted.
    /// </summary>
    private float m_MoveSpeed = 8;
    /// <summary>
    /// 1 is normal speed and 2 is boosted. Only setSpeedUp sets it to 2, and boost logic keys off
    /// values above 1.
    /// </summary>
    public int m_speedMul = 1;

    /// <summary>
    /// startHeadPos is the cell whose centre the head last left. endHeadPos is kept one cell
    /// further along the heading, and spawnPos is kept so revivePlayer can put the head back there.
    /// </summary>
    private GPos startHeadPos = GPos.zero();
    private GPos endHeadPos = GPos.zero();
    private GPos spawnPos = GPos.zero();

    /// <summary>
    /// Countdown in seconds to the next base charge while boosted. It starts at zero, so the first
    /// boosted step charges at once.
    /// </summary>
    private float m_fCurSpeedStepTime;

    /// <summary>
    /// Inclusive bounding box of this player's base cells. spawn sets it, completePath only widens
    /// it, and setDecBaseForSpeedUp only shrinks it, in steps of speedBlockCnt.
    /// </summary>
    private int minbasex;
    private int maxbasex;
    private int minbasey;
    private int maxbasey;

    private int headFrameNo;
    private int headDieFrameNo;
    private int tailDieFrameNo;

    /// <summary>
    /// Remembers the glow state already applied, so FixedUpdate touches every road piece only when
    /// boosting starts or stops. New pieces copy it in refreshPath.
    /// </summary>
    private bool bRoadGlow;

    /// <summary>
    /// Keeps the TouchSensor repeat from being registered twice if setPlayerInfo is called again on
    /// the same player.
    /// </summary>
    private bool bTouchSensorStarted;

    /// <summary>
    /// Cells of the current trail in the order visited. When the trail starts inside the base, the
    /// first entry is that base cell. Every later entry is marked with this player's road ID in
    /// GameData.
    /// </summary>
    private List<GPos> pathGPos = new List<GPos>();

    /// <summary>
    /// fingerId of the touch holding the boost area, or -1 when no finger holds it.
    /// </summary>
    private int touch_speed = -1;
    /// <summary>
    /// Boost areas in screen pixels, with the origin at the bottom-left as for Touch.position. Each
    /// covers the left or right 20% of the width and the bottom 30% of the height.
    /// </summary>
    private Rect lSpeedRect = new Rect();
    private Rect rSpeedRect = new Rect();
    private Rect curSpeedRect = new Rect();

    /// <summary>
    /// Swipe start and current point. (-1, -1) means no swipe, and the checks test for negative or
    /// non-negative coordinates to detect that.
    /// </summary>
    private Vector2 touch_direct_beginpos = (-1) * Vector2.one;
    private Vector2 touch_direct_curpos = (-1) * Vector2.one;

    /// <summary>
    /// The cell before startHeadPos. Comparing the two gives the incoming direction used to pick
    /// corner road sprites.
    /// </summary>
    private GPos prevHeadPos = GPos.zero();

    private Vector3 tempPos = Vector3.zero;

    /// <summary>
    /// The AI heading at the previous cell step. A change triggers a snap to the cell centre so the
    /// turn starts exactly on the grid.
    /// </summary>
    private int aiPrevDirect = MoveD.up;



    // Use this for initialization
    void Awake()
    {
        // Road piece prefab, instantiated later when the pool runs dry.
        prefabRoad = Resources.Load("roadcell") as GameObject;

        // Boost areas are computed once from the screen size at load. resetSpeedRect copies one of
        // them each step.
        lSpeedRect = new Rect(0, 0, Screen.width * 0.2f, Screen.height * 0.3f);
        rSpeedRect = new Rect(Screen.width * 0.8f, 0, Screen.width * 0.2f, Screen.height * 0.3f);
    }

    private void resetSpeedRect()
    {
        // Picks the boost area on the side chosen by Global.gLeftControl. This runs every fixed
        // step, so a settings change applies immediately.
        if (Global.gLeftControl)
        {
            curSpeedRect.Set(lSpeedRect.x, lSpeedRect.y, lSpeedRect.width, lSpeedRect.height);
        }
        else
        {
            curSpeedRect.Set(rSpeedRect.x, rSpeedRect.y, rSpeedRect.width, rSpeedRect.height);
        }
    }

    void Start()
    {
        // All three repeating tasks wait 3 seconds first. After that, the chase scan runs every
        // 0.1 s and the head animation runs at Constants.headAnimSpeed.
        InvokeRepeating("CheckChasePos", 3, 0.1f);
        Invoke("WaitForSpeedUp", 3);
        InvokeRepeating("AnimHeadUpdate", 3, Constants.headAnimSpeed);
    }

    /// <summary>
    /// Turns a touch drag into a turn at a fixed interval set up in setPlayerInfo. Both points must
    /// be real, not the -1 sentinel, and further apart than touchSensorDist. The larger axis of the
    /// drag wins: from (100,200) to (180,230), dx = 80 beats dy = 30, so the turn is right.
    /// </summary>
    void TouchSensor()
    {
        if (!m_bPlayer)
        {
            return;
        }

        if (touch_direct_beginpos.x > 0 && touch_direct_beginpos.y > 0 && touch_direct_curpos.x > 0 && touch_direct_curpos.y > 0 &&
           Vector2.Distance(touch_direct_beginpos, touch_direct_curpos) > Constants.touchSensorDist)
        {
            float dx = touch_direct_curpos.x - touch_direct_beginpos.x;
            float dy = touch_direct_curpos.y - touch_direct_beginpos.y;
            if (Mathf.Abs(dx) > Mathf.Abs(dy))
            {
                if (dx > 0)
                {
                    TurnPoint(MoveD.right);
                }
                else if (dx < 0)
                {
                    TurnPoint(MoveD.left);
                }
            }
            else
            {
                if (dy > 0)
                {
                    TurnPoint(MoveD.up);
                }
                else if (dy < 0)
                {
                    TurnPoint(MoveD.down);
                }
            }

            // Moving the start point to the current point lets one long drag make several turns,
            // each measured from where the last one fired.
            touch_direct_beginpos = touch_direct_curpos;
        }
    }

    /// <summary>
    /// Advances the head death animation. While setSprite accepts the frame it schedules the next
    /// one, and the first refused frame ends the animation and runs the death cleanup.
    /// </summary>
    void AnimHeadDie()
    {
        headDieFrameNo++;

        if (cHeadDie.setSprite(m_nPlayerID, headDieFrameNo))
        {
            Invoke("AnimHeadDie", Constants.headDieAnimSpeed);
        }
        else
        {
            //game over
            setDiedState();
        }
    }

    /// <summary>
    /// Same frame loop as AnimHeadDie, but for the tail piece shown when another player kills this
    /// one.
    /// </summary>
    void AnimTailDie()
    {
        tailDieFrameNo++;

        if (cTailDie.setSprite(m_nPlayerID, tailDieFrameNo))
        {
            Invoke("AnimTailDie", Constants.headDieAnimSpeed);
        }
        else
        {
            //game over
            setDiedState();
        }
    }

    void setDiedState()
    {
        if (m_bDied)
        {
            return;
        }
        m_bDied = true;

        // Returns all road pieces to the pool and removes this player's road marks from the grid,
        // so rivals no longer collide with the old trail.
        freeUpRoadGOList();
        for (int i = 0; i < pathGPos.Count; i++)
        {
            GameData.clearRoadID(pathGPos[i].x, pathGPos[i].y, m_nPlayerID);
        }
        pathGPos.Clear();
        cHead.gameObject.SetActive(false);
        // Parks both death sprites off the board before the game over handling runs one second
        // later.
        cHeadDie.transform.position = GameData.delpt;
        cTailDie.transform.position = GameData.delpt;

        Invoke("showGameOver", 1.0f);
    }

    void showGameOver()
    {
        // A human ends the session through GameManager. An AI clears its base and trail, stays
        // inactive and respawns through resetPlayer three seconds later.
        if (m_bPlayer)
        {
            GameManager.instance.GameOver();
        }
        else
        {
            //reset;

            ClearPlayer();
            m_bActive = false;
            Invoke("resetPlayer", 3);
        }
    }

    void AnimHeadUpdate()
    {
        // Cycles the frame index from 0 to headAnimCnt - 1 and then wraps to 0.
        headFrameNo++;
        if (headFrameNo > Constants.headAnimCnt - 1)
        {
            headFrameNo = 0;
        }
        setHeadSpriteFrame(headFrameNo, m_bKilled);
    }

    /// <summary>
    /// The heading passed to the head sprite comes from the step from startHeadPos to endHeadPos,
    /// not from m_nDirect. If those cells are equal, the value stays 0.
    /// </summary>
    private void setHeadSpriteFrame(int frameno, bool bKilled)
    {
        int tempprevdirect = 0;
        if (startHeadPos.x > prevHeadPos.x)
        {
            tempprevdirect = MoveD.right;
        }
        else if (startHeadPos.x < prevHeadPos.x)
        {
            tempprevdirect = MoveD.left;
        }
        else if (startHeadPos.y > prevHeadPos.y)
        {
            tempprevdirect = MoveD.up;
        }
        else if (startHeadPos.y < prevHeadPos.y)
        {
            tempprevdirect = MoveD.down;
        }
        int tempnextdirect = 0;
        if (endHeadPos.x > startHeadPos.x)
        {
            tempnextdirect = MoveD.right;
        }
        else if (endHeadPos.x < startHeadPos.x)
        {
            tempnextdirect = MoveD.left;
        }
        else if (endHeadPos.y > startHeadPos.y)
        {
            tempnextdirect = MoveD.up;
        }
        else if (endHeadPos.y < startHeadPos.y)
        {
            tempnextdirect = MoveD.down;
        }
        cHead.setSprite(m_nPlayerID, frameno, bKilled, tempnextdirect);
    }

    /// <summary>
    /// AI-only boost cycle: boost on, then off after a random 1 to 9 seconds (the integer
    /// Random.Range excludes 10), then on again after another 1 to 9. setSpeedUp may refuse when
    /// the base is too thin.
    /// </summary>
    void WaitForSpeedUp()
    {
        if (m_bPlayer)
        {
            return;
        }
        setSpeedUp();

        Invoke("WaitForSpeedDown", UnityEngine.Random.Range(1, 10));
    }

    void WaitForSpeedDown()
    {
        if (m_bPlayer)
        {
            return;
        }
        m_speedMul = 1;
        Invoke("WaitForSpeedUp", UnityEngine.Random.Range(1, 10));
    }

    public void setPlayerInfo(bool bPlayer, string name, int ID, int level, int baseno, int basecolno)
    {
        m_bPlayer = bPlayer;
        m_Playername = name;
        m_nPlayerID = ID;
        m_nBaseNo = baseno;
        m_nBaseColNo = basecolno;

        m_nAILevel = level;
        // For example, a level 3 AI searches 3 × chaseDepthUnit rings for rival trails.
        m_nChaseDepth = Constants.chaseDepthUnit * m_nAILevel;

        txtName.text = name;

        if (m_bPlayer)
        {
            if (!bTouchSensorStarted)
            {
                bTouchSensorStarted = true;
                InvokeRepeating("TouchSensor", 3, Constants.touchSensorTime);
            }
        }

        // The player is left inactive. resetPlayer or revivePlayer must run before it moves.
        m_bActive = false;
    }

    /// <summary>
    /// Wipes the old territory and trail and spawns fresh at a new spawn cell. A failed spawn
    /// leaves the player inactive; for a human it also closes the game over screen.
    /// </summary>
    public void resetPlayer()
    {
        ClearPlayer();

        aiLogic.aiState = AIState.Idle;

        if (spawn() == false)
        {
            if (m_bPlayer)
            {
                GameManager.instance.btnGameOverCloseClick();
                return;
            }
            return;
        }

        // Activation runs on a short delay through Invoke, not directly inside this call.
        Invoke("setActive", 0.01f);
    }

    /// <summary>
    /// Brings the player back at the saved spawn cell. Base cells and the base bounding box are
    /// kept, but every road cell with this player's ID is removed. Movement resumes after 3
    /// seconds.
    /// </summary>
    public void revivePlayer()
    {

        aiLogic.aiState = AIState.Idle;
        GameData.removeRoadAll(m_nPlayerID);

        freeUpRoadGOList();
        pathGPos.Clear();
        aiLogic.aiPath.Clear();


        startHeadPos = spawnPos;
        setHeadPos(GameData.getCellPt(startHeadPos.x, startHeadPos.y));
        m_nDirect = MoveD.down;

        // endHeadPos is one cell below and prevHeadPos one cell above, so the head starts heading
        // down with a matching straight incoming direction for the road sprites.
        endHeadPos.Reset(startHeadPos.x, startHeadPos.y);
        endHeadPos.y--;

        prevHeadPos = startHeadPos;
        prevHeadPos.y++;

        setHeadSpriteFrame(0, false);
        headFrameNo = 0;

        cHead.gameObject.SetActive(true);

        m_bKilled = false;
        m_bDied = false;
        m_bPathStart = false;
        txtName.text = m_Playername;

        // The camera jumps straight to the head instead of easing, to avoid a long pan across the
        // board.
        if (m_bPlayer)
        {
            tempPos = cHead.transform.position;
            tempPos.z = -15;
            Camera.main.transform.position = tempPos;
        }

        aiLogic.aiState = AIState.Idle;
        aiLogic.aiPath.Clear();
        // The first AI target is two cells above the spawn cell.
        aiLogic.aiPath.Add(new GPos(startHeadPos.x, startHeadPos.y + 2));

        Invoke("setActive", 3);
    }


    /// <summary>
    /// Eases the camera toward a point one unit ahead of the head along its heading. The factor 10
    /// × fixedDeltaTime is 0.2 at a 0.02 s step.
    /// </summary>
    public void setCamera()
    {
        tempPos = cHead.transform.position;
        tempPos.z = -15;
        if (m_nDirect == MoveD.left)
        {
            tempPos.x -= 1;
        }
        else if (m_nDirect == MoveD.right)
        {
            tempPos.x += 1;
        }
        else if (m_nDirect == MoveD.up)
        {
            tempPos.y += 1;
        }
        else if (m_nDirect == MoveD.down)
        {

            tempPos.y -= 1;
        }
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, tempPos, 10 * Time.fixedDeltaTime);

        // Zooms out as the score grows relative to the board. Each threshold uses integer
        // division. On a 100 × 100 board, a score of 1500 is above 10000/7 = 1428 but not above
        // 10000/6 = 1666, so the target size is 12.
        float cameraviewsize = 10;
        if (m_nScore > GameData.gwidth * GameData.gheight / 6)
        {
            cameraviewsize = 12.5f;
        }
        else if (m_nScore > GameData.gwidth * GameData.gheight / 7)
        {
            cameraviewsize = 12f;
        }
        else if (m_nScore > GameData.gwidth * GameData.gheight / 8)
        {
            cameraviewsize = 11.5f;
        }
        else if (m_nScore > GameData.gwidth * GameData.gheight / 9)
        {
            cameraviewsize = 11;
        }
        else if (m_nScore > GameData.gwidth * GameData.gheight / 10)
        {
            cameraviewsize = 10.5f;
        }
        else
        {
            cameraviewsize = 10;
        }
        // Moves 10% toward the target size per fixed step, so zoom changes are gradual.
        Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, cameraviewsize, 0.1f);
    }


    public void setHeadPos(Vector3 headpt)
    {
        cHead.transform.position = headpt;
        // The name label sits 1.5 units above the head and one unit toward the camera on z, so it
        // draws in front of the head.
        txtName.transform.position = headpt + Vector3.up * 1.5f - Vector3.forward;
    }

    public void freeUpRoadGOList()
    {
        // Pieces keep their order as they move into the pool, and each is parked at GameData.delpt
        // to hide it.
        while (roadCRoadList.Count > 0)
        {
            CRoad temprd = roadCRoadList[0];
            temprd.transform.position = GameData.delpt;
            roadCRoadPool.Add(temprd);
            roadCRoadList.RemoveAt(0);
        }
        roadCRoadList.Clear();
    }

    /// <summary>
    /// Clears base marks over the whole bounding box, removes the trail's road marks, recycles its
    /// pieces and empties both the trail and the AI path.
    /// </summary>
    public void ClearPlayer()
    {
        for (int x = minbasex; x <= maxbasex; x++)
        {
            for (int y = minbasey; y <= maxbasey; y++)
            {
                GameData.ClearBaseID(x, y, m_nPlayerID);
            }
        }

        for (int i = 0; i < pathGPos.Count; i++)
        {
            GameData.clearRoadID(pathGPos[i].x, pathGPos[i].y, m_nPlayerID);
        }
        freeUpRoadGOList();

        pathGPos.Clear();
        aiLogic.aiPath.Clear();
    }

    /// <summary>
    /// Builds an AI roaming path. The first leg runs along the current heading and the second runs
    /// sideways, left or right at random. If the second leg ends outside the base, a corner cell
    /// and startHeadPos are added to close a rectangle. Each leg is a random length from 3 up to
    /// half the base span times the AI level, excluded. With a base span of 20 at level 1, that is
    /// 3 to 9 cells.
    /// </summary>
    private void ResetAIMove()
    {
        if (m_bPlayer)
        {
            return;
        }
        aiLogic.aiState = AIState.Idle;

        int dx = 0;
        int dy = 0;
        if (m_nDirect == MoveD.down)
        {
            dy = -1;
        }
        else if (m_nDirect == MoveD.up)
        {
            dy = 1;
        }
        else if (m_nDirect == MoveD.left)
        {
            dx = -1;
        }
        else if (m_nDirect == MoveD.right)
        {
            dx = 1;
        }
        GPos p1 = new GPos();
        p1.x = GameData.ClampX(startHeadPos.x + UnityEngine.Random.Range(3, (maxbasex - minbasex) / 2 * m_nAILevel) * dx);
        p1.y = GameData.ClampY(startHeadPos.y + UnityEngine.Random.Range(3, (maxbasey - minbasey) / 2 * m_nAILevel) * dy);


        aiLogic.aiPath.Clear();
        aiLogic.aiPath.Add(p1);

        // The second leg turns 90 degrees from the first, picking one of the two sides with equal
        // chance.
        if (dx != 0)
        {
            dx = 0;
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                dy = -1;
            }
            else
            {
                dy = 1;
            }
        }
        else if (dy != 0)
        {
            dy = 0;
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                dx = -1;
            }
            else
            {
                dx = 1;
            }
        }

        GPos p2 = new GPos();
        p2.x = GameData.ClampX(p1.x + UnityEngine.Random.Range(3, (maxbasex - minbasex) / 2 * m_nAILevel) * dx);
        p2.y = GameData.ClampY(p1.y + UnityEngine.Random.Range(3, (maxbasey - minbasey) / 2 * m_nAILevel) * dy);
        aiLogic.aiPath.Add(p2);
        if (!GameData.IsBase(p2.x, p2.y, m_nPlayerID))
        {
            GPos backPos = startHeadPos;
            // The corner shares x with the start and y with p2. The other corner is used only when
            // that cell is already queued; if both are queued, no corner is added.
            if (!existInList(backPos.x, p2.y, aiLogic.aiPath))
            {
                aiLogic.aiPath.Add(new GPos(backPos.x, p2.y));
            }
            else if (!existInList(p2.x, backPos.y, aiLogic.aiPath))
            {
                aiLogic.aiPath.Add(new GPos(p2.x, backPos.y));
            }

            aiLogic.aiPath.Add(startHeadPos);

        }
    }

    /// <summary>
    /// Returns true when stepping in direct would run into the own trail, or into a region that the
    /// newest part of the trail encloses. Trails shorter than 4 cells never count as closed.
    /// </summary>
    private bool IsClosedForward(int direct)
    {
        //don't need going back if path is roughly shape
        if (pathGPos.Count < 4)
        {
            return false;
        }

        int movex = 0;
        int movey = 0;
        if (direct == MoveD.down)
        {
            movey = -1;
        }
        else if (direct == MoveD.up)
        {
            movey = 1;
        }
        else if (direct == MoveD.left)
        {
            movex = -1;
        }
        else if (direct == MoveD.right)
        {
            movex = 1;
        }

        if (movex == 0 && movey == 0)
        {
            return false;
        }

        GPos forwardPos = new GPos(startHeadPos.x + movex, startHeadPos.y + movey);
        // The neighbour in the candidate direction is already a trail cell.
        if (existInList(forwardPos.x, forwardPos.y, pathGPos))
        {
            return true;
        }

        // The cell ahead along the current heading is used as a cut point. If it is not on the
        // trail, no enclosure is tested.
        movex = 0;
        movey = 0;
        if (m_nDirect == MoveD.down)
        {
            movey = -1;
        }
        else if (m_nDirect == MoveD.up)
        {
            movey = 1;
        }
        else if (m_nDirect == MoveD.left)
        {
            movex = -1;
        }
        else if (m_nDirect == MoveD.right)
        {
            movex = 1;
        }

        if (movex == 0 && movey == 0)
        {
            return false;
        }

        GPos backpos = new GPos(startHeadPos.x + movex, startHeadPos.y + movey);

        if (!existInList(backpos.x, backpos.y, pathGPos))
        {
            return false;
        }

        // Collects the trail from the newest cell back to the cut cell and tests whether the
        // candidate neighbour lies inside that partial loop.
        List<GPos> checkpathGPos = new List<GPos>();
        for (int p = pathGPos.Count - 1; p >= 0; p--)
        {
            checkpathGPos.Add(pathGPos[p]);
            if (pathGPos[p].x == backpos.x && pathGPos[p].y == backpos.y)
            {
                break;
            }
        }

        if (GameData.IsInPoly(forwardPos.x, forwardPos.y, checkpathGPos))
        {
            return true;
        }

        return false;
    }

    private int[] sideDist = new int[4];
    /// <summary>
    /// Picks a direction for the AI when its planned heading is blocked. It first tries only the
    /// axes that lead toward aiPath[0]. If none of those is legal and open, it tries all four. It
    /// returns 0, which is MoveD.down, when the path is empty or nothing is possible.
    /// </summary>
    private int getAIPossibleDirect()
    {
        if (aiLogic.aiPath.Count <= 0)
        {
            return 0;
        }
        GPos p1 = aiLogic.aiPath[0];
        int[] possibledirects = new int[4];
        int possibleno = 0;
        int dx = 0;
        int dy = 0;

        // dx and dy are the signs of the offset to the target, so at most two preferred directions
        // are tried first, one per axis.
        if (startHeadPos.x < p1.x)
        {
            dx = 1;
        }
        else if (startHeadPos.x > p1.x)
        {
            dx = -1;
        }

        if (startHeadPos.y < p1.y)
        {
            dy = 1;
        }
        else if (startHeadPos.y > p1.y)
        {
            dy = -1;
        }
        if (dx > 0)
        {
            if (GameData.CanMove(startHeadPos.x, startHeadPos.y, MoveD.right, m_nPlayerID))
            {
                if (!IsClosedForward(MoveD.right))
                {
                    possibledirects[possibleno] = MoveD.right;
                    possibleno++;
                }
            }
        }
        else if (dx < 0)
        {
            if (GameData.CanMove(startHeadPos.x, startHeadPos.y, MoveD.left, m_nPlayerID))
            {
                if (!IsClosedForward(MoveD.left))
                {
                    possibledirects[possibleno] = MoveD.left;
                    possibleno++;
                }
            }
        }
        if (dy > 0)
        {
            if (GameData.CanMove(startHeadPos.x, startHeadPos.y, MoveD.up, m_nPlayerID))
            {
                if (!IsClosedForward(MoveD.up))
                {
                    possibledirects[possibleno] = MoveD.up;
                    possibleno++;
                }
            }
        }
        else if (dy < 0)
        {
            if (GameData.CanMove(startHeadPos.x, startHeadPos.y, MoveD.down, m_nPlayerID))
            {
                if (!IsClosedForward(MoveD.down))
                {
                    possibledirects[possibleno] = MoveD.down;
                    possibleno++;
                }
            }
        }


        // A random pick among the preferred directions varies the AI's route around obstacles.
        if (possibleno > 0)
        {
            int ind = UnityEngine.Random.Range(0, possibleno);
            return possibledirects[ind];
        }
        // Fallback: every direction that can be moved into and is not closed is tried in the fixed
        // order down, up, left, right, then one is picked at random.
        possibleno = 0;

        if (GameData.CanMove(startHeadPos.x, startHeadPos.y, MoveD.down, m_nPlayerID))
        {
            if (!IsClosedForward(MoveD.down))
            {
                possibledirects[possibleno] = MoveD.down;
                possibleno++;
            }
        }

        if (GameData.CanMove(startHeadPos.x, startHeadPos.y, MoveD.up, m_nPlayerID))
        {
            if (!IsClosedForward(MoveD.up))
            {
                possibledirects[possibleno] = MoveD.up;
                possibleno++;
            }
        }

        if (GameData.CanMove(startHeadPos.x, startHeadPos.y, MoveD.left, m_nPlayerID))
        {
            if (!IsClosedForward(MoveD.left))
            {
                possibledirects[possibleno] = MoveD.left;
                possibleno++;
            }
        }

        if (GameData.CanMove(startHeadPos.x, startHeadPos.y, MoveD.right, m_nPlayerID))
        {
            if (!IsClosedForward(MoveD.right))
            {
                possibledirects[possibleno] = MoveD.right;
                possibleno++;
            }
        }

        if (possibleno > 0)
        {
            int ind = UnityEngine.Random.Range(0, possibleno);
            return possibledirects[ind];
        }
        return 0;
    }

    void FixedUpdate()
    {

        // The boost area and the event hook run even while the game is stopped. Everything after
        // the stop check does not run.
        resetSpeedRect();
        EventReceiver();

        if (GameManager.instance.m_bGameStopped)
        {
            return;
        }

        if (m_bActive)
        {
            if (m_bPlayer)
            {
                // Arrow keys are checked in order up, down, left, right, so holding several keys
                // turns toward the first one pressed in that order.
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    TurnPoint(MoveD.up);
                }
                else if (Input.GetKey(KeyCode.DownArrow))
                {
                    TurnPoint(MoveD.down);
                }
                else if (Input.GetKey(KeyCode.LeftArrow))
                {
                    TurnPoint(MoveD.left);
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    TurnPoint(MoveD.right);
                }

                if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer
                )
                {
                    int touchcnt = Input.touchCount;

                    // With no touches, both the boost finger and the swipe are reset.
                    if (touchcnt == 0)
                    {
                        touch_speed = -1;
                        touch_direct_beginpos = (-1) * Vector2.one;
                        touch_direct_curpos = (-1) * Vector2.one;
                    }
                    else
                    {
                        for (int i = 0; i < touchcnt; i++)
                        {
                            Touch touch = Input.GetTouch(i);

                            Vector2 touchposition = touch.position;
                            // Only a touch that begins inside the boost area while no finger holds
                            // it becomes the boost finger. A later touch there is treated as a
                            // swipe.
                            if (touch.phase == TouchPhase.Began && touch_speed < 0 && curSpeedRect.Contains(touchposition))
                            {
                                touch_speed = touch.fingerId;
                            }

                            // Lifting the boost finger releases boost. Lifting any other finger
                            // cancels the swipe.
                            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                            {
                                if (touch_speed == touch.fingerId)
                                {
                                    touch_speed = -1;
                                }
                                else
                                {
                                    touch_direct_beginpos = (-1) * Vector2.one;
                                    touch_direct_curpos = (-1) * Vector2.one;
                                }
                            }

                            // Every touch other than the boost finger feeds the swipe. The first
                            // of these sets the start, and with several fingers the last one read
                            // sets the current point.
                            if (touch_speed != touch.fingerId)
                            {
                                if (touch_direct_beginpos.x < 0 && touch_direct_beginpos.y < 0)
                                {
                                    touch_direct_beginpos = touchposition;
                                }
                                touch_direct_curpos = touchposition;
                            }
                        }
                    }

                    if (touch_speed >= 0)
                    {
                        setSpeedUp();

                    }
                    else
                    {
                        m_speedMul = 1;
                    }
                }
                else
                {
                    // On desktop, holding Space boosts. A mouse swipe is judged only on button
                    // release and has no minimum length: pressing at (100,100) and releasing at
                    // (90,160) gives dx = -10 and dy = 60, so the turn is up.
                    if (Input.GetKey(KeyCode.Space))
                    {
                        setSpeedUp();
                    }
                    else
                    {
                        m_speedMul = 1;
                    }
                    Vector2 mousepos = Input.mousePosition;
                    if (Input.GetMouseButtonDown(0))
                    {
                        touch_direct_beginpos = mousepos;
                    }

                    if (Input.GetMouseButtonUp(0))
                    {
                        if (touch_direct_beginpos.x >= 0 && touch_direct_beginpos.y >= 0)
                        {
                            float dx = mousepos.x - touch_direct_beginpos.x;
                            float dy = mousepos.y - touch_direct_beginpos.y;
                            if (Mathf.Abs(dx) > Mathf.Abs(dy))
                            {
                                if (dx > 0)
                                {
                                    TurnPoint(MoveD.right);
                                }
                                else
                                {
                                    TurnPoint(MoveD.left);
                                }
                            }
                            else
                            {
                                if (dy > 0)
                                {
                                    TurnPoint(MoveD.up);
                                }
                                else
                                {
                                    TurnPoint(MoveD.down);
                                }
                            }
                        }
                        touch_direct_beginpos = (-1) * Vector2.one;
                    }

                }
            }
            else
            {

            }

            // Movement is done in world space with z flattened to 0, so distances to cell centres
            // ignore depth.
            tempPos = cHead.transform.position;
            tempPos.z = 0;

            tempPos = getDirectVec(m_nDirect) * m_MoveSpeed * m_speedMul * Time.fixedDeltaTime + tempPos;
            setHeadPos(tempPos);

            //new cell is comed.
            if (Vector3.Distance(tempPos, GameData.getCellPt(startHeadPos.x, startHeadPos.y)) > GameData.cellSize)
            {
                if (!GPos.equal(prevHeadPos, startHeadPos))
                {
                    prevHeadPos = startHeadPos;
                }
                // The step start → end is recorded before startHeadPos advances. refreshPath needs
                // both cells to tell trail start, extension and return to base apart.
                refreshPath(startHeadPos, endHeadPos);
                startHeadPos.Reset(endHeadPos.x, endHeadPos.y);
                if (!m_bPlayer)
                {
                    if (aiLogic.aiPath.Count > 0)
                    {
                        // The head has reached the current target, so the next target becomes
                        // current. An empty path then means escaping back to base after a chase,
                        // or a new roam otherwise.
                        if (GPos.equal(startHeadPos, aiLogic.aiPath[0]))
                        {
                            aiLogic.aiPath.RemoveAt(0);
                            if (aiLogic.aiPath.Count <= 0)
                            {
                                if (aiLogic.aiState == AIState.Chasing)
                                {
                                    MakeEscape();
                                }
                                else
                                {
                                    ResetAIMove();
                                }
                            }
                        }
                    }
                    else
                    {
                        ResetAIMove();
                    }

                    if (aiLogic.aiState == AIState.Chasing)
                    {
                        if (aiLogic.aiPath.Count > 0)
                        {
                            // A free cell at the chase target means the rival's trail there has
                            // gone, so the AI heads home.
                            if (GameData.IsRoadFree(aiLogic.aiPath[0].x, aiLogic.aiPath[0].y))
                            {
                                MakeEscape();
                            }
                        }
                    }

                    // This guarantees at least one target before aiPath[0] is read just below.
                    if (aiLogic.aiPath.Count <= 0)
                    {
                        ResetAIMove();
                    }

                    #region set direct by first item of path list
                    // The x offset to the target is tested before y, so the AI finishes the
                    // horizontal part of a leg before the vertical part.
                    if (aiLogic.aiPath[0].x > startHeadPos.x)
                    {
                        m_nDirect = MoveD.right;
                    }
                    else if (aiLogic.aiPath[0].x < startHeadPos.x)
                    {
                        m_nDirect = MoveD.left;
                    }
                    else if (aiLogic.aiPath[0].y > startHeadPos.y)
                    {
                        m_nDirect = MoveD.up;
                    }
                    else if (aiLogic.aiPath[0].y < startHeadPos.y)
                    {
                        m_nDirect = MoveD.down;
                    }
                    #endregion
                    // If the grid forbids the chosen step, getAIPossibleDirect picks another
                    // direction. Its result of 0 when nothing is possible is used as the heading.
                    if (!GameData.CanMove(startHeadPos.x, startHeadPos.y, m_nDirect, m_nPlayerID))
                    {
                        m_nDirect = getAIPossibleDirect();
                    }
                    if (m_nDirect != aiPrevDirect)
                    {
                        // On a turn, the head jumps to the start cell centre so the new movement
                        // begins on the grid line and not partway along the old axis.
                        cHead.transform.position = GameData.getCellPt(startHeadPos.x, startHeadPos.y);
                    }
                    aiPrevDirect = m_nDirect;
                }

                // endHeadPos is advanced one cell along the new heading, so it stays a neighbour
                // of startHeadPos.
                if (m_nDirect == MoveD.up)
                {
                    endHeadPos.y++;
                }
                else if (m_nDirect == MoveD.down)
                {
                    endHeadPos.y--;
                }
                else if (m_nDirect == MoveD.left)
                {
                    endHeadPos.x--;
                }
                else if (m_nDirect == MoveD.right)
                {
                    endHeadPos.x++;
                }

                // The newest road piece's sprite now depends on the updated prev, start and end
                // cells.
                setLastRoadPattern();
                //next cell movement
            }
            else if (Vector3.Distance(tempPos, GameData.getCellPt(startHeadPos.x, startHeadPos.y)) > GameData.cellSize * 0.5f)
            {
                checkRoad(endHeadPos);
            }
            // The newest road piece is stretched every step so the trail follows the head smoothly
            // between cells.
            setLastRoadPatternScale();

            if (m_bPlayer)
            {
                setCamera();
            }

            m_fSurviveTime = m_fSurviveTime + Time.fixedDeltaTime;
        }

        // While boosted and alive, the base is charged once every stepDecScoreForSpeed seconds of
        // fixed time.
        if (m_bActive && m_speedMul > 1)
        {
            m_fCurSpeedStepTime = m_fCurSpeedStepTime - Time.fixedDeltaTime;
            if (m_fCurSpeedStepTime < 0)
            {
                m_fCurSpeedStepTime = Constants.stepDecScoreForSpeed;
                setDecBaseForSpeedUp();

            }
        }
        // Glow tracks the boost state for every existing road piece, but only on a change, as
        // recorded by bRoadGlow.
        if (m_speedMul > 1)
        {
            if (!bRoadGlow)
            {
                bRoadGlow = true;
                for (int i = 0; i < roadCRoadList.Count; i++)
                {
                    roadCRoadList[i].setGlowShow();
                }
            }
        }
        else
        {
            if (bRoadGlow)
            {
                bRoadGlow = false;
                for (int i = 0; i < roadCRoadList.Count; i++)
                {
                    roadCRoadList[i].setGlowHide();
                }
            }
        }
        // The human's turbo indicator is updated every fixed step, even while inactive.
        if (m_bPlayer)
        {
            GameManager.instance.setTurboSprite(m_speedMul);
        }
    }

    /// <summary>
    /// Charges for boost by removing base cells on the side of the bounding box farthest from the
    /// trail start, or from the head if there is no trail.
    /// </summary>
    public void setDecBaseForSpeedUp()
    {
        if (m_speedMul <= 1)
        {
            return;
        }

        GPos curPos = startHeadPos;
        if (pathGPos.Count > 0)
        {
            curPos = pathGPos[0];
        }
        // The order is 0 = bottom (minbasey), 1 = left, 2 = top, 3 = right. The scan uses a strict
        // <, so ties keep the lower index. For example, with a base spanning y 5..20 and curPos.y
        // = 8, sideDist[0] = 3 and sideDist[2] = 12, so the top side loses cells.
        sideDist[0] = Math.Abs(curPos.y - minbasey);
        sideDist[1] = Math.Abs(curPos.x - minbasex);
        sideDist[2] = Math.Abs(maxbasey - curPos.y);
        sideDist[3] = Math.Abs(maxbasex - curPos.x);

        int decdirect = 0;

        int maxvalue = sideDist[0];
        for (int i = 0; i < 4; i++)
        {
            if (maxvalue < sideDist[i])
            {
                maxvalue = sideDist[i];
                decdirect = i;
            }
        }

        // If even the farthest side is within speedBlockCnt cells, the base is too thin to pay, so
        // boost is cancelled.
        if (maxvalue <= Constants.speedBlockCnt)
        {
            m_speedMul = 1;
            return;
        }

        bool bDelDone = false;
        int lastdeldone = 0;
        int i1;
        int j1;
        // Bottom side: walks along x in chunks of speedBlockCnt columns across the bottom
        // speedBlockCnt rows and clears the first chunk holding any base cell, then returns. With
        // a count of 3 and x from 10 to 20, the chunks are 10–12, 13–15, 16–18 and 19–21. Clearing
        // the 19–21 chunk means the strip is used up, so minbasey rises by 3.
        if (decdirect == 0)
        {
            lastdeldone = minbasex;
            for (i1 = minbasex; i1 <= maxbasex; i1 += Constants.speedBlockCnt)
            {
                bDelDone = false;
                for (j1 = i1; j1 < i1 + Constants.speedBlockCnt; j1++)
                {

                    for (int j = minbasey; j < minbasey + Constants.speedBlockCnt; j++)
                    {
                        if (GameData.IsBase(j1, j, m_nPlayerID))
                        {
                            GameData.ClearBaseID(j1, j, m_nPlayerID);
                            bDelDone = true;
                        }
                    }
                    lastdeldone = j1;
                }
                if (bDelDone)
                {
                    if (lastdeldone >= maxbasex)
                    {
                        minbasey = minbasey + Constants.speedBlockCnt;
                    }
                    return;
                }
            }
            // The whole strip was already empty, so the box shrinks past it and the code below
            // cancels boost for this charge.
            minbasey = minbasey + Constants.speedBlockCnt;
        }
        // Left side: the same chunk walk, but along y over the leftmost speedBlockCnt columns, and
        // minbasex moves right once the strip is used up.
        if (decdirect == 1)
        {
            lastdeldone = minbasey;
            for (i1 = minbasey; i1 <= maxbasey; i1 += Constants.speedBlockCnt)
            {
                bDelDone = false;
                for (j1 = i1; j1 < i1 + Constants.speedBlockCnt; j1++)
                {

                    for (int j = minbasex; j < minbasex + Constants.speedBlockCnt; j++)
                    {
                        if (GameData.IsBase(j, j1, m_nPlayerID))
                        {
                            GameData.ClearBaseID(j, j1, m_nPlayerID);
                            bDelDone = true;
                        }
                    }
                    lastdeldone = j1;
                }
                if (bDelDone)
                {
                    if (lastdeldone >= maxbasey)
                    {
                        minbasex = minbasex + Constants.speedBlockCnt;
                    }
                    return;
                }
            }
            minbasex = minbasex + Constants.speedBlockCnt;
        }
        // Top side: chunks along x over the top speedBlockCnt rows. maxbasey moves down once the
        // strip is used up.
        if (decdirect == 2)
        {
            lastdeldone = minbasex;
            for (i1 = minbasex; i1 <= maxbasex; i1 += Constants.speedBlockCnt)
            {
                bDelDone = false;
                for (j1 = i1; j1 < i1 + Constants.speedBlockCnt; j1++)
                {

                    for (int j = maxbasey - Constants.speedBlockCnt + 1; j <= maxbasey; j++)
                    {
                        if (GameData.IsBase(j1, j, m_nPlayerID))
                        {
                            GameData.ClearBaseID(j1, j, m_nPlayerID);
                            bDelDone = true;
                        }
                    }
                    lastdeldone = j1;
                }
                if (bDelDone)
                {
                    if (lastdeldone >= maxbasex)
                    {
                        maxbasey = maxbasey - Constants.speedBlockCnt;
                    }
                    return;
                }
            }
            maxbasey = maxbasey - Constants.speedBlockCnt;
        }
        // Right side: chunks along y over the rightmost speedBlockCnt columns. maxbasex moves left
        // once the strip is used up.
        if (decdirect == 3)
        {
            lastdeldone = minbasey;
            for (i1 = minbasey; i1 <= maxbasey; i1 += Constants.speedBlockCnt)
            {
                bDelDone = false;
                for (j1 = i1; j1 < i1 + Constants.speedBlockCnt; j1++)
                {

                    for (int j = maxbasex - Constants.speedBlockCnt + 1; j <= maxbasex; j++)
                    {
                        if (GameData.IsBase(j, j1, m_nPlayerID))
                        {
                            GameData.ClearBaseID(j, j1, m_nPlayerID);
                            bDelDone = true;
                        }
                    }
                    lastdeldone = j1;
                }
                if (bDelDone)
                {
                    if (lastdeldone >= maxbasey)
                    {
                        maxbasex = maxbasex - Constants.speedBlockCnt;
                    }
                    return;
                }
            }
            maxbasex = maxbasex - Constants.speedBlockCnt;
        }

        m_speedMul = 1;

    }

    /// <summary>
    /// Turns boost on only when the farthest side of the base box is more than speedBlockCnt cells
    /// from the trail start or head, using the same measure as the charge. Calls while already
    /// boosted do nothing.
    /// </summary>
    public void setSpeedUp()
    {
        if (m_speedMul > 1)
        {
            return;
        }

        GPos curPos = startHeadPos;
        if (pathGPos.Count > 0)
        {
            curPos = pathGPos[0];
        }
        sideDist[0] = Math.Abs(curPos.y - minbasey);
        sideDist[1] = Math.Abs(curPos.x - minbasex);
        sideDist[2] = Math.Abs(maxbasey - curPos.y);
        sideDist[3] = Math.Abs(maxbasex - curPos.x);

        int decdirect = 0;

        int maxvalue = sideDist[0];
        for (int i = 0; i < 4; i++)
        {
            if (maxvalue < sideDist[i])
            {
                maxvalue = sideDist[i];
                decdirect = i;
            }
        }

        if (maxvalue <= Constants.speedBlockCnt)
        {
            m_speedMul = 1;
            return;
        }

        m_speedMul = 2;
    }

    /// <summary>
    /// Converts the heading into a unit vector on one axis. For example, left gives (-1, 0, 0). An
    /// unset heading gives zero, and the head then stays still.
    /// </summary>
    public Vector3 getDirectVec(int direction)
    {
        Vector3 temppt = Vector3.zero;

        if (m_nDirect == MoveD.left)
        {
            temppt.x = -1;
        }
        else if (m_nDirect == MoveD.right)
        {
            temppt.x = 1;
        }
        else if (m_nDirect == MoveD.down)
        {
            temppt.y = -1;
        }
        else if (m_nDirect == MoveD.up)
        {
            temppt.y = 1;
        }
        return temppt;
    }

    /// <summary>
    /// Turns the human's head at the next cell boundary right away. Repeated and reversed headings
    /// are ignored, since reversing would run the head back over its own trail.
    /// </summary>
    public void TurnPoint(int direction)
    {
        if (m_nDirect == direction)
        {
            return;
        }

        if ((m_nDirect == MoveD.up && direction == MoveD.down) ||
            (m_nDirect == MoveD.down && direction == MoveD.up) ||
            (m_nDirect == MoveD.left && direction == MoveD.right) ||
            (m_nDirect == MoveD.right && direction == MoveD.left))
        {
            return;
        }

        // The head is about to enter the end cell, so that cell is checked first, as a move into
        // it would be.
        if (!m_bActive)
        {
            return;
        }
        checkRoad(endHeadPos);
        if (!m_bActive)
        {
            return;
        }

        // The head snaps to the centre of the cell it was heading into.
        tempPos = GameData.getCellPt(endHeadPos.x, endHeadPos.y);
        // The cell step is finished here, as FixedUpdate would do after crossing. For example,
        // with start (5,5), end (5,4) and a turn right, the head snaps to (5,4), start becomes
        // (5,4) and end becomes (6,4).
        if (!GPos.equal(prevHeadPos, startHeadPos))
        {
            prevHeadPos = startHeadPos;
        }
        refreshPath(startHeadPos, endHeadPos);
        startHeadPos.Reset(endHeadPos.x, endHeadPos.y);

        setHeadPos(tempPos);

        m_nDirect = direction;

        if (m_nDirect == MoveD.up)
        {
            endHeadPos.y++;
        }
        else if (m_nDirect == MoveD.down)
        {

            endHeadPos.y--;
        }
        else if (m_nDirect == MoveD.left)
        {

            endHeadPos.x--;
        }
        else if (m_nDirect == MoveD.right)
        {

            endHeadPos.x++;
        }

        setLastRoadPattern();
    }

    /// <summary>
    /// Scratch points reused every step to avoid allocating new vectors.
    /// </summary>
    private Vector3 tempPrevPt = Vector3.zero;
    private Vector3 tempCurPt = Vector3.zero;
    /// <summary>
    /// Stretches the newest road piece from the entry edge of the start cell, half a unit behind
    /// the centre against the heading, to the head's current position. The piece before it goes
    /// back to unit scale on its own cell's centre.
    /// </summary>
    public void setLastRoadPatternScale()
    {
        if (pathGPos.Count <= 0)
        {
            return;
        }
        if (roadCRoadList.Count <= 0)
        {
            return;
        }
        int nextdirect = 0;
        if (endHeadPos.x > startHeadPos.x)
        {
            nextdirect = MoveD.right;
        }
        else if (endHeadPos.x < startHeadPos.x)
        {
            nextdirect = MoveD.left;
        }
        else if (endHeadPos.y > startHeadPos.y)
        {
            nextdirect = MoveD.up;
        }
        else if (endHeadPos.y < startHeadPos.y)
        {
            nextdirect = MoveD.down;
        }

        tempPrevPt = GameData.getCellPt(startHeadPos.x, startHeadPos.y);
        if (nextdirect == MoveD.down)
        {
            tempPrevPt.y = tempPrevPt.y + 0.5f;
        }
        else if (nextdirect == MoveD.left)
        {
            tempPrevPt.x = tempPrevPt.x + 0.5f;
        }
        else if (nextdirect == MoveD.up)
        {
            tempPrevPt.y = tempPrevPt.y - 0.5f;
        }
        else if (nextdirect == MoveD.right)
        {
            tempPrevPt.x = tempPrevPt.x - 0.5f;
        }

        tempCurPt.x = cHead.transform.position.x;
        tempCurPt.y = cHead.transform.position.y;
        tempCurPt.z = 0;

        if (roadCRoadList.Count >= 2)
        {
            roadCRoadList[roadCRoadList.Count - 2].setOneScale();
            if (pathGPos.Count >= 2)
            {
                roadCRoadList[roadCRoadList.Count - 2].transform.position = GameData.getCellPt(pathGPos[pathGPos.Count - 2].x, pathGPos[pathGPos.Count - 2].y);
            }
        }
        roadCRoadList[roadCRoadList.Count - 1].adjustScale(tempPrevPt.x, tempPrevPt.y, tempCurPt.x, tempCurPt.y, nextdirect);
    }
    /// <summary>
    /// Picks the sprite index for the newest road piece from the incoming direction (prev → start)
    /// and the outgoing direction (start → end). Straight runs use 6, 2, 0 and 4 for down, up, left
    /// and right. A turn from up to right uses 3, and from right to down uses 5.
    /// </summary>
    public void setLastRoadPattern()
    {
        if (roadCRoadList.Count <= 0)
        {
            return;
        }

        int prevdirect = 0;

        if (startHeadPos.x > prevHeadPos.x)
        {
            prevdirect = MoveD.right;
        }
        else if (startHeadPos.x < prevHeadPos.x)
        {
            prevdirect = MoveD.left;
        }
        else if (startHeadPos.y > prevHeadPos.y)
        {
            prevdirect = MoveD.up;
        }
        else if (startHeadPos.y < prevHeadPos.y)
        {
            prevdirect = MoveD.down;
        }

        int nextdirect = 0;
        if (endHeadPos.x > startHeadPos.x)
        {
            nextdirect = MoveD.right;
        }
        else if (endHeadPos.x < startHeadPos.x)
        {
            nextdirect = MoveD.left;
        }
        else if (endHeadPos.y > startHeadPos.y)
        {
            nextdirect = MoveD.up;
        }
        else if (endHeadPos.y < startHeadPos.y)
        {
            nextdirect = MoveD.down;
        }

        int path_pattern = 0;
        //1 2  4 6
        //0 3  5 7
        if (prevdirect == nextdirect)
        {
            if (nextdirect == MoveD.down)
            {
                path_pattern = 6;
            }
            else if (nextdirect == MoveD.up)
            {
                path_pattern = 2;
            }
            else if (nextdirect == MoveD.left)
            {
                path_pattern = 0;
            }
            else if (nextdirect == MoveD.right)
            {
                path_pattern = 4;
            }
        }
        else if (prevdirect == MoveD.down)
        {
            if (nextdirect == MoveD.right)
            {
                path_pattern = 1;
            }
            else if (m_nDirect == MoveD.left)
            {
                path_pattern = 7;
            }
        }
        else if (prevdirect == MoveD.left)
        {
            if (nextdirect == MoveD.down)
            {
                path_pattern = 3;
            }
            else if (m_nDirect == MoveD.up)
            {
                path_pattern = 1;
            }
        }
        else if (prevdirect == MoveD.up)
        {
            if (nextdirect == MoveD.right)
            {
                path_pattern = 3;
            }
            else if (nextdirect == MoveD.left)
            {
                path_pattern = 5;
            }
        }
        else if (prevdirect == MoveD.right)
        {
            if (nextdirect == MoveD.down)
            {
                path_pattern = 5;
            }
            else if (nextdirect == MoveD.up)
            {
                path_pattern = 7;
            }
        }
        else
        {
            print("xxx");
        }

        roadCRoadList[roadCRoadList.Count - 1].setSprite(m_nPlayerID, path_pattern);
    }

    public void resetBaseMesh()
    {

    }


    #region function for game

    /// <summary>
    /// Places a fresh square base centred on a spawn cell from GameData and resets the stats and
    /// the head. It returns false when GameData gives a negative coordinate, which means no spawn
    /// cell was found.
    /// </summary>
    public bool spawn()
    {
        m_nKills = 0;
        m_nScore = 0;
        m_fSurviveTime = 0;

        m_nChaseDepth = Constants.chaseDepthUnit * m_nAILevel;

        spawnPos = GameData.getSpawnPos();
        if (spawnPos.x < 0 || spawnPos.y < 0)
        {
            return false;
        }

        // For a base size of 5, minx = x - 2 and the base covers x - 2 to x + 2. For an even size
        // such as 4, it covers x - 1 to x + 2.
        int minx = spawnPos.x - (Constants.initBaszeSize - 1) / 2;
        int miny = spawnPos.y - (Constants.initBaszeSize - 1) / 2;

        for (int i = minx; i < minx + Constants.initBaszeSize; i++)
        {
            for (int j = miny; j < miny + Constants.initBaszeSize; j++)
            {
                GameData.setBaseID(i, j, m_nPlayerID);
            }
        }

        minbasex = minx;
        maxbasex = minx + Constants.initBaszeSize - 1;

        minbasey = miny;
        maxbasey = miny + Constants.initBaszeSize - 1;

        startHeadPos = spawnPos;
        setHeadPos(GameData.getCellPt(startHeadPos.x, startHeadPos.y));
        m_nDirect = MoveD.down;

        endHeadPos.Reset(startHeadPos.x, startHeadPos.y);
        endHeadPos.y--;

        prevHeadPos = startHeadPos;
        prevHeadPos.y++;

        setHeadSpriteFrame(0, false);
        cHeadShadow.setSprite(m_nPlayerID);
        headFrameNo = 0;

        cHead.gameObject.SetActive(true);

        m_bKilled = false;
        m_bDied = false;
        m_bPathStart = false;
        txtName.text = m_Playername;

        if (m_bPlayer)
        {
            tempPos = cHead.transform.position;
            tempPos.z = -15;
            Camera.main.transform.position = tempPos;
        }

        aiLogic.aiState = AIState.Idle;
        aiLogic.aiPath.Clear();
        aiLogic.aiPath.Add(new GPos(startHeadPos.x, startHeadPos.y + 2));

        return true;
    }


    /// <summary>
    /// Checks a cell the head is entering. A rival's road kills that rival and this player keeps
    /// going. The own base is fine. The own road or the board edge starts this player's death. Any
    /// other cell does nothing.
    /// </summary>
    public void checkRoad(GPos pos)
    {
        if (GameData.IsAnotherRoad(pos.x, pos.y, m_nPlayerID))
        {
            // GameManager gets the road owner's ID, the hit cell and this player's ID as the
            // killer.
            GameManager.instance.killPlayer(GameData.getRoadID(pos.x, pos.y), pos.x, pos.y, m_nPlayerID);
        }
        else if (GameData.IsBase(pos.x, pos.y, m_nPlayerID))
        {

        }
        else if (GameData.IsRoad(pos.x, pos.y, m_nPlayerID) || GameData.IsEdge(pos.x, pos.y))
        {
            //game over
            startGameOver();

            cHeadDie.transform.position = cHead.transform.position;
            cHead.gameObject.SetActive(false);
            txtName.text = string.Empty;

            headDieFrameNo = 0;
            cHeadDie.setSprite(m_nPlayerID, headDieFrameNo);
            Invoke("AnimHeadDie", Constants.headDieAnimSpeed);
        }
    }

    /// <summary>
    /// Runs at most once per life, because the player is made inactive immediately. A human's
    /// score, play time and kills are stored, and the score goes to the leaderboard when the local
    /// user is signed in.
    /// </summary>
    void startGameOver()
    {
        if (!m_bActive)
        {
            return;
        }
        m_bActive = false;
        if (m_bPlayer)
        {
            int bestscore = GameManager.instance.getMemBestScore();
            if (bestscore < m_nScore)
            {
                GameManager.instance.setMemBestScore(m_nScore);
            }
            GameManager.instance.setMemLastScore(m_nScore);
            GameManager.instance.setMemPlayTime((int)m_fSurviveTime);
            GameManager.instance.setMemKilled(m_nKills);

            if (Social.localUser.authenticated)
            {
                print("leaderboard id:" + SocialValue.getLeaderboardID());
                Social.ReportScore(m_nScore, SocialValue.getLeaderboardID(),
                (bool success) =>
                {

                    if (success)
                    {
                        Debug.Log("Update Score Success");
                    }
                    else
                        Debug.Log("Update Score Failed");
                }
                );
            }
        }
    }

    /// <summary>
    /// Scratch lists reused by completePath: two candidate loops, plus blockPolyList, the dead-end
    /// cells ruled out during a border walk.
    /// </summary>
    private List<GPos> startLPolypath = new List<GPos>();
    private List<GPos> startRPolypath = new List<GPos>();
    private List<GPos> endLPolyPath = new List<GPos>();
    private List<GPos> endRPolyPath = new List<GPos>();
    private List<GPos> blockPolyList = new List<GPos>();

    /// <summary>
    /// Turns a finished trail into base. If the trail's ends are not adjacent, the loop is closed
    /// by walking along the own base border from the first trail cell to the last, and the
    /// candidate loop with the smallest area is used. Cells inside the loop become base, and the
    /// trail is then removed.
    /// </summary>
    public void completePath()
    {
        // A trail shorter than two cells encloses nothing, so the method only empties the list and
        // returns.
        if (pathGPos.Count < 2)
        {
            pathGPos.Clear();
            return;
        }

        // By default the loop is the trail itself, which is enough when its two ends touch.
        List<GPos> borderpolypath = pathGPos;

        blockPolyList.Clear();
        startLPolypath.Clear();
        startRPolypath.Clear();
        endLPolyPath.Clear();
        endRPolyPath.Clear();

        // Depth-first walk over base border cells, trying down, left, up, right from the newest
        // cell. A cell with no new neighbour is popped into blockPolyList so it is never
        // re-entered. The walk stops at the last trail cell, and the step count is capped at the
        // board's cell count.
        if (!GPos.IsConnected(pathGPos[0], pathGPos[pathGPos.Count - 1]))
        {
            startRPolypath.Add(pathGPos[0]);
            for (int step = 0; step < GameData.gwidth * GameData.gheight; step++)
            {
                if (startRPolypath.Count <= 0)
                {
                    break;
                }
                GPos lastpos = startRPolypath[startRPolypath.Count - 1];
                if (GameData.IsBoderPos(lastpos.x, lastpos.y - 1, m_nPlayerID))
                {
                    GPos p0 = new GPos(lastpos.x, lastpos.y - 1);
                    if (!existInList(p0.x, p0.y, startRPolypath) && !existInList(p0.x, p0.y, blockPolyList))
                    {
                        startRPolypath.Add(p0);
                        if (GPos.equal(p0, pathGPos[pathGPos.Count - 1]))
                        {
                            break;
                        }
                        continue;
                    }
                }
                if (GameData.IsBoderPos(lastpos.x - 1, lastpos.y, m_nPlayerID))
                {
                    GPos p0 = new GPos(lastpos.x - 1, lastpos.y);
                    if (!existInList(p0.x, p0.y, startRPolypath) && !existInList(p0.x, p0.y, blockPolyList))
                    {
                        startRPolypath.Add(p0);
                        if (GPos.equal(p0, pathGPos[pathGPos.Count - 1]))
                        {
                            break;
                        }
                        continue;
                    }
                }
                if (GameData.IsBoderPos(lastpos.x, lastpos.y + 1, m_nPlayerID))
                {
                    GPos p0 = new GPos(lastpos.x, lastpos.y + 1);
                    if (!existInList(p0.x, p0.y, startRPolypath) && !existInList(p0.x, p0.y, blockPolyList))
                    {
                        startRPolypath.Add(p0);
                        if (GPos.equal(p0, pathGPos[pathGPos.Count - 1]))
                        {
                            break;
                        }
                        continue;
                    }
                }
                if (GameData.IsBoderPos(lastpos.x + 1, lastpos.y, m_nPlayerID))
                {
                    GPos p0 = new GPos(lastpos.x + 1, lastpos.y);
                    if (!existInList(p0.x, p0.y, startRPolypath) && !existInList(p0.x, p0.y, blockPolyList))
                    {
                        startRPolypath.Add(p0);
                        if (GPos.equal(p0, pathGPos[pathGPos.Count - 1]))
                        {
                            break;
                        }
                        continue;
                    }
                }

                if (startRPolypath.Count <= 0)
                {
                    break;
                }
                GPos temppos = startRPolypath[startRPolypath.Count - 1];
                startRPolypath.RemoveAt(startRPolypath.Count - 1);
                blockPolyList.Add(temppos);
            }
            // The trail is appended in reverse, leaving out its first cell, so the border path
            // plus the trail forms one closed loop.
            if (startRPolypath.Count > 0)
            {
                for (int i = pathGPos.Count - 1; i > 0; i--)
                {
                    startRPolypath.Add(pathGPos[i]);
                }
            }
            blockPolyList.Clear();
            // A second walk with the neighbour order right, up, left, down hugs the border the
            // other way, giving the loop around the other side of the base.
            startLPolypath.Add(pathGPos[0]);
            for (int step = 0; step < GameData.gwidth * GameData.gheight; step++)
            {
                if (startLPolypath.Count <= 0)
                {
                    break;
                }
                GPos lastpos = startLPolypath[startLPolypath.Count - 1];
                if (GameData.IsBoderPos(lastpos.x + 1, lastpos.y, m_nPlayerID))
                {
                    GPos p0 = new GPos(lastpos.x + 1, lastpos.y);
                    if (!existInList(p0.x, p0.y, startLPolypath) && !existInList(p0.x, p0.y, blockPolyList))
                    {
                        startLPolypath.Add(p0);
                        if (GPos.equal(p0, pathGPos[pathGPos.Count - 1]))
                        {
                            break;
                        }
                        continue;
                    }
                }
                if (GameData.IsBoderPos(lastpos.x, lastpos.y + 1, m_nPlayerID))
                {
                    GPos p0 = new GPos(lastpos.x, lastpos.y + 1);
                    if (!existInList(p0.x, p0.y, startLPolypath) && !existInList(p0.x, p0.y, blockPolyList))
                    {
                        startLPolypath.Add(p0);
                        if (GPos.equal(p0, pathGPos[pathGPos.Count - 1]))
                        {
                            break;
                        }
                        continue;
                    }
                }
                if (GameData.IsBoderPos(lastpos.x - 1, lastpos.y, m_nPlayerID))
                {
                    GPos p0 = new GPos(lastpos.x - 1, lastpos.y);
                    if (!existInList(p0.x, p0.y, startLPolypath) && !existInList(p0.x, p0.y, blockPolyList))
                    {
                        startLPolypath.Add(p0);
                        if (GPos.equal(p0, pathGPos[pathGPos.Count - 1]))
                        {
                            break;
                        }
                        continue;
                    }
                }
                if (GameData.IsBoderPos(lastpos.x, lastpos.y - 1, m_nPlayerID))
                {
                    GPos p0 = new GPos(lastpos.x, lastpos.y - 1);
                    if (!existInList(p0.x, p0.y, startLPolypath) && !existInList(p0.x, p0.y, blockPolyList))
                    {
                        startLPolypath.Add(p0);
                        if (GPos.equal(p0, pathGPos[pathGPos.Count - 1]))
                        {
                            break;
                        }
                        continue;
                    }
                }

                if (startLPolypath.Count <= 0)
                {
                    break;
                }
                GPos temppos = startLPolypath[startLPolypath.Count - 1];
                startLPolypath.RemoveAt(startLPolypath.Count - 1);
                blockPolyList.Add(temppos);
            }
            if (startLPolypath.Count > 0)
            {
                for (int i = pathGPos.Count - 1; i > 0; i--)
                {
                    startLPolypath.Add(pathGPos[i]);
                }
            }

            // Missing or non-positive areas get 2 × width × height, which is larger than any real
            // area, so they lose the comparison. The strict > keeps the lower index on ties. For
            // example, areas of 40 and 300 select the first loop.
            float endlarea = 2 * GameData.gwidth * GameData.gheight;
            float endrarea = 2 * GameData.gwidth * GameData.gheight;
            float startlarea = 2 * GameData.gwidth * GameData.gheight;
            float startrarea = 2 * GameData.gwidth * GameData.gheight;

            if (startLPolypath.Count > 2)
            {
                startlarea = GameData.areaOfPoly(startLPolypath);
            }
            if (startRPolypath.Count > 2)
            {
                startrarea = GameData.areaOfPoly(startRPolypath);
            }
            if (endLPolyPath.Count > 2)
            {
                endlarea = GameData.areaOfPoly(endLPolyPath);
            }
            if (endRPolyPath.Count > 2)
            {
                endrarea = GameData.areaOfPoly(endRPolyPath);
            }

            if (startlarea <= 0)
            {
                startlarea = 2 * GameData.gwidth * GameData.gheight;
            }
            if (startrarea <= 0)
            {
                startrarea = 2 * GameData.gwidth * GameData.gheight;
            }
            if (endlarea <= 0)
            {
                endlarea = 2 * GameData.gwidth * GameData.gheight;
            }
            if (endrarea <= 0)
            {
                endrarea = 2 * GameData.gwidth * GameData.gheight;
            }


            float[] poly_area = new float[4];
            poly_area[0] = startlarea;
            poly_area[1] = startrarea;
            poly_area[2] = endlarea;
            poly_area[3] = endrarea;

            float minarea = poly_area[0];
            int minind = 0;
            for (int i = 0; i < 4; i++)
            {
                if (minarea > poly_area[i])
                {
                    minarea = poly_area[i];
                    minind = i;
                }
            }
            if (minind == 0 && startLPolypath.Count > 2)
            {
                borderpolypath = startLPolypath;
            }
            else if (minind == 1 && startRPolypath.Count > 2)
            {
                borderpolypath = startRPolypath;
            }
            else if (minind == 2 && endLPolyPath.Count > 2)
            {
                borderpolypath = endLPolyPath;
            }
            else if (minind == 3 && endRPolyPath.Count > 2)
            {
                borderpolypath = endRPolyPath;
            }
        }
        // Cells are filled only when the chosen loop is closed, meaning its ends are connected.
        // Border cells become base directly, and cells inside the loop's bounding box are tested
        // one by one with IsInPoly.
        if (borderpolypath.Count > 2 && GPos.IsConnected(borderpolypath[0], borderpolypath[borderpolypath.Count - 1]))
        {
            int tempminx = GameData.gwidth * 2;
            int tempminy = GameData.gheight * 2;

            int tempmaxx = 0;
            int tempmaxy = 0;
            for (int i = 0; i < borderpolypath.Count; i++)
            {
                GPos temppos = borderpolypath[i];

                GameData.setBaseID(temppos.x, temppos.y, m_nPlayerID);

                if (temppos.x < tempminx)
                {
                    tempminx = temppos.x;
                }
                if (temppos.x > tempmaxx)
                {
                    tempmaxx = temppos.x;
                }
                if (temppos.y < tempminy)
                {
                    tempminy = temppos.y;
                }
                if (temppos.y > tempmaxy)
                {
                    tempmaxy = temppos.y;
                }
            }

            // The base box only grows here, so it can end up larger than the actual base after
            // boost charges.
            if (minbasex > tempminx)
            {
                minbasex = tempminx;
            }
            if (maxbasex < tempmaxx)
            {
                maxbasex = tempmaxx;
            }
            if (minbasey > tempminy)
            {
                minbasey = tempminy;
            }
            if (maxbasey < tempmaxy)
            {
                maxbasey = tempmaxy;
            }

            for (int i = tempminx; i <= tempmaxx; i++)
            {
                for (int j = tempminy; j <= tempmaxy; j++)
                {
                    if (GameData.IsInPoly(i, j, borderpolypath))
                    {
                        if (!GameData.IsBase(i, j, m_nPlayerID))
                        {
                            GameData.setBaseID(i, j, m_nPlayerID);
                        }
                    }
                }
            }
        }

        // The trail is removed in every case, whether or not anything was captured.
        freeUpRoadGOList();
        for (int i = 0; i < pathGPos.Count; i++)
        {
            GameData.clearRoadID(pathGPos[i].x, pathGPos[i].y, m_nPlayerID);
        }
        pathGPos.Clear();
    }

    private void updateInsideGPos(int x, int y, List<GPos> boundPath)
    {
        if (GameData.IsBase(x, y, m_nPlayerID))
        {
            return;
        }
        if (GameData.IsEdge(x, y))
        {
            return;
        }
        updateInsideGPos(x, y - 1, boundPath);
        GameData.setBaseID(x, y, m_nPlayerID);
    }

    /// <summary>
    /// Linear search by coordinates. A null or empty list gives false.
    /// </summary>
    private bool existInList(int x, int y, List<GPos> posList)
    {
        if (posList == null)
        {
            return false;
        }
        if (posList.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < posList.Count; i++)
        {
            if (posList[i].x == x)
            {
                if (posList[i].y == y)
                {
                    return true;

                }
            }
        }
        return false;
    }


    /// <summary>
    /// Every 0.1 s, an active idle player scans outward for the nearest rival road cell. An AI sets
    /// it as its only target and switches to chasing. A human only reports it. In both cases the
    /// road's owner is notified so it can react.
    /// </summary>
    public void CheckChasePos()
    {
        if (GameManager.instance.m_bGameStopped)
        {
            return;
        }
        if (!m_bActive)
        {
            return;
        }
        // Any state ordered above Idle, such as chasing, skips the scan so the current target is
        // kept.
        if (aiLogic.aiState > AIState.Idle)
        {
            return;
        }

        // Ring d checks eight cells for each i from 0 to d - 1, with one axis at ±d and the other
        // at ±i. For d = 2 and i = 1 these are (x+1,y-2), (x-1,y-2), (x-2,y+1), (x-2,y-1),
        // (x+1,y+2), (x-1,y+2), (x+2,y+1) and (x+2,y-1). The first hit ends the scan.
        for (int d = 1; d <= m_nChaseDepth; d++)
        {
            for (int i = 0; i < d; i++)
            {
                if (GameData.IsAnotherRoad(startHeadPos.x + i, startHeadPos.y - d, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x + i, startHeadPos.y - d);

                    if (!m_bPlayer)
                    {
                        aiLogic.aiPath.Clear();
                        aiLogic.aiPath.Add(chasePos);

                        aiLogic.aiState = AIState.Chasing;
                    }
                    GameManager.instance.notifyChased(GameData.getRoadID(chasePos.x, chasePos.y));
                    return;
                }
                else if (GameData.IsAnotherRoad(startHeadPos.x - i, startHeadPos.y - d, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x - i, startHeadPos.y - d);

                    if (!m_bPlayer)
                    {
                        aiLogic.aiPath.Clear();
                        aiLogic.aiPath.Add(chasePos);
                        aiLogic.aiState = AIState.Chasing;
                    }
                    GameManager.instance.notifyChased(GameData.getRoadID(chasePos.x, chasePos.y));
                    return;
                }
                else if (GameData.IsAnotherRoad(startHeadPos.x - d, startHeadPos.y + i, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x - d, startHeadPos.y + i);

                    if (!m_bPlayer)
                    {
                        aiLogic.aiPath.Clear();
                        aiLogic.aiPath.Add(chasePos);
                        aiLogic.aiState = AIState.Chasing;
                    }
                    GameManager.instance.notifyChased(GameData.getRoadID(chasePos.x, chasePos.y));
                    return;
                }
                else if (GameData.IsAnotherRoad(startHeadPos.x - d, startHeadPos.y - i, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x - d, startHeadPos.y - i);

                    if (!m_bPlayer)
                    {
                        aiLogic.aiPath.Clear();
                        aiLogic.aiPath.Add(chasePos);
                        aiLogic.aiState = AIState.Chasing;
                    }
                    GameManager.instance.notifyChased(GameData.getRoadID(chasePos.x, chasePos.y));
                    return;
                }
                else if (GameData.IsAnotherRoad(startHeadPos.x + i, startHeadPos.y + d, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x + i, startHeadPos.y + d);

                    if (!m_bPlayer)
                    {
                        aiLogic.aiPath.Clear();
                        aiLogic.aiPath.Add(chasePos);
                        aiLogic.aiState = AIState.Chasing;
                    }
                    GameManager.instance.notifyChased(GameData.getRoadID(chasePos.x, chasePos.y));
                    return;
                }
                else if (GameData.IsAnotherRoad(startHeadPos.x - i, startHeadPos.y + d, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x - i, startHeadPos.y + d);

                    if (!m_bPlayer)
                    {
                        aiLogic.aiPath.Clear();
                        aiLogic.aiPath.Add(chasePos);
                        aiLogic.aiState = AIState.Chasing;
                    }
                    GameManager.instance.notifyChased(GameData.getRoadID(chasePos.x, chasePos.y));
                    return;
                }
                else if (GameData.IsAnotherRoad(startHeadPos.x + d, startHeadPos.y + i, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x + d, startHeadPos.y + i);

                    if (!m_bPlayer)
                    {
                        aiLogic.aiPath.Clear();
                        aiLogic.aiPath.Add(chasePos);
                        aiLogic.aiState = AIState.Chasing;
                    }
                    GameManager.instance.notifyChased(GameData.getRoadID(chasePos.x, chasePos.y));
                    return;
                }
                else if (GameData.IsAnotherRoad(startHeadPos.x + d, startHeadPos.y - i, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x + d, startHeadPos.y - i);

                    if (!m_bPlayer)
                    {
                        aiLogic.aiPath.Clear();
                        aiLogic.aiPath.Add(chasePos);
                        aiLogic.aiState = AIState.Chasing;
                    }
                    GameManager.instance.notifyChased(GameData.getRoadID(chasePos.x, chasePos.y));
                    return;
                }

            }
        }
    }

    /// <summary>
    /// Updates the trail for one cell step. Moving inside the base does nothing. Returning to the
    /// base completes the trail. Leaving the base, or moving between two outside cells with no
    /// trail yet, starts one from the start cell. While a trail is active, the end cell is added,
    /// marked as road and given a road piece.
    /// </summary>
    public void refreshPath(GPos startpos, GPos endpos)
    {
        bool bStartInBase = GameData.IsBase(startpos.x, startpos.y, m_nPlayerID);
        bool bEndInBase = GameData.IsBase(endpos.x, endpos.y, m_nPlayerID);

        if (bStartInBase && bEndInBase)
        {
            //NOT DO ANYTHING
            return;
        }
        else if (!bStartInBase && bEndInBase && m_bPathStart)
        {
            // For example, a trail (5,5), (5,4), (5,3) returning into base cell (5,2) becomes
            // (5,5), (5,4), (5,3), (5,2) before completePath.
            GPos cGPos = new GPos(endpos.x, endpos.y);
            pathGPos.Add(cGPos);

            completePath();
            resetBaseMesh();

            m_bPathStart = false;
            return;
        }
        else if (bStartInBase && !bEndInBase && !m_bPathStart)
        {
            m_bPathStart = true;
            // The base cell the head left from becomes the first trail entry but gets no road mark
            // or piece. completePath needs it to close the loop.
            GPos cGPos = new GPos(startpos.x, startpos.y);
            pathGPos.Add(cGPos);
        }
        else if (!bStartInBase && !bEndInBase && !m_bPathStart)
        {
            m_bPathStart = true;
            GPos cGPos = new GPos(startpos.x, startpos.y);
            pathGPos.Add(cGPos);
        }
        if (m_bPathStart)
        {
            CRoad temprd;

            GPos cGPos = new GPos(endpos.x, endpos.y);
            pathGPos.Add(cGPos);

            // Only the end cell of each step is marked as road. It is the cell the head is moving
            // into, which later collision checks look for.
            GameData.setRoadID(endpos.x, endpos.y, m_nPlayerID);
            temprd = getFreeCRoad();
            temprd.transform.position = GameData.getCellPt(endpos.x, endpos.y);
            temprd.name = "Road" + roadCRoadList.Count.ToString();

            if (bRoadGlow)
            {
                temprd.setGlowShow();
            }
            else
            {
                temprd.setGlowHide();
            }

            roadCRoadList.Add(temprd);
        }
    }

    /// <summary>
    /// Takes from the front of the pool, or instantiates the prefab under this player's transform
    /// when the pool is empty.
    /// </summary>
    public CRoad getFreeCRoad()
    {
        if (roadCRoadPool.Count <= 0)
        {

            GameObject tempgo = Instantiate(prefabRoad);
            tempgo.transform.SetParent(transform);

            CRoad tempcRoad = tempgo.GetComponent<CRoad>();

            return tempcRoad;
        }
        else
        {
            CRoad tempcRoad = roadCRoadPool[0];
            roadCRoadPool.RemoveAt(0);
            return tempcRoad;
        }
    }

    public void setActive()
    {
        m_bActive = true;
    }

    public void EventReceiver()
    {

    }

    /// <summary>
    /// AI-only. Runs the same ring scan as CheckChasePos, up to gwidth - 1 rings, for the nearest
    /// own base cell. That cell becomes the only target and the state becomes Escaping. Nothing
    /// changes if no base cell is found or the AI is already escaping or in a higher state.
    /// </summary>
    public void MakeEscape()
    {
        if (m_bPlayer)
        {
            return;
        }
        if (aiLogic.aiState >= AIState.Escaping)
        {
            return;
        }

        for (int d = 1; d < GameData.gwidth; d++)
        {
            for (int i = 0; i < d; i++)
            {
                if (GameData.IsBase(startHeadPos.x + i, startHeadPos.y - d, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x + i, startHeadPos.y - d);

                    aiLogic.aiPath.Clear();
                    aiLogic.aiPath.Add(chasePos);

                    aiLogic.aiState = AIState.Escaping;

                    return;
                }
                else if (GameData.IsBase(startHeadPos.x - i, startHeadPos.y - d, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x - i, startHeadPos.y - d);

                    aiLogic.aiPath.Clear();
                    aiLogic.aiPath.Add(chasePos);

                    aiLogic.aiState = AIState.Escaping;

                    return;
                }
                else if (GameData.IsBase(startHeadPos.x - d, startHeadPos.y + i, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x - d, startHeadPos.y + i);

                    aiLogic.aiPath.Clear();
                    aiLogic.aiPath.Add(chasePos);

                    aiLogic.aiState = AIState.Escaping;

                    return;
                }
                else if (GameData.IsBase(startHeadPos.x - d, startHeadPos.y - i, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x - d, startHeadPos.y - i);

                    aiLogic.aiPath.Clear();
                    aiLogic.aiPath.Add(chasePos);

                    aiLogic.aiState = AIState.Escaping;
                    return;

                }
                else if (GameData.IsBase(startHeadPos.x + i, startHeadPos.y + d, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x + i, startHeadPos.y + d);

                    aiLogic.aiPath.Clear();
                    aiLogic.aiPath.Add(chasePos);

                    aiLogic.aiState = AIState.Escaping;

                    return;
                }
                else if (GameData.IsBase(startHeadPos.x - i, startHeadPos.y + d, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x - i, startHeadPos.y + d);

                    aiLogic.aiPath.Clear();
                    aiLogic.aiPath.Add(chasePos);

                    aiLogic.aiState = AIState.Escaping;

                    return;
                }
                else if (GameData.IsBase(startHeadPos.x + d, startHeadPos.y + i, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x + d, startHeadPos.y + i);

                    aiLogic.aiPath.Clear();
                    aiLogic.aiPath.Add(chasePos);

                    aiLogic.aiState = AIState.Escaping;

                    return;
                }
                else if (GameData.IsBase(startHeadPos.x + d, startHeadPos.y - i, m_nPlayerID))
                {
                    GPos chasePos = new GPos(startHeadPos.x + d, startHeadPos.y - i);

                    aiLogic.aiPath.Clear();
                    aiLogic.aiPath.Add(chasePos);

                    aiLogic.aiState = AIState.Escaping;

                    return;
                }

            }
        }
    }

    /// <summary>
    /// Handles this player being hit on its trail at (atx, aty). The killer is credited once, the
    /// player stops, the tail death animation plays at the hit cell and the head shows its killed
    /// frame.
    /// </summary>
    public void setKilled(int atx, int aty, int killerID)
    {
        if (m_bKilled)
        {
            return;
        }

        GameManager.instance.addKillScore(killerID);

        m_bKilled = true;
        startGameOver();

        cTailDie.transform.position = GameData.getCellPt(atx, aty);
        txtName.text = string.Empty;
        tailDieFrameNo = 0;
        cTailDie.setSprite(m_nPlayerID, tailDieFrameNo);
        setHeadSpriteFrame(0, true);
        Invoke("AnimTailDie", Constants.headDieAnimSpeed);

    }
    /// <summary>
    /// A rival has spotted this AI's trail. An idle AI heads back to its base.
    /// </summary>
    public void setChased()
    {
        if (m_bPlayer)
        {
            return;
        }

        if (aiLogic.aiState == AIState.Idle)
        {
            MakeEscape();
        }

    }

    /// <summary>
    /// Flips the y coordinate between bottom-left and top-left screen origins. Interpolate with the
    /// range H to 0 mapped onto 0 to H gives H - y, so with H = 1080 and y = 80 the result is 1000.
    /// </summary>
    Vector2 ScreenToGUIPoint(Vector2 input)
    {
        return new Vector2(input.x, Interpolate(input.y, Screen.height, 0, 0, Screen.height));
    }

    /// <summary>
    /// Linear remap of xVar from the range xMin to xMax onto yMin to yMax.
    /// </summary>
    float Interpolate(float xVar, float xMin, float xMax, float yMin, float yMax)
    {
        return (xVar - xMin) / (xMax - xMin) * (yMax - yMin) + yMin;
    }
    #endregion
}
