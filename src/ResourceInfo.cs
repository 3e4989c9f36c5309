/*
 * Marks a resource entry: change_view flips its Toggle between usable and not, showing
 * disabled_img while unusable, and select_toggle reports this object to the list controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceInfo : MonoBehaviour {

	public API_MyList_info info;
	[SerializeField]private UpgradeListController _controller;
	[SerializeField]private Image disabled_img;

	public void change_view()
	{
		bool notDisabled = GetComponent<Toggle>().interactable;
		GetComponent<Toggle>().interactable = !notDisabled;
		disabled_img.enabled = notDisabled;
	}

	public void select_toggle()
	{
		_controller.check_count(gameObject);
	}
}
