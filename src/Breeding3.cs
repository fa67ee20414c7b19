/*
 * Runs the breeding spot for the third cub and works the same way as the second spot, but under
 * the Breeding3 flag and BabyLion3. Within 15 units a cue plays once and the prompt opens.
 * OkBreedButton resets every listed animal, compares the saved lion level with LevelOfLioness and
 * checks the three need bars. When all pass, CheckEdge fades in edge detection, saves the flag,
 * shows the cub for good and adds 2 to the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Breeding3 : MonoBehaviour {
	//玩家的位置
	public Transform player;
	//玩家与对话触发器间的距离
	public float distance;
	/// <summary>
	/// Keeps the prompt from reopening each frame; cleared only once the distance exceeds 15.
	/// </summary>
	public bool distaceblocker;
	public bool soundPlayed;
	public GameObject BreedOption3;
	public GameObject heart;

	public GameObject level20Required;
	public GameObject level30Required;
	public GameObject BabyLion1;
	public GameObject BabyLion2;
	public GameObject BabyLion3;


	public GameObject sorryForEnergy;
	public GameObject sorryForHunger;
	public GameObject sorryForThirst;

	 /// <summary>
	 /// Fade progress; reset to 0 by OkBreedButton and at the end of CheckEdge.
	 /// </summary>
	 public float time;
	public int LevelOfLioness;
	
	public GameObject[] animals ;
	// Use this for initialization
	void Start () {
		Camera.main.GetComponent<UnityStandardAssets.ImageEffects.EdgeDetection>().enabled = false;
			BreedOption3.SetActive(false);
			time=0;
			heart.SetActive(false);
			level20Required.SetActive(false);
			level30Required.SetActive(false);
			sorryForEnergy.SetActive(false);
			sorryForHunger.SetActive(false);
			sorryForThirst.SetActive(false);
			if(PlayerPrefs.GetInt("Breeding3")==1)
			{
				BabyLion3.SetActive(true);
			}
			else
			{
				BabyLion3.SetActive(false);
			}
	}
	
	// Update is called once per frame
	void Update () {

		
		
		// A distance of exactly 15 matches neither branch and leaves the prompt as it is.
		distance = Vector3.Distance(transform.position, player.transform.position);
		if(distance<15&&distance>=0&&!distaceblocker)
		{
			if(!soundPlayed)
				{
					soundPlayed =true;
					AudioScript.instanceOfAudioScript.playMusic(9);
				}
			distaceblocker=true;
			BreedOption3.SetActive(true);
		}

		if(distance> 15)
		{
		BreedOption3.SetActive(false);
		soundPlayed=false;
		distaceblocker=false;
		}
	}

	/// <summary>
	/// At half speed per frame the fade takes about 2 seconds. The cub's flag is stored as soon as
	/// the fade ends, and the 2 level points come after the 5-second heart display.
	/// </summary>
	IEnumerator CheckEdge()
	{
		while(time<1f)
		{
			Debug.Log("CheckEdge");
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.EdgeDetection>().enabled = true;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.EdgeDetection>().edgesOnly = Mathf.Lerp(0f,1f,time);
			time+=Time.deltaTime*0.5f;
			yield return null;
		}
		time =0f;
		ADManager._instance.ShowInsertOfPause(1.2f,false);
		heart.SetActive(true);
		AudioScript.instanceOfAudioScript.playMusic(1);
       PlayerPrefs.SetInt("Breeding3",1);
       BabyLion3.SetActive(true);
	   yield return new  WaitForSeconds(5f);
	   heart.SetActive(false);
	   soundPlayed =false;
	   
	   PlayerPrefs.SetInt("leveloflion",PlayerPrefs.GetInt("leveloflion")+2);
	   Camera.main.GetComponent<UnityStandardAssets.ImageEffects.EdgeDetection>().edgesOnly = 0f;
	   Camera.main.GetComponent<UnityStandardAssets.ImageEffects.EdgeDetection>().enabled = false;
	}
	public void OkBreedButton()
	{
		Debug.Log("OkBreedButton"); 
		time=0;
		
		BreedOption3.SetActive(false);
		// Needs a HarmfullAnimals component on each entry; every animal is returned to its start
		// point.
		for(int i=0; i< animals.Length;i++)
		{

			animals[i].GetComponent<HarmfullAnimals>().GetBackToPosition();

		}
		
		// 条件
		if(GettinfRequirements()>=LevelOfLioness )
		{
			
			// Energy, then hunger, then thirst: the first bar at or below 5 shows its message and
			// ends the call.
			if(PlayerScript.instanceOfPlayerScript.energySlider.value<=5)
			{
				sorryForEnergy.SetActive(true);
				StartCoroutine(waitForAppititeRejection());
				return;
			}
			if(PlayerScript.instanceOfPlayerScript.eatSlider.value<=5)
			{
				sorryForHunger.SetActive(true);
				StartCoroutine(waitForAppititeRejection());
				return;
			}
			if(PlayerScript.instanceOfPlayerScript.waterSlider.value<=5)
			{
				sorryForThirst.SetActive(true);
				StartCoroutine(waitForAppititeRejection());
				return;
			}
			
				StartCoroutine(CheckEdge());
			
		}
		else
		{
			// Only 20 and 30 have messages, so any other LevelOfLioness is rejected silently.
			if(LevelOfLioness==20)
			{

				level20Required.SetActive(true);
				StartCoroutine(waitForRejection());
			}
			if(LevelOfLioness==30)
			{

				level30Required.SetActive(true);
				StartCoroutine(waitForRejection());
			}
		}
		
	}

	/// <summary>
	/// Hides any level message that is still active 3 seconds later.
	/// </summary>
	IEnumerator waitForRejection()
	{
		yield return new WaitForSeconds(3);
		if(level20Required.activeSelf ==true )
          {
            
           level20Required.SetActive(!level20Required.activeSelf);
          }
		  if(level30Required.activeSelf==true)
          {
           level30Required.SetActive(!level30Required.activeSelf);
          }
	}
	
	/// <summary>
	/// A saved level of 10 or less, including an unset key read as 0, is set to 10 and
	/// FirstBreeding is stored. E.g. 8 becomes 10, so a LevelOfLioness of 20 leads to the level-20
	/// message.
	/// </summary>
	public int GettinfRequirements()
	{
		if(PlayerPrefs.GetInt("leveloflion")<=10)
		{
			PlayerPrefs.SetInt("leveloflion",10);
       		PlayerPrefs.SetInt("FirstBreeding",1);
			return PlayerPrefs.GetInt("leveloflion");
		}
		return PlayerPrefs.GetInt("leveloflion");
	}

	/// <summary>
	/// Clears whichever need messages remain after 2 seconds.
	/// </summary>
	IEnumerator waitForAppititeRejection()
	{
		yield return new WaitForSeconds(2);
		if(sorryForEnergy.activeSelf ==true )
          {
            
           sorryForEnergy.SetActive(!sorryForEnergy.activeSelf);
          }
		  if(sorryForHunger.activeSelf==true)
          {
           sorryForHunger.SetActive(!sorryForHunger.activeSelf);
          }
		  if(sorryForThirst.activeSelf==true)
          {
          sorryForThirst.SetActive(!sorryForThirst.activeSelf);
          }
	}
	
}
