/*
 * Turns the object steadily about its own local Z axis.
 */
using UnityEngine;

[System.Serializable]
public partial class Rotatez : MonoBehaviour {
	public float rotationspeed;
	public Rotatez () {
		rotationspeed = 80;
	}
	public virtual void Update() {
		// Scaling by deltaTime gives a frame-rate-independent turn of minus 80 degrees per second
		// by default.
		transform.Rotate(0, 0, -Time.deltaTime * rotationspeed);
	}
}
