/*
 * Loads the player's owned creature list at Start. RequestMyBrirolio posts the user id and parses
 * the reply. It then has ResourceManager cache the list, hands it to the sort with its dropdown,
 * and fades out the loading animation. The POST helper and loading overlay are public so
 * DetailManager can reuse them, and DetailManager runs RemoveBrirolio after a release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

#region 構造体

/// <summary>
/// Plain serializable data holders.
/// </summary>
[System.Serializable]
public class MyBrirolioNodes
{
    public string name;
    public string frame_resource_name;
    public string type_resource_name;
}

[System.Serializable]
public class BrirolioInfomation_Clone
{
	public string monster_id;
	public string monster_name;
	public string monster_number;
	public string rank;
	public string monster_type;
}

#endregion

public class MyBrirolioController : MonoBehaviour {

	// Info API
	#region アタッチする変数

    public Postrequests m_postrequests;
    public GameObject nowLoading;


	#region リソース管理
	[SerializeField]
    public ResourceManager m_resourceManager;
	#endregion
	#region システム
	[SerializeField]
	private NodeController m_nodeController;
	[SerializeField]
	private LoadingAnimation m_loadingAnimation;
    [SerializeField]
    private UpgradeListController m_upgradeListController;
    #endregion
    #region 親
	[SerializeField]
	private RectTransform mybrirolio_node_Parent;
	[SerializeField]
	private RectTransform upgrade_node_Parent;
	#endregion
    #region セレクトポスト
    [SerializeField]
    private SelectPost m_selectPost;
    #endregion
    #region ユーザーデータ
    [SerializeField]
    private User_DATA m_user_data;
    #endregion
    #endregion

    [SerializeField]
    private BrirolioSort m_brirolioSort;
    [SerializeField]
    private Dropdown                        m_dropdown;

	#region 変数類

	string filename;

	// おとがみ一覧API
    private string url = "https://game-api.example/mybrirolio/mylist/index";

	#endregion

	#region 関数

	// Use this for initialization
	void Start () 
	{
		init();
    }

	void init()
	{
        prePostMyBrirolio();
	}

    public void setSortParent()
    {
        // Hands the node parent, the dropdown and the owned cache to the sort.
        m_brirolioSort.setParent(mybrirolio_node_Parent.gameObject, m_dropdown, m_resourceManager.my_brirolio_list);
    }

	private  IEnumerator RequestMyBrirolio()
	{
        nowLoading.SetActive(true);
        WWWForm form = new WWWForm();
        form.AddField("user_id", m_user_data.user_id);
		byte[] rawData = form.data;
        IEnumerator post_coroutine = m_postrequests.Post(rawData, url);
		yield return StartCoroutine(post_coroutine);
        
		API_MyList my_brirolio_list = new API_MyList();
        // The overlay is hidden before parsing, so a failed parse ends the coroutine without the
        // fade-out at the end.
        nowLoading.SetActive(false);

		try
		{
			my_brirolio_list = JsonMapper.ToObject<API_MyList>((string)post_coroutine.Current);
		}
		catch
		{
			yield break;
		}

		#region おとがみデータから値参照し、セット、キャッシュに保存

		// The cache must be filled before sorting, which reads my_brirolio_list.
		yield return StartCoroutine(m_resourceManager.SetMyBrirolioList(my_brirolio_list));

        setSortParent();
		#endregion

		m_loadingAnimation.FadeOut();
	}

	/// <summary>
	/// For each id, the entry is dropped from the upgrade list and the owned cache, and the nodes
	/// named with that id are destroyed under both parents. Node names are monster ids, as
	/// NodeController sets them.
	/// </summary>
	public IEnumerator RemoveBrirolio(List<string> ids) 
	{
		Dictionary<string, RectTransform> temp_dict = new Dictionary<string,RectTransform>() ;


		foreach(string key in m_upgradeListController.resource_list.Keys)
		{
			string id = m_upgradeListController.resource_list[key].GetComponent<ResourceInfo>().info.monster_id;
			temp_dict.Add(id,m_upgradeListController.resource_list[key]);
		}
        foreach (string i in ids)
        {
                try
                {
                    // Dictionary.Remove returns false for a missing key, so an id absent from
                    // either collection passes through.
                    m_upgradeListController.resource_list.Remove(i);
                }
                catch
                {
                }
                m_resourceManager.my_brirolio_list.Remove(i);

                // 削除対象のノードを取り出す

                Destroy(mybrirolio_node_Parent.FindChild(i).gameObject);

                // One frame passes before the upgrade node is looked up. If no upgrade node exists
                // for the id, it is skipped.
                yield return new WaitForEndOfFrame();
                Transform temp = upgrade_node_Parent.FindChild(i);
                if (temp != null)
                {
                    Destroy(temp.gameObject);
                }
        }

        yield return 0;
	}

    #region ポスト関数
    public void prePostMyBrirolio()
    {
        m_selectPost.last_post = 8;
        StartCoroutine(RequestMyBrirolio());
    }
    #endregion

	#endregion
}
