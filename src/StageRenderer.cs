/*
 * Builds the stage scene from a JSON text resource. Start finds the StageDataContainer on the
 * "StageData" object, loads the resource named by its Current() and maps the text into StageData
 * with LitJson. The root fields place and scale the floor, and each building, titan and star entry
 * creates one prefab at its position and scale. A baseline taken from the building tops sets the
 * player's spawn height and the camera's height. The player, camera, score label and stars are
 * then linked, the star count becomes the maximum score, and the highest score is loaded.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class PrefabData{
	public float x =0;
	public float y =0;
	public float z =0;
	public float scaleX;
	public float scaleY;
	public float scaleZ;
	public PrefabData(){}
}

[System.Serializable]
public class TitanData{
	public float x =0;
	public float y =0;
	public float z =0;
	public float scaleX;
	public float scaleY;
	public float scaleZ;
	public float jump;
	public float velocity;
	public float retarget;
	public TitanData(){}
}


[System.Serializable]
public class StageData:PrefabData{
	public PrefabData[] buildings;
	public TitanData[] titans;
	public PrefabData[] stars;
	public int version;
	public string message;
	public StageData(){
	}
}

public class StageRenderer : MonoBehaviour {
	public GameObject playerPrefab;
	public GameObject buildingPrefab;
	public GameObject titanPrefab;
	public GameObject starPrefab;
	public GameObject floorPrefab;
	public GameObject goalPrefab;
	public GameObject cameraPrefab;
	public Texture floor;
	public Texture background;
	public float playerInitialX = 8;
	// Use this for initialization
	void Start () {	
		StageDataContainer stageDataContainer = GameObject.Find("StageData").GetComponent<StageDataContainer>();

		string str = read(stageDataContainer.Current());
		Debug.Log("StageJSON:"+str);
		Debug.Log("CurrentGravity: "+Physics.gravity.ToString());
		// buildings, titans and stars must all be present, because Start loops over each array.
		StageData stageData = JsonMapper.ToObject<StageData>(str); 

		// 地形を生成する
		GameObject floorObj = Instantiate(floorPrefab) as GameObject;
		Debug.Log("Floor lossyScale:"+floorObj.transform.lossyScale);
		floorObj.transform.localScale = new Vector3(stageData.scaleX,stageData.scaleY,stageData.scaleZ);
		floorObj.transform.position = new Vector3(stageData.x,stageData.y,stageData.z);

		GameObject floorMap = floorObj.transform.FindChild("map2").gameObject;
		// Tiling follows the floor scale, so a scaleX of 50 repeats the texture 50 times across
		// it.
		floorMap.renderer.material.mainTextureScale = new Vector2(stageData.scaleX,stageData.scaleY);

		// -1 marks the baseline as unset.
		float baseLine = -1.0f;
		foreach(PrefabData data in stageData.buildings){
			GameObject building = Instantiate(buildingPrefab) as GameObject;
			Debug.Log("Building lossyScale:"+building.transform.lossyScale);

			building.renderer.material.mainTextureScale = new Vector2(data.scaleX,data.scaleY);
			
			building.transform.localScale = new Vector3(data.scaleX,data.scaleY,data.scaleZ);
			building.transform.position = new Vector3(data.x,data.y,data.z); // プレファブサイズの半分足してやらんとあたり判定わからんくなる
			if(baseLine<0.0f){
				// For example, y 2 with scaleY 4 gives 4. The -1 marker is replaced only while the
				// value is negative, so the first building whose top is not below zero fixes the
				// baseline.
				baseLine = data.y+data.scaleY/2.0f;
			}
		}

		foreach(TitanData data in stageData.titans){
			GameObject titan= Instantiate(titanPrefab) as GameObject;
			TitanControl titanControl= titan.GetComponent<TitanControl>();
			Debug.Log("Titan lossyScale:"+titan.transform.lossyScale);
			titan.transform.localScale = new Vector3(data.scaleX,data.scaleY,data.scaleZ);
			titan.transform.position = new Vector3(data.x,data.y,data.z);
			titanControl.retarget = data.retarget;
			titanControl.jump = data.jump;
			titanControl.velocity = data.velocity;
		}
		
		// プレイヤーの生成
		GameObject playerObj = Instantiate(playerPrefab) as GameObject;
		playerObj.tag = "Player";
		// With no buildings the baseline stays -1.
		playerObj.transform.position = new Vector3(this.playerInitialX,baseLine,0);
		PlayerControl playerctrl = playerObj.GetComponent<PlayerControl>();

		// Each star is worth one point, so the star count is the maximum score.
		stageDataContainer.SetMaxScore(stageData.stars.Length);

		//ゴールの配置
		GameObject goal = Instantiate(goalPrefab) as GameObject;
		// x is derived from the floor's x, so a stage x of 100 gives 160; y is half the goal's own
		// scale height.
		goal.transform.position = new Vector3(
			stageData.x*2-40,
			goal.transform.localScale.y/2,
			0
			);

		//カメラの生成
		GameObject camera = Instantiate(cameraPrefab) as GameObject;
		Vector3 pos = camera.transform.position;
		// The camera starts at the player's spawn plus the player's cameraOffset; z uses only the
		// offset because the player spawns at z 0.
		pos.y = playerctrl.cameraOffset.y + baseLine;
		pos.x = playerctrl.cameraOffset.x + playerInitialX;
		pos.z = playerctrl.cameraOffset.z;
		camera.transform.position = pos;
		// PlayerControl receives the camera and the label it writes the score to.
		playerctrl.camera = camera;
		playerctrl.score_counter = GameObject.FindGameObjectWithTag("Score").GetComponent<UILabel>();

		// Any other system language leaves the message empty.
		if(Application.systemLanguage==SystemLanguage.Japanese){
			GameObject.FindGameObjectWithTag("Message").GetComponent<UILabel>().text = stageData.message;
		}else{
			GameObject.FindGameObjectWithTag("Message").GetComponent<UILabel>().text = string.Empty;
		}

		foreach(PrefabData data in stageData.stars){
			GameObject star= Instantiate(starPrefab) as GameObject;
			Debug.Log("Star lossyScale:"+star.transform.lossyScale);
			star.transform.localScale = new Vector3(data.scaleX,data.scaleY,data.scaleZ);
			star.transform.position = new Vector3(data.x,data.y,data.z);
			StarControl starControl = star.GetComponent<StarControl>();
			// Each star needs the player to add to the score and the camera to know when to
			// destroy itself.
			starControl.player = playerctrl;
			starControl.camera = camera;

		}

		stageDataContainer.loadHighestScoreAsync();

		if(GoogleAnalytics.instance){
			GoogleAnalytics.instance.LogScreen("GameScreen:"+stageDataContainer.CurrentNum().ToString());
		}
		
	}

	// Update is called once per frame
	void Update () {
	}

	public string read(string fileName) {
		// The name has no extension; if no TextAsset exists under Resources, the cast gives null
		// and reading .text throws.
		TextAsset astData = (TextAsset)Resources.Load(fileName,  typeof(TextAsset));
		return astData.text;
	}
}
