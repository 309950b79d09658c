/*
 * Keeps the game's state and runs the steps the dialogue code asks for: int flags under string
 * keys, where an unset key reads as 0, the inventory, the erased calendar entries and the current
 * scene. DoAction hands Scene64 hotspot choices to texts.Scene64Texts. Transit records a scene,
 * switches its ambient and may run texts.OnCutscene. The methods returning IEnumerator are
 * coroutines, to be started or yielded on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the game's state and carries out what the texts and the ring menu ask for.
/// </summary>
public class Controller : MonoBehaviour
{
	public Texts texts;
	public RingMenu ring;
	public GUIControl guiControl;
	public Panel panel;
	public AmbientSource ambient;
	public GameObject timeTravelEffect;
	public float timeTravelSeconds = 1.0f;
	// Reading time of a line: a base plus a share for each character.
	public float readingSeconds = 1.0f;
	public float readingSecondsPerChar = 0.05f;
	public Vector3 bubbleStart;
	public Vector3 bubbleStep = new Vector3(0, -1, 0);
	public Vector3 bubblePos;
	public string bubbleText;
	public List<string> inventory = new List<string>();
	public List<int> erasedCalendarEntries = new List<int>();
	public GameObject currentScene;
	public bool inCutscene;
	public bool inFinalCutscene;

	Dictionary<string, int> values = new Dictionary<string, int>();

	public int GetValue(string key)
	{
		int value;
		values.TryGetValue(key, out value);
		return value;
	}

	public void SetValue(string key, int value)
	{
		values[key] = value;
	}

	public bool HasItem(string item)
	{
		return inventory.Contains(item);
	}

	/// <summary>
	/// Ends in its first step, so starting or yielding on it removes the item at once. List.Remove
	/// drops only the first copy and does nothing if the item is absent.
	/// </summary>
	public IEnumerator LooseItem(GameObject scene, string item, bool state)
	{
		inventory.Remove(item);
		Debug.Log("Item lost: " + item);
		yield break;
	}

	/// <summary>
	/// EndCutscene only clears the flag, so the buttons hidden here stay hidden until
	/// ActivateButtons shows them again.
	/// </summary>
	public void BeginCutscene(string cutscene)
	{
		Debug.Log("Cutscene " + cutscene + " begins");
		inCutscene = true;
		guiControl.ActivateButtons(false, false);
	}

	public void EndCutscene(string cutscene)
	{
		Debug.Log("Cutscene " + cutscene + " ends");
		inCutscene = false;
	}

	/// <summary>
	/// Shows the line, without its leading text key, in a bubble and waits while it is read.
	/// </summary>
	public IEnumerator Says(string text, string speaker, string direction)
	{
		// A keyed line such as "#k1 Hello" leaves "Hello". A "#" line with no space keeps
		// everything, because IndexOf gives -1 and the cut starts at 0.
		bubbleText = text.StartsWith("#") ? text.Substring(text.IndexOf(' ') + 1) : text;
		Debug.Log(speaker + ": " + bubbleText);
		bubblePos = bubblePos + bubbleStep;
		// With the defaults, a 20-character line waits 1.0 + 0.05 × 20 = 2 seconds.
		yield return new WaitForSeconds(readingSeconds + readingSecondsPerChar * bubbleText.Length);
	}

	public void ClearBubblePos()
	{
		bubblePos = bubbleStart;
	}

	public void ChangeManipulation(GameObject hotspot, string action, bool state)
	{
		Hotspot h = hotspot.GetComponent<Hotspot>();
		if (action == "look") h.ChangeLookAt(state);
		else if (action == "use") h.ChangeUse(state);
		else if (action == "time") h.ChangeTimeTravel(state);
		else if (action == "pickup") h.ChangePickup(state);
		else if (action == "talk") h.ChangeTalkTo(state);
		else if (action == "walk") h.ChangeWalkTo(state);
		h.BuildRingMenu(ring);
	}

	public IEnumerator TimeTravelEffect(bool on, GameObject spot)
	{
		Debug.Log("Time travel effect " + (on ? "on" : "off") + " at " + spot);
		timeTravelEffect.transform.position = spot.transform.position;
		timeTravelEffect.SetActive(on);
		yield return new WaitForSeconds(timeTravelSeconds);
	}

	public void EraseCalendarEntry(int entry, bool erase)
	{
		// Removing first keeps each entry at most once. Erasing an entry that is already listed
		// moves it to the end, so [4, 5] erased with 4 gives [5, 4].
		erasedCalendarEntries.Remove(entry);
		if (erase) erasedCalendarEntries.Add(entry);
	}

	public void DeactivateScene(string scene)
	{
		GameObject.Find(scene).SetActive(false);
	}

	public void SetDynamicObject(GameObject scene, string name, bool active, bool state)
	{
		scene.transform.Find(name).gameObject.SetActive(active);
	}

	public IEnumerator TransitPage(string from, string to)
	{
		Debug.Log("Page " + from + " turns to " + to);
		panel.transform.Find(from).gameObject.SetActive(false);
		panel.transform.Find(to).gameObject.SetActive(true);
		panel.currentPage = to;
		yield return null;
	}

	public IEnumerator Transit(GameObject scene, bool cutscene)
	{
		currentScene = scene;
		ambient.PlayAmbient(scene);
		if (cutscene)
		{
			yield return StartCoroutine(texts.OnCutscene(scene));
		}
	}

	/// <summary>
	/// Where a chosen ring option lands; only Scene64's texts are held here.
	/// </summary>
	public void DoAction(GameObject hit, string action)
	{
		// The hotspot must have a parent; choices made in any other scene do nothing.
		if (hit.transform.parent.name == "Scene64")
			StartCoroutine(texts.Scene64Texts(hit, action));
	}
}
