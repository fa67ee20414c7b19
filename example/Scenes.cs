// The two scenes, made in code in place of Unity's scene files: just the objects, components, links,
// names and tags that the scripts need. Art and sound are blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using CnControls;

public static class Scenes
{
	/// <summary>The UI panels and shown objects of the scene now loaded, for the host's show.</summary>
	public static readonly List<GameObject> panels = new List<GameObject>();

	public static void Register()
	{
		// The keys are the build indexes that Application.LoadLevel receives; only 0 and 2 have
		// builders.
		Host.scenes[0] = Menu;
		Host.scenes[2] = Game;
	}

	static void Menu()
	{
		// Each builder empties the list first, so show sees only the panels of the scene now
		// loaded.
		panels.Clear();
		mainMenuScript menu = new GameObject("MainMenu").AddComponent<mainMenuScript>();
		menu.settingOptions = Panel("settingOptions");
		menu.hint = Panel("hint");
		// The removeAds panel is linked to no script; it exists so that show can list it.
		Panel("removeAds");
		Audio();
	}

	static void Game()
	{
		panels.Clear();
		GameObject lion = At("Lion", 0, 0);
		lion.tag = "Player";
		PlayerScript player = lion.AddComponent<PlayerScript>();
		lion.AddComponent<ThidPersonExampleController>();
		// The lion's 2 by 4 by 2 box meets the water's 30 by 2 by 6 box at z 20 when twice the gap
		// is under the summed sizes. At z 17 the check is 3 * 2 = 6 < 2 + 6, an overlap; at z 16
		// it is 8 < 8, no overlap.
		lion.AddComponent<BoxCollider>().size = new Vector3(2, 4, 2);
		player.anim = Clips(lion, "Death", "Fight Idle", "Attack Jaw", "Eating");
		player.randomPositions = new[] { At("start0", 0, 0), At("start1", -5, 0), At("start2", 5, 0) };
		// Health starts full: 30 is the health bar's maximum.
		player.currentHealth = 30;
		player.healthBar = Bar("healthBar", 30, 30);
		player.energySlider = Bar("energy", 10, 10);
		player.eatSlider = Bar("eat", 10, 10);
		player.waterSlider = Bar("water", 10, 10);
		// The meal bar starts empty, at 0 of 10.
		player.mealSlider = Bar("meal", 10, 0);
		player.failedPanel = Panel("failedPanel");
		player.sorryForEating = Panel("sorryForEating");
		player.sorryForWater = Panel("sorryForWater");
		player.rewarderAdsMenu = Panel("rewarderAdsMenu");
		player.NoRewardedAdsAvailable = Panel("NoRewardedAdsAvailable");
		player.GamePlayUi = Panel("GamePlayUi");
		player.mapBtn = Panel("mapBtn");
		player.MessageBox = Panel("MessageBox");
		// Both message boxes start hidden, so show prints "message: none" until a script opens
		// one.
		player.MessageBox.SetActive(false);
		player.MessageBoxTip = Panel("MessageBoxTip");
		player.MessageBoxTip.SetActive(false);
		player.MeText = new GameObject("MeText").AddComponent<Text>();

		CanvasHandler canvas = new GameObject("Canvas").AddComponent<CanvasHandler>();
		canvas.minimapCamera = Panel("minimapCamera");
		// This camera is not tagged MainCamera, so Camera.main never returns it.
		canvas.minimapCamera.AddComponent<Camera>();
		canvas.pausePanel = Panel("pausePanel");
		canvas.hintPanel = Panel("hintPanel");
		canvas.uiPanels = new[] { Panel("gamePanel"), Panel("mapPanel") };
		canvas.lionValue = new GameObject("lionValue").AddComponent<Text>();
		canvas.TaskBox = Panel("TaskBox");
		player.Tasktext = new GameObject("Tasktext").AddComponent<Text>();

		// Camera.main finds this camera by the MainCamera tag.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 10, -15);
		camera.AddComponent<Camera>();
		camera.AddComponent<RoatateCamera>().player = lion;
		camera.AddComponent<EdgeDetection>();
		// The joystick's Awake stores it in the static instance that CnInputManager and the host's
		// stick command read.
		new GameObject("Joystick").AddComponent<SimpleJoystick>();
		Audio();
		new GameObject("InterstitialAd").AddComponent<InterstitialAdScene>();
		Panel("AdBanner").AddComponent<ADGGType>();

		GameObject water = At("Water", 0, 20);
		water.tag = "water";
		water.AddComponent<BoxCollider>().size = new Vector3(30, 2, 6);

		// Prefabs stay out of play under an inactive holder; Instantiate places active copies.
		GameObject prefabs = new GameObject("Prefabs");
		// With the holder inactive, the heart is inactive in its hierarchy. It gets no messages
		// and no trigger checks, and it is not found by tag.
		prefabs.SetActive(false);
		GameObject heart = new GameObject("Heart") { tag = "healthHeart" };
		heart.AddComponent<BoxCollider>();
		heart.transform.parent = prefabs.transform;

		// Both animals share the one heart prefab, and both breeding stations receive the same
		// pair.
		GameObject[] animals = { Animal("GOAT", 0, 60, heart), Animal("STANDARD_WOLF", 80, -40, heart) };
		Breeding2 breeding2 = At("Breeding2", -50, 20).AddComponent<Breeding2>();
		breeding2.BreedOption2 = Panel("BreedOption2");
		// Station takes dynamic so one method can fill Breeding2 and Breeding3 through their
		// matching field names. A name that either class lacks throws RuntimeBinderException when
		// scene 2 is built.
		Station(breeding2, 20, "2", lion, animals);
		Breeding3 breeding3 = At("Breeding3", -50, 80).AddComponent<Breeding3>();
		breeding3.BreedOption3 = Panel("BreedOption3");
		Station(breeding3, 30, "3", lion, animals);
	}

	static void Station(dynamic station, int level, string n, GameObject lion, GameObject[] animals)
	{
		station.player = lion.transform;
		station.LevelOfLioness = level;
		station.animals = animals;
		station.heart = Panel("heart" + n);
		station.level20Required = Panel("level20Required" + n);
		station.level30Required = Panel("level30Required" + n);
		station.sorryForEnergy = Panel("sorryForEnergy" + n);
		station.sorryForHunger = Panel("sorryForHunger" + n);
		station.sorryForThirst = Panel("sorryForThirst" + n);
		station.BabyLion1 = Panel("BabyLion1_" + n);
		station.BabyLion2 = Panel("BabyLion2_" + n);
		station.BabyLion3 = Panel("BabyLion3_" + n);
		// The three baby lions of each station start hidden.
		foreach (GameObject baby in new GameObject[] { station.BabyLion1, station.BabyLion2, station.BabyLion3 }) baby.SetActive(false);
	}

	static GameObject Animal(string name, float x, float z, GameObject heart)
	{
		GameObject root = At(name, x, z);
		root.AddComponent<NavMeshAgent>();
		HarmfullAnimals animal = root.AddComponent<HarmfullAnimals>();
		Clips(root, "idle", "RunOrWalk", "attack", "Death");
		// Hit points start at 6, the maximum of the animal's health bar.
		animal.hitPoints = 6;
		animal.damage = 3;
		animal.takeDamage = 2;
		animal.MovementSpeed = 3.5f;
		animal.enemyHealht = Bar(name + "Health", 6, 6);
		animal.heartProp = heart;
		// The body is made at the root's point and then parented. Setting parent keeps the world
		// position, so the body sits at zero offset and follows the root as the NavMeshAgent moves
		// it.
		GameObject body = At(name + "Body", x, z);
		body.tag = "enemy";
		body.transform.parent = root.transform;
		body.AddComponent<SkinnedMeshRenderer>();
		// The body holds the enemy tag and the collider, so the lion's trigger messages receive
		// the body's collider. Its 3 by 4 by 3 box meets the lion's when |dx| and |dz| are both
		// under 2.5.
		body.AddComponent<BoxCollider>().size = new Vector3(3, 4, 3);
		animal.ObjectOfCollide = body;
		return root;
	}

	static void Audio()
	{
		AudioScript audio = new GameObject("Audio").AddComponent<AudioScript>();
		audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
		// Fourteen blank clips cover the indices 0 to 13 used with playMusic; show prints their
		// names while one plays.
		audio.clips = Enumerable.Range(0, 14).Select(i => new AudioClip { name = "clip" + i }).ToArray();
	}

	/// <summary>Death clips last a second and a half, the others a second.</summary>
	static Animation Clips(GameObject g, params string[] names)
	{
		Animation anim = g.AddComponent<Animation>();
		// Indexing creates the state for a clip name that is not there yet, so each name gets a
		// length.
		foreach (string clip in names) anim[clip].length = clip == "Death" ? 1.5f : 1f;
		return anim;
	}

	static GameObject At(string name, float x, float z)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, 0, z);
		return g;
	}

	static GameObject Panel(string name)
	{
		GameObject g = new GameObject(name);
		// Every panel is recorded so that the host's show can list it while it is active.
		panels.Add(g);
		return g;
	}

	static Slider Bar(string name, float max, float value)
	{
		Slider bar = new GameObject(name).AddComponent<Slider>();
		// The maximum is set before the value because the value setter clamps into minValue to
		// maxValue. Setting 30 first, with the default maximum of 1, would store 1.
		bar.maxValue = max;
		bar.value = value;
		return bar;
	}
}
