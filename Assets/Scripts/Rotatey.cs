/*
 * Turns the object steadily about its own local Y axis.
 */
using UnityEngine;

[System.Serializable]
public partial class Rotatey : MonoBehaviour {
	public float rotationspeed;
	public Rotatey () {
		rotationspeed = 80;
	}
	public virtual void Update() {
		// Scaling by deltaTime gives a frame-rate-independent turn of minus 80 degrees per second
		// by default.
		transform.Rotate(0, -Time.deltaTime * rotationspeed ,0);
	}
}
