// Lays out what the tests need, as a scene would, with the start's builders in example/Scene.cs.
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static partial class Scene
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

	public static void Click(Component button)
	{
		button.GetComponent<Button>().onClick.Invoke();
	}

	/// <summary>The canvas root, the SDK manager, sound and the dialog prefab, after their Start.</summary>
	public static GameObject Canvas()
	{
		Host.RegisterPrefab("KMDialog/_KMDialog", DialogPrefab());
		GameObject canvas = UIRoot();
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
		Host.RegisterPrefab("UI/SmallLevelItem", SmallLevelItemPrefab());
		MenuUIController menu = MenuController(canvas);
		Host.Step();
		return menu;
	}

	/// <summary>Sound, a playing game and a player standing on a floor whose top is y = 0.</summary>
	public static Controller2D Stage()
	{
		Sound();
		Game();
		Controller2D controller = Player();
		Host.Steps(3);
		return controller;
	}
}
