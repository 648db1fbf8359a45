/*
 * On OnClick, saves its stageNum as the current stage and loads Game.
 */
using UnityEngine;

public class StageBtnClickListener : MonoBehaviour {
	public int stageNum;

	void OnClick () {
		StageDataContainer.currentNum = stageNum;
		Application.LoadLevel("Game");
	}
}
