// Lays out what the tests need, as a scene would: objects made, fields wired, then activated.
using System;
using Chronos;
using com.syderex.utils;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	/// <summary>An empty scene, with the game's statics as at a first start.</summary>
	public static void Reset()
	{
		Host.NewScene();
		ConfigManager.isReady = false;
		IAPController.isInit = false;
		GlobalManager.recentUnlockLevelNum = 0;
		GlobalManager.purchasedBigLevelNum = 0;
		GlobalManager.isBackFromGame = false;
		KMUIWindow.InitAll();
	}

	public static GameObject Make(string name, GameObject parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static T Add<T>(GameObject parent = null, string name = null) where T : Component
	{
		return Make(name ?? typeof(T).Name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary>An object built inactive, so its components' Awake waits for Activate.</summary>
	public static T Inactive<T>(string name = null, GameObject parent = null) where T : Component
	{
		GameObject go = Make(name ?? typeof(T).Name, parent);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	public static T Activate<T>(T component) where T : Component
	{
		component.gameObject.SetActive(true);
		return component;
	}

	public static void Click(Component button)
	{
		button.GetComponent<Button>().onClick.Invoke();
	}

	public static SoundController Sound()
	{
		SoundController sound = Inactive<SoundController>();
		sound.soundFXSource = sound.gameObject.AddComponent<AudioSource>();
		sound.bgAudioSource = Add<AudioSource>(sound.gameObject);
		return Activate(sound);
	}

	/// <summary>The canvas root, the SDK manager, sound and the dialog prefab, after their Start.</summary>
	public static GameObject Canvas()
	{
		GameObject root = Make("_KMDialog", null, typeof(RectTransform));
		root.SetActive(false);
		KMDialog dialog = root.AddComponent<KMDialog>();
		dialog.lblMessage = Add<Text>(dialog.gameObject);
		dialog.groupOK = Make("GroupOK", dialog.gameObject);
		dialog.groupOKCancel = Make("GroupOKCancel", dialog.gameObject);
		dialog.groupConnecting = Make("GroupConnecting", dialog.gameObject);
		dialog.btnOK_OK = Add<Button>(dialog.groupOK, "BtnOK");
		dialog.btnClose = Add<Button>(dialog.groupOK, "BtnClose");
		dialog.btnOKCancel_OK = Add<Button>(dialog.groupOKCancel, "BtnOK");
		Host.RegisterPrefab("KMDialog/_KMDialog", dialog.gameObject);

		GameObject canvas = Make("Canvas", null, typeof(RectTransform), typeof(Canvas), typeof(KMUICanvasRoot));
		Make("KM3rdSDKManager", null, typeof(KM3rdSDKManager));
		Sound();
		Host.Step();
		return canvas;
	}

	/// <summary>The dialogs under the canvas, the newest last.</summary>
	public static KMDialog[] Dialogs()
	{
		return GlobalManager.KM_UIRoot.GetComponentsInChildren<KMDialog>();
	}

	public static KMDialog LastDialog()
	{
		KMDialog[] dialogs = Dialogs();
		return dialogs[dialogs.Length - 1];
	}

	/// <summary>The menu over Canvas(): windows 02_MenuBigLevel and 03_MenuSmallLevel and the stage item.</summary>
	public static MenuUIController Menu()
	{
		GameObject canvas = Canvas();
		Make("IAPController", null, typeof(IAPController));
		MenuUIController menu = Inactive<MenuUIController>();
		GameObject big = Make("02_MenuBigLevel", canvas, typeof(RectTransform), typeof(CanvasGroup));
		GameObject small = Make("03_MenuSmallLevel", canvas, typeof(RectTransform), typeof(CanvasGroup));
		small.SetActive(false);
		menu.uiWindows = new[] { big, small };
		menu.imgStarSprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		menu.smallLevelContainer = Make("Stages", small).transform;

		UISmallLevelItem item = Inactive<UISmallLevelItem>("SmallLevelItem");
		item.lockMaskObj = Make("LockMask", item.gameObject);
		item.imgLevelNum = Add<Image>(item.gameObject);
		item.imgStar = Add<Image>(item.gameObject);
		item.imgAllLevelNum = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		Host.RegisterPrefab("UI/SmallLevelItem", item.gameObject);
		menu.smallLevelItemPrefab = item.gameObject;
		Activate(menu);
		Host.Step();
		return menu;
	}

	/// <summary>GameController with its clocks Root, InTime and OutOfTime, before its Start.</summary>
	public static GameController Game()
	{
		GameController game = Inactive<GameController>();
		game.clockRoot = Clock("Root", null, game.gameObject);
		game.clockInTime = Clock("InTime", game.clockRoot, game.gameObject);
		game.clockOutOfTime = Clock("OutOfTime", game.clockRoot, game.gameObject);
		return Activate(game);
	}

	static GlobalClock Clock(string key, GlobalClock parent, GameObject owner)
	{
		GlobalClock clock = Add<GlobalClock>(owner, key);
		clock.key = key;
		clock.parent = parent;
		return clock;
	}

	/// <summary>Sound, a playing game and a player standing on a floor whose top is y = 0.</summary>
	public static Controller2D Stage()
	{
		Sound();
		Game();
		Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 1f));
		GameObject player = Make("Player", null, typeof(Animator), typeof(Timeline), typeof(Controller2D), typeof(Controller2DAnimator));
		player.tag = "Player";
		player.transform.position = new Vector3(0f, 1f, 0f);
		player.GetComponent<Timeline>().globalClockKey = "InTime";
		Controller2D controller = player.GetComponent<Controller2D>();
		controller.timeline = player.GetComponent<Timeline>();
		Host.Steps(3);
		return controller;
	}

	public static BoxCollider Box(string name, Vector3 position, Vector3 size)
	{
		BoxCollider box = Add<BoxCollider>(null, name);
		box.size = size;
		box.transform.position = position;
		return box;
	}
}
