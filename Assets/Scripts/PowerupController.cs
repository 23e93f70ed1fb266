/*
 * Makes this object a randomly chosen powerup of six types, plays that type's sound and tints the
 * second material of the first child renderer. It then spins and moves toward negative z until it
 * passes GUISettingss.verLimit and is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class PowerupController : MonoBehaviour {
	
	public int powerupType;
	public AudioClip[] sndPowerUps;
	
	void Start () 
	{
		// Integer Random.Range excludes the maximum, so types are 0 to 5. Types 0 and 1 use clip
		// 0, types 2 and 3 use clip 1, and types 4 and 5 use clips 2 and 3.
		powerupType = Random.Range(0, 6);
		if(powerupType < 2)
		{
			GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
			GetComponent<AudioSource>().PlayOneShot(sndPowerUps[0]);
			((GetComponentInChildren(typeof(Renderer))) as Renderer).materials[1].color = (powerupType == 0) ? Color.blue : Color.cyan;
		}
		else if(powerupType < 4)
		{
			GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
			GetComponent<AudioSource>().PlayOneShot(sndPowerUps[1]);
			((GetComponentInChildren(typeof(Renderer))) as Renderer).materials[1].color = (powerupType == 2) ? Color.red : Color.yellow;
		}
		else
		{
			GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
			GetComponent<AudioSource>().PlayOneShot(sndPowerUps[powerupType - 2]);
			((GetComponentInChildren(typeof(Renderer))) as Renderer).materials[1].color = (powerupType == 4) ? Color.green : Color.white;		
		}
	}
	
	void Update () 
	{
		// Spins 500 degrees per second around world up and moves 15 units per second along
		// negative z.
		transform.Rotate(Vector3.up * Time.deltaTime * 500, Space.World);
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - Time.deltaTime * 15);
		if(transform.position.z < -GUISettingss.verLimit){ Destroy(gameObject); }
	}
}
