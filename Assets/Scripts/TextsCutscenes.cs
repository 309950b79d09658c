using UnityEngine;
using System.Collections;

/// <summary>
/// The page cutscenes that OnCutscene picks, and what the texts talk to.
/// </summary>
public partial class Texts : MonoBehaviour
{
	public Controller c;
	public Sound sound;

	IEnumerator Page4Cutscene(GameObject scene)
	{
		if (scene.name == "Scene41" && c.GetValue("playedCutscene41a") == 0)
		{
			c.SetValue("playedCutscene41a", 1);
			yield return StartCoroutine(PlayCutscene(scene, "Cutscene41a"));
		}
	}

	IEnumerator Page6Cutscene(GameObject scene)
	{
		if (scene.name == "Scene64" && c.GetValue("PlayCutsceneDannyTT64a") == 1)
		{
			c.SetValue("PlayCutsceneDannyTT64a", 0);
			yield return StartCoroutine(PlayCutscene(scene, "CutsceneDannyTT64a"));
		}
	}

	// Plays the scene's clip of that name and waits until it ends.
	IEnumerator PlayCutscene(GameObject scene, string cutscene)
	{
		c.BeginCutscene(cutscene);
		scene.animation.Play(cutscene);
		while (scene.animation.isPlaying)
		{
			yield return null;
		}
		c.EndCutscene(cutscene);
	}
}
