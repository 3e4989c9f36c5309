using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Material picker of the upgrade screen: one toggle node per creature that may be consumed, at
/// most max_count chosen, and the estimate request for the chosen ones.
/// </summary>
public class UpgradeListController : MonoBehaviour {

	private string url_estimate = "https://game-api.example/mybrirolio/synthesis/estimate";

	public Dictionary<string, RectTransform> resource_list = new Dictionary<string, RectTransform>();

	[SerializeField]private RectTransform prefab;				// Toggle, ResourceInfo, Image, children "frame" and "Value"
	[SerializeField]private RectTransform upgrade_node_Parent;
	[SerializeField]private int max_count = 5;

	[SerializeField]private ResourceManager resource;
	[SerializeField]private PATH_DATA m_path_data;
	[SerializeField]private User_DATA m_user_data;
	[SerializeField]private MyBrirolioController m_o_controller;
	[SerializeField]private UpgradeController _upgradeController;
	[SerializeField]private SelectPost m_selectPost;
	[SerializeField]private BrirolioSort _BrirolioSort;
	[SerializeField]private Dropdown m_dropdown;
	[SerializeField]private Canvas upgradeCanvas;
	[SerializeField]private Canvas upgradeListCanvas;

	private string target_id;
	private List<string> select_list = new List<string>();
	private List<ResourceInfo> disabled_list = new List<ResourceInfo>();

	/// <summary>
	/// Rebuilds the nodes for target_id. The target, locked creatures, the saved team and the
	/// partner are left out, as they cannot be released either.
	/// </summary>
	public void init(string o_id)
	{
		target_id = o_id;
		select_list = new List<string>();
		disabled_list = new List<ResourceInfo>();
		foreach (RectTransform node in resource_list.Values)
		{
			Destroy(node.gameObject);
		}
		resource_list.Clear();

		List<string> keep = new List<string>();
		keep.Add(target_id);
		string jsontext = Save_Json.FileLoad("Brirolio_organization_" + m_user_data.user_id);
		keep.AddRange(JsonMapper.ToObject<Organization>(jsontext).brirolio_list);
		try
		{
			keep.Add((string)JsonMapper.ToObject(Save_Json.FileLoad("User_icon"))["id"]);
		}
		catch
		{
		}

		foreach (API_MyList_info info in resource.my_brirolio_list.Values)
		{
			if (keep.Contains(info.monster_id) || info.protect == "2")
			{
				continue;
			}
			RectTransform node = Instantiate(prefab);
			node.SetParent(upgrade_node_Parent, false);
			node.name = info.monster_id;
			ResourceInfo r_info = node.GetComponent<ResourceInfo>();
			r_info.info = info;
			Toggle toggle = node.GetComponent<Toggle>();
			toggle.onValueChanged.AddListener(on => r_info.select_toggle());
			AssetBundleCachingLoad.CallLoadSprite(node.GetComponent<Image>(), m_path_data.Tex_Brirolio_Thum + info.monster_number, string.Empty + info.monster_number, 0, this);
			node.FindChild("frame").GetComponent<Image>().sprite = resource.cache_frame_rearity[int.Parse(info.rank)];
			resource_list.Add(info.monster_id, node);
		}
		// The upgrade screen is shown here: nothing else enables it after DetailManager.ViewUpgrade.
		upgradeCanvas.enabled = true;
	}

	/// <summary>
	/// Shows the list with exactly these ids chosen and points the sort at it.
	/// </summary>
	public void view(List<string> r_list)
	{
		foreach (RectTransform node in resource_list.Values)
		{
			if (!r_list.Contains(node.name))
			{
				node.GetComponent<Toggle>().isOn = false;
			}
		}
		foreach (string id in r_list)
		{
			resource_list[id].GetComponent<Toggle>().isOn = true;
		}

		Dictionary<string, API_MyList_info> info_dict = new Dictionary<string, API_MyList_info>();
		foreach (string id in resource_list.Keys)
		{
			info_dict.Add(id, resource_list[id].GetComponent<ResourceInfo>().info);
		}
		_BrirolioSort.setParent(upgrade_node_Parent.gameObject, m_dropdown, info_dict);
	}

	/// <summary>
	/// Follows the node's toggle; at max_count the unchosen nodes are disabled, below it the same
	/// nodes are enabled again.
	/// </summary>
	public void check_count(GameObject node)
	{
		string id = node.GetComponent<ResourceInfo>().info.monster_id;
		select_list.Remove(id);
		if (node.GetComponent<Toggle>().isOn)
		{
			select_list.Add(id);
		}

		if (select_list.Count >= max_count && disabled_list.Count == 0)
		{
			foreach (RectTransform r in resource_list.Values)
			{
				if (!select_list.Contains(r.name))
				{
					ResourceInfo r_info = r.GetComponent<ResourceInfo>();
					r_info.change_view();
					disabled_list.Add(r_info);
				}
			}
		}
		else if (select_list.Count < max_count)
		{
			foreach (ResourceInfo r_info in disabled_list)
			{
				r_info.change_view();
			}
			disabled_list.Clear();
		}
	}

	private IEnumerator RequestEstimation()
	{
		m_o_controller.nowLoading.SetActive(true);
		List<string> r_list = new List<string>(select_list);
		WWWForm form = new WWWForm();
		form.AddField("target_id", target_id);
		form.AddField("resource_id", string.Join(",", r_list.ToArray()));
		byte[] rawData = form.data;
		IEnumerator post_coroutine = m_o_controller.m_postrequests.Post(rawData, url_estimate);
		yield return StartCoroutine(post_coroutine);
		API_Upgrade_Estimation result;
		try
		{
			result = JsonMapper.ToObject<API_Upgrade_Estimation>((string)post_coroutine.Current);
		}
		catch
		{
			m_o_controller.nowLoading.SetActive(false);
			yield break;
		}
		_upgradeController.set_est_result(result, r_list);
		upgradeListCanvas.enabled = false;
		upgradeCanvas.enabled = true;
		m_o_controller.nowLoading.SetActive(false);
	}

	public void prePostEstimation()
	{
		m_selectPost.last_post = 13;
		StartCoroutine(RequestEstimation());
	}
}
