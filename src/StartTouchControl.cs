using UnityEngine;

public class StartTouchControl : MonoBehaviour {
	// Update is called once per frame
	void Update () {

		// A click or touch anywhere on the title screen goes to stage select.
		if (Input.GetMouseButtonDown(0))
		{
			Application.LoadLevel("StageSelect");
		}
	}
}
