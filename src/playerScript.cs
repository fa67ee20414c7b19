/*
 * Runs the lion's survival loop. Each frame Update drains the food and water bars, drains or
 * refills energy depending on running, shows warnings at low levels, and starts death when food or
 * water reaches zero. Trigger callbacks open the meal slider near water or a dead animal; holding
 * the eat button fills it, and a full slider refills a bar. Five task flags live in PlayerPrefs,
 * and completing one here shows a message and refills stats. Die either revives the lion the first
 * time or pauses the game on the failed panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so code that reads it before then finds whatever value it held earlier.
	/// </summary>
	public static PlayerScript instanceOfPlayerScript;

	/// <summary>
	/// Kept in the same units as healthBar; hearts, rewards and task refills cap or reset it at 30.
	/// </summary>
	public float currentHealth;

	public Animation anim;

	public GameObject failedPanel;

	HarmfullAnimals animalHealth;

	//the enemy that player is hitting 
	public GameObject enemyObj;

	public Slider mealSlider;
	public Slider waterSlider;
	public Slider eatSlider;
	public Slider energySlider;
	public Slider healthBar;

	/// <summary>
	/// True while the eat button is held; it makes the meal slider fill instead of drain, at water
	/// and at food alike.
	/// </summary>
	public bool isDrinking;

	/// <summary>
	/// Latches that let each low-level warning fire once per dip; each is cleared when its bar
	/// rises above the warning band.
	/// </summary>
	public bool isIndecationWater;
	public bool isIndecationEating;

	/// <summary>
	/// Set while touching a dead enemy; Update uses it to treat a full meal slider as eating rather
	/// than drinking.
	/// </summary>
	public bool availabelToEat;

	public bool isAttacking;

	/// <summary>
	/// Latch that keeps DeathByAppitite to one call, since Update checks the empty bars every
	/// frame; Die clears it when the failed panel opens.
	/// </summary>
	public bool appititeDeath;

	public GameObject sorryForEating;

	public GameObject sorryForWater;

	public GameObject rewarderAdsMenu;

	public GameObject NoRewardedAdsAvailable;

	/// <summary>
	/// Chooses what HandleShowResult restores: 1 health, 2 energy, 3 food, 4 water; any other value
	/// restores nothing.
	/// </summary>
	public int globalRevardValue;

	public GameObject GamePlayUi;

	public GameObject mapBtn;

	public GameObject[] randomPositions;

	public Vector3 StartPosition;

	/// <summary>
	/// Multiplier for each bite's damage; task 5 adds 1, which raises it from 1 to 2.
	/// </summary>
	public float HitNum = 1.0f;

	public Text Tasktext;
	public GameObject MessageBox;
	public GameObject MessageBoxTip;
	public Text MeText;


	/// <summary>
	/// When a tip box is assigned, shows it, calls ShowInsertOfPause and fills the task list at
	/// once.
	/// </summary>
	void Awake() {
	
	  if(MessageBoxTip)
       {
			MessageBoxTip.SetActive(true);
			ADManager._instance.ShowInsertOfPause(1.2f, false);
			UpdateTask();
       }
	}

	/// <summary>
	/// Rebuilds Tasktext from scratch: task 1 assigns the text and tasks 2 to 5 append to it. Each
	/// line gets a red completed tag when its PlayerPrefs flag equals 1.
	/// </summary>
	public void UpdateTask() {
	   
		if(PlayerPrefs.GetInt("Task1")==1)
		{
			Tasktext.text = "1.探索地图（移动500米）" + "<color=#DC143C>已完成</color>\n";
		}
		else
		{
			Tasktext.text = "1.探索地图（移动500米）" + "\n";
		}

		if (PlayerPrefs.GetInt("Task2") == 1)
		{
			Tasktext.text += "2.寻找水源（找到水进行补充）" + "<color=#DC143C>已完成</color>\n";

		}
		else
		{
			Tasktext.text += "2.寻找水源（找到水进行补充）"  + "\n";

		}

		if (PlayerPrefs.GetInt("Task3") == 1)
		{
			Tasktext.text += "3.填饱肚子（寻找食物）" + "<color=#DC143C>已完成</color>\n";

		}
		else
		{
			Tasktext.text += "3.填饱肚子（寻找食物）"  + "\n";

		}
		if (PlayerPrefs.GetInt("Task4") == 1)
		{
			Tasktext.text += "4.战斗本能（击败任意一只动物）" + "<color=#DC143C>已完成</color>\n";

		}
		else
		{
			Tasktext.text += "4.战斗本能（击败任意一只动物）"  + "\n";

		}

		if (PlayerPrefs.GetInt("Task5") == 1)
		{
			Tasktext.text += "5.死亡只是开始（死亡一次）" + "<color=#DC143C>已完成</color>\n";

		}
		else
		{
			Tasktext.text += "5.死亡只是开始（死亡一次）"  + "\n";

		}
	}
	void Start()
	{

		// Sets a floor of 10 on the stored level; values above 10 are left as they are.
		if (PlayerPrefs.GetInt("leveloflion") <= 10)
		{
			PlayerPrefs.SetInt("leveloflion", 10);
		}

		AudioScript.instanceOfAudioScript.playMusic(-1);
		StaticVariables.isTired = false;

		// Integer Random.Range excludes its upper bound, so this picks 1 or 2; element 0 is never
		// chosen, and the array needs at least three entries.
		int randompositionnumber = Random.Range(1, 3);
		transform.position = randomPositions[randompositionnumber].transform.position;
		StartPosition = randomPositions[randompositionnumber].transform.position;

		instanceOfPlayerScript = this;
		isDrinking = false;
		isIndecationWater = false;
		isIndecationEating = false;
		// Replaces any bar set in the inspector with the scene object named healthBar.
		healthBar = GameObject.Find("healthBar").GetComponent<Slider>();

		anim = GetComponent<Animation>();
		failedPanel.SetActive(false);
		mealSlider.gameObject.SetActive(false);
		sorryForEating.SetActive(false);
		sorryForWater.SetActive(false);
		rewarderAdsMenu.SetActive(false);
		NoRewardedAdsAvailable.SetActive(false);
	}
	public void CloseTask () {
		// Restores normal time and redraws the task list.
		Time.timeScale = 1.0f;
		UpdateTask();
	}
	// Update is called once per frame
	void Update()
	{
		if(PlayerPrefs.GetInt("Task1") != 1)
        {
			// Task 1 completes once the controller's x reaches 500; the flag check stops it from
			// firing again.
			if (ThidPersonExampleController._instance.x >= 500)
			{
				PlayerPrefs.SetInt("Task1", 1);
				MeText.text = "你已完成任务1，回复体力值";
				MessageBox.SetActive(true);
				energySlider.value = 10;
				ADManager._instance.ShowInsertOfPause(1.2f, true);
			}
        }

		if (!StaticVariables.isAlive)
		{
			// Calls the joystick's pointer-up handler every frame while the lion is dead.
			CnControls.SimpleJoystick.instanceOfSimpleJoyStick.MyOnPointerUp();
		}

		// Resting refills energy by 0.01 per frame and drains food and water ten times slower than
		// running (0.00005 and 0.00006 against 0.0005 and 0.0006). These steps are per frame, not
		// scaled by deltaTime.
		if (!StaticVariables.isRunning)
		{
			energySlider.value += 0.01f;
			eatSlider.value -= 0.00005f;
			waterSlider.value -= 0.00006f;
		}
		else
		{
			// Once tired, energy stops draining, so running keeps it at 1 or below instead of
			// pushing it lower.
			if (!StaticVariables.isTired)
			{
				energySlider.value -= 0.005f;
			}

			eatSlider.value -= 0.0005f;
			waterSlider.value -= 0.0006f;
		}

		// Tiredness is recomputed every frame from energy alone.
		if (energySlider.value <= 1.0f)
		{
			StaticVariables.isTired = true;
		}
		else
		{
			StaticVariables.isTired = false;
		}

		// Clearing a latch above its band re-arms the warning: food drops to 2.9 and warns, is
		// refilled to 10, and can warn again on the next drop to 3.
		if (eatSlider.value > 3.0f)
		{
			isIndecationEating = false;
		}
		if (waterSlider.value > 2.0f)
		{
			isIndecationWater = false;
		}

		// Food warns between 2 and 3 and water between 1 and 2; both start the same 5-second hide
		// coroutine.
		if (eatSlider.value >= 2.0f && eatSlider.value <= 3.0f)
		{
			if (isIndecationEating == false)
			{
				isIndecationEating = true;
				sorryForEating.SetActive(true);
				StartCoroutine(waitForIndecation());

			}
		}

		if (waterSlider.value >= 1.0f && waterSlider.value <= 2.0f)
		{
			if (isIndecationWater == false)
			{

				isIndecationWater = true;
				sorryForWater.SetActive(true);
				StartCoroutine(waitForIndecation());
			}
		}
		if (waterSlider.value <= 0 || eatSlider.value <= 0)
		{
			if (appititeDeath == false)
			{
				appititeDeath = true;
				DeathByAppitite();
			}
		}

		// A slider value of 10 completes a bite. With availabelToEat set it counts as eating a
		// carcass; otherwise it counts as drinking.
		if (mealSlider.gameObject.activeSelf)
		{
			if (mealSlider.value >= 10 && availabelToEat)
			{
				mealSlider.value = 0;
				Eat_Btn_Up();
				mealSlider.gameObject.SetActive(false);

				availabelToEat = false;
				eatSlider.value = 10;

				

				if (PlayerPrefs.GetInt("Task3") != 1)
				{
					PlayerPrefs.SetInt("Task3", 1);
					MeText.text = "你已完成任务3，回复全部状态";
					MessageBox.SetActive(true);
					energySlider.value = 10;
					waterSlider.value = 10;
					eatSlider.value = 10;
					energySlider.value = 10;
					healthBar.value = 30;
					currentHealth = 30;
					ADManager._instance.ShowInsertOfPause(1.2f, true);
				}
				// Disables the eaten animal's box collider, which stops its trigger callbacks from
				// reopening the meal slider.
				enemyObj.transform.GetComponent<BoxCollider>().enabled = false;

			}
			else if (mealSlider.value >= 10)
			{
				mealSlider.value = 0;
				Eat_Btn_Up();

				if (PlayerPrefs.GetInt("Task2") != 1)
				{
					PlayerPrefs.SetInt("Task2", 1);
					MeText.text = "你已完成任务2，回复全部状态";
					MessageBox.SetActive(true);
					energySlider.value = 10;
					waterSlider.value = 10;
					eatSlider.value = 10;
					energySlider.value = 10;
					healthBar.value = 30;
					currentHealth = 30;
					ADManager._instance.ShowInsertOfPause(1.2f, true);
				}
				mealSlider.gameObject.SetActive(false);
				waterSlider.value = 10;

			}
			// Holding eat adds 0.1 per frame, so an empty slider fills in 100 frames; releasing
			// drains it by 0.03 per frame.
			if (isDrinking)
			{

				mealSlider.value += 0.1f;
			}
			else
			{

				mealSlider.value -= 0.03f;
			}

		}


	}

	/// <summary>
	/// Subtracts damage from currentHealth and mirrors it to the bar; at 0 or below the death
	/// sequence starts, once, while the lion is still alive.
	/// </summary>
	public void HealthHandler(float val)
	{
		currentHealth -= val;
		healthBar.value = currentHealth;
		print("slider value" + healthBar.value);
		if (currentHealth <= 0 && StaticVariables.isAlive)
		{
			GamePlayUi.SetActive(false);
			mapBtn.SetActive(false);
			StaticVariables.isAlive = false;
			anim.CrossFade("Death");
			StartCoroutine(Die());
		}
	}
	/// <summary>
	/// Runs the same death steps as HealthHandler but without checking isAlive; the appititeDeath
	/// latch in Update prevents repeats.
	/// </summary>
	public void DeathByAppitite()
	{
		StaticVariables.isAlive = false;
		anim.CrossFade("Death");
		GamePlayUi.SetActive(false);
		mapBtn.SetActive(false);

		StartCoroutine(Die());
	}
	/// <summary>
	/// An enemy's HarmfullAnimals is looked up from its root, and only a dead one offers eating.
	/// Water opens the slider without changing availabelToEat. Hearts are checked separately from
	/// the first two branches.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "enemy")
		{
			enemyObj = other.gameObject;

			

			if (enemyObj.transform.root.GetComponentInParent<HarmfullAnimals>().isDead == true)
			{

				print(enemyObj.name);
				availabelToEat = true;
				mealSlider.gameObject.SetActive(true);
			}
		}
		else if (other.gameObject.tag == "water")
		{
			mealSlider.gameObject.SetActive(true);
		}
		if (other.gameObject.tag == "healthHeart")
		{
			Debug.Log("Health restored ");
			Destroy(other.gameObject);
			// A heart heals 8, capped at 30: 25 becomes 33, then is clamped to 30.
			currentHealth += 8;
			if (currentHealth > 30)
				currentHealth = 30f;
			healthBar.value = currentHealth;
		}
	}
	/// <summary>
	/// Repeats the enemy check while overlapping, so an animal that dies while already touching the
	/// lion still becomes eatable.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "enemy")
		{
			enemyObj = other.gameObject;

			

			if (enemyObj.transform.root.GetComponentInParent<HarmfullAnimals>().isDead == true)
			{
				print(enemyObj.name);
				availabelToEat = true;
				mealSlider.gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Leaving hides the slider and clears the flags, but any partial fill stays in the slider's
	/// value.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "water")
		{
			mealSlider.gameObject.SetActive(false);
			isDrinking = false;
		}
		if (other.gameObject.tag == "enemy")
		{
			enemyObj = null;
			availabelToEat = false;
			mealSlider.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Waits the Death clip's length plus one second. The first death completes task 5 and revives
	/// the lion with full stats and a higher HitNum; later deaths pause the game and open the
	/// failed panel.
	/// </summary>
	IEnumerator Die()
	{

		yield return new WaitForSeconds(anim["Death"].length + 1);


		if (PlayerPrefs.GetInt("Task5") != 1)
		{
			PlayerPrefs.SetInt("Task5", 1);
			MeText.text = "你已完成任务5，回复全部状态，攻击力提升2倍";
			MessageBox.SetActive(true);
			energySlider.value = 10;
			waterSlider.value = 10;
			eatSlider.value = 10;
			energySlider.value = 10;
			healthBar.value = 30;
			currentHealth = 30;
			HitNum += 1;
			anim.CrossFade("Fight Idle");
			GamePlayUi.SetActive(true);
			mapBtn.SetActive(true);
			StaticVariables.isAlive = true;
			ADManager._instance.ShowInsertOfPause(1.2f, true);
		}
        else
        {

			// At timeScale 0, Update's per-frame drains and WaitForSeconds timers stop until
			// something sets time back to 1.
			Time.timeScale = 0f;
			GamePlayUi.SetActive(false);
			mapBtn.SetActive(false);
			ADManager._instance.ShowInsertOfPause(1.2f, false);
			failedPanel.SetActive(true);
			// Clears the starvation latch so a later starvation can trigger death again.
			appititeDeath = false;

			if (InterstitialAdScene.instance)
            {
				InterstitialAdScene.instance.ShowInterstitial();
			}
		}
	}
	/// <summary>
	/// isAttacking blocks overlapping bites. Both coroutines wait one Attack Jaw clip, and only
	/// attack_delay deals damage, and only if the enemy is still active and in range when the clip
	/// ends.
	/// </summary>
	public void attack()
	{
		if (isAttacking == false)
		{
			isAttacking = true;
			AudioScript.instanceOfAudioScript.playMusic(9);

			anim.CrossFade("Attack Jaw");
			StartCoroutine(waitForAttack());
			if (enemyObj != null)
			{
				


				if (enemyObj.activeSelf)
				{
					StartCoroutine(attack_delay());
				}
			}


		}

	}
	IEnumerator attack_delay()
	{
		yield return new WaitForSeconds(anim["Attack Jaw"].length);

		isAttacking = false;
		anim.CrossFade("Fight Idle");

		if (enemyObj != null)
		{
			if (enemyObj.activeSelf)
			{

				if (enemyObj.transform.root.GetComponentInParent<HarmfullAnimals>().inRange == true)
				{
					animalHealth = enemyObj.GetComponentInParent<HarmfullAnimals>();
					// Damage is the animal's own takeDamage times HitNum; for example, 5 × 2 = 10
					// after task 5.
					animalHealth.Get_Hit(animalHealth.takeDamage * HitNum);
				}
			}
		}
	}
	/// <summary>
	/// Makes Update fill the meal slider; the eating animation plays even when no slider is shown.
	/// </summary>
	public void Eat_Btn_Down()
	{
		isDrinking = true;

		anim.CrossFade("Eating");
	}

	/// <summary>
	/// Stops filling and, if the slider is full, resets and hides it. Update zeroes the slider
	/// before calling this, so in that case only isDrinking changes.
	/// </summary>
	public void Eat_Btn_Up()
	{
		isDrinking = false;
		if (mealSlider.gameObject.activeSelf)
		{
			if (mealSlider.value >= 10)
			{

				mealSlider.value = 0;
				mealSlider.gameObject.SetActive(false);
			}
		}
	}


	IEnumerator waitForAttack()
	{
		yield return new WaitForSeconds(anim["Attack Jaw"].length);
		isAttacking = false;
		anim.CrossFade("Fight Idle");
	}

	/// <summary>
	/// Hides both warnings after 5 seconds of scaled time, whichever warning started the coroutine.
	/// </summary>
	IEnumerator waitForIndecation()
	{
		yield return new WaitForSeconds(5);

		if (sorryForEating.activeSelf)
		{
			sorryForEating.SetActive(false);
		}
		if (sorryForWater.activeSelf)
		{
			sorryForWater.SetActive(false);
		}
	}

	public void ShowRewardedAd()
	{
		ADManager._instance.androidToast("观看完整视频可获得奖励");

		// Passes HandleShowResult as the first callback of showVideo and null as the second.
		ADManager._instance.showVideo(() => {
			HandleShowResult();
		}, null);
	}

	public void cancelRewardedAds()
	{
		rewarderAdsMenu.SetActive(false);
		if (NoRewardedAdsAvailable.activeSelf)
		{
			NoRewardedAdsAvailable.SetActive(false);
		}
		Time.timeScale = 1;
	}

	/// <summary>
	/// Records the chosen reward and pauses time until HandleShowResult or cancelRewardedAds sets
	/// it back to 1.
	/// </summary>
	public void DisplayAdsMenu(int val)
	{
		globalRevardValue = val;
		rewarderAdsMenu.SetActive(true);
		ADManager._instance.ShowInsertOfPause(1.2f, false);
		Time.timeScale = 0;
	}

	public void ReadyToWatch()
	{
		ShowRewardedAd();
	}

	void HandleShowResult()
	{
		// Restores only the stat chosen in DisplayAdsMenu, then closes the menu and resumes time.
		if (globalRevardValue == 1)
		{
			healthBar.value = 30;
			currentHealth = 30;
		}
		if (globalRevardValue == 2)
		{
			energySlider.value = 10;
		}
		if (globalRevardValue == 3)
		{
			eatSlider.value = 10;
		}
		if (globalRevardValue == 4)
		{
			waterSlider.value = 10;
		}
		rewarderAdsMenu.SetActive(false);
		Time.timeScale = 1;
	}
}
