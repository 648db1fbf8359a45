/*
 * Fills a row with four stage buttons labelled baseNum+1 to baseNum+4 and gives each click
 * listener its stage number. Start passes the StageDataContainer from the "StageData" object to
 * initialize, and only stages up to one past the highest cleared stage receive working colliders.
 */
using UnityEngine;


public class StageRowController : MonoBehaviour {
	public int baseNum = 0;
	public GameObject stageBtnPrefab;
	public string labelName = "Label";
	// Use this for initialization
	void Start () {	
		initialize(GameObject.Find("StageData").GetComponent<StageDataContainer>());
	}
	
	// Update is called once per frame
	void Update () {	
	}

	
	/// <summary>
	/// The collider is on only when stageNum is at most enabledStageMax; with baseNum 4 and a
	/// maximum of 6, stages 5 and 6 are on and 7 and 8 are off.
	/// </summary>
	void updateStatus(GameObject[] stageArray,int baseNum,int enabledStageMax){
		for(int j=1;j<5;j++){
			int stageNum = j+baseNum;
			if(stageNum > enabledStageMax){
				stageArray[j-1].collider.enabled = false;
			}else{
				stageArray[j-1].collider.enabled = true;
			}
			Debug.Log("initialized stage button:"+stageNum+",position"+stageArray[j-1].transform.localPosition+", enabled?"+stageArray[j-1].collider.enabled+ ", clearedStageMax:"+enabledStageMax);
		}
		
	}
	
	public void initialize(StageDataContainer stageData){
		// The buttons are kept so their colliders can be set after all four exist.
		GameObject[] stageArray=new GameObject[4];

		for(int i=1;i<5;i++){
			GameObject stageBtn = Instantiate(stageBtnPrefab) as GameObject;
			// ボタンの状態更新用にオブジェクトの配列が欲しい
			stageArray[(i-1)]=stageBtn;

			// Buttons stay unclickable until updateStatus turns them on.
			stageBtn.collider.enabled = false;
			stageBtn.transform.parent = transform;
			stageBtn.transform.localPosition = new Vector3 (0, 0, 0);
			stageBtn.transform.localRotation=Quaternion.Euler(0,0,0);
			GameObject label = stageBtn.transform.FindChild(labelName).gameObject;
			UILabel lb = label.GetComponent<UILabel>();
			lb.text = (baseNum+i).ToString();
			
			StageBtnClickListener clickListener = stageBtn.GetComponent<StageBtnClickListener>();
			clickListener.stageNum = baseNum+i;
		}
		// A negative ClearedMax skips the update, so every button stays off; a ClearedMax of 0
		// unlocks stage 1 only.
		if(stageData.ClearedMax() >= 0){
			updateStatus(stageArray,baseNum,stageData.ClearedMax()+1);
		}

	}
	

	
}
