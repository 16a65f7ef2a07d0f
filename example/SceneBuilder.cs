/*
 * Creates the camera, background, two cell templates registered with Resources, the manager
 * object, UI windows under one Canvas, the player trees and the debug panel, and sets each
 * script's fields to the objects it needs. No Awake, OnEnable or Start runs here because the loop
 * is not loaded yet; Program calls EngineLoop.Load afterwards. Every node is made by Window or
 * Add, which create a named child under a parent, and Add also attaches one component and returns
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code from the real scripts, doing the host's part that a scene
/// file would do: the objects, their child order and what each script is handed.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// leaderboardRows follows playerCount so every player has a row; with 9, rows row0 to row8 are
	/// made.
	/// </summary>
	public const int playerCount = 9;
	public const int leaderboardRows = playerCount;

	/// <summary>
	/// Builds the scene on the engine stand-in; EngineLoop.Load starts it.
	/// </summary>
	public static GameManager Build(bool debugMode)
	{
		GameObject camera = new GameObject("MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<MainCamera>();
		camera.transform.position = new Vector3(0, 0, -15);

		SpriteRenderer background = Add<SpriteRenderer>("Background", null);
		background.sprite = Resources.Load<Sprite>("bg");

		// A CBase with one SpriteRenderer child, registered under basecell so scripts can fetch it
		// by that name; roadcell below follows the same pattern with line and glow children.
		GameObject baseCell = new GameObject("basecell");
		baseCell.AddComponent<CBase>();
		Add<SpriteRenderer>("sprite", baseCell.transform);
		Resources.Register("basecell", baseCell);

		GameObject roadCell = new GameObject("roadcell");
		roadCell.AddComponent<CRoad>();
		Add<SpriteRenderer>("line", roadCell.transform);
		Add<SpriteRenderer>("glow", roadCell.transform);
		Resources.Register("roadcell", roadCell);

		GameObject manager = new GameObject("GameManager");
		GameManager gm = manager.AddComponent<GameManager>();
		SndManager snd = manager.AddComponent<SndManager>();
		manager.AddComponent<UnityIAP>();
		manager.AddComponent<MainMenuManager>();
		snd.sndBG = Add<AudioSource>("sndBG", manager.transform);
		snd.sndBtn = Add<AudioSource>("sndBtn", manager.transform);
		gm.bgSpRender = background;

		Transform canvas = new GameObject("Canvas").transform;

		gm.uiMainMenu = Window("uiMainMenu", canvas);
		gm.txtBestScore = Add<Text>("txtBestScore", gm.uiMainMenu.transform);
		gm.txtLastScore = Add<Text>("txtLastScore", gm.uiMainMenu.transform);
		gm.txtKilled = Add<Text>("txtKilled", gm.uiMainMenu.transform);
		gm.txtPlayTime = Add<Text>("txtPlayTime", gm.uiMainMenu.transform);
		gm.inputPlayerName = Add<InputField>("inputPlayerName", gm.uiMainMenu.transform);
		gm.goBtnNoads = Add<Image>("btnNoads", gm.uiMainMenu.transform).gameObject;

		gm.uiGame = Window("uiGame", canvas);
		// Each row is an Image whose only child is a Text named txtScore.
		gm.tLeaderboardSet = new GameObject("tLeaderboardSet").transform;
		gm.tLeaderboardSet.SetParent(gm.uiGame.transform);
		for (int i = 0; i < leaderboardRows; i++)
		{
			Image row = Add<Image>("row" + i, gm.tLeaderboardSet);
			Add<Text>("txtScore", row.transform);
		}
		gm.imgTurbo = Add<Image>("imgTurbo", gm.uiGame.transform);

		gm.uiGameOver = Window("uiGameOver", canvas);
		gm.goBtnRevive = Add<Image>("btnRevive", gm.uiGameOver.transform).gameObject;

		gm.uiSetting = Window("uiSetting", canvas);
		gm.sliderMusic = Add<Slider>("sliderMusic", gm.uiSetting.transform);
		gm.sliderSound = Add<Slider>("sliderSound", gm.uiSetting.transform);
		gm.sliderMusic.value = 1;
		gm.sliderSound.value = 1;

		gm.uiTutorial = Window("uiTutorial", canvas);
		gm.tutPages = new GameObject[3];
		gm.tutPageNoImgs = new Image[3];
		// Pages and page-number images alternate under uiTutorial: tutPage0, tutPageNo0, tutPage1
		// and so on.
		for (int i = 0; i < 3; i++)
		{
			gm.tutPages[i] = Add<Image>("tutPage" + i, gm.uiTutorial.transform).gameObject;
			gm.tutPageNoImgs[i] = Add<Image>("tutPageNo" + i, gm.uiTutorial.transform);
		}

		gm.uiSkin = Window("uiSkin", canvas);
		gm.btnSkinCells = new CSkinCell[6];
		// One page of six skins; each cell's children go back, shadow, skin, frame, and only back
		// is handed to CSkinCell, starting on the unselected sprite.
		for (int i = 0; i < 6; i++)
		{
			CSkinCell cell = Add<CSkinCell>("skinCell" + i, gm.uiSkin.transform);
			cell.imgBack = Add<Image>("back", cell.transform);
			cell.imgBack.sprite = Resources.Load<Sprite>("ui/skin_unsel");
			Add<Image>("shadow", cell.transform);
			Add<Image>("skin", cell.transform);
			Add<Image>("frame", cell.transform);
			gm.btnSkinCells[i] = cell;
		}
		// Rounds up to whole pages: with skinCount 8, (8 + 5) / 6 = 2 page dots, and the first one
		// starts on.
		gm.skinPageNoImgs = new Image[(Constants.skinCount + 5) / 6];
		for (int i = 0; i < gm.skinPageNoImgs.Length; i++)
		{
			gm.skinPageNoImgs[i] = Add<Image>("skinPageNo" + i, gm.uiSkin.transform);
			gm.skinPageNoImgs[i].sprite = Resources.Load<Sprite>(i == 0 ? "ui/page_on" : "ui/page_off");
		}

		gm.pageOnSP = Resources.Load<Sprite>("ui/page_on");
		gm.pageOffSp = Resources.Load<Sprite>("ui/page_off");
		gm.skinSelSP = Resources.Load<Sprite>("ui/skin_sel");
		gm.skinUnSelSp = Resources.Load<Sprite>("ui/skin_unsel");
		gm.speedSp = Resources.Load<Sprite>("ui/speed");
		gm.speedUpSp = Resources.Load<Sprite>("ui/speed_up");
		gm.baseColArr = new Color[] { new Color(0.2f, 0.6f, 1, 1), new Color(1, 0.4f, 0.4f, 1), new Color(0.4f, 0.9f, 0.4f, 1), new Color(1, 0.8f, 0.2f, 1) };

		gm.tPlayerSet = new GameObject("tPlayerSet").transform;
		// CommandPlayer.Field reads child 0 of the head, shadow, headDie and tailDie as their
		// SpriteRenderer, so those sprite children must stay first.
		for (int i = 0; i < playerCount; i++)
		{
			CPlayer player = Add<CPlayer>("Player" + i, gm.tPlayerSet);
			player.cHead = Add<CHead>("head", player.transform);
			Add<SpriteRenderer>("head", player.cHead.transform);
			Add<SpriteRenderer>("frame", player.cHead.transform);
			player.cHeadShadow = Add<CHeadShadow>("shadow", player.cHead.transform);
			Add<SpriteRenderer>("sprite", player.cHeadShadow.transform);
			player.cHeadDie = Add<CHeadDie>("headDie", player.transform);
			Add<SpriteRenderer>("sprite", player.cHeadDie.transform);
			player.cTailDie = Add<CTailDie>("tailDie", player.transform);
			Add<SpriteRenderer>("sprite", player.cTailDie.transform);
			player.txtName = Add<TextMesh>("name", player.transform);
		}

		// The child order txtDebug, scrollPosition, scrollLines matters: CommandPlayer shows the
		// panel only while child 0 is active, and its scroll 1 or 2 picks the Scrollbar by that
		// index. DebugMode is set before Load runs the panel's life cycle.
		DebugManager debug = Add<DebugManager>("DebugPanel", canvas);
		debug.DebugMode = debugMode;
		Add<Text>("txtDebug", debug.transform);
		Add<Scrollbar>("scrollPosition", debug.transform);
		Add<Scrollbar>("scrollLines", debug.transform);
		return gm;
	}

	static GameObject Window(string name, Transform parent)
	{
		GameObject window = new GameObject(name);
		window.transform.SetParent(parent);
		return window;
	}

	/// <summary>
	/// Attaches the component to a new named child of parent, at the root when parent is null.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}
}
