/*
 * Counts the player's points and writes each new total into the score_counter label.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	public Vector3 cameraOffset = new Vector3(0, 3, -10);
	public GameObject camera;
	public UILabel score_counter;
	int score = 0;

	public void CountUpScore () {
		score++;
		score_counter.text = score.ToString();
	}
}
