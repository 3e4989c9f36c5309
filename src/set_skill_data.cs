using UnityEngine;

/// <summary>
/// Gives the skill view (set_skill_detail) the detail of the creature shown.
/// </summary>
public class set_skill_data : MonoBehaviour {

	public DetailManager _DetailManager;
}
