// The start: lays out the game's scenes in code, the way their scene files would, and plays the player's
// part. Arguments: [stage] [cleared] [touch].
using System.Linq;
using UnityEngine;
using static System.Console;
using static UnityEngine.GameObject;
using static UnityEngine.Object;

/// <summary>
/// Each method lays out one scene; AddComponent runs Awake at once, so a component's Awake sees
/// only objects made above it.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Must run before Application.LoadLevel, which throws for a name missing from this table.
	/// </summary>
	public static void Register () {
		Application.levels["Title"] = Title;
		Application.levels["StageSelect"] = StageSelect;
		Application.levels["Game"] = Game;
	}

	/// <summary>
	/// Prefabs stay out of Find, tag lookups and frames; only their "(Clone)" copies act in the
	/// scene.
	/// </summary>
	static GameObject Prefab (string name) {
		return new GameObject(name) { isPrefab = true };
	}

	static void Title () {
		new GameObject("StartButton").AddComponent<StartBtnClickListener>().gameObject.AddComponent<Collider>();
		new GameObject("Background").AddComponent<StartTouchControl>();
		new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
	}

	static void StageSelect () {
		new GameObject("StageData").AddComponent<StageDataContainer>();
		// Its Label child is copied along with each button, so every copy has its own label.
		GameObject button = Prefab("StageButton");
		button.AddComponent<StageBtnClickListener>();
		button.AddComponent<Collider>();
		new GameObject("Label").AddComponent<UILabel>().transform.parent = button.transform;
		// Row2 gets baseNum 4; the tests read its buttons as stages 5 to 8.
		for (int row = 0; row < 2; row++) {
			StageRowController controller = new GameObject("Row" + (row + 1)).AddComponent<StageRowController>();
			controller.baseNum = row * 4;
			controller.stageBtnPrefab = button;
		}
	}

	static void Game () {
		// A fresh StageData for this scene; the picked stage survives the load only because
		// currentNum is static.
		new GameObject("StageData").AddComponent<StageDataContainer>();
		new GameObject("ScoreLabel") { tag = "Score" }.AddComponent<UILabel>();
		new GameObject("MessageLabel") { tag = "Message" }.AddComponent<UILabel>();
		StageRenderer stage = new GameObject("Stage").AddComponent<StageRenderer>();
		stage.floorPrefab = Prefab("Floor");
		new GameObject("map2").AddComponent<Renderer>().transform.parent = stage.floorPrefab.transform;
		stage.buildingPrefab = Prefab("Building").AddComponent<Renderer>().gameObject;
		// The colliders let a star's OnTriggerEnter be handed a titan or the player; RunFrame
		// moves the star's Rigidbody by its velocity.
		stage.titanPrefab = Prefab("Titan").AddComponent<TitanControl>().gameObject;
		stage.titanPrefab.AddComponent<Collider>();
		stage.playerPrefab = Prefab("Player").AddComponent<PlayerControl>().gameObject;
		stage.playerPrefab.AddComponent<Collider>();
		stage.starPrefab = Prefab("Star").AddComponent<StarControl>().gameObject;
		stage.starPrefab.AddComponent<Rigidbody>();
		stage.starPrefab.AddComponent<Collider>();
		stage.goalPrefab = Prefab("Goal");
		stage.cameraPrefab = Prefab("Camera");
	}
}

public static class Program {
	/// <summary>
	/// The tests expect stages up to ClearedMax + 1 to be open, so "3 2" plays stage 3 and "4 2"
	/// stops as locked.
	/// </summary>
	static void Main (string[] args) {
		int stage = args.Length > 0 ? int.Parse(args[0]) : 1;
		PlayerPrefs.SetInt("ClearedMax", args.Length > 1 ? int.Parse(args[1]) : 0);
		Scenes.Register();
		Application.LoadLevel("Title");
		Application.RunFrame();
		// A frame with the mouse button down stands for tapping the background; otherwise the
		// start button gets OnClick directly.
		if (args.Contains("touch")) {
			Application.RunFrame(true);
		} else {
			Find("StartButton").SendMessage("OnClick");
		}
		WriteLine("== " + Application.loadedLevelName);
		Application.RunFrame();
		GameObject picked = null;
		// A disabled collider marks a locked button.
		foreach (StageBtnClickListener button in FindObjectsOfType<StageBtnClickListener>()) {
			WriteLine("Stage " + button.stageNum + (button.gameObject.collider.enabled ? ": enabled" : ": locked"));
			if (button.stageNum == stage) picked = button.gameObject;
		}
		if (!picked.collider.enabled) {
			WriteLine("Stage " + stage + " is locked.");
			return;
		}
		picked.SendMessage("OnClick");
		WriteLine("== " + Application.loadedLevelName);
		Application.RunFrame();
		// Instantiate adds "(Clone)" only to a copy's root, so this lists placed objects, not
		// prefabs, scene objects or children of copies.
		foreach (Transform t in FindObjectsOfType<Transform>().Where(t => t.gameObject.name.EndsWith("(Clone)"))) {
			WriteLine(t.gameObject.name + " at " + t.position);
		}
		// The tests expect the text to stay null until the player's first star, so an empty score
		// prints first.
		UILabel score = FindGameObjectWithTag("Score").GetComponent<UILabel>();
		WriteLine("Score: " + score.text + ", message: " + FindGameObjectWithTag("Message").GetComponent<UILabel>().text);
		StarControl[] stars = FindObjectsOfType<StarControl>();
		// Per the tests, a titan's touch scores nothing, and the player scores once per star.
		stars[0].gameObject.SendMessage("OnTriggerEnter", Find("Titan(Clone)").collider);
		WriteLine("A titan touched a star. Score: " + score.text);
		foreach (StarControl star in stars) {
			star.gameObject.SendMessage("OnTriggerEnter", Find("Player(Clone)").collider);
			WriteLine("The player touched a star. Score: " + score.text);
		}
		int frames = 0;
		// The tests expect a touched star to vanish once it is more than 10 above the camera; the
		// cap ends the loop if some star never does.
		for (; FindObjectsOfType<StarControl>().Length > 0 && frames < 10000; frames++) Application.RunFrame();
		WriteLine("Stars left after " + frames + " frames: " + FindObjectsOfType<StarControl>().Length);
	}
}
