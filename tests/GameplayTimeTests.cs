// Gameplay: time glow, time zones, zone capture, player look and tutorial.
using System.Linq;
using Chronos;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GameplayTimeTests
{
	/// <summary>
	/// With the in-time clock at half speed, the InTime sprite gets its Waterfall glow and the
	/// OutOfTime sprite gets its ColorRGB pulse. The pulse's blue is sin(3t) + 0.5, and its green
	/// is a quarter of that blue.
	/// </summary>
	[Fact]
	public void TimeGlow_SlowClockGlowsAndOutOfTimeObjectPulses()
	{
		Scene.Reset();
		Scene.Sound();
		Scene.Game().clockInTime.localTimeScale = 0.5f;
		GameObject inTime = Timed("InTime"), outOfTime = Timed("OutOfTime");
		Host.Steps(2);
		Assert.True(inTime.GetComponent<_2dxFX_Waterfall>().enabled);
		_2dxFX_ColorRGB pulse = outOfTime.GetComponent<_2dxFX_ColorRGB>();
		Assert.True(pulse.enabled);
		Assert.Equal(Mathf.Sin(Time.time * 3f) + 0.5f, pulse._ColorB, 4);
		Assert.Equal(pulse._ColorB / 4f, pulse._ColorG, 4);
	}

	/// <summary>
	/// Each row sets the in-time clock's scale and expects that glow colour and speed. 0 gives (1,
	/// 0.2, 0.2) at 0.1, -1 gives (0.8, 0.25, 1) at 0.8, 0.5 gives (0.35, 0.5, 0.8) at 0.2, and 2
	/// gives (0.35, 0.7, 0.35) at 1.2.
	/// </summary>
	[Theory]
	[InlineData(0f, 1f, 0.2f, 0.2f, 0.1f)]
	[InlineData(-1f, 0.8f, 0.25f, 1f, 0.8f)]
	[InlineData(0.5f, 0.35f, 0.5f, 0.8f, 0.2f)]
	[InlineData(2f, 0.35f, 0.7f, 0.35f, 1.2f)]
	public void TimeGlow_EachScaleRangeHasItsColourAnd1HasNone(float scale, float r, float g, float b, float speed)
	{
		Scene.Reset();
		Scene.Sound();
		GameController game = Scene.Game();
		GameObject sprite = Timed("InTime");
		Host.Step();
		_2dxFX_Waterfall glow = sprite.GetComponent<_2dxFX_Waterfall>();
		// At the default scale of 1 the glow is off, both before a row's scale is set and after it
		// is reset.
		Assert.False(glow.enabled);
		game.clockInTime.localTimeScale = scale;
		Host.Step();
		Assert.True(glow.enabled && glow.LightColor == new Color(r, g, b));
		Assert.Equal(speed, glow.Speed);
		game.clockInTime.localTimeScale = 1f;
		Host.Step();
		Assert.False(glow.enabled);
	}

	[Fact]
	public void TimeZones_DragFreezesTimeAndPlacesAZone()
	{
		Scene.Reset();
		UIBtnDragAreaClock button = DragButton(ETimeAreaClockType.speedMin);
		GameController game = GameController.Instance;
		GameObject glow = GameUIController.Instance.btnTimeSlow.imgGrowObj;
		// Beginning a drag stops Time.timeScale and the out-of-time clock, and shows the slow
		// button's glow.
		button.OnBeginDrag(At(568f));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, game.clockOutOfTime.localTimeScale);
		Assert.True(glow.activeSelf);
		// Dragging to x = 852 puts the zone at 4.4375 units. That is 852 - 568 = 284 pixels from
		// the screen centre, at 64 pixels per unit.
		button.OnDrag(At(852f));
		FXAreaClock zone = (FXAreaClock)Object.FindObjectOfType(typeof(FXAreaClock));
		Assert.True(zone.transform.position == new Vector3(4.4375f, 0f, 0f));
		// With nothing else tagged AreaClock near it, the zone shows its normal material.
		Assert.Same(zone.matNormal, zone.mainRenderer.material);
		button.OnEndDrag(At(852f));
		Host.Step();
		// Unity's bool conversion of an object is true only while the object still exists.
		Assert.True(zone);
		// Ending the drag keeps the zone and resumes time. It also plays the slow-down sound once
		// and hides the glow.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, game.clockInTime.timeScale);
		Assert.Equal(1, GameplayTests.Played("sound_timeslowdown"));
		Assert.False(glow.activeSelf);
	}

	[Fact]
	public void TimeZones_OverlappingZoneIsDroppedAndClocksRestored()
	{
		Scene.Reset();
		UIBtnDragAreaClock button = DragButton(ETimeAreaClockType.speedMax);
		GameController game = GameController.Instance;
		// This box tagged AreaClock sits at the origin. The drag at 600 px is 32 px right of
		// centre, which places the zone 0.5 units from it.
		Scene.Box("OtherZone", Vector3.zero, Vector3.one).tag = "AreaClock";
		// The root clock is set to 0.5 so the drop can be seen restoring that value rather than 1.
		game.clockRoot.localTimeScale = 0.5f;
		button.OnBeginDrag(At(600f));
		button.OnDrag(At(600f));
		FXAreaClock zone = (FXAreaClock)Object.FindObjectOfType(typeof(FXAreaClock));
		// An overlapping zone shows the hit-other material.
		Assert.Same(zone.matHitOther, zone.mainRenderer.material);
		button.OnEndDrag(At(600f));
		Host.Step();
		// On release the overlapping zone is destroyed. The root clock returns to 0.5 and the
		// out-of-time clock to 1. No speed-up sound plays and the speed-forward glow is hidden.
		Assert.False(zone);
		Assert.Equal(0.5f, game.clockRoot.localTimeScale);
		Assert.Equal(1f, game.clockOutOfTime.localTimeScale);
		Assert.Equal(0, GameplayTests.Played("sound_timespeedup"));
		Assert.False(GameUIController.Instance.btnTimeSpeedForward.imgGrowObj.activeSelf);
	}

	/// <summary>
	/// Entering a zone of scale 0.5 makes the timeline run at half speed, so a 0.1 s frame adds
	/// 0.05 of timeline time. Leaving the zone empties its area clock list.
	/// </summary>
	[Fact]
	public void ZoneCapture_EnterSlowsTheTimelineExitReleases()
	{
		Scene.Reset();
		Timeline timeline = Scene.Add<Timeline>();
		timeline.gameObject.AddComponent<ObjAreaClock3DFix>().curTimeline = timeline;
		AreaClock3D zone = Scene.Make("Zone", null, typeof(SphereCollider), typeof(AreaClock3D)).GetComponent<AreaClock3D>();
		zone.localTimeScale = 0.5f;
		timeline.SendMessage("OnTriggerEnter", zone.GetComponent<Collider>());
		Host.Step(0.1f);
		Assert.Equal(0.05f, timeline.time, 5);
		timeline.SendMessage("OnTriggerExit", zone.GetComponent<Collider>());
		Assert.Empty(timeline.areaClocks);
	}

	/// <summary>
	/// SetIsOutOfTimeControl(false) turns the time-control effect on and uses the in-time material.
	/// Passing true turns the effect off and restores the original material.
	/// </summary>
	[Fact]
	public void PlayerLook_TimeControlSwapsEffectAndMaterial()
	{
		Scene.Reset();
		Player player = Scene.Add<Player>();
		player.fxInTimeControl = Scene.Make("FX", player.gameObject);
		player.playerRenderer = player.gameObject.AddComponent<MeshRenderer>();
		player.matOriginal = new Material();
		player.matInTimeControl = new Material();
		Host.Step();
		player.SetIsOutOfTimeControl(false);
		Assert.True(player.fxInTimeControl.activeSelf);
		Assert.Same(player.matInTimeControl, player.playerRenderer.material);
		player.SetIsOutOfTimeControl(true);
		Assert.False(player.fxInTimeControl.activeSelf);
		Assert.Same(player.matOriginal, player.playerRenderer.material);
	}

	[Fact]
	public void Tutorial_NoticeOnceForThePlayerAndClosingResumesTime()
	{
		Scene.Reset();
		Scene.Sound();
		GameController game = Scene.Game();
		GameUIController ui = UI();
		ui.uiTutNoticeFXPrefab = Scene.Make("Notice", null, typeof(RectTransform));
		Host.RegisterPrefab("Notice", ui.uiTutNoticeFXPrefab);
		UINoticeObj notice = Scene.Add<UINoticeObj>();
		ui.uiTutNotices = new[] { null, notice };
		TutorialNoticeTrigger trigger = Scene.Add<TutorialNoticeTrigger>();
		trigger.tutNoticeType = ETutorialNotice.TouchPadJump;
		BoxCollider player = Scene.Box("Player", Vector3.zero, Vector3.one);
		// A collider without the Player tag spawns no notice.
		trigger.SendMessage("OnTriggerEnter", player);
		Assert.Empty(notice.GetComponentsInChildren<RectTransform>());
		player.tag = "Player";
		// Once the collider is tagged Player, one notice child appears, anchored at (0, 5).
		trigger.SendMessage("OnTriggerEnter", player);
		Assert.True(notice.GetComponentsInChildren<RectTransform>().Single().anchoredPosition == new Vector2(0f, 5f));
		// After the notice is switched off, entering again adds nothing, so each notice shows only
		// once.
		notice.SetNoticeOff();
		trigger.SendMessage("OnTriggerEnter", player);
		Assert.Empty(notice.GetComponentsInChildren<RectTransform>());
		UITutorialController tutorial = Scene.Inactive<UITutorialController>();
		tutorial.tutDialog = Scene.Make("Dialog");
		tutorial.btnClose = Scene.Add<Button>(tutorial.gameObject);
		Scene.Activate(tutorial);
		UIBtnSetObjectHide hide = Scene.Make("Hide", null, typeof(Button), typeof(UIBtnSetObjectHide)).GetComponent<UIBtnSetObjectHide>();
		hide.target = Scene.Make("Tip");
		UINoticeKey key = Scene.Add<UINoticeKey>();
		key.noticeObj = Scene.Make("Key");
		// The key's notice object is hidden by the first frame.
		Host.Step();
		Assert.False(key.noticeObj.activeSelf);
		// The close button stays hidden through the first 1.9 s and shows by 2.1 s.
		Host.Step(1.9f);
		Assert.False(tutorial.btnClose.gameObject.activeSelf);
		Host.Step(0.2f);
		Assert.True(tutorial.btnClose.gameObject.activeSelf);
		// Time and the in-time clock are stopped here so the click can be seen restoring both to
		// 1.
		Time.timeScale = 0f;
		game.clockInTime.localTimeScale = 0f;
		Scene.Click(tutorial.btnClose);
		Assert.False(tutorial.tutDialog.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, game.clockInTime.timeScale);
		Time.timeScale = 0f;
		// The hide button hides its target and also sets Time.timeScale back to 1.
		Scene.Click(hide);
		Assert.False(hide.target.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	// The sprite of a time object on that global clock, before its Start.
	static GameObject Timed(string key)
	{
		BaseTimeObjBehaviour obj = Scene.Add<BaseTimeObjBehaviour>();
		obj.timeline = obj.gameObject.AddComponent<Timeline>();
		obj.timeline.globalClockKey = key;
		// Stores the new sprite child as spriteObj and returns it.
		return obj.spriteObj = Scene.Make("Sprite", obj.gameObject);
	}

	/// <summary>
	/// Builds the game UI inactive so all its fields are filled before Scene.Activate wakes it.
	/// Each of the two time buttons gets its own Glow child.
	/// </summary>
	internal static GameUIController UI(params GameObject[] windows)
	{
		GameUIController ui = Scene.Inactive<GameUIController>();
		ui.uiWindows = windows;
		ui.btnTimeSlow = Scene.Add<UIBtnGlowEffect>(ui.gameObject);
		ui.btnTimeSlow.imgGrowObj = Scene.Make("Glow", ui.btnTimeSlow.gameObject);
		ui.btnTimeSpeedForward = Scene.Add<UIBtnGlowEffect>(ui.gameObject);
		ui.btnTimeSpeedForward.imgGrowObj = Scene.Make("Glow", ui.btnTimeSpeedForward.gameObject);
		return Scene.Activate(ui);
	}

	// A drag button over a camera at the origin, with a zone prefab, after the first frame.
	static UIBtnDragAreaClock DragButton(ETimeAreaClockType type)
	{
		// The drags read the game controller's clocks and the UI's button glows, so both are built
		// first.
		Scene.Sound();
		Scene.Game();
		UI();
		// The zone prefab is tagged AreaClock and registered under Zone. Its two materials are
		// separate instances so Assert.Same can tell which one is in use.
		GameObject prefab = Scene.Make("Zone", null, typeof(SphereCollider), typeof(MeshRenderer), typeof(FXAreaClock));
		prefab.tag = "AreaClock";
		FXAreaClock fx = prefab.GetComponent<FXAreaClock>();
		fx.mainRenderer = prefab.GetComponent<MeshRenderer>();
		fx.matNormal = new Material();
		fx.matHitOther = new Material();
		Host.RegisterPrefab("Zone", prefab);
		UIBtnDragAreaClock button = Scene.Add<UIBtnDragAreaClock>();
		button.areaClockType = type;
		button.areaClockPrefab = prefab;
		button.curUICamera = Scene.Add<Camera>();
		button.curUICanvas = Scene.Add<Canvas>();
		Host.Step();
		return button;
	}

	// A pointer at that x, halfway up a 1136x640 screen.
	static PointerEventData At(float x)
	{
		// x = 568 is the horizontal centre of that screen.
		return new PointerEventData { position = new Vector2(x, 320f) };
	}
}
