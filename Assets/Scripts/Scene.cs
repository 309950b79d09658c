using UnityEngine;

/// <summary>
/// On each scene object of a page.
/// </summary>
public class Scene : MonoBehaviour
{
	public GameObject spotTimeTravel;
}
