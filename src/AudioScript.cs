using UnityEngine;

/// <summary>
/// Plays one clip at a time. Indices in use: 1 breeding success, 2 to 4 the menu tracks, 2 and 4 to
/// 13 the animals' calls, 9 the breeding prompt and the bite.
/// </summary>
public class AudioScript : MonoBehaviour
{
	public static AudioScript instanceOfAudioScript;
	public AudioSource audioSource;
	public AudioClip[] clips;

	void Awake()
	{
		instanceOfAudioScript = this;
	}

	// -1 stops what is playing; any other index plays that clip.
	public void playMusic(int index)
	{
		if (index == -1)
		{
			audioSource.Stop();
			return;
		}
		audioSource.clip = clips[index];
		audioSource.Play();
	}
}
