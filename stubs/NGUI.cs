// Stand-in for NGUI's atlas and font: not NGUI, only the member the game scripts use.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}
