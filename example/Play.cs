// The start: plays Unity's part and no more. It lays out the scenes, registers the prefabs, steps the
// frames and plays a short session, printing what the game's code did at each step.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Chronos;

static class Play
{
	static UIBigLevelItem[] tiles = new UIBigLevelItem[4];
	static GameObject canvas;

	static void Main()
	{
		Host.NewScene();
		Host.RegisterPrefab("KMDialog/_KMDialog", DialogPrefab());
		Host.RegisterPrefab("UI/SmallLevelItem", SmallLevelItemPrefab());
		Host.RegisterScene("_Menu", LayOutMenu);
		Host.RegisterScene("Level_1_1", LayOutStage);
		SceneManager.LoadScene("_Menu");
		Host.Step();

		// 1. The menu opens its episode window.
		Host.Steps(90);
		Say(1, "the menu shows window " + KMUIWindow.current.name + ", music " + Host.SoundsPlayed[0]);

		// 2. Episode 2 is locked, and a click on it shows its dialog.
		Click(tiles[1].gameObject);
		Say(2, "episode 2 lock mask shown: " + tiles[1].lockMask.activeSelf + "; dialog: \"" + canvas.GetComponentsInChildren<KMDialog>()[0].lblMessage.text + "\"");

		// 3. Episode 1 shows its five stages, with stages 1 and 2 open.
		Click(tiles[0].gameObject);
		Host.Steps(30);
		UISmallLevelItem[] stages = MenuUIController.Instance.smallLevelContainer.GetComponentsInChildren<UISmallLevelItem>();
		string open = "";
		foreach (UISmallLevelItem stage in stages) open += " " + stage.bigLevelNum + "_" + stage.smallLevelNum + (stage.isUnlocked ? " open" : " locked");
		Say(3, "window " + KMUIWindow.current.name + " shows" + open);

		// 4. Stage 1_1 starts.
		Click(stages[0].gameObject);
		Host.Steps(2);
		Controller2D player = (Controller2D)UnityEngine.Object.FindObjectOfType(typeof(Controller2D));
		Say(4, "stage 1_1 started: playing " + GameController.Instance.isPlaying + ", analytics \"" + Host.AnalyticsCalls[Host.AnalyticsCalls.Count - 1] + "\", music " + Host.SoundsPlayed[Host.SoundsPlayed.Count - 1]);

		// 5. Holding the right pad walks the player to the right.
		float startX = player.transform.position.x;
		Host.SetMouseButton(0, true);
		UITouchPadController.Instance.OnTouchPadRightDown();
		Host.Steps(60);
		UITouchPadController.Instance.OnTouchPadRightUp();
		Host.SetMouseButton(0, false);
		Host.Step();
		Say(5, string.Format("the player walked from x {0:0.00} to x {1:0.00}, speed {2:0.00}", startX, player.transform.position.x, player.GetSpeed()));

		// 6. The jump button lifts the player, and it lands again.
		float groundY = player.transform.position.y, topY = groundY;
		Host.SetButton("Jump", true);
		Host.Step();
		Host.SetButton("Jump", false);
		for (int i = 0; i < 90; i++)
		{
			Host.Step();
			topY = Mathf.Max(topY, player.transform.position.y);
		}
		Say(6, string.Format("the player jumped from y {0:0.00} to y {1:0.00} and landed at y {2:0.00}, grounded {3}", groundY, topY, player.transform.position.y, player.IsGrounded()));
	}

	static void Say(int step, string what)
	{
		Console.WriteLine(step + ". " + what);
	}

	static void Click(GameObject button)
	{
		button.GetComponent<Button>().onClick.Invoke();
		Host.Step();
	}

	static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	static GameObject DialogPrefab()
	{
		GameObject root = new GameObject("_KMDialog", typeof(RectTransform));
		root.SetActive(false);
		KMDialog dialog = root.AddComponent<KMDialog>();
		dialog.lblMessage = Add<Text>("Message", root);
		dialog.groupOK = Make("GroupOK", root);
		dialog.groupOKCancel = Make("GroupOKCancel", root);
		dialog.groupConnecting = Make("GroupConnecting", root);
		dialog.btnOK_OK = Add<Button>("BtnOK", dialog.groupOK);
		dialog.btnClose = Add<Button>("BtnClose", dialog.groupOK);
		dialog.btnOKCancel_OK = Add<Button>("BtnOK", dialog.groupOKCancel);
		return root;
	}

	static GameObject SmallLevelItemPrefab()
	{
		GameObject root = new GameObject("SmallLevelItem", typeof(RectTransform));
		root.SetActive(false);
		UISmallLevelItem item = root.AddComponent<UISmallLevelItem>();
		item.lockMaskObj = Make("LockMask", root);
		item.imgLevelNum = Add<Image>("LevelNum", root);
		item.imgStar = Add<Image>("Stars", root);
		item.imgAllLevelNum = new Sprite[5];
		for (int i = 0; i < 5; i++) item.imgAllLevelNum[i] = new Sprite();
		return root;
	}

	static void AddSoundController()
	{
		GameObject go = new GameObject("SoundController", typeof(AudioSource));
		go.SetActive(false);
		SoundController sound = go.AddComponent<SoundController>();
		sound.soundFXSource = go.GetComponent<AudioSource>();
		sound.bgAudioSource = Add<AudioSource>("BgMusic", go);
		go.SetActive(true);
	}

	static void LayOutMenu()
	{
		canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(KMUICanvasRoot));
		new GameObject("KM3rdSDKManager", typeof(com.syderex.utils.KM3rdSDKManager));
		AddSoundController();
		new GameObject("IAPController", typeof(IAPController));

		GameObject menu = new GameObject("MenuUIController");
		menu.SetActive(false);
		MenuUIController controller = menu.AddComponent<MenuUIController>();
		GameObject bigWindow = Make("02_MenuBigLevel", canvas, typeof(RectTransform), typeof(CanvasGroup));
		GameObject smallWindow = Make("03_MenuSmallLevel", canvas, typeof(RectTransform), typeof(CanvasGroup));
		smallWindow.SetActive(false);
		controller.uiWindows = new GameObject[] { bigWindow, smallWindow };
		controller.imgStarSprites = new Sprite[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		controller.smallLevelContainer = Make("Stages", smallWindow, typeof(RectTransform)).transform;
		controller.smallLevelItemPrefab = (GameObject)Resources.Load("UI/SmallLevelItem");
		menu.SetActive(true);

		for (int i = 0; i < 4; i++)
		{
			UIBigLevelItem tile = Add<UIBigLevelItem>("Episode" + (i + 1), bigWindow);
			tile.bigLevelNum = i + 1;
			tile.txtStarCount = Add<Text>("Stars", tile.gameObject);
			tile.lockMask = Make("LockMask", tile.gameObject);
			tile.btnUnlock = Make("BtnUnlock", tile.gameObject, typeof(Button));
			tile.requireStarsBox = Make("RequireStars", tile.gameObject);
			tile.requireStarNum = Add<Text>("RequireStarNum", tile.requireStarsBox);
			tiles[i] = tile;
		}

		Add<UIMainMenuAutoJump>("AutoJump", canvas).jumpToPanelName = "02_MenuBigLevel";

		GameObject settings = Make("04_Settings", canvas, typeof(RectTransform));
		settings.SetActive(false);
		UIWindowSettings window = settings.AddComponent<UIWindowSettings>();
		window.sldSoundFX = Add<Slider>("SoundFX", settings);
		window.sldBgMusic = Add<Slider>("BgMusic", settings);
		window.btnMoreGames = Add<Button>("MoreGames", settings);
		window.btnRemoveAds = Add<Button>("RemoveAds", settings);
	}

	static void LayOutStage()
	{
		GameObject ground = new GameObject("Ground", typeof(BoxCollider));
		ground.GetComponent<BoxCollider>().size = new Vector3(40f, 1f, 1f);
		ground.transform.position = new Vector3(0f, -0.5f, 0f);

		GameObject game = new GameObject("GameController");
		game.SetActive(false);
		GameController controller = game.AddComponent<GameController>();
		controller.clockRoot = Add<GlobalClock>("Root", game);
		controller.clockRoot.key = "Root";
		controller.clockInTime = Add<GlobalClock>("InTime", game);
		controller.clockInTime.key = "InTime";
		controller.clockInTime.parent = controller.clockRoot;
		controller.clockOutOfTime = Add<GlobalClock>("OutOfTime", game);
		controller.clockOutOfTime.key = "OutOfTime";
		controller.clockOutOfTime.parent = controller.clockRoot;
		game.SetActive(true);

		AddSoundController();
		new GameObject("UITouchPadController", typeof(UITouchPadController));

		GameObject player = new GameObject("Player", typeof(Animator), typeof(Timeline), typeof(Controller2D), typeof(Controller2DAnimator));
		player.tag = "Player";
		player.transform.position = new Vector3(0f, 1f, 0f);
		player.GetComponent<Timeline>().globalClockKey = "InTime";
		player.GetComponent<Controller2D>().timeline = player.GetComponent<Timeline>();

		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.GetComponent<Camera>().orthographicSize = 5f;
		cam.transform.position = new Vector3(0f, 0f, -10f);
		FollowCamera2D follow = cam.AddComponent<FollowCamera2D>();
		follow.target = player;
		follow.levelBounds = new Rect(-20f, -5f, 40f, 20f);
	}
}
