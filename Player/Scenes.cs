// The engine's part of Blast's five scenes: the objects, prefabs and names the scripts look up, with the
// field values a designer sets in the Unity editor. Art and sound are blank placeholders made here.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Pairs each of the five scene names with the method that builds that scene's objects.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Intro", Intro);
		Engine.RegisterScene("Game", Game);
		Engine.RegisterScene("Settings", Settings);
		Engine.RegisterScene("Scores", Scores);
		Engine.RegisterScene("About", About);
	}

	/// <summary>
	/// Makes a silent mono clip at 44100 Hz. Its sample count is seconds × 44100, truncated to an
	/// int, so Clip("shot", 0.2f) gets 8820 samples and a length of about 0.2 s.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }
	/// <summary>
	/// A named 1×1 texture; only the name is set here, and no pixels are written.
	/// </summary>
	static Texture2D Texture(string name) { return new Texture2D(1, 1) { name = name }; }
	static GUISkin Skin(string name) { return new GUISkin { name = name }; }
	static Material Material(string name, Color color) { return new Material { name = name, color = color }; }

	/// <summary>
	/// Shorthand for AddComponent, so that each component setup reads as one call.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }
	/// <summary>
	/// Creates an object named name and hangs it under parent's transform. It is used for the
	/// hero's Nave and its two engines, and for the powerup's Model.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
	/// <summary>
	/// Adds a Collider and sets its radius. The radii used here run from 1 for the bullets up to 22
	/// for the hero's laser.
	/// </summary>
	static Collider Collider(GameObject go, float radius) { Collider c = Add<Collider>(go); c.radius = radius; return c; }

	/// <summary>
	/// Builds a Navigation object with its four skins. Game, Settings, Scores and About each call
	/// this and Intro does not, so every scene but Intro gets its own copy.
	/// </summary>
	static void Navigation()
	{
		GUINavegation nav = Add<GUINavegation>(new GameObject("Navigation"));
		nav.skinleft = Skin("left");
		nav.skincenter = Skin("center");
		nav.skinright = Skin("right");
		nav.skinalone = Skin("alone");
	}

	static void Intro()
	{
		// The intro is a single object holding a 3-second clip on its AudioSource and the
		// PlayIntroSound script, set to AppStore.Free.
		GameObject intro = new GameObject("Intro");
		Add<AudioSource>(intro).clip = Clip("intro", 3);
		PlayIntroSound play = Add<PlayIntroSound>(intro);
		play.appStore = AppStore.Free;
		play.skinrest = Skin("rest");
		play.CustomText = new GUIStyle();
	}

	static void Game()
	{
		GameObject camera = new GameObject("Main Camera");
		Add<Camera>(camera);
		// The camera is 100 units up the y axis and turned 90 degrees about x, so it faces
		// straight down onto the y = 0 plane that the hero starts on.
		camera.transform.position = new Vector3(0, 100, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);

		// One Manager object holds both controllers and an AudioSource that is given no clip.
		GameObject manager = new GameObject("Manager");
		EnemiesController enemies = Add<EnemiesController>(manager);
		LevelController level = Add<LevelController>(manager);
		Add<AudioSource>(manager);
		// Each Enemy(number, score) call sets health to number, so these three have health 1, 2
		// and 3 and are worth 100, 150 and 200 points.
		enemies.enemies = new GameObject[] { Enemy(1, 100), Enemy(2, 150), Enemy(3, 200) };
		enemies.powerupEnemy = PowerupEnemy();
		enemies.chanceFactor = 3;
		enemies.timeInterval = 3;
		enemies.enemyFallLimit = 2;
		enemies.maxHozMove = 12;
		enemies.maxVerMove = 3;
		enemies.maxVertLimit = 24;
		enemies.speed = 6;
		enemies.waitTime = 0.4f;
		// level.hero is the prefab returned by Hero, with its bullet, shield and laser prefabs
		// already set on it.
		level.hero = Hero();
		level.music = Clip("music", 120);
		level.sndLevelUp = Clip("levelUp", 2);

		GameObject gui = new GameObject("GUI");
		GUIGame game = Add<GUIGame>(gui);
		// The GUI's AudioSource gets a koin clip, and game.Koin below gets a second, separate clip
		// with the same name and length.
		Add<AudioSource>(gui).clip = Clip("koin", 1);
		game.heroImg = Texture("heroIcon");
		game.scoreStyle = new GUIStyle();
		game.levelStyle = new GUIStyle();
		game.gameStyle = new GUIStyle();
		game.Koin = Clip("koin", 1);
		game.instKeybo = Texture("instructionsKeyboard");
		game.instMouse = Texture("instructionsMouse");
		game.instMobile = Texture("instructionsMobile");
		game.buttonText = Texture("fireButton");
		game.buttonDown = Texture("fireButtonDown");
		game.stickBase = Texture("stickBase");
		game.stickHead = Texture("stickHead");
		game.skinRest = Skin("rest");
		game.gothicFont = new Font { name = "gothic" };
		Navigation();
	}

	static GameObject Hero()
	{
		GameObject hero = new GameObject("hero");
		// The hero starts 40 units down the z axis, in front of the point the camera looks down
		// on.
		hero.transform.position = new Vector3(0, 0, -40);
		HeroController control = Add<HeroController>(hero);
		Add<AudioSource>(hero);
		Add<Detonator>(hero);
		Collider(hero, 3);
		// Nave carries the ship's mesh and the fighter material; its transform is handed to
		// control.Nave below.
		GameObject nave = Child(hero, "Nave");
		Add<MeshRenderer>(nave).sharedMaterial = Material("fighter", Color.white);
		Add<ParticleEmitter>(Child(hero, "EngineRight"));
		Add<ParticleEmitter>(Child(hero, "EngineLeft"));
		// All three come from HeroBullet(name, lifeTime, speed, radius) with damage 1. The bullet
		// lives 1.5 s at speed 100 with radius 1, the shield 10 s at speed 0 with radius 7, and
		// the laser 0.7 s at speed 0 with radius 22.
		control.bullet = HeroBullet("heroBullet", 1.5f, 100, 1);
		control.shield = HeroBullet("heroShield", 10, 0, 7);
		// The Rotatez is added to the shield prefab that HeroBullet returned.
		control.shield.AddComponent<Rotatez>().rotationspeed = 80;
		control.laser = HeroBullet("heroLaser", 0.7f, 0, 22);
		control.sndExplosion = Clip("heroExplosion", 2);
		// Four shot sounds in this order. The laser's clip is 0.7 s, matching the laser's
		// lifeTime; the other three are 0.2 s.
		control.sndShots = new AudioClip[] { Clip("shot", 0.2f), Clip("tripleShot", 0.2f), Clip("spreadShot", 0.2f), Clip("laserShot", 0.7f) };
		control.sndPowerUp = Clip("powerUp", 1);
		control.sndPowerDown = Clip("powerDown", 1);
		control.health = 5;
		control.horLimit = 65;
		control.verLimit = 58;
		control.movSpeed = 40;
		control.fireFrequency = 0.3f;
		control.fireType = 1;
		control.powerupTimeLimit = 10;
		control.maxRotAngle = 30;
		control.rotInc = 3;
		control.maxTiltAngle = 30;
		control.tiltInc = 3;
		control.Nave = nave.transform;
		// Six designs, each a new material: design0 white, then red, blue, green, yellow and cyan,
		// so valid indices are 0 to 5.
		control.Designs = new Material[] { Material("design0", Color.white), Material("design1", Color.red), Material("design2", Color.blue),
			Material("design3", Color.green), Material("design4", Color.yellow), Material("design5", Color.cyan) };
		return Engine.Prefab(hero);
	}

	/// <summary>
	/// Builds a named bullet prefab from the three values given; damage is 1 for every caller.
	/// </summary>
	static GameObject HeroBullet(string name, float lifeTime, float speed, float radius)
	{
		GameObject bullet = new GameObject(name);
		HeroBulletController control = Add<HeroBulletController>(bullet);
		control.lifeTime = lifeTime;
		control.speed = speed;
		control.damage = 1;
		Collider(bullet, radius);
		return Engine.Prefab(bullet);
	}

	/// <summary>
	/// number sets both the name suffix and the health. Each call builds its own EnemyBullet prefab
	/// and its own clips, so the three enemies share none of them.
	/// </summary>
	static GameObject Enemy(int number, int score)
	{
		GameObject enemy = new GameObject("enemy_" + number);
		EnemyController control = Add<EnemyController>(enemy);
		Add<AudioSource>(enemy);
		Add<Detonator>(enemy);
		Add<Animation>(enemy);
		Collider(enemy, 2.5f);
		control.bullet = EnemyBullet();
		control.sndExplosion = Clip("enemyExplosion", 1);
		control.sndFlight = Clip("enemyFlight", 1);
		control.sndShot = Clip("enemyShot", 0.3f);
		control.sndSlide = Clip("enemySlide", 0.3f);
		control.health = number;
		control.score = score;
		control.initialSpeed = 30;
		control.fallSpeed = 30;
		control.speedIncFactor = 2;
		control.angleStep = 2;
		control.angleSpeed = 60;
		// Seven route indices, 0 through 6.
		control.dropFlightRoutes = new int[] { 0, 1, 2, 3, 4, 5, 6 };
		control.fireFrequency = 1;
		control.shootingAngle = 30;
		return Engine.Prefab(enemy);
	}

	static GameObject EnemyBullet()
	{
		// Each call builds a new prefab, but every one of them is named enemyBullet_1.
		GameObject bullet = new GameObject("enemyBullet_1");
		EnemyBulletController control = Add<EnemyBulletController>(bullet);
		Add<AudioSource>(bullet).clip = Clip("bulletExplosion", 0.5f);
		Add<Detonator>(bullet);
		Collider(bullet, 1);
		control.lifeTime = 4;
		control.damage = 1;
		control.speed = 40;
		return Engine.Prefab(bullet);
	}

	/// <summary>
	/// Set up like an enemy but with EnemyPController and no Animation component. It has health 1,
	/// is worth 300 points, and gets a powerup prefab of its own from Powerup.
	/// </summary>
	static GameObject PowerupEnemy()
	{
		GameObject enemy = new GameObject("enemy_p");
		EnemyPController control = Add<EnemyPController>(enemy);
		Add<AudioSource>(enemy);
		Add<Detonator>(enemy);
		Collider(enemy, 2.5f);
		control.bullet = EnemyBullet();
		control.powerUp = Powerup();
		control.sndFlight = Clip("purpleFlight", 1);
		control.sndExplosion = Clip("purpleExplosion", 1);
		control.health = 1;
		control.score = 300;
		control.initialSpeed = 30;
		control.fallSpeed = 30;
		control.speedIncFactor = 2;
		control.angleStep = 3;
		control.fireFrequency = 2;
		control.hasPowerup = true;
		return Engine.Prefab(enemy);
	}

	static GameObject Powerup()
	{
		GameObject powerup = new GameObject("powerup");
		PowerupController control = Add<PowerupController>(powerup);
		Add<AudioSource>(powerup);
		Collider(powerup, 2.5f);
		// The Model child's renderer gets two materials, capsule then light.
		Add<MeshRenderer>(Child(powerup, "Model")).sharedMaterials = new Material[] { Material("capsule", Color.white), Material("light", Color.white) };
		// Four pickup sounds in the order shield, fire, green, white.
		control.sndPowerUps = new AudioClip[] { Clip("powerupShield", 1), Clip("powerupFire", 1), Clip("powerupGreen", 1), Clip("powerupWhite", 1) };
		return Engine.Prefab(powerup);
	}

	static void Settings()
	{
		GUISettingss settings = Add<GUISettingss>(new GameObject("Settings"));
		// A 400×400 render texture with a 16-bit depth buffer, named fighterPreview.
		settings.rendTexture = new RenderTexture(400, 400, 16) { name = "fighterPreview" };
		settings.skintop = Skin("top");
		settings.skinmiddle = Skin("middle");
		settings.skinbottom = Skin("bottom");
		settings.skinrest = Skin("rest");
		// Twelve flag skins, each named "flag" plus the language name at the same index.
		// LanguageManager.langNames therefore needs at least 12 entries, or the loop throws.
		settings.skinFlags = new GUISkin[12];
		for (int i = 0; i < 12; i++) settings.skinFlags[i] = Skin("flag" + LanguageManager.langNames[i]);
		// The Fighter spins through Rotatey. It gets its own fighter material, separate from the
		// hero's though it has the same name.
		GameObject fighter = new GameObject("Fighter");
		fighter.AddComponent<Rotatey>();
		Add<MeshRenderer>(fighter).sharedMaterial = Material("fighter", Color.white);
		Navigation();
	}

	static void Scores()
	{
		GUIScores scores = Add<GUIScores>(new GameObject("Scores"));
		scores.skinleft = Skin("left");
		scores.skinright = Skin("right");
		scores.skinrest = Skin("rest");
		scores.CustomTextBox = new GUIStyle();
		Navigation();
	}

	static void About()
	{
		// About gets nothing but its Navigation object.
		Navigation();
	}
}
