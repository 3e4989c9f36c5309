using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleImage : MonoBehaviour
{
	// Graphic to turn on and off when toggle is on and off
	public Graphic	offGraphic;
	 
	/// <summary>
	/// The listener only reacts to later changes, so the graphic is synced once here to the
	/// starting state.
	/// </summary>
	void Start() {
		
		// Get Toggle
		var toggle = GetComponent<Toggle>();
		
		// Update when value changed
		toggle.onValueChanged.AddListener((bool value)=>{
			OnValueChanged(value);
		});
		
		// Disable graphics
		offGraphic.enabled = !toggle.isOn;
	}
	
	// Update when value changed
	private void OnValueChanged(bool value){
		
		// Disable graphics
		if(offGraphic != null)
			offGraphic.enabled = !value;
	}
}
