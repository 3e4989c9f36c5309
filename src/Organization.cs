using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The team saved as JSON: brirolio_list holds one monster_id or null per slot, and organization
/// maps a monster_id to its fetched detail.
/// </summary>
public class Organization
{
	public  List<string> brirolio_list = new List<string>();
	public  Dictionary<string, API_Detail> organization = new Dictionary<string, API_Detail>();
}
