/*
 * The public dictionaries are keyed by present id. make_nodes clears the old rows, builds one row
 * per id in Present_ID in that order, and then shows message. Each row's button sends its own id
 * to _Present_PostReqest.get_Item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレゼント一覧の行を作る。受け取りボタンでPresent_PostReqest.get_Itemを呼ぶ。
/// </summary>
public class PresentNode : MonoBehaviour
{
    public GameObject Present_prefab;
    public GameObject Content;
    public Present_PostReqest _Present_PostReqest;
    public Text message_text;

    /// <summary>
    /// Sets the row order. Every id here must be a key of subjects, item_name, stock and expire, or
    /// make_nodes throws; item_id and item_type are not read here.
    /// </summary>
    public List<string> Present_ID = new List<string>();
    public Dictionary<string, string> item_id = new Dictionary<string, string>();
    public Dictionary<string, string> item_name = new Dictionary<string, string>();
    public Dictionary<string, string> item_type = new Dictionary<string, string>();
    public Dictionary<string, string> stock = new Dictionary<string, string>();
    public Dictionary<string, string> expire = new Dictionary<string, string>();
    public Dictionary<string, string> subjects = new Dictionary<string, string>();
    public string message;

    public void make_nodes()
    {
        reset_content();
        foreach (string id in Present_ID)
        {
            var node = (GameObject)Instantiate(Present_prefab, transform.position, Quaternion.identity);
            node.transform.FindChild("Subject").GetComponent<Text>().text = subjects[id];
            node.transform.FindChild("Name").GetComponent<Text>().text = item_name[id];
            // Stock is shown with a leading ×, so a stock of 3 shows as ×3.
            node.transform.FindChild("Stock").GetComponent<Text>().text = "×" + stock[id];
            node.transform.FindChild("Expire").GetComponent<Text>().text = expire[id];
            node.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(() => _Present_PostReqest.get_Item(id));
            node.transform.SetParent(Content.transform, false);
        }
        message_text.text = message;
    }

    public void reset_content()
    {
        foreach (Transform chiled_transform in Content.transform)
        {
            Destroy(chiled_transform.gameObject);
        }
    }
}
