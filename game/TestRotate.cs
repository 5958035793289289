/*
 * Spins the object about its own up axis at 45 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class TestRotate : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		transform.Rotate (Vector3.up, Time.deltaTime * 45);
	}
}
