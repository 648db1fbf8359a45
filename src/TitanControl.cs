/*
 * A titan's jump, velocity and retarget; the tests expect them to come from the stage file.
 */
using UnityEngine;

public class TitanControl : MonoBehaviour {
	public float jump;
	public float velocity;
	public float retarget;
}
