using UnityEngine;

public class GUIControl : MonoBehaviour
{
	public GameObject menuButton;
	public GameObject inventoryButton;
	public bool menuInvButtonThere = true;

	/// <summary>
	/// Shows or hides the menu and inventory buttons. The second flag's use is not known here.
	/// </summary>
	public void ActivateButtons(bool state, bool option)
	{
		menuButton.SetActive(state);
		inventoryButton.SetActive(state);
		menuInvButtonThere = state;
		Debug.Log("Menu and inventory buttons " + (state ? "shown" : "hidden"));
	}
}
