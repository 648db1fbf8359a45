/*
 * Drives the game through the engine stub: each test loads a scene, runs frames or sends messages,
 * then reads labels, copies and saved values back. OpenStageSelect saves ClearedMax, loads the
 * stage select and runs one frame before collecting its buttons. Play saves one less than the
 * asked stage, so that stage is open, clicks its button and runs one Game frame. Touch hands a
 * star the collider of the first "(Clone)" copy of the given kind.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using static UnityEngine.GameObject;
using static UnityEngine.Object;
using Xunit;
using Trigger = StartBtnClickListener.Trigger;

// The tests share the engine, so they stand in one class, which runs them one at a time.
public class GameTests {
	public GameTests () {
		Scenes.Register();
	}

	static string Score () {
		return FindGameObjectWithTag("Score").GetComponent<UILabel>().text;
	}

	static GameObject[] Clones (string name) {
		return FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name + "(Clone)").ToArray();
	}

	static StageBtnClickListener[] OpenStageSelect (int clearedMax) {
		PlayerPrefs.SetInt("ClearedMax", clearedMax);
		Application.LoadLevel("StageSelect");
		Application.RunFrame();
		return FindObjectsOfType<StageBtnClickListener>();
	}

	static void Play (int stage) {
		OpenStageSelect(stage - 1).First(b => b.stageNum == stage).gameObject.SendMessage("OnClick");
		Application.RunFrame();
	}

	static void Touch (GameObject star, string by) {
		star.SendMessage("OnTriggerEnter", Clones(by)[0].collider);
	}

	/// <summary>
	/// OnPress starts only with true; OnHover, or a press on an OnClick button, starts nothing; a
	/// disabled button ignores even its own trigger, though SendMessage still reaches it.
	/// </summary>
	[Theory]
	[InlineData(Trigger.OnClick, "OnClick", null, true, true)]
	[InlineData(Trigger.OnPress, "OnPress", true, true, true)]
	[InlineData(Trigger.OnPress, "OnPress", false, true, false)]
	[InlineData(Trigger.OnClick, "OnHover", true, true, false)]
	[InlineData(Trigger.OnClick, "OnPress", true, true, false)]
	[InlineData(Trigger.OnClick, "OnClick", null, false, false)]
	public void StartButtonOpensStageSelectOnItsTriggerWhileEnabled (Trigger trigger, string message, object value, bool enabled, bool starts) {
		Application.LoadLevel("Title");
		StartBtnClickListener button = FindObjectsOfType<StartBtnClickListener>()[0];
		button.trigger = trigger;
		button.enabled = enabled;
		button.gameObject.SendMessage(message, value);
		Assert.Equal(starts ? "StageSelect" : "Title", Application.loadedLevelName);
	}

	[Fact]
	public void TouchOnTitleOpensStageSelect () {
		Application.LoadLevel("Title");
		Application.RunFrame();
		Assert.Equal("Title", Application.loadedLevelName);
		Application.RunFrame(true);
		Assert.Equal("StageSelect", Application.loadedLevelName);
	}

	[Fact]
	public void RowEnablesStagesUpToOneAfterTheClearedMax () {
		// ClearedMax 5 opens stages up to 6, so in Row2 (stages 5 to 8) only 5 and 6 are open,
		// each label showing its number.
		OpenStageSelect(5);
		Transform[] row = Find("Row2").transform.Cast<Transform>().ToArray();
		Assert.Equal(new[] { "5 5 True", "6 6 True", "7 7 False", "8 8 False" }, row.Select(b => b.FindChild("Label").gameObject.GetComponent<UILabel>().text
			+ " " + b.gameObject.GetComponent<StageBtnClickListener>().stageNum + " " + b.gameObject.collider.enabled));
		// ClearedMax -1 locks every stage, stage 1 included.
		Assert.DoesNotContain(OpenStageSelect(-1), b => b.gameObject.collider.enabled);
	}

	[Fact]
	public void EnabledStageButtonOpensThatStage () {
		OpenStageSelect(1).First(b => b.stageNum == 2).gameObject.SendMessage("OnClick");
		Assert.Equal("Game", Application.loadedLevelName);
		// currentNum is static, so the Game scene's new StageData still reports stage 2.
		Assert.Equal("stage2", Find("StageData").GetComponent<StageDataContainer>().Current());
	}

	[Fact]
	public void StageIsBuiltFromItsFile () {
		Play(1);
		string[] placed = new[] { "Floor", "Building", "Titan", "Player", "Goal", "Camera" }
			.SelectMany(Clones).Select(g => g.transform.position + " " + g.transform.localScale).ToArray();
		// Order is by kind, then by creation order, so the two buildings give the second and third
		// lines.
		Assert.Equal(new[] { "(100.0, -1.0, 0.0) (200.0, 2.0, 1.0)", "(30.0, 2.0, 0.0) (6.0, 4.0, 6.0)",
			"(60.0, 4.0, 0.0) (8.0, 8.0, 8.0)", "(90.0, 5.0, 0.0) (3.0, 10.0, 3.0)", "(8.0, 4.0, 0.0) (1.0, 1.0, 1.0)",
			"(160.0, 0.5, 0.0) (1.0, 1.0, 1.0)", "(8.0, 7.0, -10.0) (1.0, 1.0, 1.0)" }, placed);
		// Texture scale follows the object's x and y scale: the 200 by 2 floor's map2 gets (200,
		// 2), and the 8 by 8 building gets (8, 8).
		Assert.Equal(new Vector2(200, 2), Clones("Floor")[0].transform.FindChild("map2").gameObject.renderer.material.mainTextureScale);
		Assert.Equal(new Vector2(8, 8), Clones("Building")[1].renderer.material.mainTextureScale);
		TitanControl titan = Clones("Titan")[0].GetComponent<TitanControl>();
		Assert.Equal(new[] { 6.5f, 2f, 1.5f }, new[] { titan.jump, titan.velocity, titan.retarget });
		Assert.Equal(2, Find("StageData").GetComponent<StageDataContainer>().maxScore);
	}

	/// <summary>
	/// The player stands on the top, y + scaleY / 2, of the first building reaching zero or higher:
	/// -9 + 1 = -8 is skipped, 2 + 2 = 4 is used; with no buildings it stands at -1.
	/// </summary>
	[Theory]
	[InlineData("{\"y\":-9,\"scaleY\":2},{\"y\":2,\"scaleY\":4},{\"y\":9,\"scaleY\":2}", 4)]
	[InlineData("", -1)]
	public void FirstBuildingWithItsTopAtOrAboveZeroSetsTheBaseLine (string buildings, float baseLine) {
		File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "stage3.json"),
			"{\"titans\":[],\"stars\":[],\"buildings\":[" + buildings + "]}");
		Play(3);
		Assert.Equal(baseLine, Clones("Player")[0].transform.position.y);
	}

	[Theory]
	[InlineData("ja-JP", "星を集めてゴールを目指せ!")]
	[InlineData("en-US", "")]
	public void MessageIsShownOnlyInJapanese (string language, string message) {
		// systemLanguage reads this culture, and the setting stays for later tests.
		CultureInfo.CurrentUICulture = new CultureInfo(language);
		Play(1);
		Assert.Equal(message, FindGameObjectWithTag("Message").GetComponent<UILabel>().text);
	}

	[Fact]
	public void PlayerTouchCountsOnePointAStar () {
		Play(1);
		Touch(Clones("Star")[0], "Player");
		Assert.Equal("1", Score());
		Touch(Clones("Star")[1], "Player");
		Assert.Equal("2", Score());
	}

	[Fact]
	public void StarCountsOnceForThePlayerAndFliesUpUntilTenAboveTheCamera () {
		Play(1);
		GameObject star = Clones("Star")[0];
		// A titan's touch leaves the text null, and a second player touch on the same star adds
		// nothing.
		Touch(star, "Titan");
		Assert.Null(Score());
		Touch(star, "Player");
		Touch(star, "Player");
		Assert.Equal("1", Score());
		// The star must vanish in the very frame that starts with it more than 10 above the
		// camera, and within 1000 frames.
		for (int frame = 0; star && frame < 1000; frame++) {
			bool above = star.transform.position.y > Clones("Camera")[0].transform.position.y + 10;
			Application.RunFrame();
			Assert.Equal(above, !star);
		}
		Assert.False(star);
	}
}
