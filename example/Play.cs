// The start: plays Unity's part and no more. It lays out the scenes, registers the prefabs, steps the
// frames and plays a short session, printing what the game's code did at each step.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Play
{
	static UIBigLevelItem[] tiles;
	static GameObject canvas;

	static void Main()
	{
		Host.NewScene();
		Host.RegisterPrefab("KMDialog/_KMDialog", Scene.DialogPrefab());
		Host.RegisterPrefab("UI/SmallLevelItem", Scene.SmallLevelItemPrefab());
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

	static void LayOutMenu()
	{
		canvas = Scene.UIRoot();
		new GameObject("IAPController", typeof(IAPController));
		GameObject bigWindow = Scene.MenuController(canvas).uiWindows[0];
		tiles = Scene.Tiles(bigWindow);
		Scene.Add<UIMainMenuAutoJump>(canvas, "AutoJump").jumpToPanelName = "02_MenuBigLevel";
		Scene.Settings(canvas);
	}

	static void LayOutStage()
	{
		Scene.Game();
		Scene.Sound();
		new GameObject("UITouchPadController", typeof(UITouchPadController));
		Scene.FollowCamera(Scene.Player().gameObject).tag = "MainCamera";
	}
}
