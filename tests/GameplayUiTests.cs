// Gameplay: result dialogs, how to play, small effects, tools, JSON and language.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.syderex.utils;
using KMLanguage;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayUiTests
{
	/// <summary>
	/// With three stars earned, the won dialog shows its stars at 0.3, 0.8 and 1.6 s and its last
	/// button by 2.2 s. The lost dialog's first button shows at 0.6 s, when two of its three
	/// buttons are active.
	/// </summary>
	[Fact]
	public void ResultDialogs_StarsAppearInTurnThenTheButtons()
	{
		Scene.Reset();
		Scene.Sound();
		Scene.Game().curStarCount = 3;
		UIDialogSucceed won = Scene.Inactive<UIDialogSucceed>();
		won.succeedStars = Kids(won, 3);
		won.dialogButtons = Kids(won, 3);
		UIDialogFailed lost = Scene.Inactive<UIDialogFailed>();
		lost.dialogButtons = Kids(lost, 3);
		Scene.Activate(won);
		Scene.Activate(lost);
		// When only steps forward, so the checks are ordered by time. Each one reads the clock
		// since reset, not since the previous check.
		Assert.Equal(0.3f, When(won.succeedStars[0]), 3);
		Assert.Equal(0.6f, When(lost.dialogButtons[0]), 3);
		Assert.Equal(2, lost.dialogButtons.Count(o => o.activeSelf));
		Assert.Equal(0.8f, When(won.succeedStars[1]), 3);
		Assert.Equal(1.6f, When(won.succeedStars[2]), 3);
		Assert.Equal(2.2f, When(won.dialogButtons[2]), 3);
	}

	/// <summary>
	/// Next goes to page 2 of 3 and shows only the middle page. Close then shows the pause window,
	/// stops time and ends play.
	/// </summary>
	[Fact]
	public void HowToPlay_NextTurnsPageCloseShowsPause()
	{
		Scene.Reset();
		Scene.Sound();
		GameController game = Scene.Game();
		GameObject pause = Scene.Make("Pause", null, typeof(CanvasGroup));
		pause.SetActive(false);
		GameplayTimeTests.UI(Scene.Make("HUD", null, typeof(CanvasGroup)), pause).winPause = pause;
		UIWindowHowToPlay help = HowToPlay();
		Scene.Click(help.btnNextPage);
		Assert.Equal("2 / 3", help.txtPageNum.text);
		Assert.Equal(new[] { false, true, false }, help.contentPages.Select(p => p.activeSelf));
		Scene.Click(help.btnClose);
		Assert.True(pause.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(game.isPlaying);
	}

	[Fact]
	public void HowToPlay_StopsAtPages1And3()
	{
		Scene.Reset();
		UIWindowHowToPlay help = HowToPlay();
		Scene.Click(help.btnNextPage);
		Scene.Click(help.btnNextPage);
		// On page 3 Next is disabled, and a further click leaves the page at 3. On page 1 Prev is
		// disabled and Next is enabled.
		Assert.False(help.btnNextPage.interactable);
		Scene.Click(help.btnNextPage);
		Assert.Equal("3 / 3", help.txtPageNum.text);
		Scene.Click(help.btnPrevPage);
		Scene.Click(help.btnPrevPage);
		Assert.False(help.btnPrevPage.interactable);
		Assert.True(help.btnNextPage.interactable);
		Scene.Click(help.btnPrevPage);
		Assert.Equal("1 / 3", help.txtPageNum.text);
		Scene.Click(help.btnNextPage);
		Scene.Click(help.btnNextPage);
		// Turning the window off and on resets it to page 1 with Prev disabled, even after moving
		// to page 3.
		help.gameObject.SetActive(false);
		help.gameObject.SetActive(true);
		Assert.Equal("1 / 3", help.txtPageNum.text);
		Assert.False(help.btnPrevPage.interactable);
		Assert.True(help.btnNextPage.interactable);
		Scene.Click(help.btnNextPage);
		Assert.Equal("2 / 3", help.txtPageNum.text);
	}

	[Fact]
	public void SmallEffects_ColourEmitterStopAndRealTime()
	{
		Scene.Reset();
		GameObject painted = Scene.Make("Painted", null, typeof(MeshFilter), typeof(ColorChanger));
		Mesh mesh = painted.GetComponent<MeshFilter>().mesh;
		// Four vertices give the colour changer a vertex 3 to write.
		mesh.vertices = new Vector3[4];
		painted.transform.position = new Vector3(3f, 4f, 0f);
		GameObject sparks = Scene.Make("Sparks", null, typeof(ParticleEmitter), typeof(StopEmittingAfterDelay));
		sparks.GetComponent<StopEmittingAfterDelay>().delay = 0.5f;
		Host.Step(0.25f);
		float s = Time.timeSinceLevelLoad, m = 5f / 3f;
		// Each channel is the absolute sine of the level time, scaled by 1, 0.45 and 1.2, plus the
		// offset m.
		Assert.True(mesh.colors[3] == new Color(Mathf.Abs(Mathf.Sin(s + m)), Mathf.Abs(Mathf.Sin(s * 0.45f + m)), Mathf.Abs(Mathf.Sin(s * 1.2f + m))));
		Host.Step(0.25f);
		// With a 0.5 s delay, the emitter still emits at 0.5 s and has stopped at 0.75 s.
		Assert.True(sparks.GetComponent<ParticleEmitter>().emit);
		Host.Step(0.25f);
		Assert.False(sparks.GetComponent<ParticleEmitter>().emit);
		Time.timeScale = 0f;
		Host.Step(0.5f);
		// With Time.timeScale at 0, a further 0.5 s frame still advances RealTime from 0.75 to
		// 1.25.
		Assert.Equal(1.25f, RealTime.time, 4);
	}

	[Fact]
	public void Tools_AddChildClearRandomItemGuiButton()
	{
		Scene.Reset();
		GameObject parent = Scene.Make("Parent");
		parent.layer = 5;
		parent.transform.position = Vector3.one;
		// AddChild parents the item under the parent, keeps the parent's position and copies its
		// layer 5.
		GameObject child = KMTools.AddChild(parent, Scene.Make("Item"));
		Assert.Same(parent.transform, child.transform.parent);
		Assert.True(child.transform.position == Vector3.one);
		Assert.Equal(5, child.layer);
		parent.transform.Clear();
		// The cleared children are only gone after a frame, leaving just the parent's own
		// transform.
		Host.Step();
		Assert.Single(parent.GetComponentsInChildren<Transform>());
		Assert.Equal("a", new List<string> { "a" }.RandomItem());
		List<int> digits = Enumerable.Range(0, 10).ToList();
		// Fifty picks from ten digits must not all be the same.
		Assert.True(Enumerable.Range(0, 50).Select(i => digits.RandomItem()).Distinct().Count() > 1);
		// At 2272x1280 the rect (100, 50, 200, 80) becomes (200, 100, 400, 160). The mouse at x =
		// 300 falls inside it, and its y of 1130 is 150 from the top, which is inside too.
		Host.SetScreen(2272, 1280);
		Host.SetMousePosition(new Vector3(300f, 1130f, 0f));
		Host.SetMouseButton(0, true);
		Assert.True(KMTools.GUIScaleButton(100f, 50f, 200f, 80f, "Go"));
		Host.SetScreen(2436, 1125);
		Assert.Equal(1.22f, KMTools.GetMultiScreenScale(), 2);
	}

	/// <summary>
	/// Landscape and portrait screens give the same doubled rect, so the base width and height swap
	/// with the orientation.
	/// </summary>
	[Theory]
	[InlineData(2272, 1280)]
	[InlineData(1280, 2272)]
	public void Tools_KMRectScalesAndSwapsBasesWhenPortrait(int width, int height)
	{
		Scene.Reset();
		Host.SetScreen(width, height);
		Rect r = KMTools.KMRect(100f, 50f, 200f, 80f);
		Assert.Equal("200 100 400 160", string.Join(" ", new[] { r.x, r.y, r.width, r.height }.Select(f => f.ToString("0.###"))));
	}

	/// <summary>
	/// Parsing keeps numbers as strings, so ToString quotes 5 and 1.5 and the escaped quote
	/// survives. The binary form starts with the Class tag, followed by an Int32 member count of 2.
	/// </summary>
	[Fact]
	public void Json_ParsesTextAndSerializesIt()
	{
		Scene.Reset();
		JSONNode node = JSON.Parse("{ \"n\": 5, \"list\": [1.5, \"a\\\"b\"] }");
		Assert.Equal("{\"n\":\"5\",\"list\":[\"1.5\",\"a\\\"b\"]}", node.ToString());
		BinaryReader read = Serialized(node);
		Assert.Equal(JSONBinaryTag.Class, (JSONBinaryTag)read.ReadByte());
		Assert.Equal(2, read.ReadInt32());
	}

	/// <summary>
	/// Plain data picks the int, float, double or bool tag from its text. "05" is not written as an
	/// int and falls back to the plain Value tag.
	/// </summary>
	[Theory]
	[InlineData("5", JSONBinaryTag.IntValue)]
	[InlineData("0.1", JSONBinaryTag.FloatValue)]
	[InlineData("3.14159265358979", JSONBinaryTag.DoubleValue)]
	[InlineData("true", JSONBinaryTag.BoolValue)]
	[InlineData("05", JSONBinaryTag.Value)]
	public void Json_DataWritesTheNarrowestTag(string text, JSONBinaryTag tag)
	{
		Scene.Reset();
		Assert.Equal(tag, (JSONBinaryTag)Serialized(new JSONData(text)).ReadByte());
	}

	/// <summary>
	/// Adding a Test component switches the service from French to English at once. After a frame,
	/// a Text from the registered Example/Text prefab is its child at its position.
	/// </summary>
	[Fact]
	public void Language_SetsEnglishAndPlacesTheText()
	{
		Scene.Reset();
		Host.RegisterPrefab("Example/Text", Scene.Make("Text", null, typeof(Text)));
		LanguageService.Instance.Language = new LanguageInfo("French");
		Test test = Scene.Add<Test>();
		test.transform.position = Vector3.one;
		Assert.Equal("English", LanguageService.Instance.Language.name);
		Host.Step();
		Text text = test.GetComponentsInChildren<Text>().Single();
		Assert.Same(test.transform, text.transform.parent);
		Assert.True(text.transform.position == Vector3.one);
	}

	static GameObject[] Kids(Component parent, int count)
	{
		return Enumerable.Range(0, count).Select(i => Scene.Make("Item" + i, parent.gameObject)).ToArray();
	}

	// Steps 0.1 s frames until the object shows, and gives the time then.
	static float When(GameObject obj)
	{
		// The cap of 50 frames ends the loop at 5 s if the object never shows.
		for (int i = 0; i < 50 && !obj.activeSelf; i++) Host.Step(0.1f);
		return Time.time;
	}

	static UIWindowHowToPlay HowToPlay()
	{
		// Builds the window inactive with three pages, its buttons and its text, then activates it
		// and steps one frame.
		UIWindowHowToPlay help = Scene.Inactive<UIWindowHowToPlay>();
		help.contentPages = Kids(help, 3);
		help.btnClose = Scene.Add<Button>(help.gameObject);
		help.btnPrevPage = Scene.Add<Button>(help.gameObject);
		help.btnNextPage = Scene.Add<Button>(help.gameObject);
		help.txtPageNum = Scene.Add<Text>(help.gameObject);
		Scene.Activate(help);
		Host.Step();
		return help;
	}

	static BinaryReader Serialized(JSONNode node)
	{
		MemoryStream stream = new MemoryStream();
		node.Serialize(new BinaryWriter(stream));
		// Rewinding the stream lets the reader start at the first written byte.
		stream.Position = 0;
		return new BinaryReader(stream);
	}
}
