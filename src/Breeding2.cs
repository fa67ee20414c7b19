/*
 * Runs the breeding spot for the second cub. When the player comes within 15 units it plays a cue
 * and shows the breed prompt, whose button calls OkBreedButton. That call sends every listed
 * animal home. It then checks the saved lion level in PlayerPrefs against LevelOfLioness, and the
 * player's energy, hunger and thirst bars, and shows a timed message when a check fails. On
 * success CheckEdge fades in the camera's edge-detection effect, saves Breeding2 as done, shows
 * the cub and adds 2 to the level. Start restores the cub from that saved flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Breeding2 : MonoBehaviour {
	//玩家的位置
	public Transform player;
	//玩家与对话触发器间的距离
	public float distance;
	/// <summary>
	/// Latches the prompt so it opens once per approach; only a distance above 15 clears it.
	/// </summary>
	public bool distaceblocker;
	public bool soundPlayed;
	public GameObject BreedOption2;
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
	 /// Progress of the edge fade from 0 to 1; OkBreedButton zeroes it so each fade starts with no
	 /// edges.
	 /// </summary>
	 public float time;
	/// <summary>
	/// Level that the saved lion level must reach; only 20 and 30 have a rejection message.
	/// </summary>
	public int LevelOfLioness;
	
	public GameObject[] animals;
	// Use this for initialization
	void Start () {
		Camera.main.GetComponent<UnityStandardAssets.ImageEffects.EdgeDetection>().enabled = false;
			BreedOption2.SetActive(false);
			time=0;
			heart.SetActive(false);
			level20Required.SetActive(false);
			level30Required.SetActive(false);
			sorryForEnergy.SetActive(false);
			sorryForHunger.SetActive(false);
			sorryForThirst.SetActive(false);
			if(PlayerPrefs.GetInt("Breeding2")==1)
			{
				BabyLion2.SetActive(true);
			}
			else
			{
				BabyLion2.SetActive(false);
			}
	}
	
	// Update is called once per frame
	void Update () {

		
		
		// At exactly 15 neither branch below runs, so the prompt keeps whatever state it had.
		distance = Vector3.Distance(transform.position, player.transform.position);
		if(distance<15&&distance>=0&&!distaceblocker)
		{
			if(!soundPlayed)
				{
					soundPlayed =true;
					AudioScript.instanceOfAudioScript.playMusic(9);
				}
			distaceblocker=true;
			BreedOption2.SetActive(true);
		}

		if(distance> 15)
		{
		BreedOption2.SetActive(false);
		soundPlayed =false;
		distaceblocker=false;
		}
	}

	/// <summary>
	/// time grows by half of each frame's delta, so the fade from 0 to 1 lasts about 2 seconds,
	/// e.g. about 120 frames at 60 fps. The heart then shows for 5 seconds, after which the level
	/// gains 2 and the effect is switched off.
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
       // Saved before the 5-second wait, so the flag is already stored while the heart is showing.
       PlayerPrefs.SetInt("Breeding2",1);
       BabyLion2.SetActive(true);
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
		
		BreedOption2.SetActive(false);
		// Every entry must carry a HarmfullAnimals component; all are reset before any check runs.
		for(int i=0; i< animals.Length;i++)
		{

			animals[i].GetComponent<HarmfullAnimals>().GetBackToPosition();

		}
		
		// 条件
		if(GettinfRequirements()>=LevelOfLioness )
		{
			
			// Bars are checked in the order energy, hunger, thirst. The first at 5 or less shows
			// its message and returns, so at most one message appears and no fade starts.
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
			// Any LevelOfLioness other than 20 or 30 fails here with no message shown.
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
	/// Three seconds later, hides whichever level message is still showing.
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
	/// A saved level of 10 or less is raised to 20 and FirstBreeding is set; an unset key reads as
	/// 0 and counts here. E.g. 8 becomes 20 and passes a requirement of 20. Higher levels are
	/// returned unchanged.
	/// </summary>
	public int GettinfRequirements()
	{
		if(PlayerPrefs.GetInt("leveloflion")<=10)
		{
			PlayerPrefs.SetInt("leveloflion",20);
       		PlayerPrefs.SetInt("FirstBreeding",1);
			return PlayerPrefs.GetInt("leveloflion");
		}
		return PlayerPrefs.GetInt("leveloflion");
	}

	/// <summary>
	/// Two seconds after a rejection, hides any energy, hunger or thirst message still shown.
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
