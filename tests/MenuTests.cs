// One test per menu feature, each run through the game's code as the scene joins it.
using System;
using System.Collections.Generic;
using System.Linq;
using com.syderex.KMPlugins;
using com.syderex.utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test begins with Scene.Reset, which starts a new host scene and puts the shared statics
/// back to first-start values: ConfigManager.isReady, IAPController.isInit, the GlobalManager
/// unlock and return fields, and KMUIWindow. Because these statics are shared between tests,
/// Scene.cs turns off test parallelization for the assembly.
/// </summary>
public class MenuTests
{
	[Fact]
	public void Progress_FirstStartMakesEpisodesAndLaterStartLoadsThem()
	{
		Scene.Reset();
		Scene.Menu();
		// On a first start the menu is expected to build four episodes and twenty stages, open
		// only episode 1 with stages 1_1 and 1_2, and write the stage progress to PlayerPrefs
		// under SMALL_LEVEL_DATA.
		Assert.Equal(4, ConfigManager.bigLevelData.Count);
		Assert.Equal(20, ConfigManager.smallLevelData.Count);
		Assert.Equal(new[] { "1", "1_1", "1_2" }, Open());
		Assert.True(PlayerPrefs.HasKey("SMALL_LEVEL_DATA"));
		// Arguments are episode, stage and stars, so stage 1_2 finishes with three stars. The
		// second start must then also show 1_3 as open.
		ConfigManager.FinishAndUnlockNextLevel(1, 2, 3);
		// Restart drops the in-memory dictionaries and zeroes both volumes but keeps the prefs.
		// Everything the second Menu shows must therefore come back from saved data, including the
		// volumes of 1 checked below.
		Restart();
		Scene.Menu();
		Assert.Equal(new[] { "1", "1_1", "1_2", "1_3" }, Open());
		Assert.Equal(3, ConfigManager.bigLevelData["1"].starCount);
		Assert.Equal(new[] { 1f, 1f }, new[] { ConfigManager.soundVolume, ConfigManager.bgMusicVolume });
	}

	[Fact]
	public void SkillTable_LoadAllConfigReadsARowForEachStage()
	{
		Scene.Reset();
		Scene.Menu();
		Dictionary<string, LevelSkillConfig> skills = ConfigManager.allLevelSkillsConfig;
		Assert.Equal(20, skills.Count);
		// Flags lists Rewind, Stop, Slow, Speed and PlayerInTime in that order, so "00100" means
		// stage 1_2 offers only Slow.
		Assert.Equal("00100", Flags(skills["1_2"]));
		Assert.Equal("01111", Flags(skills["3_1"]));
		Assert.Equal("11111", Flags(skills["4_5"]));
	}

	[Fact]
	public void Finish_KeepsStarsOpensNextStageAndSaves()
	{
		Scene.Reset();
		ConfigManager.InitAllData();
		ConfigManager.FinishAndUnlockNextLevel(1, 2, 2);
		Assert.True(ConfigManager.smallLevelData["1_2"].isFinished);
		Assert.Equal(2, ConfigManager.bigLevelData["1"].starCount);
		// Reading the prefs back, rather than the live dictionary, shows that the finish was
		// saved, including the newly opened next stage.
		Dictionary<string, SmallLevelData> saved = ConfigManager.LoadAndDeserialize<Dictionary<string, SmallLevelData>>(EPlayerPrefEnum.SMALL_LEVEL_DATA);
		Assert.Equal(2, saved["1_2"].starCount);
		Assert.True(saved["1_3"].isUnlocked);
	}

	[Fact]
	public void Counting_StarsMaxUnlockedAndPurchase()
	{
		Scene.Reset();
		ConfigManager.InitAllData();
		// Trace: 1_1 gets 3 stars and 1_2 gets 1, so episode 1 holds 4. Buying opens episode 3
		// while episode 2 stays locked. 3_4 gets 2, which opens 3_5. The total is 4 + 2 = 6, and
		// the highest open episode is 3.
		ConfigManager.FinishAndUnlockNextLevel(1, 1, 3);
		ConfigManager.FinishAndUnlockNextLevel(1, 2, 1);
		ConfigManager.UnlockPurchasedBigLevel(3);
		ConfigManager.FinishAndUnlockNextLevel(3, 4, 2);
		Assert.Equal(6, ConfigManager.GetAllStarCount());
		Assert.Equal(4, ConfigManager.CalBigLevelStarCount(1));
		Assert.Equal(2, ConfigManager.GetSmallLevelStarCount(3, 4));
		Assert.Equal(3, ConfigManager.GetMaxUnlockedLevel());
		Assert.True(ConfigManager.smallLevelData["3_5"].isUnlocked);
		// Expected requirement values for episode numbers 4, 5, 8 and 9.
		Assert.Equal(new[] { 0, 60, 105, 0 }, new[] { 4, 5, 8, 9 }.Select(ConfigManager.GetUnlockRequireStarNum));
	}

	[Fact]
	public void EpisodeTile_ShowsStateOpensRefusesAndBuys()
	{
		Scene.Reset();
		Scene.Menu();
		// The stage is finished before Tiles() steps the host, so each tile's Start reads the new
		// star count.
		ConfigManager.FinishAndUnlockNextLevel(1, 1, 2);
		UIBigLevelItem[] tiles = Tiles();
		Assert.Equal("2 / 15", tiles[0].txtStarCount.text);
		// Only episode 1 is open, and only episode 2, the next in line, offers an unlock button,
		// with its star-requirement box hidden.
		Assert.Equal(new[] { false, true, true, true }, tiles.Select(t => t.lockMask.activeSelf));
		Assert.Equal(new[] { false, true, false, false }, tiles.Select(t => t.btnUnlock.activeSelf));
		Assert.False(tiles[1].requireStarsBox.activeSelf);
		// Tile 2 is locked and not next in line, so clicking it shows a refusal dialog. Clicking
		// the open tile 0 needs one step before the stage window becomes current with its five
		// stages.
		Scene.Click(tiles[2]);
		Assert.Equal("Complete the previous levels to unlock this episode.", Said());
		Scene.Click(tiles[0]);
		Host.Step();
		Assert.Equal("03_MenuSmallLevel", KMUIWindow.current.name);
		Assert.Equal(5, Stages().Length);
		// No purchase is marked paid, so the tap is recorded as a GA.Pay charge but ends in the
		// failure dialog.
		Scene.Click(tiles[1].btnUnlock.transform);
		Assert.True(Charged(IAPController.IAP_ID_06));
		Assert.Equal("Purchase failed.", Said());
	}

	[Fact]
	public void StageTile_ShowsNumberStarsLockAndStarts()
	{
		Scene.Reset();
		MenuUIController menu = Scene.Menu();
		ConfigManager.FinishAndUnlockNextLevel(1, 1, 2);
		bool started = false;
		Host.RegisterScene("Level_1_2", () => started = true);
		KMUIWindow.Show("03_MenuSmallLevel");
		menu.ShowSmallLevels(1);
		Host.Step();
		UISmallLevelItem[] stages = Stages();
		// Finishing 1_1 opens nothing new, because 1_2 was already open from the first start. Only
		// the first two stages are unmasked.
		Assert.Equal(new[] { false, false, true, true, true }, stages.Select(s => s.lockMaskObj.activeSelf));
		// The number sprite index equals the stage position, and the star sprite index equals the
		// star count: 2 stars select imgStarSprites[2].
		Assert.Same(stages[3].imgAllLevelNum[3], stages[3].imgLevelNum.sprite);
		Assert.Same(menu.imgStarSprites[2], stages[0].imgStar.sprite);
		// The stage click plus one step should reach the Level_1_2 callback and log the stage key
		// to analytics.
		Scene.Click(stages[1]);
		Host.Step();
		Assert.True(started);
		Assert.Equal("GA.StartLevel 1_2", Host.AnalyticsCalls.Last());
	}

	[Fact]
	public void MenuStart_ShowsWindowAfterWaitAndAnnouncesUnlock()
	{
		Scene.Reset();
		Scene.Menu();
		ConfigManager.UnlockPurchasedBigLevel(2);
		GlobalManager.recentUnlockLevelNum = 2;
		Scene.Add<UIMainMenuAutoJump>().jumpToPanelName = "03_MenuSmallLevel";
		// After the first four steps the big-level window is still current. Two more reach the
		// auto-jump target, with the unlock sound and dialog for episode 2 and the field cleared
		// to 0.
		Host.Steps(4, 1f);
		Assert.Equal("02_MenuBigLevel", KMUIWindow.current.name);
		Host.Steps(2, 1f);
		Assert.Equal("03_MenuSmallLevel", KMUIWindow.current.name);
		Assert.Equal("sound_levelunlock", Host.SoundsPlayed.Last());
		Assert.Equal("Episode 2 was unlocked.", Said());
		Assert.Equal(0, GlobalManager.recentUnlockLevelNum);
	}

	[Fact]
	public void Windows_ButtonShowsWindowsThatFadeOutAndIn()
	{
		Scene.Reset();
		MenuUIController menu = Scene.Menu();
		CanvasGroup big = menu.uiWindows[0].GetComponent<CanvasGroup>(), small = menu.uiWindows[1].GetComponent<CanvasGroup>();
		KMUIWindowButton showSmall = WindowButton("03_MenuSmallLevel", KMUIWindowButton.Action.Show);
		KMUIWindowButton showBig = WindowButton("02_MenuBigLevel", KMUIWindowButton.Action.Show);
		Host.Step();
		Scene.Click(showSmall);
		// Step counts set the fade timing. Five steps in, the small window is shown while the big
		// one is part-faded. By eleven steps the big one is inactive. Its fade back in takes more
		// than eleven steps and ends at full alpha and unit scale.
		Host.Steps(5);
		Assert.True(small.gameObject.activeSelf);
		Assert.InRange(big.alpha, 0.1f, 0.9f);
		Host.Steps(6);
		Assert.False(big.gameObject.activeSelf);
		Scene.Click(showBig);
		Host.Steps(11);
		Assert.False(small.gameObject.activeSelf);
		Assert.InRange(big.alpha, 0.05f, 0.9f);
		Host.Steps(10);
		Assert.Equal(1f, big.alpha);
		Assert.Equal(Vector3.one, big.transform.localScale);
	}

	[Fact]
	public void Dialog_OkShowsMessageRunsCallbackAndCloses()
	{
		Scene.Reset();
		GameObject canvas = Scene.Canvas();
		bool called = false;
		KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK, "Hello", () => called = true);
		KMDialog dialog = Scene.LastDialog();
		Assert.Same(canvas.transform, dialog.transform.parent);
		Assert.Equal("Hello", dialog.lblMessage.text);
		Assert.True(dialog.groupOK.activeSelf);
		// The callback runs at once on the click, while the dialog itself is removed only within
		// the next ten steps.
		Scene.Click(dialog.btnOK_OK);
		Assert.True(called);
		Host.Steps(10);
		Assert.Empty(Scene.Dialogs());
	}

	[Fact]
	public void Sound_EffectsMusicToggleAndVolumes()
	{
		Scene.Reset();
		// Volumes are set before Sound() builds the controller, so its Start reads them. The
		// effects source keeps 0.8, while the music source reads 0.4, checked to five decimals.
		ConfigManager.soundVolume = 0.8f;
		ConfigManager.bgMusicVolume = 0.8f;
		SoundController sound = Scene.Sound();
		Host.Step();
		Assert.Equal(0.8f, sound.soundFXSource.volume);
		Assert.Equal(0.4f, sound.bgAudioSource.volume, 5);
		sound.PlaySound(ESoundFX.sound_jump);
		// The second effect is played with looping on, which leaves the effects source looping and
		// playing.
		sound.PlaySound(ESoundFX.sound_walk, true);
		Assert.Equal(new[] { "sound_jump", "sound_walk" }, Host.SoundsPlayed);
		Assert.True(sound.soundFXSource.loop && sound.soundFXSource.isPlaying);
		sound.PlayBgMusic(ESoundBgMusic.music_Menu);
		Assert.Equal("music_Menu", sound.bgAudioSource.clip.name);
		// Passing true stops the music and false resumes it.
		sound.ToggleBgMusic(true);
		Assert.False(sound.bgAudioSource.isPlaying);
		sound.ToggleBgMusic(false);
		Assert.True(sound.bgAudioSource.isPlaying);
	}

	[Fact]
	public void Settings_SlidersSaveVolumesButtonsOpenPageAndBuy()
	{
		Scene.Reset();
		Scene.Menu();
		UIWindowSettings settings = Settings();
		Assert.Equal(1f, settings.sldSoundFX.value);
		// Setting Slider.value fires onValueChanged. The new volume must then reach ConfigManager,
		// the live effects source and the saved prefs.
		settings.sldSoundFX.value = 0.25f;
		settings.sldBgMusic.value = 0.5f;
		Assert.Equal(0.25f, ConfigManager.soundVolume);
		Assert.Equal(0.25f, SoundController.Instance.soundFXSource.volume);
		Assert.Equal(0.25f, ConfigManager.LoadAndDeserialize<float>(EPlayerPrefEnum.SOUND_VOLUME));
		Assert.Equal(0.5f, ConfigManager.LoadAndDeserialize<float>(EPlayerPrefEnum.BGMUSIC_VOLUME));
		Scene.Click(settings.btnMoreGames);
		Assert.Equal(new[] { KMGlobalVar.more108kmGamesUrl }, Host.OpenedUrls);
		Scene.Click(settings.btnRemoveAds);
		Assert.True(Charged(IAPController.IAP_ID_RemoveAD));
		Assert.Equal("Purchase failed.", Said());
	}

	[Fact]
	public void Purchase_FailsUnpaidAndPaidUnlocksAndReturnsToMenu()
	{
		Scene.Reset();
		MenuUIController menu = Scene.Menu();
		bool loaded = false;
		Host.RegisterScene("_Menu", () => loaded = true);
		// The first buy is unpaid, so the charge is logged, the dialog says failed and episode 2
		// stays locked. After SetPaidForTest the same call unlocks it, and confirming the dialog
		// loads _Menu with isBackFromGame set.
		menu.BtnBuyIAPKey(2, 0);
		Assert.True(Charged(IAPController.IAP_ID_06));
		Assert.Equal("Purchase failed.", Said());
		Assert.False(ConfigManager.bigLevelData["2"].isUnlocked);
		Prime31.IAP.SetPaidForTest(IAPController.IAP_ID_06);
		menu.BtnBuyIAPKey(2, 0);
		Assert.True(ConfigManager.bigLevelData["2"].isUnlocked);
		Assert.Equal("Purchase succeed. \nEpisode <color=red>2</color> was unlocked.", Said());
		Scene.Click(Scene.LastDialog().btnOK_OK);
		Host.Step();
		Assert.True(loaded && GlobalManager.isBackFromGame);
	}

	[Fact]
	public void Analytics_LevelCallsExampleAndAppStatesReachUmeng()
	{
		Scene.Reset();
		Scene.Canvas();
		Scene.Add<Example>();
		UmengManager umeng = Scene.Add<UmengManager>();
		// The mouse position and button are set before the step. The expected "your level name"
		// entry is logged during that step, ahead of the three explicit level calls.
		Host.SetMousePosition(new Vector3(400f, 490f, 0f));
		Host.SetMouseButton(0, true);
		Host.Step();
		KM3rdSDKManager.Instance.GALevelStart("2_1");
		KM3rdSDKManager.Instance.GALevelCompleted("2_1");
		KM3rdSDKManager.Instance.GALevelFailed("2_2");
		// The expected calls show the pause message alternating: the first gives onPause and the
		// second onResume. Quit gives onKillProcess.
		umeng.SendMessage("OnApplicationPause");
		umeng.SendMessage("OnApplicationPause");
		umeng.SendMessage("OnApplicationQuit");
		Assert.Equal(new[] { "Analytics.Start app key App Store", "Analytics.onResume app key App Store",
			"GA.StartLevel your level name", "GA.StartLevel 2_1", "GA.FinishLevel 2_1", "GA.FailLevel 2_2",
			"Analytics.onPause", "Analytics.onResume app key App Store", "Analytics.onKillProcess" }, Host.AnalyticsCalls);
	}

	[Fact]
	public void Share_CapturesAScreenshotNamedByTime()
	{
		Scene.Reset();
		Scene.Canvas();
		// Three steps of 1f pass before sharing, so the expected screenshot name ends in _3.
		Host.Steps(3, 1f);
		KM3rdSDKManager.Instance.ShareByNative();
		Host.Step();
		Assert.Equal(new[] { "TapTapWealthScreen_3" }, Host.Screenshots);
	}

	[Fact]
	public void Keys_EscapeClicksBackButtonAndQuits()
	{
		Scene.Reset();
		// The back button is found by this name. Two idle steps must give no click and no quit,
		// and two steps with Escape held give exactly one click and a quit request.
		Button back = Scene.Add<Button>(null, "BtnBack");
		back.gameObject.AddComponent<KMButtonBack>();
		int clicks = 0;
		back.onClick.AddListener(() => clicks++);
		Scene.Add<KMButtonQuit>();
		Host.Steps(2);
		Assert.Equal(0, clicks);
		Assert.False(Host.QuitRequested);
		Host.SetKey(KeyCode.Escape, true);
		Host.Steps(2);
		Assert.Equal(1, clicks);
		Assert.True(Host.QuitRequested);
	}

	// ---- helpers ----

	internal static string Said()
	{
		// Dialogs() is ordered newest last. With no dialog open, LastDialog indexes position -1
		// and throws.
		return Scene.LastDialog().lblMessage.text;
	}

	/// <summary>The keys of the open episodes, then of the open stages.</summary>
	internal static string[] Open()
	{
		return ConfigManager.bigLevelData.Where(p => p.Value.isUnlocked).Select(p => p.Key)
			.Concat(ConfigManager.smallLevelData.Where(p => p.Value.isUnlocked).Select(p => p.Key)).ToArray();
	}

	/// <summary>A new launch: the saved preferences stay, the loaded progress goes.</summary>
	static void Restart()
	{
		string[] keys = Enum.GetNames(typeof(EPlayerPrefEnum));
		// GetString with a null default gives null for missing keys, so only keys that were saved
		// are written back after Reset.
		string[] saved = keys.Select(k => PlayerPrefs.GetString(k, null)).ToArray();
		Scene.Reset();
		ConfigManager.bigLevelData = null;
		ConfigManager.smallLevelData = null;
		ConfigManager.soundVolume = ConfigManager.bgMusicVolume = 0f;
		for (int i = 0; i < keys.Length; i++) if (saved[i] != null) PlayerPrefs.SetString(keys[i], saved[i]);
	}

	/// <summary>Rewind, Stop, Slow, Speed and PlayerInTime as "0"/"1".</summary>
	internal static string Flags(LevelSkillConfig c)
	{
		return string.Concat(new[] { c.isBtnRewind, c.isBtnStop, c.isBtnSlow, c.isBtnSpeed, c.isBtnPlayerInTime }.Select(b => b ? "1" : "0"));
	}

	internal static bool Charged(string product)
	{
		// The spaces around the product id keep one id from matching inside a longer one.
		return Host.AnalyticsCalls.Exists(c => c.StartsWith("GA.Pay ") && c.Contains(" AppStore " + product + " 1 "));
	}

	/// <summary>Tiles for episodes 1 to 4, after their Start.</summary>
	internal static UIBigLevelItem[] Tiles()
	{
		UIBigLevelItem[] tiles = Scene.Tiles(MenuUIController.Instance.uiWindows[0]);
		// One step lets each tile's Start run before callers read its text or masks.
		Host.Step();
		return tiles;
	}

	internal static UISmallLevelItem[] Stages()
	{
		// Without includeInactive, only stage items on active objects are returned.
		return MenuUIController.Instance.smallLevelContainer.GetComponentsInChildren<UISmallLevelItem>();
	}

	internal static KMUIWindowButton WindowButton(string window, KMUIWindowButton.Action action)
	{
		// The button object is named "Btn" plus the action, for example BtnShow.
		KMUIWindowButton button = Scene.Make("Btn" + action, null, typeof(Button), typeof(KMUIWindowButton)).GetComponent<KMUIWindowButton>();
		button.windowName = window;
		button.action = action;
		return button;
	}

	/// <summary>The settings window, after its Start.</summary>
	internal static UIWindowSettings Settings()
	{
		UIWindowSettings window = Scene.Activate(Scene.Settings(null));
		// One step lets the window's Start run, so its sliders hold the loaded volumes.
		Host.Step();
		return window;
	}
}
