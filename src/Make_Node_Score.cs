/*
 * Rebuilds the score list under Content from a list of ids, one button node per id.
 * make_node_score passes the sorted ids of _Brirolio_Score_DATA, while make_node accepts any list;
 * old children are destroyed first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 楽譜一覧のノードを並べる。ノードを押すと詳細を表示する。
/// </summary>
public class Make_Node_Score : MonoBehaviour
{
    public Brirolio_Score_DATA _Brirolio_Score_DATA;
    public PATH_DATA _PATH_DATA;
    public GameObject Score_prefab;
    public GameObject Content;
    public set_Score_data _set_Score_data;
    public Brirolio_score_Swich_view _Swich_view;

    public void make_node_score()
    {
        make_node(_Brirolio_Score_DATA.sort_brirolio_id);
    }

    public void make_node(List<string> ids)
    {
        foreach (Transform chiled_transform in Content.transform)
        {
            Destroy(chiled_transform.gameObject);
        }
        foreach (string id in ids)
        {
            var node = (GameObject)Instantiate(Score_prefab, transform.position, Quaternion.identity);
            node.name = id;
            Image score_image = node.transform.FindChild("Image").GetComponent<Image>();
            // The sprite path and name both come from monster_number[id], so an id with no entry
            // there throws before its node is parented.
            AssetBundleCachingLoad.CallLoadSprite(score_image, _PATH_DATA.Tex_Brirolio_recipe + _Brirolio_Score_DATA.monster_number[id], _Brirolio_Score_DATA.monster_number[id] + "", 0, this);
            // Each loop pass has its own id, so every button fills the detail view with its own
            // node's id and then switches the view.
            node.GetComponent<Button>().onClick.AddListener(() =>
            {
                _set_Score_data.set_data(id);
                _Swich_view.Onclick();
            });
            node.transform.SetParent(Content.transform, false);
        }
    }
}
