/*
 * Plays each job of the game through its scene and checks the state the player would see. Each
 * test begins with Fresh (the start's scene) or Round (a running game), and then drives the game
 * with script lines passed to Do: wait, click, key, drag, type and scroll. It then reads fields of
 * the game manager gm and the human player Human, the stored preferences and the printed output.
 * Tests that must keep stored values across two Fresh calls point PlayerPrefs at a temporary file
 * of their own.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// One short test for each job in shared/JOBS.md, played from the start's scene.
/// </summary>
public class JobTests
{
	[Fact]
	public void MainMenuShowsStoredStatsAndRefreshesThemWhileStopped()
	{
		// A temporary file keeps these stored values apart from other tests; setting
		// PlayerPrefs.path drops the cached values, so the next read loads this file.
		string prefs = Path.GetTempFileName();
		PlayerPrefs.path = prefs;
		PlayerPrefs.SetInt("bestscore", 30);
		PlayerPrefs.SetInt("lastscore", 12);
		PlayerPrefs.SetInt("killed", 3);
		// 65 seconds of play time is expected to show as "1:5": minutes, then seconds with no
		// leading zero.
		PlayerPrefs.SetInt("playtime", 65);
		Fresh(prefs: prefs);
		Assert.True(gm.uiMainMenu.activeSelf);
		Assert.Equal(new[] { "30", "12", "3", "1:5" }, new[] { gm.txtBestScore.text, gm.txtLastScore.text, gm.txtKilled.text, gm.txtPlayTime.text });

		// Changed after the menu is shown; the new best score must appear within 3.2 seconds while
		// the game is still stopped.
		PlayerPrefs.SetInt("bestscore", 40);
		Do("wait 3.2");
		Assert.Equal("40", gm.txtBestScore.text);
	}

	[Fact]
	public void StartingAGameOpensTheTutorialFirstThenSpawnsEveryoneOnABase()
	{
		// With no "tutorial" key stored, the first start opens the tutorial and leaves the game
		// stopped.
		Fresh();
		Do("click GameManager btnStartClick");
		Assert.True(gm.uiTutorial.activeSelf);
		Assert.True(gm.m_bGameStopped);

		// Storing tutorial 1 skips the tutorial on the next start, and skinno 3 picks the human's
		// skin.
		PlayerPrefs.SetInt("tutorial", 1);
		PlayerPrefs.SetInt("skinno", 3);
		Do("click GameManager btnSettingCloseClick", "type Me", "click GameManager btnStartClick", "wait 0.1");
		Assert.False(gm.m_bGameStopped);
		Assert.Equal("Me", PlayerPrefs.GetString("playername"));
		Assert.Equal("Me", Human.m_Playername);
		Assert.Equal(3, Human.m_nBaseNo);
		HashSet<string> names = new HashSet<string>();
		HashSet<int> looks = new HashSet<int>();
		foreach (CPlayer p in gm.m_Players)
		{
			names.Add(p.m_Playername);
			// A player on skin 0 is told apart by its colour number, stored as -1 - colour (colour
			// 0 gives -1, colour 2 gives -3), so it can't match a skin number of 0 or more.
			looks.Add(p.m_nBaseNo == 0 ? -1 - p.m_nBaseColNo : p.m_nBaseNo);
			// Each player starts owning a square of initBaszeSize by initBaszeSize cells; the 5 by
			// 5 loop below checks the cells around spawnPos.
			Assert.Equal(Constants.initBaszeSize * Constants.initBaszeSize, p.m_nScore);
			GPos spawn = Field<GPos>(p, "spawnPos");
			for (int dx = -2; dx <= 2; dx++)
				for (int dy = -2; dy <= 2; dy++)
					Assert.Equal(p.m_nPlayerID, GameData.getBaseID(spawn.x + dx, spawn.y + dy));
		}
		// Every player must have a distinct name and a distinct look.
		Assert.Equal(gm.m_Players.Length, names.Count);
		Assert.Equal(gm.m_Players.Length, looks.Count);
		// The human's head starts lower on screen than the middle of its spawn row.
		Assert.True(Human.cHead.transform.position.y < GameData.getCellPt(0, Field<GPos>(Human, "spawnPos").y).y);
	}

	[Fact]
	public void TutorialPagesStopAtTheEndsAndCloseReturnsToWhereItWasOpened()
	{
		Fresh();
		// Going back from the first page stays on page 0, and opening the tutorial stores nothing
		// yet.
		Do("click GameManager btnStartClick", "click GameManager btnTutPrevClick");
		Assert.Equal(0, gm.curTutPageNo);
		Assert.False(PlayerPrefs.HasKey("tutorial"));
		// Three clicks from page 0 end on page 2, so the extra click at the last page is ignored.
		Do("click GameManager btnTutNextClick", "click GameManager btnTutNextClick", "click GameManager btnTutNextClick");
		Assert.Equal(2, gm.curTutPageNo);
		Assert.True(gm.tutPages[2].activeSelf);
		Assert.False(gm.tutPages[0].activeSelf);
		Assert.Equal(gm.pageOnSP, gm.tutPageNoImgs[2].sprite);
		Assert.Equal(gm.pageOffSp, gm.tutPageNoImgs[0].sprite);
		// The tutorial counts as seen once the last page has been shown, before any close.
		Assert.Equal(1, gm.GetTutorialSaved());
		Do("click GameManager btnTutCloseClick");
		Assert.True(gm.uiGame.activeSelf);
		Assert.False(gm.m_bGameStopped);

		// Opened from the settings, the tutorial closes back to the settings instead of starting a
		// game.
		Do("click GameManager btnSettingClick", "click GameManager btnTutorialClick", "click GameManager btnTutCloseClick");
		Assert.True(gm.uiSetting.activeSelf);
		Assert.False(gm.m_bGameStopped);

		// Closing on the first page, without paging, still starts the game.
		Fresh();
		Do("click GameManager btnStartClick", "click GameManager btnTutCloseClick");
		Assert.True(gm.uiGame.activeSelf);
		Assert.False(gm.m_bGameStopped);
	}

	[Fact]
	public void ArrowKeysAndMouseDragsSteerAndTurningBackIsIgnored()
	{
		Round();
		Do("wait 0.1", "key LeftArrow 0.1");
		Assert.Equal(MoveD.left, Human.m_nDirect);
		// Right is the reverse of the current left heading, so it is ignored.
		Do("key RightArrow 0.1");
		Assert.Equal(MoveD.left, Human.m_nDirect);
		// The drag moves 20 right and 200 up; the larger vertical part wins, and screen y grows
		// upward, so the heading becomes up.
		Do("drag 100 100 120 300");
		Assert.Equal(MoveD.up, Human.m_nDirect);
		// The drag moves 200 left and 10 down; the horizontal part wins, giving left, which is a
		// turn and not a reverse of up.
		Do("drag 300 300 100 290");
		Assert.Equal(MoveD.left, Human.m_nDirect);
	}

	[Fact]
	public void BoostDoublesSpeedCostsBaseAndGlowsButIsRefusedOnASmallBase()
	{
		Round();
		// A short press of Space at the start is expected to leave the speed multiplier at 1.
		Do("key Space 0.1");
		Assert.Equal(1, Human.m_speedMul);
		Do("wait 0.4");
		GPos before = Head();
		int score = Human.m_nScore;
		// Adding Space straight to the held keys keeps it held through the following waits until
		// the set is cleared.
		Input.heldKeys.Add(KeyCode.Space);
		Do("wait 0.5");
		Assert.Equal(2, Human.m_speedMul);
		Assert.Equal(gm.speedUpSp, gm.imgTurbo.sprite);
		Assert.Equal(Color.red, GlowOfLastRoad());
		// At double speed the head covers 7 to 9 cells downward in half a second.
		Assert.InRange(before.y - Head().y, 7, 9);
		// Boosting costs base cells, so the score falls.
		Assert.True(Human.m_nScore < score);
		Input.heldKeys.Clear();
		Do("wait 0.1");
		Assert.Equal(1, Human.m_speedMul);
		Assert.Equal(gm.speedSp, gm.imgTurbo.sprite);
		Assert.Equal(Color.clear, GlowOfLastRoad());
	}

	/// <summary>
	/// Reads the tint of child 1 of the newest trail piece: red while boosting, clear otherwise.
	/// </summary>
	static Color GlowOfLastRoad()
	{
		List<CRoad> roads = Field<List<CRoad>>(Human, "roadCRoadList");
		return roads[roads.Count - 1].transform.GetChild(1).GetComponent<SpriteRenderer>().color;
	}

	[Fact]
	public void ALoopOutOfTheBaseLaysATrailAndClaimsTheEnclosedCells()
	{
		Round();
		GPos spawn = Head();
		// The head leaves its base downward, so four rows below spawn is trail before the left
		// turn.
		Do("wait 0.5", "key LeftArrow 0.2");
		Assert.Equal(Human.m_nPlayerID, GameData.getRoadID(spawn.x, spawn.y - 4));
		Assert.NotEmpty(Field<List<CRoad>>(Human, "roadCRoadList"));
		// Turning up brings the head back into its base: the trail cell is freed and the enclosed
		// cells become base.
		Do("key UpArrow 0.5");
		Assert.Equal(GDataType.free, GameData.getRoadID(spawn.x, spawn.y - 4));
		Assert.Equal(Human.m_nPlayerID, GameData.getBaseID(spawn.x - 1, spawn.y - 4));
		Assert.Equal(Human.m_nPlayerID, GameData.getBaseID(spawn.x, spawn.y - 3));
		Assert.True(Human.m_nScore > 25);
		Do("wait 2.6");
		// A ranking row reads "score  name" with two spaces; the wait gives the ranking time to
		// refresh.
		Assert.Contains(Human.m_nScore + "  " + Human.m_Playername, string.Join("|", System.Array.ConvertAll(gm.txtScores, t => t.text)));
	}

	[Fact]
	public void HittingTheOwnTrailPlaysTheHeadDieAndEndsTheGameWithStatsStoredAndReported()
	{
		Round();
		// Down, left, up, then right brings the head across its own trail; Output collects what is
		// printed meanwhile.
		string printed = Output(() => Do("wait 0.6", "key LeftArrow 0.3", "key UpArrow 0.15", "key RightArrow 0.3", "wait 0.1"));
		// The final score is reported to the leaderboard when the human dies.
		Assert.Contains("leaderboard " + SocialValue.getLeaderboardID() + ": reported " + Human.m_nScore, printed);
		Assert.False(Human.cHead.gameObject.activeSelf);
		SpriteRenderer dieSprite = Human.cHeadDie.transform.GetChild(0).GetComponent<SpriteRenderer>();
		Assert.Contains("/head_die", dieSprite.sprite.name);
		Assert.Equal(Human.cHead.transform.position, Human.cHeadDie.transform.position);
		Assert.Equal(Human.m_nScore, gm.getMemBestScore());
		Assert.Equal(Human.m_nScore, gm.getMemLastScore());
		Assert.Equal(1, gm.getMemPlayTime());
		// The game-over panel waits for the head-die animation; its frame changes within 0.1
		// seconds and the panel opens within another 1.5.
		Assert.False(gm.uiGameOver.activeSelf);
		string frame = dieSprite.sprite.name;
		Do("wait 0.1");
		Assert.NotEqual(frame, dieSprite.sprite.name);
		Do("wait 1.5");
		Assert.True(gm.uiGameOver.activeSelf);
		Assert.False(gm.uiGame.activeSelf);
		Assert.True(gm.m_bGameStopped);

		// A turn made before the head is half way into its own trail dies there too.
		Round();
		// Here the right turn is brief, and the head is stepped in 0.02 second waits, at most 50
		// of them, until endHeadPos lies on its own trail.
		Do("wait 0.6", "key LeftArrow 0.3", "key UpArrow 0.15", "key RightArrow 0.02");
		for (int i = 0; i < 50 && !GameData.IsRoad(Field<GPos>(Human, "endHeadPos").x, Field<GPos>(Human, "endHeadPos").y, Human.m_nPlayerID); i++) Do("wait 0.02");
		// Turning down from that point runs into the trail and must kill the head.
		Do("key DownArrow 0.02");
		Assert.False(Human.cHead.gameObject.activeSelf);
	}

	[Fact]
	public void RunningOverARivalTrailKillsItClearsItsLandAndItRespawns()
	{
		Round();
		CPlayer rival = null;
		GPos cut = new GPos();
		// Up to 300 waits of 0.02 seconds, looking for a rival whose trail has more than 3 cells;
		// its third cell becomes the cut point.
		for (int i = 0; i < 300 && rival == null; i++)
		{
			Do("wait 0.02");
			foreach (CPlayer p in gm.m_Players)
			{
				List<GPos> path = Field<List<GPos>>(p, "pathGPos");
				if (p != Human && path.Count > 3)
				{
					rival = p;
					cut = path[2];
				}
			}
		}
		// Calling checkRoad on the human acts as if the human's head entered that rival trail
		// cell.
		Human.checkRoad(cut);
		Assert.Equal(1, Human.m_nKills);
		Assert.Equal(GameData.getCellPt(cut.x, cut.y), rival.cTailDie.transform.position);
		SpriteRenderer dieSprite = rival.cTailDie.transform.GetChild(0).GetComponent<SpriteRenderer>();
		string skin = "skin" + rival.m_nBaseNo;
		Assert.Equal(skin + "/tail_die0", dieSprite.sprite.name);
		// The screen dump must show the rival with its head sprite and its tail-die sprite at the
		// cut cell.
		Assert.Matches(rival.name + " \"\" at .* head " + skin + "/(front|head)0.* tailDie " + skin + "/tail_die0 at " + Regex.Escape(((Vector2)GameData.getCellPt(cut.x, cut.y)).ToString()), Screen());
		List<string> frames = new List<string> { dieSprite.sprite.name };
		for (int i = 0; i < 30; i++)
		{
			Do("wait 0.02");
			if (dieSprite.sprite.name != frames[frames.Count - 1]) frames.Add(dieSprite.sprite.name);
		}
		// The tail-die animation runs through frames 0 to 4 in order within 0.6 seconds.
		Assert.Equal(new[] { skin + "/tail_die0", skin + "/tail_die1", skin + "/tail_die2", skin + "/tail_die3", skin + "/tail_die4" }, frames);
		Do("wait 1");
		// A dead rival has score 0 and owns no cell of the play area.
		Assert.Equal(0, rival.m_nScore);
		for (int x = GameData.edge; x < GameData.edge + GameData.gwidth; x++)
			for (int y = GameData.edge; y < GameData.edge + GameData.gheight; y++)
				Assert.NotEqual(rival.m_nPlayerID, GameData.getBaseID(x, y));
		Do("wait 3");
		// After three more seconds the rival respawns with a fresh 25-cell base.
		Assert.Equal(25, rival.m_nScore);
	}

	[Fact]
	public void RivalsWanderOutAndHomeChaseEscapeAndBoost()
	{
		Round();
		bool claimed = false, chased = false, escaped = false, boosted = false;
		for (int i = 0; i < 200; i++)
		{
			Do("wait 0.02");
			// Index 0 is left out; the rivals are taken from index 1 on.
			for (int n = 1; n < gm.m_Players.Length; n++)
			{
				CPlayer rival = gm.m_Players[n];
				claimed |= rival.m_nScore > 25;
				chased |= rival.aiLogic.aiState == AIState.Chasing;
				escaped |= rival.aiLogic.aiState == AIState.Escaping;
				boosted |= rival.m_speedMul == 2;
			}
		}
		// Within 4 seconds the rivals, taken together, must each claim land, chase, escape and
		// boost at least once.
		Assert.True(claimed && chased && escaped && boosted);
	}

	[Fact]
	public void TheLiveRankingSortsRowsByScoreWithBarWidthSpriteAndTint()
	{
		Round();
		Do("wait 3.2");
		int previous = int.MaxValue;
		for (int i = 0; i < gm.txtScores.Length; i++)
		{
			string[] parts = gm.txtScores[i].text.Split("  ");
			CPlayer p = System.Array.Find(gm.m_Players, q => q.m_Playername == parts[1]);
			Assert.Equal(p.m_nScore, int.Parse(parts[0]));
			Assert.True(p.m_nScore <= previous);
			previous = p.m_nScore;
			// A bar is 450 wide plus 150 times the share of grid cells owned: a player owning no
			// cells gets 450, one owning the whole grid gets 600.
			Assert.Equal(450 + 150f * p.m_nScore / (GameData.gwidth * GameData.gheight), gm.imgScores[i].rectTransform.sizeDelta.x, 3);
			Assert.Equal(gm.scoreSpList[p.m_nBaseNo], gm.imgScores[i].sprite);
			// Only skin 0 is tinted, with the player's base colour; other skins stay white.
			Assert.Equal(p.m_nBaseNo == 0 ? gm.baseColArr[p.m_nBaseColNo] : Color.white, gm.imgScores[i].color);
		}
	}

	[Fact]
	public void TheCameraFollowsAheadOfTheHumanAndZoomsOutAsItsLandGrows()
	{
		Round();
		Do("wait 0.5");
		Vector3 head = Human.cHead.transform.position;
		Vector3 cam = Camera.main.transform.position;
		Assert.Equal(head.x, cam.x, 2);
		// The camera keeps the head's x and sits 0.2 to 1 below it, so the view leads ahead.
		Assert.InRange(head.y - cam.y, 0.2f, 1f);
		Assert.Equal(-15, cam.z);
		Assert.InRange(Camera.main.orthographicSize, 9.5f, 10f);
		// Owning a fifth of the grid should zoom the orthographic size out from about 10 to about
		// 12.5 within a second.
		Human.m_nScore = GameData.gwidth * GameData.gheight / 5;
		Do("wait 1");
		Assert.InRange(Camera.main.orthographicSize, 12.4f, 12.5f);
	}

	static void DieOnOwnTrail()
	{
		// The same self-crossing path as above, with enough wait for the game-over panel.
		Do("wait 0.6", "key LeftArrow 0.3", "key UpArrow 0.15", "key RightArrow 0.3", "wait 1.6");
		Assert.True(gm.uiGameOver.activeSelf);
	}

	[Fact]
	public void GameOverOffersReviveByARewardedAdPlayAgainAndClose()
	{
		Round();
		GPos spawn = Head();
		DieOnOwnTrail();
		Assert.True(gm.goBtnRevive.activeSelf);
		// Reviving puts the head back at its spawn cell.
		Do("click GameManager btnReviveClick");
		Assert.True(gm.uiGame.activeSelf);
		Assert.False(gm.m_bGameStopped);
		Assert.True(Human.cHead.gameObject.activeSelf);
		Assert.Equal(spawn, Head());
		// The head stays on its spawn cell for 2.9 seconds and has moved by 3.2.
		Do("wait 2.9");
		Assert.Equal(spawn, Head());
		Do("wait 0.3");
		Assert.NotEqual(spawn, Head());
		Do("wait 0.3");
		// The first cell of the new trail lies on the human's own base.
		GPos first = Field<List<GPos>>(Human, "pathGPos")[0];
		Assert.Equal(Human.m_nPlayerID, GameData.getBaseID(first.x, first.y));

		// Playing again prints an interstitial ad and restarts with a 25-cell base.
		Assert.Contains("interstitial", Output(() => Do("click GameManager btnPlayAgainClick")));
		Assert.True(gm.uiGame.activeSelf);
		Assert.False(gm.m_bGameStopped);
		Assert.Equal(25, Human.m_nScore);
		DieOnOwnTrail();
		Assert.Contains("interstitial", Output(() => Do("click GameManager btnGameOverCloseClick")));
		Assert.True(gm.uiMainMenu.activeSelf);
		Assert.False(gm.uiGameOver.activeSelf);
	}

	[Fact]
	public void SettingsStepVolumesWithinRangeStoreMusicAndOpenLinks()
	{
		string prefs = Path.GetTempFileName();
		Fresh(prefs: prefs);
		SndManager snd = SndManager.instance;
		Do("click GameManager btnSettingClick");
		Assert.True(gm.uiSetting.activeSelf);
		Assert.True(snd.sndBtn.isPlaying);
		// Six clicks each way run past both ends, so music stops at 0 and sound at 1.
		for (int i = 0; i < 6; i++) Do("click GameManager btnMusicDownClick", "click GameManager btnSoundUpClick");
		Assert.Equal(0, gm.sliderMusic.value);
		Assert.Equal(1, gm.sliderSound.value);
		// One step back gives 0.2 and 0.8, so each click steps by 0.2; the wait lets the sounds
		// take the new volumes.
		Do("click GameManager btnMusicUpClick", "click GameManager btnSoundDownClick", "wait 0.02");
		Assert.Equal(0.2f, gm.sliderMusic.value, 4);
		Assert.Equal(0.8f, gm.sliderSound.value, 4);
		Assert.Equal(0.2f, snd.sndBG.volume, 4);
		Assert.Equal(0.8f, snd.sndBtn.volume, 4);
		string printed = Output(() => Do("click GameManager btnRateClick", "click GameManager btnFBShareClick", "click GameManager btnTWShareClick"));
		Assert.Contains("open url: " + SocialValue.getRateURL(), printed);
		Assert.Contains("open url: " + SocialValue.getFBShareURL(), printed);
		Assert.Contains("open url: " + SocialValue.getTWShareURL(), printed);
		Do("click GameManager btnSettingCloseClick");
		Assert.True(gm.uiMainMenu.activeSelf);

		// A fresh scene reading the same file restores the stored music volume.
		Fresh(prefs: prefs);
		Assert.Equal(0.2f, Global.gMusicVol, 4);
	}

	[Fact]
	public void SkinWindowPagesAnimatesAndSelectsASkinForTheNextGame()
	{
		Fresh();
		Do("click GameManager btnSkinClick", "wait 0.2");
		Assert.True(gm.uiSkin.activeSelf);
		// Child 2 of a skin cell holds its animated preview image.
		Image skin1 = gm.btnSkinCells[1].transform.GetChild(2).GetComponent<Image>();
		Assert.StartsWith("skin1/front", skin1.sprite.name);
		string frame = skin1.sprite.name;
		Do("wait 0.1");
		Assert.NotEqual(frame, skin1.sprite.name);

		// The first next click moves the page start to 6; the second stops at the last page, as
		// the page marks show.
		Do("click GameManager btnSkinNextClick", "click GameManager btnSkinNextClick", "wait 0.2");
		Assert.Equal(6, gm.curSkNoStart);
		Assert.Equal(new[] { gm.pageOffSp, gm.pageOnSP }, new[] { gm.skinPageNoImgs[0].sprite, gm.skinPageNoImgs[1].sprite });
		// Cell 1 now shows skin 7, the page start plus the cell number.
		Assert.StartsWith("skin7/front", skin1.sprite.name);
		// Cell 2 on this page has no skin: its image is clear and nothing from skin2 is drawn.
		Assert.Equal(Color.clear, gm.btnSkinCells[2].transform.GetChild(2).GetComponent<Image>().color);
		Assert.DoesNotContain("skin2/", Screen());
		// Clicking the empty cell leaves the stored skin at 0.
		Do("click CSkinCell#2 OnBtnClick");
		Assert.Equal(0, gm.getMemSkinNo());
		Do("click CSkinCell#1 OnBtnClick");
		Assert.Equal(7, gm.getMemSkinNo());
		Assert.Equal(gm.skinSelSP, gm.btnSkinCells[1].imgBack.sprite);
		Assert.Equal(gm.skinUnSelSp, gm.btnSkinCells[0].imgBack.sprite);
		Do("click GameManager btnSkinPrevClick", "click GameManager btnSkinPrevClick");
		Assert.Equal(0, gm.curSkNoStart);

		Do("click GameManager btnSkinCloseClick");
		Assert.True(gm.uiMainMenu.activeSelf);
		PlayerPrefs.SetInt("tutorial", 1);
		Do("click GameManager btnStartClick");
		Assert.Equal(7, Human.m_nBaseNo);
	}

	[Fact]
	public void NoAdsPurchaseHidesTheButtonForGoodOnlyWhenPaid()
	{
		string prefs = Path.GetTempFileName();
		Fresh(prefs: prefs);
		// Without a purchase, neither the buy nor the restore click changes anything.
		Do("click GameManager btnNoadsClick", "click GameManager btnRestoreClick");
		Assert.True(gm.goBtnNoads.activeSelf);
		Assert.Equal(0, gm.getMemNoads());

		// Marking the item bought makes the buy click hide the button and store 1, which a fresh
		// scene on the same file keeps.
		Billing.Store.MarkBought(SocialValue.iap_item_name0);
		Do("click GameManager btnNoadsClick");
		Assert.False(gm.goBtnNoads.activeSelf);
		Assert.Equal(1, gm.getMemNoads());
		Fresh(prefs: prefs);
		Assert.False(gm.goBtnNoads.activeSelf);

		Fresh();
		// On fresh preferences, restoring a bought item also hides the button.
		Billing.Store.MarkBought(SocialValue.iap_item_name0);
		Do("click GameManager btnRestoreClick");
		Assert.False(gm.goBtnNoads.activeSelf);
	}

	[Fact]
	public void TheLeaderboardButtonShowsTheBoardSigningInFirstWhenNeeded()
	{
		Fresh();
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("leaderboard " + SocialValue.leaderboard_android, Output(() => Do("click GameManager btnLeaderboardClick")));

		// The Play Games platform starts signed out, so the click signs in first and then shows
		// the board.
		Social.Active = new GooglePlayGames.PlayGamesPlatform();
		string printed = Output(() => Do("click GameManager btnLeaderboardClick"));
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("leaderboard " + SocialValue.leaderboard_android, printed);
	}

	[Fact]
	public void TheDebugPanelShowsNewestLinesPagesStopsAndScrolls()
	{
		Fresh(debug: true);
		Text text = DebugManager.instance.transform.GetChild(0).GetComponent<Text>();
		for (int i = 0; i < 20; i++) Debug.Log("line " + i);
		Assert.Contains("line 16", text.text);
		Assert.DoesNotContain("line 15", text.text);
		Do("click DebugManager OnBtxPrevClick");
		Assert.StartsWith("Log:>>>line 12\n", text.text);
		Do("click DebugManager OnBtnNextClick");
		Assert.StartsWith("Log:>>>line 16\n", text.text);
		// The first stop click drops new lines; the second lets them through again.
		Do("click DebugManager OnBtnStopClick");
		Debug.Log("dropped");
		Do("click DebugManager OnBtnStopClick");
		Debug.Log("kept");
		Assert.Contains("kept", text.text);
		Assert.DoesNotContain("dropped", text.text);
		// Moving the scrollbar to 1 leaves the text as exactly the "Login success" line.
		Do("scroll 2 0", "scroll 1 0");
		Assert.Equal("Log:>>>Login success\n", text.text);
		Do("wait 0.1");
		Assert.True(text.gameObject.activeSelf);

		// Without debug mode the text starts hidden; turning DebugMode on shows it within 0.1
		// seconds.
		Fresh();
		text = DebugManager.instance.transform.GetChild(0).GetComponent<Text>();
		Assert.False(text.gameObject.activeSelf);
		DebugManager.instance.DebugMode = true;
		Do("wait 0.1");
		Debug.Log("shown again");
		Assert.True(text.gameObject.activeSelf);
		Assert.Contains("shown again", text.text);
	}

	[Fact]
	public void PlayerLooksFollowDirectionDeathAndSkin()
	{
		Round();
		foreach (CPlayer p in gm.m_Players)
			Assert.Equal("skin" + p.m_nBaseNo + "/bshadow", p.cHeadShadow.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
		SpriteRenderer head = Human.cHead.transform.GetChild(0).GetComponent<SpriteRenderer>();
		string skin = "skin" + Human.m_nBaseNo;
		Assert.Equal(skin + "/front1", head.sprite.name);
		// After a right turn the head shows a side sprite mirrored in x, scaled 1.2 on skin 0 and
		// 1.4 on other skins.
		Do("wait 0.4", "key RightArrow 0.05", "wait 3");
		Assert.StartsWith(skin + "/head", head.sprite.name);
		Assert.True(head.flipX);
		Assert.Equal(Human.m_nBaseNo == 0 ? 1.2f : 1.4f, head.transform.localScale.x, 4);

		GPos spawn = Field<GPos>(Human, "spawnPos");
		// spBaseList is read as rows of edge * 2 + gheight cells, so cell (x, y) is at y times
		// that width plus x.
		SpriteRenderer cell = GameData.spBaseList[spawn.y * (GameData.edge * 2 + GameData.gheight) + spawn.x].transform.GetChild(0).GetComponent<SpriteRenderer>();
		Assert.Equal(skin + "/base", cell.sprite.name);
		Assert.Equal(Human.m_nBaseNo == 0 ? gm.baseColArr[Human.m_nBaseColNo] : Color.white, cell.color);
		// The cell diagonally outside the play area's first corner uses the edge1 border sprite.
		Assert.Equal("borders/edge1", GameData.spBaseList[(GameData.edge - 1) * (GameData.edge * 2 + GameData.gheight) + GameData.edge - 1].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);

		// Rival 1 runs over the human's trail, and within 0.05 seconds the head shows the head0
		// death frame.
		gm.m_Players[1].checkRoad(Field<List<GPos>>(Human, "pathGPos")[1]);
		Do("wait 0.05");
		Assert.Equal(skin + "/head0", head.sprite.name);
	}
}
