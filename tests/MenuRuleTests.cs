// The rules, branches and error paths that the menu features rest on.
using System;
using System.Linq;
using com.syderex.KMPlugins;
using com.syderex.utils;
using UnityEngine;
using Xunit;

public class MenuRuleTests
{
	[Fact]
	public void Finish_StarsOnlyRiseAndTheEpisodeTotalFollowsTheBest()
	{
		Scene.Reset();
		ConfigManager.InitAllData();
		// Stage 1_1 gets 2 stars and 1_2 gets 3. A later 1 for 1_1 leaves it at 2, so episode 1
		// totals 5. A later 3 for 1_1 raises the total to 6.
		ConfigManager.FinishAndUnlockNextLevel(1, 1, 2);
		ConfigManager.FinishAndUnlockNextLevel(1, 2, 3);
		ConfigManager.FinishAndUnlockNextLevel(1, 1, 1);
		Assert.Equal(2, ConfigManager.GetSmallLevelStarCount(1, 1));
		Assert.Equal(5, ConfigManager.bigLevelData["1"].starCount);
		ConfigManager.FinishAndUnlockNextLevel(1, 1, 3);
		Assert.Equal(6, ConfigManager.bigLevelData["1"].starCount);
	}

	[Fact]
	public void Finish_NextEpisodeOpensOnlyWhenAllFiveStagesBeforeItAreFinished()
	{
		Scene.Reset();
		ConfigManager.InitAllData();
		// With stages 1, 2, 3 and 5 finished, episode 2 and its first stage stay locked, though
		// recentUnlockLevelNum is already 2. Finishing stage 4 opens them, along with all five
		// stages of episode 1.
		foreach (int stage in new[] { 1, 2, 3, 5 }) ConfigManager.FinishAndUnlockNextLevel(1, stage, 1);
		Assert.False(ConfigManager.bigLevelData["2"].isUnlocked);
		Assert.False(ConfigManager.smallLevelData["2_1"].isUnlocked);
		Assert.Equal(2, GlobalManager.recentUnlockLevelNum);
		ConfigManager.FinishAndUnlockNextLevel(1, 4, 1);
		Assert.Equal(new[] { "1", "2", "1_1", "1_2", "1_3", "1_4", "1_5", "2_1" }, MenuTests.Open());
	}

	[Fact]
	public void Finish_LastStageCompletesAllLevelsAndOkReturnsToMenu()
	{
		Scene.Reset();
		Scene.Canvas();
		Scene.Game();
		bool loaded = false;
		// The menu scene load is only recorded, so the test can see when it happens.
		Host.RegisterScene("_Menu", () => loaded = true);
		ConfigManager.InitAllData();
		Host.Step();
		// Finishing stage 4_5 with 3 stars saves it to SMALL_LEVEL_DATA. It also plays the
		// all-levels sound last and opens the congratulations dialog.
		ConfigManager.FinishAndUnlockNextLevel(4, 5, 3);
		Assert.Contains("\"starCount\":3", PlayerPrefs.GetString("SMALL_LEVEL_DATA"));
		Assert.Equal("sound_alllevelcompleted", Host.SoundsPlayed.Last());
		KMDialog dialog = Scene.LastDialog();
		Assert.Equal("Congratulations! \nYou have completed all levels.", dialog.lblMessage.text);
		// The menu is not loaded until OK is clicked. Then it loads and isBackFromGame is set.
		Host.Step();
		Assert.False(loaded);
		Scene.Click(dialog.btnOK_OK);
		Host.Step();
		Assert.True(loaded && GlobalManager.isBackFromGame);
	}

	[Fact]
	public void UnlockPurchased_IgnoresEpisodesAboveFourAndSavesNothing()
	{
		Scene.Reset();
		ConfigManager.InitAllData();
		// Prefs are wiped after init, so any save by the unlock would show up as a new
		// BIG_LEVEL_DATA key.
		PlayerPrefs.DeleteAll();
		ConfigManager.UnlockPurchasedBigLevel(5);
		// Only episode 1 and its first two stages stay open.
		Assert.Equal(new[] { "1", "1_1", "1_2" }, MenuTests.Open());
		Assert.False(PlayerPrefs.HasKey("BIG_LEVEL_DATA"));
	}

	[Fact]
	public void LevelSkillConfig_ZeroIsOffOtherNumbersOnAndTextThrows()
	{
		Scene.Reset();
		// Each flag parses its text as a number. 0 is off and any other value, including -1 and
		// 10, is on. Text such as yes throws FormatException.
		Assert.Equal("00000", MenuTests.Flags(new LevelSkillConfig("1_1", "0", "0", "0", "0", "0")));
		Assert.Equal("11111", MenuTests.Flags(new LevelSkillConfig("1_1", "1", "2", "-1", "10", "7")));
		Assert.Throws<FormatException>(() => new LevelSkillConfig("1_1", "0", "yes", "0", "0", "0"));
	}

	[Fact]
	public void StageTile_LockedClickDoesNothing()
	{
		Scene.Reset();
		MenuUIController menu = Scene.Menu();
		bool loaded = false;
		Host.RegisterScene("Level_1_3", () => loaded = true);
		KMUIWindow.Show("03_MenuSmallLevel");
		menu.ShowSmallLevels(1);
		Host.Step();
		UISmallLevelItem[] stages = MenuTests.Stages();
		// The first tile is pointed at stage 1_3, which is locked, so clicking it must not load
		// Level_1_3.
		stages[0].UpdateLevelNumAndStar(1, 3, 0);
		// The third tile is locked too. Neither click loads a scene or sends analytics, and the
		// lock mask stays shown.
		Scene.Click(stages[2]);
		Scene.Click(stages[0]);
		Host.Step();
		Assert.False(loaded);
		Assert.True(stages[0].lockMaskObj.activeSelf);
		Assert.Empty(Host.AnalyticsCalls);
	}

	[Fact]
	public void StageWindow_ShowsOnlyTheLastEpisodeAndCapsStarsAtThree()
	{
		Scene.Reset();
		MenuUIController menu = Scene.Menu();
		// Finishing with 5 stars still shows the star sprite at index 3.
		ConfigManager.FinishAndUnlockNextLevel(1, 1, 5);
		KMUIWindow.Show("03_MenuSmallLevel");
		// Showing episode 2 and then episode 1 leaves every tile on episode 1, with no tiles left
		// over from the first call.
		menu.ShowSmallLevels(2);
		Host.Step();
		menu.ShowSmallLevels(1);
		Host.Step();
		UISmallLevelItem[] stages = MenuTests.Stages();
		Assert.Equal(new[] { 1, 1, 1, 1, 1 }, stages.Select(s => s.bigLevelNum));
		Assert.Same(menu.imgStarSprites[3], stages[0].imgStar.sprite);
	}

	[Fact]
	public void MenuStart_BackFromGameShowsAtOnceAndKeepsNoticeOfLockedEpisode()
	{
		Scene.Reset();
		// When back from a game, the auto jump reaches the stage window within two frames. It
		// opens no dialog and keeps recentUnlockLevelNum at 2.
		GlobalManager.isBackFromGame = true;
		GlobalManager.recentUnlockLevelNum = 2;
		Scene.Menu();
		Scene.Add<UIMainMenuAutoJump>().jumpToPanelName = "03_MenuSmallLevel";
		Host.Steps(2);
		Assert.Equal("03_MenuSmallLevel", KMUIWindow.current.name);
		Assert.Empty(Scene.Dialogs());
		Assert.Equal(2, GlobalManager.recentUnlockLevelNum);
	}

	[Fact]
	public void Windows_GoBackSkipsDestroyedWindows()
	{
		Scene.Reset();
		MenuUIController menu = Scene.Menu();
		GameObject big = menu.uiWindows[0], small = menu.uiWindows[1];
		GameObject settings = Scene.Make("04_Settings", null, typeof(RectTransform), typeof(CanvasGroup));
		KMUIWindow.Add(settings);
		KMUIWindow.Show(small);
		KMUIWindow.Show(settings);
		Host.Steps(20);
		KMUIWindow.Show(big);
		// The settings window is destroyed while it is still in the window history.
		UnityEngine.Object.Destroy(settings);
		Host.Steps(20);
		// After 20 frames the shown window has faded fully in.
		Assert.Equal(1f, big.GetComponent<CanvasGroup>().alpha);
		// GoBack passes over the destroyed settings window to the stage window and brings it back
		// to full alpha at once.
		KMUIWindow.GoBack();
		Assert.Same(small, KMUIWindow.current);
		Assert.True(small.activeSelf);
		Assert.Equal(1f, small.GetComponent<CanvasGroup>().alpha);
		KMUIWindow.Show(big);
		UnityEngine.Object.Destroy(small);
		Host.Step();
		// The only earlier window is destroyed, so GoBack leaves no current window. The ==
		// comparison uses Unity's null check for destroyed objects.
		KMUIWindow.GoBack();
		Assert.True(KMUIWindow.current == null);
	}

	[Fact]
	public void Windows_PopupHideCloseHideAllAndUnknownButtonTarget()
	{
		Scene.Reset();
		MenuUIController menu = Scene.Menu();
		GameObject big = menu.uiWindows[0], small = menu.uiWindows[1];
		KMUIWindowButton unknown = MenuTests.WindowButton("99_None", KMUIWindowButton.Action.Show);
		Host.Step();
		// A button naming an unknown window leaves the current window unchanged.
		Scene.Click(unknown);
		Assert.Same(big, KMUIWindow.current);
		KMUIWindow.Popup("03_MenuSmallLevel");
		Assert.True(small.activeSelf);
		// After Popup and then Hide of the stage window, the episode window is still current.
		KMUIWindow.Hide(small);
		Assert.Same(big, KMUIWindow.current);
		KMUIWindow.PopupClose("03_MenuSmallLevel");
		Assert.False(small.activeSelf);
		KMUIWindow.Show(small);
		// Close hides the shown window after its fade, and 12 frames are enough for that.
		KMUIWindow.Close();
		Host.Steps(12);
		Assert.False(small.activeSelf);
		// GoBack then leaves nothing current. HideAll hides both windows and also clears current.
		KMUIWindow.GoBack();
		Assert.Null(KMUIWindow.current);
		KMUIWindow.Show(big);
		KMUIWindow.HideAll();
		Assert.False(big.activeSelf || small.activeSelf);
		Assert.Null(KMUIWindow.current);
	}

	[Theory]
	[InlineData(EKMDialogType.OK)]
	[InlineData(EKMDialogType.OKCancel)]
	public void Dialog_OkRunsTheCallbackBeforeTheDialogCloses(EKMDialogType kind)
	{
		Scene.Reset();
		Scene.Canvas();
		int heard = -1;
		// The callback records the sound count when it runs. 0 means it ran before the click
		// sound, which is the only sound played. The dialog is gone within ten frames.
		KM3rdSDKManager.Instance.PopUpDialog(kind, "Sure?", () => heard = Host.SoundsPlayed.Count);
		KMDialog dialog = Scene.LastDialog();
		Scene.Click(kind == EKMDialogType.OK ? dialog.btnOK_OK : dialog.btnOKCancel_OK);
		Assert.Equal(0, heard);
		Assert.Equal(new[] { "sound_click" }, Host.SoundsPlayed);
		Host.Steps(10);
		Assert.Empty(Scene.Dialogs());
	}

	[Theory]
	[InlineData(EKMDialogType.OKCancel)]
	[InlineData(EKMDialogType.Connecting)]
	public void Dialog_ANewDialogReplacesTheOldAndShowsOnlyItsGroup(EKMDialogType kind)
	{
		Scene.Reset();
		Scene.Canvas();
		KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK, "Old");
		// A second PopUpDialog leaves a single dialog with the new text. Only the group matching
		// its kind is active.
		KM3rdSDKManager.Instance.PopUpDialog(kind, "New");
		KMDialog dialog = Assert.Single(Scene.Dialogs());
		Assert.Equal("New", dialog.lblMessage.text);
		Assert.False(dialog.groupOK.activeSelf);
		Assert.Equal(kind == EKMDialogType.OKCancel, dialog.groupOKCancel.activeSelf);
		Assert.Equal(kind == EKMDialogType.Connecting, dialog.groupConnecting.activeSelf);
	}

	[Fact]
	public void Sound_MusicPlaysAtHalfTheSlidersValue()
	{
		Scene.Reset();
		Scene.Menu();
		UIWindowSettings settings = MenuTests.Settings();
		AudioSource music = SoundController.Instance.bgAudioSource;
		// Music volume starts at 0.5 and is half the slider value, so a slider of 0.6 gives 0.3.
		// Starting a new track keeps 0.3.
		Assert.Equal(0.5f, music.volume);
		settings.sldBgMusic.value = 0.6f;
		Assert.Equal(0.3f, music.volume, 5);
		SoundController.Instance.PlayBgMusic(ESoundBgMusic.music_Game1);
		Assert.Equal(0.3f, music.volume, 5);
	}

	[Fact]
	public void Sound_RandomMusicPicksEachGameTrackAndNeverTheMenuTrack()
	{
		Scene.Reset();
		SoundController sound = Scene.Sound();
		// Sixty random picks must cover all three game tracks and nothing else, so the menu track
		// is never chosen.
		for (int i = 0; i < 60; i++) sound.PlayRandomBgMusic();
		Assert.Equal(new[] { "music_Game1", "music_Game2", "music_Game3" }, Host.SoundsPlayed.Distinct().OrderBy(n => n));
	}

	[Fact]
	public void Purchase_PaidRemoveAdsSetsTheFlagAndRestoreGrantsNothing()
	{
		Scene.Reset();
		Scene.Menu();
		// A paid remove-ads purchase stores KM_IS_REMOVE_ADS = 1 and shows its message. Restoring
		// shows the connecting dialog and leaves the highest unlocked level at 1.
		Prime31.IAP.SetPaidForTest(IAPController.IAP_ID_RemoveAD);
		MenuUIController.Instance.RemoveADs();
		Assert.Equal(1, PlayerPrefs.GetInt("KM_IS_REMOVE_ADS"));
		Assert.Equal("Purchase succeed. \nAll ADs removed.", MenuTests.Said());
		IAPController.Instance.DoRestoreIAP();
		Assert.True(Scene.LastDialog().groupConnecting.activeSelf);
		Assert.Equal(1, ConfigManager.GetMaxUnlockedLevel());
	}

	[Fact]
	public void Analytics_UserLevelShopAndBonusCallsReachUmeng()
	{
		Scene.Reset();
		Scene.Canvas();
		KM3rdSDKManager sdk = KM3rdSDKManager.Instance;
		// Each call is logged as one analytics string with its arguments, in call order.
		sdk.GASetUserLevel(3);
		sdk.GABuyGold(5, 2f);
		sdk.GABuyCoins(4);
		sdk.GAShareToSocial();
		sdk.GABonousGodJade(8);
		Assert.Equal(new[] { "GA.SetUserLevel 3", "GA.Buy Gold 5 2", "GA.Use Gold 4 4", "GA.Event ShareToSocial", "GA.Bonus GodJade 8 1 Source2" }, Host.AnalyticsCalls);
	}
}
