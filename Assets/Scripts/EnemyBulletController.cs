using UnityEngine;

[System.Serializable]
public class EnemyBulletController : MonoBehaviour {

	public float lifeTime;	// bullet cannot exist longer than this time
	public int damage;	// damage points
	public float speed; // bullet speed
	private float offsetTime;	// time of creation or restart
	private float timeCounter;	// time passed since creation
	private int bulletID;	// each bullet has its own ID to control number of enemy bullets
	private Detonator detonator;	// destruction effect
	private AudioSource soundComponent;	// sound component
	
	// Initialization
	public virtual void  Start () {
		string[] split;	// list of string names
		
		// setup bullet ID
		split = this.gameObject.name.Split( "_"[0] );	// separate name by symbol '_'
		
		// take the second value and set the integer id with it
		bulletID = int.Parse(split[1].Substring(0, split[1].IndexOf("(Clone)")));
		
		// initialize time
		offsetTime = Time.time;
		timeCounter = 0; // since the beginning
		
		// take some components from the object
		detonator = (Detonator)gameObject.GetComponent(typeof(Detonator));
		soundComponent = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
	}
	
	// Updating
	public virtual void  Update () {
		// update simulation pitch to match bullet sound pitch with the other's
		soundComponent.pitch = Time.timeScale;
		
		// try to move bullet
		transform.position +=
			transform.forward * Time.deltaTime * speed;
		
		// when lifetime is over destroy object
		timeCounter = Time.time - offsetTime;
		// Removal is timed only here, so a bullet that hit something is removed when lifeTime
		// ends.
		if(timeCounter >= lifeTime)
		{
			// distroy this object
			Destroy(this.gameObject);
		}
	}
	
	// Event when a collission occurs
	public virtual void  OnTriggerEnter ( Collider other  ){
		// depending on the object hit do something
		// enemy bullet destruction
		if(other.gameObject.name.IndexOf("heroBullet") != -1)
		{
			// destroy hero bullet, but not shield & laser
			Destroy (other.gameObject);
			
			// make explosion
			detonator.Explode(); // having detonator component
			soundComponent.volume = GUISettingss.volumeFX;
			soundComponent.Play();
			
			// move far away and wait for the end of time
			int farDistance = -10000;
			// Destroying the bullet now would stop the sound just started. It is moved out of play
			// and removed by the lifetime check.
			Vector3 farPosition = transform.position;
			farPosition.z = farDistance;
			transform.position = farPosition;
		}
		else if(other.gameObject.name.IndexOf("heroShield") != -1)
		{		
			// make explosion
			detonator.Explode(); // having detonator component
			soundComponent.volume = GUISettingss.volumeFX;
			soundComponent.Play();
			
			// move far away and wait for the end of time
			int farDistance = -10000;
			Vector3 farPosition = transform.position;
			farPosition.z = farDistance;
			transform.position = farPosition;
		}
		else if(other.gameObject.name.IndexOf("heroLaser") != -1)
		{		
			// make explosion
			detonator.Explode(); // having detonator component
			soundComponent.volume = GUISettingss.volumeFX;
			soundComponent.Play();
			
			// move far away and wait for the end of time
			int farDistance = -10000;
			Vector3 farPosition = transform.position;
			farPosition.z = farDistance;
			transform.position = farPosition;
		}
	}
}
