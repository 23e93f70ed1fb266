// Stand-in for the Detonator explosion package: Explode() marks the explosion and the object is destroyed
// destroyTime seconds later; the effect itself is not drawn.
using UnityEngine;

public class Detonator : MonoBehaviour
{
	public float destroyTime = 7f;
	public bool exploded;
	float explodedAt;

	public void Explode()
	{
		if (exploded) return;
		exploded = true;
		explodedAt = Time.time;
	}

	void Update()
	{
		if (exploded && Time.time - explodedAt >= destroyTime) Destroy(gameObject);
	}
}
