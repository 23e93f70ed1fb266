/*
 * Moves a bullet along its forward axis at speed units per second and destroys it lifeTime seconds
 * after Start.
 */
using UnityEngine;

[System.Serializable]
public class HeroBulletController : MonoBehaviour
{
	public float lifeTime;
	public int damage;
	public float speed;
    private float offsetTime;
    private float timeCounter;

    // Use this for initialization
    public void Start()
    {
        offsetTime = Time.time;
        timeCounter = 0;
        transform.LookAt(transform.position + transform.forward*5000);
    }
    
    // Update is called once per frame
    public void Update()
    {
        transform.Translate(transform.forward*Time.deltaTime*speed, Space.World);
        // Counts elapsed seconds since Start.
        timeCounter = Time.time - offsetTime;
        if(timeCounter >= lifeTime)
            Destroy(gameObject);
    }
}
