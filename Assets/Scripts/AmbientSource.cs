/*
 * Looks up a given scene object in eight scene groups, each paired with one clip, and plays the
 * matching clip on this object's audio component. Stopping halts that component whatever scene is
 * passed.
 */
using UnityEngine;

/// <summary>
/// Script for ambient sources
/// </summary>
public class AmbientSource : MonoBehaviour
{
	/// <summary>
	/// Each clip is paired with the scene array declared right after it.
	/// </summary>
	public AudioClip ambientCountrysideClip;
	public GameObject[] ambientCountrysideScenes;
	public AudioClip ambientCrashClip;
	public GameObject[] ambientCrashScenes;
	public AudioClip ambientInsideClip;
	public GameObject[] ambientInsideScenes;
	public AudioClip ambientChurchClip;
	public GameObject[] ambientChurchScenes;
	public AudioClip ambientCarClip;
	public GameObject[] ambientCarScenes;
	public AudioClip ambientDeadTeensClip;
	public GameObject[] ambientDeadTeensScenes;
	public AudioClip ambientBasementClip;
	public GameObject[] ambientBasementScenes;
	public AudioClip ambientGymClip;
	public GameObject[] ambientGymScenes;
	
	/// <summary>
	/// All eight groups are scanned even after a match, since break only leaves the inner loop. A
	/// scene listed in several groups plays each clip in turn, so the last listing group wins (Gym
	/// over Countryside). A scene in no group leaves the current clip playing.
	/// </summary>
	public void PlayAmbient(GameObject scene)
	{
		Debug.Log("Playing Ambient to " + scene);
		foreach (GameObject go in ambientCountrysideScenes)
		{
			if (go == scene)
			{
				audio.clip = ambientCountrysideClip;
				audio.Play();
				break;
			}
		}
		foreach (GameObject go in ambientCrashScenes)
		{
			if (go == scene)
			{
				audio.clip = ambientCrashClip;
				audio.Play();
				break;
			}
		}
		foreach (GameObject go in ambientInsideScenes)
		{
			if (go == scene)
			{
				audio.clip = ambientInsideClip;
				audio.Play();
				break;
			}
		}
		foreach (GameObject go in ambientChurchScenes)
		{
			if (go == scene)
			{
				audio.clip = ambientChurchClip;
				audio.Play();
				break;
			}
		}
		foreach (GameObject go in ambientCarScenes)
		{
			if (go == scene)
			{
				audio.clip = ambientCarClip;
				audio.Play();
				break;
			}
		}
		foreach (GameObject go in ambientDeadTeensScenes)
		{
			if (go == scene)
			{
				audio.clip = ambientDeadTeensClip;
				audio.Play();
				break;
			}
		}
		foreach (GameObject go in ambientBasementScenes)
		{
			if (go == scene)
			{
				audio.clip = ambientBasementClip;
				audio.Play();
				break;
			}
		}
		foreach (GameObject go in ambientGymScenes)
		{
			if (go == scene)
			{
				audio.clip = ambientGymClip;
				audio.Play();
				break;
			}
		}
	}
	
	/// <summary>
	/// The scene argument is not used.
	/// </summary>
	public void StopAmbient(GameObject scene)
	{
		audio.Stop();
	}
}
