/*
 * Starts the level's music looping at the background volume and spawns the hero. Each frame it
 * notices when the hero object is gone, counts the loss once, and spawns a replacement while more
 * than one life remains.
 */
using UnityEngine;

[System.Serializable]
public class LevelController : MonoBehaviour
{
	public GameObject hero;
	public AudioClip music;
	public AudioClip sndLevelUp;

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
			// heroLost is reset only by CreateHero, so a loss with no replacement is counted once
			// and never again.
			heroLost = true;
			GUISettingss.comingLives--;
			// comingLives drops on every loss, but lives drops only when a new hero is made; with
			// lives at 1 no hero is created.
			if (GUISettingss.lives > 1)
			{
				GUISettingss.lives--;
				CreateHero();
			}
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
