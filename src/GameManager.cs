/*
 * Runs the game's screen flow and round state. Six UI windows are shown one at a time through
 * HideAllWindows, and rounds start, stop and revive by switching m_bGameStopped, which other
 * scripts reach through the static instance. Awake sizes the background, collects players and
 * leaderboard rows from child transforms, and loads every per-skin sprite set from Resources into
 * lists indexed by skin number. ResetPlayerInfos gives the local player its stored name and skin
 * and each other player a distinct random name and skin. UpdateScore then polls every 0.1 s to
 * rank players and redraw the leaderboard bars, while stats, settings and tutorial state persist
 * in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; SndManager.Start reads it, so this Awake must run before that Start.
	/// </summary>
	public static GameManager instance = null; //Implements Singleton		

    public GameObject uiMainMenu;
    public GameObject uiGame;
    public GameObject uiGameOver;
    public GameObject uiSetting;
    public GameObject uiTutorial;
	public GameObject uiSkin;

    /// <summary>
    /// Filled in Awake in a fixed order; every window field must be assigned, or HideAllWindows
    /// fails on the empty slot.
    /// </summary>
    private GameObject[] uiWindows = null;

	public Transform tPlayerSet;
	/// <summary>
	/// Filled from tPlayerSet children in hierarchy order; ResetPlayerInfos gives slot i the player
	/// ID i+1, which addScore, addKillScore and decreaseScore rely on when they index with ID-1.
	/// </summary>
	public CPlayer[] m_Players;
	/// <summary>
	/// True while no round runs; UpdateScore then skips ranking and only refreshes main-menu stats.
	/// </summary>
	public bool m_bGameStopped = true;

    public GameObject goBtnNoads;

	public Text txtBestScore;
	public Text txtLastScore;
	public Text txtKilled;
	public Text txtPlayTime;
	public InputField inputPlayerName;

	/// <summary>
	/// Each list has one entry per skin, indexed by skin number (m_nBaseNo), and is filled in
	/// LoadRemainingAssets.
	/// </summary>
	public List<Sprite> baseList = new List<Sprite>();
	public List<Sprite> scoreSpList = new List<Sprite>();
	public List<Sprite> roadlineList = new List<Sprite>();
	public List<Sprite> roadcornerList = new List<Sprite>();

	public Transform tLeaderboardSet;
    public Text[] txtScores; 
	public Image[] imgScores;
	
	/// <summary>
	/// Holds headAnimCnt frames followed by frame0 at index headAnimCnt, so headAnimCnt must be at
	/// most 8; with 8, indices 0..7 hold frame1..frame8 and index 8 holds frame0.
	/// </summary>
	public Sprite[] headFArr = new Sprite[9];
	public Sprite[] frontFArr = new Sprite[9];

	public List<Sprite> closeFaceDownList = new List<Sprite>();
	public List<Sprite> closeFaceLeftList = new List<Sprite>();
    public List<Sprite> hshadowList = new List<Sprite>();

    /// <summary>
    /// Scratch buffers for ranking; their 100 slots cap the player count at 100.
    /// </summary>
    private int[] tempscores = new int[100];
    private int[] scoreno = new int[100];
	private	int scorecount = 100;
	private int tempint;
	private Vector2 tempVec2 = Vector2.zero;

    public Sprite speedUpSp;
    public Sprite speedSp;
    public Image imgTurbo;

    public GameObject goBtnRevive;

    public Image[] tutPageNoImgs;
    public GameObject[] tutPages;
    public int curTutPageNo = 0;

    public Sprite pageOnSP;
    public Sprite pageOffSp;

	public Sprite[] edgeSpArr;
	public Color[] baseColArr;

	/// <summary>
	/// Pool of (skin, colour) pairs still free for bots: x is the skin number, y a baseColArr index
	/// that varies only for skin 0.
	/// </summary>
	private List<GPos> allSkinList = new List<GPos>();
	private List<string> allNameList = new List<string>();

	/// <summary>
	/// One array of headAnimCnt head frames per skin, in skin order.
	/// </summary>
	public List<Sprite[]> headBList = new List<Sprite[]>();
    public List<Sprite[]> frontBList = new List<Sprite[]>();

    /// <summary>
    /// Four head frames per skin; tailDieList holds five tail frames per skin.
    /// </summary>
    public List<Sprite[]> headDieList = new List<Sprite[]>();
    public List<Sprite[]> tailDieList = new List<Sprite[]>();

	public SpriteRenderer bgSpRender;

    /// <summary>
    /// Set when the tutorial is opened from the settings button; btnTutCloseClick uses it to choose
    /// between returning to settings and starting play.
    /// </summary>
    private bool tutorialExplicitlyClicked = false;
    
    public Slider sliderMusic;
    public Slider sliderSound;

	public Sprite skinSelSP;
	public Sprite skinUnSelSp;
	public CSkinCell[] btnSkinCells;
	public Image[] skinPageNoImgs;

	/// <summary>
	/// Absolute skin number shown in the first skin cell; moves in steps of 6 in the skin page
	/// buttons.
	/// </summary>
	public int curSkNoStart = 0;

    void Awake()
	{

        // The size 6 matches the six window fields listed below.
        uiWindows = new GameObject[6];
        uiWindows[0] = uiMainMenu;
        uiWindows[1] = uiGame;
        uiWindows[2] = uiGameOver;
        uiWindows[3] = uiSetting;
        uiWindows[4] = uiTutorial;
		uiWindows[5] = uiSkin;

        instance = this;
		

        // Side length of the board plus an edge on both sides; with gwidth 100 and edge 5 it is
        // 110, giving a centre of (54.5, 54.5) and a sprite of 220 x 220.
        float gbglen = GameData.gwidth + GameData.edge*2;
        Vector3 newpos= new Vector3(gbglen / 2, gbglen / 2, 1);
        newpos.x -= 0.5f;
        newpos.y -= 0.5f;
		bgSpRender.size = new Vector2(gbglen*2, gbglen*2);
        bgSpRender.transform.position = newpos;
		

		// Player and leaderboard arrays are sized from child counts, so adding children in the
		// scene adds players or rows.
		m_Players = new CPlayer[tPlayerSet.childCount];
		for(int i =0; i< tPlayerSet.childCount; i++)		
			m_Players[i] = tPlayerSet.GetChild(i).GetComponent<CPlayer>();

        txtScores = new Text[tLeaderboardSet.transform.childCount];
        imgScores = new Image[tLeaderboardSet.transform.childCount];
		for(int i=0; i< tLeaderboardSet.transform.childCount; i++)
		{
            // Each leaderboard row needs an Image, and its first child needs a Text.
            imgScores[i] = tLeaderboardSet.transform.GetChild(i).GetComponent<Image>();
            txtScores[i] = imgScores[i].transform.GetChild(0).GetComponent<Text>();
        }
        // Must finish before Start, because InitScoreUI indexes scoreSpList.
        LoadAssets();
	}

    void OnEnable()
    {
        // Cleared on each re-enable, so a stale settings-path flag cannot survive.
        tutorialExplicitlyClicked = false;
    }

	void Start() 
	{
        // Keeps the screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        HideAllWindows();
        uiMainMenu.SetActive(true);

		curSkNoStart = 0;
		for(int i = 0; i < btnSkinCells.Length; i++)
		{
			// Cell number no shows skin curSkNoStart + no.
			btnSkinCells[i].no = i;
			btnSkinCells[i].bSkinPage = true;
		}

		// Setting page 1 and stepping back shows page 0 and sets its indicator; the button sound
		// also plays.
		curTutPageNo = 1; btnTutPrevClick();
		m_bGameStopped = true;
        // A stored noads value above 0 hides the purchase button.
        if (getMemNoads() > 0)
        {
            goBtnNoads.SetActive(false);
        }
		GameData.initGameData();
		ResetPlayerInfos();
        InitScoreUI();

		// Polling starts after 3 s and runs whatever the state; UpdateScore itself checks
		// m_bGameStopped.
		InvokeRepeating ("UpdateScore", 3, 0.1f);
		// OnRewardedAd revives the local player when the rewarded ad reports back.
		Heyzap.HZIncentivizedAd.SetDisplayListener(OnRewardedAd);
		GooglePlayGames.PlayGamesPlatform.Activate();

        // Sign-in is attempted only when not signed in; the outcome is only logged.
        if (!UnityEngine.Social.localUser.authenticated)
		{
			UnityEngine.Social.localUser.Authenticate((bool success) =>
				{
					if(success)
					{
						Debug.Log("Login success");
					}
					else
					{
						Debug.Log("Login failed");
					}
				}
			);
		}
	}

	void LoadAssets()
	{
		Sprite[] hSpArr;
		Sprite tempSp;
		// Loads skin{i}/head1 to head{headAnimCnt}; with i = 2 and headAnimCnt = 3 that is
		// skin2/head1, head2, head3.
		for(int i = 0; i < Constants.skinCount; i++)
		{
			hSpArr = new Sprite[Constants.headAnimCnt];
			for(int j = 0; j < Constants.headAnimCnt; j++)
			{
				hSpArr[j] = Resources.Load<Sprite>("skin"+i.ToString()+"/head"+(j+1).ToString());
			}
			headBList.Add(hSpArr);
		}

		// Eight border sprites, edge0 to edge7.
		edgeSpArr = new Sprite[8];
		for(int j = 0; j < 8; j++)
		{
			edgeSpArr[j] = Resources.Load<Sprite>("borders/edge"+j.ToString());
		}

		for(int i = 0; i < Constants.skinCount; i++)
		{
			tempSp = Resources.Load<Sprite>("skin"+i.ToString()+"/scorebar");
			scoreSpList.Add(tempSp);
		}


		for(int i = 0; i < Constants.skinCount; i++)
		{
			hSpArr = new Sprite[Constants.headAnimCnt];
			for(int j = 0; j < Constants.headAnimCnt; j++)
			{
				hSpArr[j] = Resources.Load<Sprite>("skin"+i.ToString()+"/front"+(j+1).ToString());
			}
			frontBList.Add(hSpArr);
		}

        LoadRemainingAssets();
	}

    void LoadRemainingAssets()
    {
		
        Sprite[] hSpArr;
		Sprite tempSp;
        for (int i = 0; i < Constants.skinCount; i++)
        {
			tempSp = Resources.Load<Sprite>("skin"+i.ToString()+"/base");
			baseList.Add(tempSp);
        }
        for (int i = 0; i < Constants.skinCount; i++)
        {
            tempSp = Resources.Load<Sprite>("skin" + i.ToString() + "/bshadow");
            hshadowList.Add(tempSp);
        }
        for (int i = 0; i < Constants.skinCount; i++)
        {
            tempSp = Resources.Load<Sprite>("skin" + i.ToString() + "/line");
            roadlineList.Add(tempSp);
        }
        for (int i = 0; i < Constants.skinCount; i++)
        {
            tempSp = Resources.Load<Sprite>("skin" + i.ToString() + "/corner");
            roadcornerList.Add(tempSp);
        }
        for (int i = 0; i < Constants.skinCount; i++)
        {
			// Frame number 0, which the animated lists built from 1 leave out.
			tempSp = Resources.Load<Sprite>("skin" + i.ToString() + "/front" + 0.ToString());
            closeFaceDownList.Add(tempSp);
        }
        for (int i = 0; i < Constants.skinCount; i++)
        {
			tempSp = Resources.Load<Sprite>("skin" + i.ToString() + "/head" + 0.ToString());
            closeFaceLeftList.Add(tempSp);
        }
        for (int i = 0; i < Constants.headAnimCnt; i++)
        {
			// Frames come from skin0 only, whatever skin a player uses.
			headFArr[i] = Resources.Load<Sprite>("skin0/frame" + (i + 1).ToString());
        }
        headFArr[Constants.headAnimCnt] = Resources.Load<Sprite>("skin0/frame" + (0).ToString());
        for (int i = 0; i < Constants.headAnimCnt; i++)
        {
			frontFArr[i] = Resources.Load<Sprite>("skin0/frontf" + (i + 1).ToString());
        }
        frontFArr[Constants.headAnimCnt] = Resources.Load<Sprite>("skin0/frontf" + (0).ToString());

        for (int i = 0; i < Constants.skinCount; i++)
        {
            hSpArr = new Sprite[4];
            for (int j = 0; j < 4; j++)
            {
				hSpArr[j] = Resources.Load<Sprite>("skin" + i.ToString() + "/head_die" + j.ToString());
            }
            headDieList.Add(hSpArr);
        }
        for (int i = 0; i < Constants.skinCount; i++)
        {
            hSpArr = new Sprite[5];
            for (int j = 0; j < 5; j++)
            {
				hSpArr[j] = Resources.Load<Sprite>("skin" + i.ToString() + "/tail_die" + j.ToString());
            }
            tailDieList.Add(hSpArr);
        }
    }
    void ResetPlayerInfos()
	{
		// Cleared first so each call rebuilds both pools from scratch.
		allSkinList.Clear();
		allNameList.Clear();
		// Skin 0 pairs with every colour, other skins only with colour 0; with 3 colours and
		// skinCount 4 the pool is (0,0),(0,1),(0,2),(1,0),(2,0),(3,0).
		for( int i = 0; i < baseColArr.Length; i++)
			allSkinList.Add(new GPos(0, i));
		for( int i = 1; i < Constants.skinCount; i++)
			allSkinList.Add(new GPos(i, 0));
		
		for( int i = 0; i < Constants.defaultNames.Length; i++)
			allNameList.Add(Constants.defaultNames[i]);

		// The local player gets ID 1, the stored name and skin, and a random colour index.
		m_Players[0].setPlayerInfo(true, getMemPlayerName(), 1, 1, getMemSkinNo(), Random.Range(0, baseColArr.Length));
		int tm = 0;
		// Finds the local player's pair so bots cannot reuse it; colour is compared only for skin
		// 0, and if nothing matches tm stays 0, so the first pair is dropped.
		for( int i = 0; i < allSkinList.Count; i++)
		{
			if(m_Players[0].m_nBaseNo == allSkinList[i].x)
			{
				if(allSkinList[i].x == 0)
				{
					if(m_Players[0].m_nBaseColNo == allSkinList[i].y)
					{
						tm = i; break;
					}
				}
				else
				{
					tm = i; break;
				}
			} 
		}
		allSkinList.RemoveAt(tm);

		int randname = 0;
		int randSkin = 0;
		// Bots get IDs 2..N and a third argument of 1–3, since the int Random.Range excludes its
		// maximum; each pick is removed, so both pools need at least m_Players.Length-1 entries.
		for(int i =1; i< m_Players.Length; i++)
		{
			 randname = Random.Range(0, allNameList.Count);
			 randSkin = Random.Range(0, allSkinList.Count);
			m_Players[i].setPlayerInfo(false, allNameList[randname], i+1, Random.Range(1, 4), allSkinList[randSkin].x, allSkinList[randSkin].y);
			allNameList.RemoveAt(randname);
			allSkinList.RemoveAt(randSkin);
		} 
	}

	public void StartGame()
	{
        tutorialExplicitlyClicked = false;
        // With no tutorial key, the tutorial opens instead; closing it stores the key and calls
        // StartGame again, which then starts the round.
        if (GetTutorialSaved() == -1)
        {
            Debug.Log("1st time tutorial");
            bntTutorialClickFunction();
        }
        else
        {
            Debug.Log("go directly to game");
            // The typed name is saved before ResetPlayerInfos reads it back for the local player.
            setMemPlayerName(inputPlayerName.text);
            ResetPlayerInfos();
            m_bGameStopped = false;
            for (int i = 0; i < m_Players.Length; i++)
                m_Players[i].resetPlayer();
        }
    }

    public void OnSuccessfulPurchase()
    {
        setMemNoads(1);
        goBtnNoads.SetActive(false);
    }

    /// <summary>
    /// Runs after a rewarded ad; revives the local player and resumes the round.
    /// </summary>
    public void OnRewardedAd()
    {
        HideAllWindows();
        uiGame.SetActive(true);
        m_Players[0].revivePlayer();
        m_bGameStopped = false;
    }

    public void GameOver()
    {
        m_bGameStopped = true;
        uiMainMenu.SetActive(false);
        uiGame.SetActive(false);
        uiGameOver.SetActive(true);

        // The revive button appears only when a rewarded ad is ready.
        if (Heyzap.HZIncentivizedAd.IsAvailable())
            goBtnRevive.SetActive(true);
        else
            goBtnRevive.SetActive(false);
    }

    /// <summary>
    /// Searches by player ID, not array index, and acts on the first match only.
    /// </summary>
    public void killPlayer(int playerid, int atx, int aty, int killerid)
	{
		for(int i =0; i < m_Players.Length; i++)		
		{
			if(m_Players[i].m_nPlayerID == playerid)
			{
				m_Players[i].setKilled(atx, aty, killerid);				
				break;
			}
		}
	}

	public void notifyChased(int playerid)
	{
		for(int i =0; i < m_Players.Length; i++)		
		{
			if(m_Players[i].m_nPlayerID == playerid)
			{
				m_Players[i].setChased();				
				break;
			}
		}
	}

	public void setMemPlayerName(string strname)
	{
		PlayerPrefs.SetString("playername", strname);
	}
	/// <summary>
	/// An empty string is returned when no name was stored.
	/// </summary>
	public string getMemPlayerName()
	{
		return PlayerPrefs.GetString("playername", string.Empty);
	}

	public void setMemLastScore(int score)
	{
		PlayerPrefs.SetInt("lastscore", score);
	}
	public int getMemLastScore()
	{
		return PlayerPrefs.GetInt("lastscore", 0);
	}

	public void setMemBestScore(int score)
	{
		PlayerPrefs.SetInt("bestscore", score);
	}
	public int getMemBestScore()
	{
		return PlayerPrefs.GetInt("bestscore", 0);
	}
    
    public void setMemPlayTime(int playtime)
    {
        PlayerPrefs.SetInt("playtime", playtime);
    }
    public int getMemPlayTime()
    {
        return PlayerPrefs.GetInt("playtime", 0);
    }

    public void setMemKilled(int killed)
    {
        PlayerPrefs.SetInt("killed", killed);
    }
    public int getMemKilled()
    {
        return PlayerPrefs.GetInt("killed", 0);
    }

    public void setMemNoads(int noads)
    {
        PlayerPrefs.SetInt("noads", noads);
    }

    public int getMemNoads()
    {
        int ss = 0;
        ss = PlayerPrefs.GetInt("noads", 0);
        return ss;
    }

    public void setSoundVolume(float volume)
    {
        PlayerPrefs.SetFloat("sound", volume);
    }

    public float getSoundVolume()
    {
        return PlayerPrefs.GetFloat("sound", 1);
    }

	public void setMemSkinNo(int skinno)
	{
		PlayerPrefs.SetInt("skinno", skinno);
	}
	public int getMemSkinNo()
	{
		return PlayerPrefs.GetInt("skinno", 0);
	}

    // marks the tutorial as seen, so it is no longer shown automatically.
    //  if the player wants to see the tutorial again, it can be done in the setting menu.
    public void SetTutorialFinish()
    {
        Debug.Log("Set Tutorial Finish" );
        PlayerPrefs.SetInt("tutorial", 1);
    }

    // return -1 if non existing
    public int GetTutorialSaved()
    {
        int ss = -1;
        if (PlayerPrefs.HasKey("tutorial"))
        {
            ss = PlayerPrefs.GetInt("tutorial");
        }
        return ss;
    }



    /// <summary>
    /// Fills the stats and an initial leaderboard; play time shows as minutes:seconds without
    /// padding, so 125 gives "2:5".
    /// </summary>
    public void InitScoreUI()
    {
        txtBestScore.text = getMemBestScore().ToString();
        txtLastScore.text = getMemLastScore().ToString();
        txtKilled.text = getMemKilled().ToString();
		int playtime = getMemPlayTime();
        txtPlayTime.text = (playtime/60).ToString() + ":" + playtime % 60;

		scorecount = m_Players.Length;		
		for(int i=0; i< scorecount; i++)
		{
			tempscores[i] = m_Players[i].m_nScore;
			scoreno[i] = i;
		}

		// Exchange sort in descending order; scoreno moves with each score, so scoreno[k] ends as
		// the array index of the k-th highest player.
		for(int i=0; i< scorecount; i++)
		{
			for(int j=i+1; j< scorecount; j++)
			{
				if(tempscores[i] < tempscores[j])
				{
					tempint = tempscores[i];	tempscores[i] = tempscores[j];	tempscores[j] = tempint;
					tempint = scoreno[i];	scoreno[i] = scoreno[j];	scoreno[j] = tempint;
				}
			}
		}

		// Draws one row per leaderboard child, so there must be no more rows than players.
		for(int i=0; i< txtScores.Length; i++)
		{
            txtScores[i].text = m_Players[scoreno[i]].m_nScore.ToString() +"  " + m_Players[scoreno[i]].m_Playername;

			tempVec2.y = 60;
			// Bar width is 450 plus up to 150 by share of grid cells owned; on a 100 x 100 grid a
			// score of 2500 gives 450 + 150 × 0.25 = 487.5.
			tempVec2.x = 450 + 150* ((float)tempscores[i]/(GameData.gwidth*GameData.gheight));
			imgScores[i].rectTransform.sizeDelta = tempVec2;
			imgScores[i].sprite = scoreSpList[m_Players[scoreno[i]].m_nBaseNo];
			// Skin 0 is tinted by the player's colour index; other skins keep their own colours.
			if(m_Players[scoreno[i]].m_nBaseNo <= 0)
				imgScores[i].color = baseColArr[m_Players[scoreno[i]].m_nBaseColNo];
			else
				imgScores[i].color = Color.white;
		}
	}

	/// <summary>
	/// Called every 0.1 s by InvokeRepeating; while stopped it refreshes only the main-menu stats,
	/// otherwise it ranks and redraws as InitScoreUI does.
	/// </summary>
	public void UpdateScore()
	{
        if (m_bGameStopped)
        {
            if(uiMainMenu.activeSelf)
            {
                txtBestScore.text = getMemBestScore().ToString();
                txtLastScore.text = getMemLastScore().ToString();
                txtKilled.text = getMemKilled().ToString();
                int playtime = getMemPlayTime();
                txtPlayTime.text = (playtime / 60).ToString() + ":" + playtime % 60;
            }
            return;
        }
			scorecount = m_Players.Length;		
			for(int i=0; i< scorecount; i++)
			{
				tempscores[i] = m_Players[i].m_nScore;
				scoreno[i] = i;
			}

			for(int i=0; i< scorecount; i++)
			{
				for(int j=i+1; j< scorecount; j++)
				{
					if(tempscores[i] < tempscores[j])
					{
						tempint = tempscores[i];	tempscores[i] = tempscores[j];	tempscores[j] = tempint;
						tempint = scoreno[i];	scoreno[i] = scoreno[j];	scoreno[j] = tempint;
					}
				}
			}

			for(int i=0; i< txtScores.Length; i++)
			{
                txtScores[i].text = m_Players[scoreno[i]].m_nScore.ToString() +"  " + m_Players[scoreno[i]].m_Playername;

				tempVec2.y = 60;
				tempVec2.x = 450 + 150* ((float)tempscores[i]/(GameData.gwidth*GameData.gheight));
				imgScores[i].rectTransform.sizeDelta = tempVec2;
				imgScores[i].sprite = scoreSpList[m_Players[scoreno[i]].m_nBaseNo];
				if(m_Players[scoreno[i]].m_nBaseNo <= 0)
					imgScores[i].color = baseColArr[m_Players[scoreno[i]].m_nBaseColNo];
				else
					imgScores[i].color = Color.white;
			}
        
    }

	/// <summary>
	/// playerid is 1-based, matching the IDs set in ResetPlayerInfos.
	/// </summary>
	public void addKillScore(int playerid)
	{
        m_Players[playerid - 1].m_nKills ++;		
	}

	public void addScore(int baseID)
	{
		m_Players[baseID-1].m_nScore ++;
	}

	public void decreaseScore(int baseID)
	{
		m_Players[baseID-1].m_nScore --;
		// Scores never drop below zero.
		if(m_Players[baseID-1].m_nScore < 0)			
			m_Players[baseID-1].m_nScore = 0;
	}

	public void btnStartClick()
    {
        SndManager.instance.playBtnSound();

        HideAllWindows();

        // The game window is shown first; on a first run StartGame replaces it with the tutorial.
        uiGame.SetActive(true);

        StartGame();
    }

    public void btnNoadsClick()
    {
        // The purchase result reaches OnSuccessfulPurchase, which stores noads and hides the
        // button.
        UnityIAP.instance.BuyItem(SocialValue.iap_item_name0);
    }

    public void btnRestoreClick()
    {
        UnityIAP.instance.RestorePurchase();
    }

    public void btnSettingCloseClick()
    {
        SndManager.instance.playBtnSound();
        HideAllWindows();

        uiMainMenu.SetActive(true);
    }

    public void btnTutorialClick()
    {
        // The flag is set before opening, so closing returns to settings.
        tutorialExplicitlyClicked = true;
        bntTutorialClickFunction();
    }

    void bntTutorialClickFunction()
    {
        SndManager.instance.playBtnSound();
        HideAllWindows();

        uiTutorial.SetActive(true);
    }

    public void btnTutCloseClick()
    {
        // The settings path returns to settings; the first-run path stores the tutorial key and
        // starts play.
        if (tutorialExplicitlyClicked)
        {
            Debug.Log("Tutorial explicitly clicked");
            SndManager.instance.playBtnSound();
            HideAllWindows();

            uiSetting.SetActive(true);
        }
        else
        {
            Debug.Log("Tutorial NOT explicitly clicked");
            SndManager.instance.playBtnSound();
            HideAllWindows();

            // Closing the first-run tutorial marks it as seen, so StartGame starts play.
            SetTutorialFinish();
            uiGame.SetActive(true);
            StartGame();
        }
    }

    public void btnTutPrevClick()
    {
        SndManager.instance.playBtnSound();
        // Keeps the page within 0..2, the three tutorial pages.
        if (curTutPageNo - 1 >= 0)
        {
            curTutPageNo--;
            for (int i = 0; i < 3; i++)
            {
                if (curTutPageNo == i)
                {
                    tutPages[i].SetActive(true);
                    tutPageNoImgs[i].sprite = pageOnSP;
                }
                else
                {
                    tutPages[i].SetActive(false);
                    tutPageNoImgs[i].sprite = pageOffSp;
                }
            }
        }
    }

    public void btnTutNextClick()
    {
        SndManager.instance.playBtnSound();
        // Any step forward also marks the tutorial as seen.
        if (curTutPageNo + 1 <= 2)
        {
            curTutPageNo++;
            for (int i = 0; i < 3; i++)
            {
                if (curTutPageNo == i)
                {
                    tutPages[i].SetActive(true);
                    tutPageNoImgs[i].sprite = pageOnSP;

                }
                else
                {
                    tutPages[i].SetActive(false);
                    tutPageNoImgs[i].sprite = pageOffSp;
                }

                if (i == 0)
                {
                    SetTutorialFinish();
                }
            }
        }
    }

    public void setTurboSprite(int speed)
    {
        // A speed of 1 shows the normal sprite; any other value shows the speed-up sprite.
        if(speed == 1)
            imgTurbo.sprite = speedSp;
        else
            imgTurbo.sprite = speedUpSp;
    }

    public void btnPlayAgainClick()
    {
        HideAllWindows();
        // An interstitial ad is shown before the new round starts.
        Heyzap.HZInterstitialAd.Show();
		StartGame();
        m_bGameStopped = false;
        uiGame.SetActive(true);
    }

    public void btnReviveClick()
    {
        SndManager.instance.playBtnSound();
		// Hiding the button allows one revive attempt per game-over screen; the revive itself
		// happens in OnRewardedAd.
		Heyzap.HZIncentivizedAd.Show();
        goBtnRevive.SetActive(false);
    }

    public void btnGameOverCloseClick()
    {
        SndManager.instance.playBtnSound();
        HideAllWindows();
        uiMainMenu.SetActive(true);
		Heyzap.HZInterstitialAd.Show();
    }

	public void btnSkinCloseClick()
    {
        SndManager.instance.playBtnSound();
        HideAllWindows();
        uiMainMenu.SetActive(true);
    }

    public void btnSettingClick()
    {
        SndManager.instance.playBtnSound();
        HideAllWindows();
        uiSetting.SetActive(true);
    }

	public void btnSkinClick()
    {
        SndManager.instance.playBtnSound();        
        HideAllWindows();
		uiSkin.SetActive(true);
    }

    public void HideAllWindows()
    {
        // Deactivates all six windows; callers then activate the one they need.
        for (int i = 0; i < uiWindows.Length; i++)
            uiWindows[i].SetActive(false);
    }

    public void btnLeaderboardClick()
    {
        // When not signed in, a sign-in runs first and the leaderboard opens only on success.
        if(UnityEngine.Social.localUser.authenticated)
        {
            print("leaderboardbutton start:"+SocialValue.leaderboard_android);
            ((GooglePlayGames.PlayGamesPlatform)UnityEngine.Social.Active).ShowLeaderboardUI(SocialValue.leaderboard_android);
            print("leaderboardbutton:"+SocialValue.leaderboard_android);
        }
        else
		{
			UnityEngine.Social.localUser.Authenticate((bool success) =>
				{
    					if(success)
					{
						Debug.Log("Login Success");
						((GooglePlayGames.PlayGamesPlatform)UnityEngine.Social.Active).ShowLeaderboardUI(SocialValue.leaderboard_android);
					}
					else
					{
						Debug.Log("Login failed");
					}
				}
			);
		}
    }
    /*** setting windows buttons - begin ***/
    public void btnRateClick()
    {
        Application.OpenURL(SocialValue.getRateURL());
    }

    public void btnFBShareClick()
    {
        Application.OpenURL(SocialValue.getFBShareURL());
    }

    public void btnTWShareClick()
    {
        Application.OpenURL(SocialValue.getTWShareURL());
    }

    public void btnMusicUpClick()
    {
        // Steps by 0.2 and clamps to 1; the value is stored under "sound", which SndManager.Start
        // reads back into gMusicVol.
        Global.gMusicVol += 0.2f;
        if (Global.gMusicVol > 1)
        {
            Global.gMusicVol = 1;
        }
        sliderMusic.value = Global.gMusicVol;
        instance.setSoundVolume(Global.gMusicVol);
    }

    public void btnMusicDownClick()
    {
        Global.gMusicVol -= 0.2f;
        if (Global.gMusicVol < 0)
        {
            Global.gMusicVol = 0;
        }
        sliderMusic.value = Global.gMusicVol;
        instance.setSoundVolume(Global.gMusicVol);
    }

    public void btnSoundUpClick()
    {
        // Sound volume changes only Global.gSoundVol and is not written to PlayerPrefs.
        Global.gSoundVol += 0.2f;
        if (Global.gSoundVol > 1)
        {
            Global.gSoundVol = 1;
        }
        sliderSound.value = Global.gSoundVol;
    }

    public void btnSoundDownClick()
    {
        Global.gSoundVol -= 0.2f;
        if (Global.gSoundVol < 0)
        {
            Global.gSoundVol = 0;
        }
        sliderSound.value = Global.gSoundVol;
    }
	
	public void btnSkinNextClick()
	{
		SndManager.instance.playBtnSound();
		// Pages forward only if a skin exists at the new start; with 14 skins the start goes 0, 6,
		// 12 and then stops, since 18 > 13.
		if(curSkNoStart+6 <= headBList.Count-1)
		{
			curSkNoStart = curSkNoStart + 6;
			for(int i = 0; i < btnSkinCells.Length; i++)
			{				
				// Highlights the cell whose absolute skin number equals the local player's skin.
				if(curSkNoStart + btnSkinCells[i].no == m_Players[0].m_nBaseNo)
					btnSkinCells[i].imgBack.sprite = skinSelSP;
				else
					btnSkinCells[i].imgBack.sprite = skinUnSelSp;
			}
			// The page indicator index is the start divided by 6, so start 12 lights indicator 2.
			int pageno = curSkNoStart / 6;
			for(int i = 0; i < skinPageNoImgs.Length; i++)
			{
				skinPageNoImgs[i].sprite = pageOffSp;
			}
			skinPageNoImgs[pageno].sprite = pageOnSP;
			
		}
	}
	
	public void btnSkinPrevClick()
	{
		SndManager.instance.playBtnSound();
		if(curSkNoStart - 6 >= 0)
		{
			curSkNoStart = curSkNoStart - 6;
			for(int i = 0; i < btnSkinCells.Length; i++)
			{				
				if(curSkNoStart + btnSkinCells[i].no == m_Players[0].m_nBaseNo)
					btnSkinCells[i].imgBack.sprite = skinSelSP;
				else
					btnSkinCells[i].imgBack.sprite = skinUnSelSp;
			}
			int pageno = curSkNoStart / 6;
			for(int i = 0; i < skinPageNoImgs.Length; i++)
			{
				skinPageNoImgs[i].sprite = pageOffSp;
			}
			skinPageNoImgs[pageno].sprite = pageOnSP;
		}
	}
	public void UnSelectAllSkin()
	{
		for(int i = 0; i < btnSkinCells.Length; i++)
		{
			btnSkinCells[i].imgBack.sprite = skinUnSelSp;
		}
	}
	
	public void SelectSkin(int skno)
	{
		UnSelectAllSkin();
		// skno is absolute, so it must lie on the current page for tempno to index a cell.
		int tempno = skno - curSkNoStart;
		btnSkinCells[tempno].imgBack.sprite = skinSelSP;
		
		m_Players[0].m_nBaseNo = skno;
		// Saved to PlayerPrefs; ResetPlayerInfos reads it back at the next round start.
		setMemSkinNo(m_Players[0].m_nBaseNo);
	}
	/*** setting windows buttons - end ***/
}
