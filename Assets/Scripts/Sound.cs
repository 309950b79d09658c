/*
 * Plays the assigned music clip on this object's AudioSource; the argument is only logged.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
	public AudioClip music;

	public void PlayMusic(GameObject from)
	{
		Debug.Log("Playing Music to " + from);
		audio.clip = music;
		audio.Play();
	}
}
