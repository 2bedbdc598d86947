// The scene objects the start lays out, made and wired as Unity's scenes and prefabs would. The tests
// compile this file too, so they build their objects the way the start does.
using System;
using Chronos;
using com.syderex.utils;
using UnityEngine;
using UnityEngine.UI;

static partial class Scene
{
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

	/// <summary>The prefab that KMDialog loads from "KMDialog/_KMDialog".</summary>
	public static GameObject DialogPrefab()
	{
		KMDialog dialog = Inactive<KMDialog>("_KMDialog");
		dialog.gameObject.AddComponent<RectTransform>();
		dialog.lblMessage = Add<Text>(dialog.gameObject, "Message");
		dialog.groupOK = Make("GroupOK", dialog.gameObject);
		dialog.groupOKCancel = Make("GroupOKCancel", dialog.gameObject);
		dialog.groupConnecting = Make("GroupConnecting", dialog.gameObject);
		dialog.btnOK_OK = Add<Button>(dialog.groupOK, "BtnOK");
		dialog.btnClose = Add<Button>(dialog.groupOK, "BtnClose");
		dialog.btnOKCancel_OK = Add<Button>(dialog.groupOKCancel, "BtnOK");
		return dialog.gameObject;
	}

	/// <summary>The prefab that the menu loads from "UI/SmallLevelItem".</summary>
	public static GameObject SmallLevelItemPrefab()
	{
		UISmallLevelItem item = Inactive<UISmallLevelItem>("SmallLevelItem");
		item.gameObject.AddComponent<RectTransform>();
		item.lockMaskObj = Make("LockMask", item.gameObject);
		item.imgLevelNum = Add<Image>(item.gameObject, "LevelNum");
		item.imgStar = Add<Image>(item.gameObject, "Stars");
		item.imgAllLevelNum = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		return item.gameObject;
	}

	public static SoundController Sound()
	{
		SoundController sound = Inactive<SoundController>();
		sound.soundFXSource = sound.gameObject.AddComponent<AudioSource>();
		sound.bgAudioSource = Add<AudioSource>(sound.gameObject, "BgMusic");
		return Activate(sound);
	}

	/// <summary>The canvas root, the SDK manager and sound.</summary>
	public static GameObject UIRoot()
	{
		GameObject canvas = Make("Canvas", null, typeof(RectTransform), typeof(Canvas), typeof(KMUICanvasRoot));
		Make("KM3rdSDKManager", null, typeof(KM3rdSDKManager));
		Sound();
		return canvas;
	}

	/// <summary>The menu with its windows 02_MenuBigLevel and 03_MenuSmallLevel under the canvas.</summary>
	public static MenuUIController MenuController(GameObject canvas)
	{
		MenuUIController menu = Inactive<MenuUIController>();
		GameObject big = Make("02_MenuBigLevel", canvas, typeof(RectTransform), typeof(CanvasGroup));
		GameObject small = Make("03_MenuSmallLevel", canvas, typeof(RectTransform), typeof(CanvasGroup));
		small.SetActive(false);
		menu.uiWindows = new[] { big, small };
		menu.imgStarSprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		menu.smallLevelContainer = Make("Stages", small, typeof(RectTransform)).transform;
		menu.smallLevelItemPrefab = (GameObject)Resources.Load("UI/SmallLevelItem");
		return Activate(menu);
	}

	/// <summary>Tiles for episodes 1 to 4 in the episode window.</summary>
	public static UIBigLevelItem[] Tiles(GameObject window)
	{
		UIBigLevelItem[] tiles = new UIBigLevelItem[4];
		for (int i = 0; i < 4; i++)
		{
			UIBigLevelItem tile = Add<UIBigLevelItem>(window, "Episode" + (i + 1));
			tile.bigLevelNum = i + 1;
			tile.txtStarCount = Add<Text>(tile.gameObject, "Stars");
			tile.lockMask = Make("LockMask", tile.gameObject);
			tile.btnUnlock = Make("BtnUnlock", tile.gameObject, typeof(Button));
			tile.requireStarsBox = Make("RequireStars", tile.gameObject);
			tile.requireStarNum = Add<Text>(tile.requireStarsBox, "RequireStarNum");
			tiles[i] = tile;
		}
		return tiles;
	}

	/// <summary>The settings window 04_Settings, left inactive.</summary>
	public static UIWindowSettings Settings(GameObject parent)
	{
		UIWindowSettings window = Inactive<UIWindowSettings>("04_Settings", parent);
		window.gameObject.AddComponent<RectTransform>();
		window.sldSoundFX = Add<Slider>(window.gameObject, "SoundFX");
		window.sldBgMusic = Add<Slider>(window.gameObject, "BgMusic");
		window.btnMoreGames = Add<Button>(window.gameObject, "MoreGames");
		window.btnRemoveAds = Add<Button>(window.gameObject, "RemoveAds");
		return window;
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

	/// <summary>A floor whose top is y = 0, and the player standing on it on the InTime clock.</summary>
	public static Controller2D Player()
	{
		Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 1f));
		GameObject player = Make("Player", null, typeof(Animator), typeof(Timeline), typeof(Controller2D), typeof(Controller2DAnimator));
		player.tag = "Player";
		player.transform.position = new Vector3(0f, 1f, 0f);
		player.GetComponent<Timeline>().globalClockKey = "InTime";
		Controller2D controller = player.GetComponent<Controller2D>();
		controller.timeline = player.GetComponent<Timeline>();
		return controller;
	}

	public static BoxCollider Box(string name, Vector3 position, Vector3 size)
	{
		BoxCollider box = Add<BoxCollider>(null, name);
		box.size = size;
		box.transform.position = position;
		return box;
	}

	/// <summary>A size 5 camera at z -10 following the target in bounds x -20..20, y -5..15.</summary>
	public static FollowCamera2D FollowCamera(GameObject target)
	{
		FollowCamera2D cam = Make("Main Camera", null, typeof(Camera), typeof(FollowCamera2D)).GetComponent<FollowCamera2D>();
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.target = target;
		cam.levelBounds = new Rect(-20f, -5f, 40f, 20f);
		return cam;
	}
}
