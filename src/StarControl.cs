/*
 * A star pickup: the first player collider to touch it adds one point and sends it upward, and it
 * is destroyed once it is 10 units above the camera.
 */
using UnityEngine;

public class StarControl : MonoBehaviour {
	/// <summary>
	/// Stops the same star from scoring twice.
	/// </summary>
	bool isTouched = false;
	public PlayerControl player;
	public GameObject camera;
	static Vector3 initialSpeed = new Vector3(20,20,0);
	static Vector3 decrSpeed = new Vector3(1,1,0);
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		if(isTouched){
			if(transform.position.y > camera.transform.position.y+10){
				// removed and disabled
				this.enabled = false;
				Destroy(this.gameObject);
				return;
			}
			
			Vector3 from = gameObject.rigidbody.velocity;
			// Each second takes (1,1,0) from the velocity, so the starting (20,20,0) is about
			// (19,19,0) after one second, not counting other forces.
			Vector3 to = from-decrSpeed*Time.deltaTime;
			gameObject.rigidbody.velocity = to;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		Debug.Log("Star OnTriggerEnter:"+other.tag);
		bool isMarioOrLuigi = false;
		// The player root and its head and body parts all count as a touch.
		if(other.gameObject.tag=="Player"){
			isMarioOrLuigi=true;
		}else if (other.gameObject.tag=="PlayerHead" || other.gameObject.tag=="PlayerBody"){
			isMarioOrLuigi=true;
		}
		if(isMarioOrLuigi && !isTouched){
			isTouched = true;
			gameObject.rigidbody.velocity = initialSpeed;
			player.CountUpScore();
		}
	}
}
