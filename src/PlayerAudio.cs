/*
 * Plays the player's sounds on its AudioSource.
 */
using UnityEngine;

public class PlayerAudio : MonoBehaviour
{
	public void playPickpocket()
	{
		play ("Sounds/pickpocket");
	}

	public void playShoot()
	{
		play ("Sounds/shoot");
	}

	/// <summary>
	/// Each call loads the clip by its Resources path and sets it on the object's AudioSource
	/// before Play.
	/// </summary>
	void play(string sound)
	{
		AudioSource source = GetComponent<AudioSource> ();
		source.clip = Resources.Load<AudioClip> (sound);
		source.Play ();
	}
}
