using UnityEngine;

// The picked stage outlives each scene's StageData object; cleared stages and high scores are saved data.
public class StageDataContainer : MonoBehaviour {
	public static int currentNum = 1;
	public int maxScore;
	public int highestScore;

	public string Current () {
		return "stage" + currentNum;
	}

	public int CurrentNum () {
		return currentNum;
	}

	public void SetMaxScore (int score) {
		maxScore = score;
	}

	public void loadHighestScoreAsync () {
		highestScore = PlayerPrefs.GetInt("HighestScore" + currentNum, 0);
	}

	public int ClearedMax () {
		return PlayerPrefs.GetInt("ClearedMax", 0);
	}
}
