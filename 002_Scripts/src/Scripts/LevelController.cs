using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelController : MonoBehaviour
{
	public GameObject hero;
	public AudioClip music;
	public AudioClip sndLevelUp;
	public float respawnTime = 1;

	private GameObject heroInstance;
	private bool heroLost;

	public virtual void Start()
	{
		Cursor.visible = GUISettingss.showtheCursor;
		GetComponent<AudioSource>().clip = music;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().volume = GUISettingss.volumeBG;
		GetComponent<AudioSource>().Play();
		CreateHero();
	}

	public virtual void Update()
	{
		// the hero's detonator destroys it after it explodes
		if (heroInstance == null && !heroLost)
		{
			heroLost = true;
			GUISettingss.comingLives--;
			StartCoroutine(NextHero());
		}
	}

	public virtual IEnumerator NextHero()
	{
		yield return new WaitForSeconds(respawnTime);
		if (GUISettingss.comingLives > 0)
		{
			GUISettingss.lives--;
			CreateHero();
		}
	}

	public virtual void CreateHero()
	{
		heroInstance = Instantiate(hero, hero.transform.position, hero.transform.rotation);
		heroLost = false;
	}

	public virtual void PlaySound(AudioClip clip)
	{
		GetComponent<AudioSource>().PlayOneShot(clip, GUISettingss.volumeFX);
	}

	public virtual void PlayLevelUpSound()
	{
		PlaySound(sndLevelUp);
	}
}
