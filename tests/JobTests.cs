/*
 * Plays the game's scenes frame by frame and checks the results a player would see. Each test
 * loads a scene with Load, then advances time in 1/60 s frames with Press and Wait, and checks
 * sliders, PlayerPrefs keys, panels, positions and animations. State is shared across tests
 * through static singletons such as PlayerScript.instanceOfPlayerScript and StaticVariables, and
 * through PlayerPrefs, so the constructor resets it first. Said captures console output so the
 * tests can check the share, browser and ad calls.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using CnControls;
using Xunit;

// The engine stand-in holds one scene for the whole process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job: the example's scenes, driven as a player drives them, frame by frame.</summary>
public class JobTests
{
	/// <summary>
	/// xUnit creates a new instance for every test, so this reset runs before each one. Clearing
	/// PlayerPrefs wipes the task flags and the lion level. Clearing Host.quit means a test only
	/// sees its own quit call.
	/// </summary>
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		ADManager._instance.ggtype = 0;
		Host.quit = false;
	}

	/// <summary>
	/// Registers the scenes before loading so the index resolves. It then runs one frame so the
	/// scene has stepped once before any assertion.
	/// </summary>
	static void Load(int scene)
	{
		Scenes.Register();
		Application.LoadLevel(scene);
		Press();
	}

	/// <summary>The rest of the frame that a press falls in.</summary>
	static void Press() => Host.Step(1f / 60f);

	/// <summary>
	/// Rounds to whole frames. For example, 0.9 s is 54 frames and 0.15 s is 9. Zero or negative
	/// seconds step nothing.
	/// </summary>
	static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Press();
	}

	static PlayerScript Lion => PlayerScript.instanceOfPlayerScript;
	/// <summary>
	/// Indexes the first result, so it throws if no object of that type exists.
	/// </summary>
	static T Find<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>()[0];
	/// <summary>
	/// First throws if no animal is named GOAT.
	/// </summary>
	static HarmfullAnimals Goat => UnityEngine.Object.FindObjectsOfType<HarmfullAnimals>().First(a => a.name == "GOAT");
	/// <summary>
	/// Uses activeInHierarchy, so a panel under an inactive parent counts as hidden.
	/// </summary>
	static bool Shown(string panel) => Scenes.panels.First(g => g.name == panel).activeInHierarchy;
	/// <summary>
	/// Always sets y to 0 and keeps only x and z.
	/// </summary>
	static void Put(Component c, float x, float z) => c.transform.position = new Vector3(x, 0, z);

	/// <summary>
	/// The refill may stop a hair under 10, hence the lower bound of 9.99.
	/// </summary>
	static void AssertFull() =>
		Assert.All(new[] { Lion.energySlider.value, Lion.eatSlider.value, Lion.waterSlider.value }, v => Assert.InRange(v, 9.99f, 10f));

	/// <summary>
	/// Console.Out is restored in finally, even when act throws, so later output is not captured.
	/// </summary>
	static string Said(Action act)
	{
		TextWriter console = Console.Out;
		StringWriter said = new StringWriter();
		Console.SetOut(said);
		try { act(); }
		finally { Console.SetOut(console); }
		return said.ToString();
	}

	[Fact]
	public void MainMenuCyclesTracksTogglesPanelsAndStartsTheGame()
	{
		Load(0);
		AudioSource audio = AudioScript.instanceOfAudioScript.audioSource;
		Assert.False(audio.isPlaying);
		// Assert.Equal enumerates the lazy Select in order, so the waits add up: the clips are
		// read at 0.1, 4.1, 8.1 and 12.1 s. The fourth read shows the cycle wrapping back to
		// clip2.
		Assert.Equal(new[] { "clip2", "clip3", "clip4", "clip2" }, new[] { 0.1f, 4f, 4f, 4f }.Select(s => { Wait(s); return audio.clip.name; }));
		mainMenuScript menu = Find<mainMenuScript>();
		menu.settings();
		Assert.True(menu.settingOptions.activeSelf);
		menu.settings();
		Assert.False(menu.settingOptions.activeSelf);
		Assert.NotNull(GameObject.Find("removeAds"));
		// showHint leads into level 2 after one frame.
		menu.showHint();
		Press();
		Assert.Equal(2, Application.loadedLevel);

		// With removeAd set to 1, the removeAds object is absent on the next load.
		PlayerPrefs.SetInt("removeAd", 1);
		Load(0);
		Assert.Null(GameObject.Find("removeAds"));
		Find<mainMenuScript>().PlayGame();
		Press();
		Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void MenuLinksReachTheShareSheetBrowserAndQuit()
	{
		Load(0);
		mainMenuScript menu = Find<mainMenuScript>();
		// All four calls share one capture, and Contains checks each line regardless of order.
		string said = Said(() => { menu.share(); menu.more(); menu.like(); menu.quit(); });
		string page = "https://play.google.com/store/apps/details?id=com.example.lionvstiger.wildadventure";
		Assert.Contains("ShareURL Lion Vs  Wild Adventure 3D Game | " + page, said);
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio", said);
		Assert.Contains("OpenURL " + page, said);
		Assert.True(Host.quit);
	}

	[Fact]
	public void GameStartPlacesTheLionRaisesTheLevelAndListsTasks()
	{
		PlayerPrefs.SetInt("leveloflion", 7);
		PlayerPrefs.SetInt("Task4", 1);
		Load(2);
		// Skip(1) checks that the lion spawns at one of the random positions other than the first.
		Assert.Contains(Lion.transform.position, Lion.randomPositions.Skip(1).Select(p => p.transform.position));
		Assert.Equal("10", CanvasHandler.instanceOfCanvasHandler.lionValue.text);
		string[] tasks = Lion.Tasktext.text.TrimEnd().Split('\n');
		Assert.Equal(5, tasks.Length);
		// Only index 3, the Task4 line, carries the done marker.
		Assert.Equal(new[] { 3 }, Enumerable.Range(0, 5).Where(i => tasks[i].Contains("已完成")));
	}

	[Fact]
	public void WalkingMovesTheLionAndFiveHundredUnitsCompletesTask1()
	{
		Load(2);
		float x = Lion.transform.position.x;
		SimpleJoystick.instanceOfSimpleJoyStick.Drag(-1, 0);
		Wait(1);
		Assert.True(StaticVariables.isRunning);
		// A full left drag moves the lion 10 units a second. So 500 units take 50 s, which the 1 +
		// 49.1 s of waiting covers.
		Assert.Equal(x - 10, Lion.transform.position.x, 1);
		Assert.Equal(0, PlayerPrefs.GetInt("Task1"));
		Wait(49.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Task1"));
		Assert.Equal("你已完成任务1，回复体力值", Lion.MeText.text);
		Assert.True(Lion.energySlider.value > 9.9f);
		SimpleJoystick.instanceOfSimpleJoyStick.MyOnPointerUp();
		Press();
		Assert.False(StaticVariables.isRunning);
	}

	[Fact]
	public void StatsRefillDrainWarnAndKillOnce()
	{
		Load(2);
		Lion.energySlider.value = 5;
		float eat = Lion.eatSlider.value, water = Lion.waterSlider.value;
		Wait(1);
		// At rest, energy gains 0.01 a frame, so 5 becomes 5.6 over 60 frames. Food drains 0.00005
		// a frame and water 0.00006.
		Assert.Equal(5.6f, Lion.energySlider.value, 3);
		Assert.Equal(60 * 0.00005f, eat - Lion.eatSlider.value, 4);
		Assert.Equal(60 * 0.00006f, water - Lion.waterSlider.value, 4);

		eat = Lion.eatSlider.value;
		SimpleJoystick.instanceOfSimpleJoyStick.Drag(-1, 0);
		Wait(1);
		// While running, energy falls to about 5.3 in a second and food drains about ten times
		// faster than at rest.
		Assert.InRange(Lion.energySlider.value, 5.3f, 5.33f);
		Assert.InRange(eat - Lion.eatSlider.value, 0.029f, 0.03f);
		// Just above 1, thirty frames of running push energy below 1, which sets isTired.
		Lion.energySlider.value = 1.002f;
		Wait(0.5f);
		Assert.True(StaticVariables.isTired);
		Assert.Equal(0.997f, Lion.energySlider.value, 3);
		SimpleJoystick.instanceOfSimpleJoyStick.MyOnPointerUp();

		// Food at 3.5 shows no warning. Food at 3 and water at 2 show both warnings, and these
		// hide again within 5 s.
		Lion.eatSlider.value = 3.5f;
		Press();
		Assert.False(Lion.sorryForEating.activeSelf);
		Lion.eatSlider.value = 3;
		Lion.waterSlider.value = 2;
		Press();
		Assert.True(Lion.sorryForEating.activeSelf && Lion.sorryForWater.activeSelf);
		Wait(5);
		Assert.False(Lion.sorryForEating.activeSelf || Lion.sorryForWater.activeSelf);

		// Water at 0 kills the lion. After 3 s it is alive again without the failed panel, because
		// a first death revives.
		Lion.waterSlider.value = 0;
		Press();
		Assert.False(StaticVariables.isAlive);
		Wait(3);
		Assert.True(StaticVariables.isAlive);
		Assert.False(Lion.failedPanel.activeSelf);
	}

	[Fact]
	public void DrinkingAtWaterAndEatingACarcassCompleteTasks2And3()
	{
		Load(2);
		// Point (0, 20) is at the water, which shows the meal slider. Two seconds of eating there
		// completes Task2 and fills all three stats.
		Put(Lion, 0, 20);
		Press();
		Assert.True(Lion.mealSlider.gameObject.activeSelf);
		Lion.energySlider.value = Lion.eatSlider.value = 4;
		Lion.Eat_Btn_Down();
		Wait(2);
		Assert.Equal(1, PlayerPrefs.GetInt("Task2"));
		AssertFull();
		Assert.False(Lion.mealSlider.gameObject.activeSelf);

		HarmfullAnimals goat = Goat;
		// 100 damage kills the goat outright, leaving a carcass. The lion stands 2 units in front
		// of it.
		goat.Get_Hit(100);
		Put(Lion, 0, goat.transform.position.z - 2);
		Lion.eatSlider.value = 4;
		Press();
		Lion.Eat_Btn_Down();
		Wait(2);
		Assert.Equal(1, PlayerPrefs.GetInt("Task3"));
		Assert.InRange(Lion.eatSlider.value, 9.99f, 10f);
		Assert.False(goat.ObjectOfCollide.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void AnimalsChaseBiteAndGoBackOnB()
	{
		Load(2);
		HarmfullAnimals goat = Goat;
		// At z=5 the lion is out of the goat's range, so the goat idles at its starting point. At
		// z=15 it gives chase and covers ground within a second.
		Put(Lion, 0, 5);
		Wait(1);
		Assert.Equal("idle", goat.GetComponent<Animation>().playing);
		Assert.Equal(goat.starthingPoint, goat.transform.position);

		Put(Lion, 0, 15);
		Wait(1);
		Assert.Equal("RunOrWalk", goat.GetComponent<Animation>().playing);
		Assert.InRange(goat.transform.position.z, 56f, 57f);

		// Ten units away the goat attacks. Its bite lands between 0.9 and 1.1 s and takes 3
		// health, from 30 to 27.
		Put(Lion, 0, goat.transform.position.z - 10);
		Press();
		Assert.Equal("attack", goat.GetComponent<Animation>().playing);
		Wait(0.9f);
		Assert.Equal(30, Lion.currentHealth);
		Wait(0.2f);
		Assert.Equal(27, Lion.currentHealth);

		// Pressing B returns the goat to its start point on the next frame.
		Input.keysDown.Add(KeyCode.B);
		Press();
		Assert.Equal(goat.starthingPoint, goat.transform.position);
	}

	[Fact]
	public void TheLionsBiteKillsAnAnimalThatDropsAHeartAndComesBack()
	{
		Load(2);
		HarmfullAnimals goat = Goat;
		// The lion's bite lands between 0.9 and 1.05 s and takes 2 hit points. Three bites take
		// the goat from 6 to 0.
		Put(Lion, 0, 58);
		Press();
		Lion.attack();
		Wait(0.9f);
		Assert.Equal(6, goat.hitPoints);
		Wait(0.15f);
		Assert.Equal(4, goat.hitPoints);
		Lion.attack();
		Wait(1.05f);
		Lion.attack();
		Wait(1.05f);
		Assert.True(goat.isDead);
		Assert.Equal("Death", goat.GetComponent<Animation>().playing);

		// After 2.5 s the dead goat hides its mesh and drops a heart at (0, 2, 60). Task4 is
		// completed.
		Wait(2.5f);
		GameObject heart = GameObject.FindGameObjectWithTag("healthHeart");
		Assert.Equal(new Vector3(0, 2, 60), heart.transform.position);
		Assert.False(goat.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("Task4"));
		Assert.Equal(2, Lion.HitNum);
		Assert.Equal(30, Lion.currentHealth);

		// Touching the heart raises health from 20 to 28 and destroys the heart, which Unity's
		// bool conversion reports as false. A second heart at 28 stops at 30.
		Lion.currentHealth = 20;
		Put(Lion, 0, 60);
		Press();
		Assert.Equal(28, Lion.healthBar.value);
		Assert.False(heart);
		UnityEngine.Object.Instantiate(goat.heartProp, new Vector3(0, 2, 60), Quaternion.identity);
		Press();
		Assert.Equal(30, Lion.currentHealth);

		// With the lion away, the goat is back at its start within 5 s. Within another 5 s it is
		// visible again with 6 hit points.
		Put(Lion, 0, 30);
		Wait(5);
		Assert.Equal(goat.starthingPoint, goat.transform.position);
		Wait(5);
		Assert.True(goat.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		Assert.Equal(6, goat.hitPoints);
	}

	[Fact]
	public void FirstDeathRevivesThenALaterDeathFailsTheGame()
	{
		Load(2);
		// At z=50 the goat's first bite lands within 1.1 s, and 3 health is not enough to survive
		// it.
		Put(Lion, 0, 50);
		Lion.currentHealth = 3;
		Wait(1.1f);
		Assert.False(StaticVariables.isAlive);
		Assert.Equal("Death", Lion.anim.playing);
		Lion.HealthHandler(3);
		Wait(2.5f);
		Assert.True(StaticVariables.isAlive);
		Assert.False(Lion.failedPanel.activeSelf);
		// Reviving completes Task5 and refills all three stats.
		Assert.Equal(1, PlayerPrefs.GetInt("Task5"));
		Assert.Equal(2, Lion.HitNum);
		AssertFull();
		Wait(1.1f);
		Assert.Equal(30 - Goat.damage, Lion.currentHealth);
		Assert.True(StaticVariables.isAlive);

		// The second death freezes time, shows the failed panel and requests an interstitial ad.
		Lion.currentHealth = 3;
		string said = Said(() => Wait(3.7f));
		Assert.Equal(0, Time.timeScale);
		Assert.True(Lion.failedPanel.activeSelf);
		Assert.Contains("ShowInterstitial", said);
		// restart reloads level 2 and sets timeScale back to 1.
		CanvasHandler.instanceOfCanvasHandler.restart();
		Press();
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		CanvasHandler.instanceOfCanvasHandler.MainMenu();
		Press();
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void InGameMenuPausesShowsMapHintAndTasks()
	{
		Load(2);
		CanvasHandler canvas = CanvasHandler.instanceOfCanvasHandler;
		canvas.pause();
		Assert.True(Time.timeScale == 0 && canvas.pausePanel.activeSelf);
		canvas.resume();
		Assert.True(Time.timeScale == 1 && !canvas.pausePanel.activeSelf);
		Assert.False(canvas.minimapCamera.activeSelf);
		canvas.miniMap();
		// The minimap freezes time and swaps uiPanels[0] for uiPanels[1]. Calling it again
		// reverses the swap.
		Assert.True(Time.timeScale == 0 && canvas.minimapCamera.activeSelf && canvas.uiPanels[1].activeSelf && !canvas.uiPanels[0].activeSelf);
		canvas.miniMap();
		Assert.True(Time.timeScale == 1 && !canvas.minimapCamera.activeSelf && !canvas.uiPanels[1].activeSelf && canvas.uiPanels[0].activeSelf);
		canvas.ShowHint();
		Assert.True(Shown("hintPanel"));
		canvas.CloseShowHint();
		Assert.False(Shown("hintPanel"));
		// CloseTask toggles the task box, so a second call shows it again.
		canvas.CloseTask();
		Assert.False(canvas.TaskBox.activeSelf);
		canvas.CloseTask();
		Assert.True(canvas.TaskBox.activeSelf);

		canvas.pause();
		PlayerPrefs.SetInt("Task1", 1);
		// Lion.CloseTask resumes time and rebuilds the task list, so the new Task1 flag appears.
		// The level label picks up the stored level on the next frame.
		Lion.CloseTask();
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("已完成", Lion.Tasktext.text.Split('\n')[0]);
		PlayerPrefs.SetInt("leveloflion", 22);
		Press();
		Assert.Equal("22", canvas.lionValue.text);
	}

	[Fact]
	public void RewardedAdRestoresTheChosenStatAndResumes()
	{
		Load(2);
		// Values 1 to 4 choose health, energy, food or water. Only the chosen stat is refilled.
		// Health also refills currentHealth.
		for (int value = 1; value <= 4; value++)
		{
			Lion.currentHealth = Lion.healthBar.value = 5;
			Lion.energySlider.value = Lion.eatSlider.value = Lion.waterSlider.value = 5;
			Lion.DisplayAdsMenu(value);
			Assert.True(Time.timeScale == 0 && Lion.rewarderAdsMenu.activeSelf);
			Lion.ReadyToWatch();
			Assert.True(Time.timeScale == 1 && !Lion.rewarderAdsMenu.activeSelf);
			float[] full = { 30, 10, 10, 10 };
			float[] now = { Lion.healthBar.value, Lion.energySlider.value, Lion.eatSlider.value, Lion.waterSlider.value };
			Assert.Equal(Enumerable.Range(1, 4).Select(i => i == value ? full[i - 1] : 5), now);
			Assert.Equal(value == 1 ? 30 : 5, Lion.currentHealth);
		}
		// Cancelling resumes time and leaves energy at 5.
		Lion.DisplayAdsMenu(2);
		Lion.cancelRewardedAds();
		Assert.True(Time.timeScale == 1 && !Lion.rewarderAdsMenu.activeSelf);
		Assert.Equal(5, Lion.energySlider.value);
	}

	[Fact]
	public void BreedingChecksLevelAndStatsThenRaisesTheLevelAndKeepsTheBaby()
	{
		Load(2);
		Breeding2 breeding2 = Find<Breeding2>();
		// (-50, 30) is inside the breeding spot, which shows the option and switches to clip9.
		// Moving to (-50, 40) leaves it.
		Put(Lion, -50, 30);
		Press();
		Assert.True(breeding2.BreedOption2.activeSelf);
		Assert.Equal("clip9", AudioScript.instanceOfAudioScript.audioSource.clip.name);
		Put(Lion, -50, 40);
		Press();
		Assert.False(breeding2.BreedOption2.activeSelf);
		Put(Lion, -50, 30);

		// Moves every animal far away and then checks that the breed button returned them to their
		// starting points.
		void SendsEveryAnimalBack(Action ok)
		{
			foreach (GameObject animal in breeding2.animals) Put(animal.transform, 200, 200);
			ok();
			Assert.All(breeding2.animals, a => Assert.Equal(a.GetComponent<HarmfullAnimals>().starthingPoint, a.transform.position));
		}

		// Breeding3 needs level 30, so it only shows a message, which hides after 3 s.
		SendsEveryAnimalBack(Find<Breeding3>().OkBreedButton);
		Assert.True(Shown("level30Required3"));
		Wait(3.1f);
		Assert.False(Shown("level30Required3"));

		// With energy and food at 5, breeding fails on energy alone.
		Lion.energySlider.value = Lion.eatSlider.value = 5;
		breeding2.OkBreedButton();
		Assert.True(breeding2.sorryForEnergy.activeSelf);
		Assert.False(breeding2.sorryForHunger.activeSelf);
		Wait(2.1f);
		Assert.False(breeding2.sorryForEnergy.activeSelf);

		// With full stats breeding succeeds. The edge effect appears within 1 s, and the heart and
		// baby appear by 2.2 s. The level is 20 at first and 22 after 5 more seconds.
		Lion.energySlider.value = Lion.eatSlider.value = 10;
		SendsEveryAnimalBack(breeding2.OkBreedButton);
		Press();
		Assert.False(breeding2.BreedOption2.activeSelf);
		Wait(1);
		Assert.True(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.EdgeDetection>().enabled);
		Assert.InRange(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.EdgeDetection>().edgesOnly, 0.4f, 0.6f);
		Wait(1.2f);
		Assert.True(breeding2.heart.activeSelf && breeding2.BabyLion2.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Breeding2"));
		Assert.Equal(20, PlayerPrefs.GetInt("leveloflion"));
		Wait(5);
		Assert.Equal(22, PlayerPrefs.GetInt("leveloflion"));
		Assert.False(breeding2.heart.activeSelf);

		// The Breeding2 pref keeps the baby visible after a reload.
		Load(2);
		Assert.True(Find<Breeding2>().BabyLion2.activeSelf);
	}

	[Fact]
	public void CameraKeepsItsOffsetLooksAtTheLionAndTurnsWithASwipe()
	{
		Load(2);
		Transform camera = Camera.main.transform;
		// The offset's sign depends on the random spawn, so the expected yaw differs by side.
		Vector3 offset = camera.position - Lion.transform.position;
		SimpleJoystick.instanceOfSimpleJoyStick.Drag(-1, 1);
		Wait(1);
		Vector3 now = camera.position - Lion.transform.position;
		Assert.True((now - offset).magnitude < 0.001f);
		Assert.Equal(32.3f, camera.eulerAngles.x, 1);
		Assert.Equal(offset.x > 0 ? 341.6f : 18.4f, camera.eulerAngles.y, 1);

		// A 300-pixel horizontal swipe turns the camera about 6 degrees and keeps its distance to
		// the lion.
		Program.Drag(300, 0);
		Assert.Equal(offset.x > 0 ? 347.8f : 24.7f, camera.eulerAngles.y, 1);
		Assert.Equal(offset.magnitude, (camera.position - Lion.transform.position).magnitude, 3);
	}

	[Fact]
	public void AdBannerHidesWhenTheAdTypeIsZero()
	{
		// Ad type 0 hides the banner and type 1 shows it.
		foreach (int type in new[] { 0, 1 })
		{
			ADManager._instance.ggtype = type;
			Load(2);
			Wait(0.1f);
			Assert.Equal(type != 0, Shown("AdBanner"));
		}
	}
}
