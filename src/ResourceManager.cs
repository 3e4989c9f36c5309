using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the owned creatures keyed by monster_id and the rarity frames, and builds the list nodes.
/// </summary>
public class ResourceManager : MonoBehaviour {

	public Dictionary<string, API_MyList_info> my_brirolio_list = new Dictionary<string, API_MyList_info>();
	public Sprite[] cache_frame_rearity;		// [rank] = "sprite_frame_<rank>"

	[SerializeField]
	private NodeController m_nodeController;
	[SerializeField]
	private PATH_DATA m_path_data;

	public IEnumerator SetMyBrirolioList(API_MyList list)
	{
		my_brirolio_list.Clear();
		foreach (API_MyList_info info in list.mylist)
		{
			my_brirolio_list[info.monster_id] = info;
		}

		Sprite[] frames = Resources.LoadAll<Sprite>(m_path_data.Tex_Frame_Rearity);
		List<Sprite> cache = new List<Sprite>();
		Sprite frame;
		while ((frame = System.Array.Find(frames, s => s.name == "sprite_frame_" + cache.Count)) != null)
		{
			cache.Add(frame);
		}
		cache_frame_rearity = cache.ToArray();

		// Old nodes go first (Destroy takes effect at the end of the frame), so every child is
		// named by exactly one id when the list is sorted.
		foreach (Transform child in m_nodeController.transform)
		{
			Destroy(child.gameObject);
		}
		yield return null;
		yield return StartCoroutine(m_nodeController.view_brirolioList());
	}
}
