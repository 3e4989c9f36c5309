/*
 * Button in the unit list; clicking it sends its stored unit id to
 * Select_organization.set_organization.
 */
using UnityEngine;
using UnityEngine.UI;

public class NodeID : MonoBehaviour {
	public string Node_id;
	public Select_organization _Select_organization;
	public void Onclick()
	{
		_Select_organization.set_organization(Node_id);
	}
}
