using UnityEngine;

/// <summary>
/// Parent of the pages Page0..Page7.
/// </summary>
public class Panel : MonoBehaviour
{
	public string currentPage;
}
