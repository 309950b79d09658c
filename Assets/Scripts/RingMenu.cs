using UnityEngine;

/// <summary>
/// The shared ring menu; a hotspot's BuildRingMenu sets what it offers.
/// </summary>
public class RingMenu : MonoBehaviour
{
	public bool showLook, showTimeTravel, showUse, showPickup, showTalk, showWalkTo, showQuitMG;
	public int showItem;
}
