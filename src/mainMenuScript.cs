/*
 * Drives the main menu. On start it restores normal time, calls playMusic with -1, hides the
 * removeAds button once the removeAd preference is 1, hides the settings and hint panels, and then
 * plays a new track every four seconds. Button handlers load scene 2, quit, share a store link,
 * open store pages or toggle the settings panel.
 */
using UnityEngine;

public class mainMenuScript : MonoBehaviour
{
	public GameObject settingOptions;
	public GameObject hint;
	public  bool unityAdsOnce;
	public  int musicVal=2;

	void Start()
	{
		// A timeScale left at 0 elsewhere would otherwise freeze the menu.
		Time.timeScale = 1;
		AudioScript.instanceOfAudioScript.playMusic(-1);
		if (PlayerPrefs.GetInt("removeAd") == 1) {
			GameObject.Find("removeAds").SetActive(false);
		}
		settingOptions.SetActive(false);
		hint.SetActive(false);


		InvokeRepeating("playBackToBackMusic", 0.0f, 4.0f);

	}


	void Update()
	{
		if (unityAdsOnce == false)
		{
			int val = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		}
	}

	public void showHint()
	{
		hint.SetActive(true);
		Application.LoadLevel(2);
	}
	public void PlayGame()
	{
		Application.LoadLevel(2);
	}

	public void quit()
	{
		Application.Quit();
	}

	public void share()
	{
	   SocialNetworks.ShareURL("Lion Vs  Wild Adventure 3D Game", "https://play.google.com/store/apps/details?id=com.example.lionvstiger.wildadventure");

	}

	public void more()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
	}

	public void like()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.lionvstiger.wildadventure");
	}

	public void settings()
	{
		settingOptions.SetActive(!settingOptions.activeSelf);
	}

	/// <summary>
	/// Cycles tracks 2, 3 and 4: after track 4 plays, musicVal becomes 5, so the next call resets
	/// it to 2 before playing.
	/// </summary>
	public void playBackToBackMusic()
	{
		if (musicVal>4)
		{
			musicVal = 2;
		}

		AudioScript.instanceOfAudioScript.playMusic(musicVal);
		musicVal++;
	}

}
