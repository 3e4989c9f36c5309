/*
 * Builds the owned-creature list view. For each entry in ResourceManager's cache it instantiates a
 * node under this transform. The node's name and its NodeInfo carry monster_id, so taps and
 * RemoveBrirolio can find it. Each node then loads its thumbnail and takes its rarity frame from
 * rank.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class NodeController : MonoBehaviour {

	[SerializeField]
	RectTransform prefab;				// おとがみノードのプレハブ
	[SerializeField]
	private ResourceManager resource;   // リソース
    [SerializeField]
    private PATH_DATA _PATH_DATA;
    [SerializeField]
    DetailManager _detailManager;

    [SerializeField]
    private MyBrirolioController m_mybrirolioController;

	#region カテゴリ表示

	public IEnumerator view_brirolioList()
	{
		foreach(API_MyList_info info in resource.my_brirolio_list.Values)
		{

            // Two frame waits before each node spread the work over frames, so a list of 50 takes
            // at least 100 frames.
            yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
            #region Instantiate
            RectTransform node = Instantiate(prefab);
            // 親を変更する
            node.SetParent(this.transform, false);
            node.name = info.monster_id;
            // ノードにidを入れる
            NodeInfo c_node = node.GetComponent<NodeInfo>();
            c_node.SetId(info.monster_id);
            // 取得した画像を利用
            Image brirolio_img = node.GetComponent<Image>();
            AssetBundleCachingLoad.CallLoadSprite(brirolio_img, _PATH_DATA.Tex_Brirolio_Thum + info.monster_number, string.Empty + info.monster_number,0,this); ;

            // フレームの変更

            Image rearity_img = node.transform.FindChild("frame").gameObject.GetComponent<Image>();
            rearity_img.sprite = resource.cache_frame_rearity[int.Parse(info.rank)];
#endregion
        }
        yield return 0;
	}
	#endregion

}
