/*
 * Loads the present inbox at Start and handles receiving one present. Both the list request and
 * the receive request go through StartPost. Its parsed reply rebuilds every PresentNode collection
 * keyed by present_id and then calls make_nodes. When the received present's item is in
 * ITEM_DATA.InboxItems, the item index is refreshed too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class Present_PostReqest : MonoBehaviour
{
    public PresentNode _PresentNode;
    public Postrequests post;
    public GameObject nowLoading;
    public SelectPost _SelectPost;
    [SerializeField]
    private User_itemIndex_post _User_itemIndex_post;
    [SerializeField]
    private ITEM_DATA _ITEM_DATA;

    /// <summary>
    /// Id of the present last received. It is empty until get_Item runs, so on the initial load the
    /// item lookup throws and is skipped.
    /// </summary>
    string pre_id = string.Empty;
	// Use this for initialization
    void Start()
    {
        post_make();
    }

    public void post_make()
    {
        _SelectPost.last_post = 5;
        WWWForm form = new WWWForm();
        string url = "https://game-api.example/user/present/index";
        form.AddField("offset", 0);
        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

    public void get_Item(string present_id)
    {
        pre_id = present_id;
        // reset_content runs before the receive request is sent.
        _PresentNode.reset_content();
        WWWForm form = new WWWForm();
        string url = "https://game-api.example/user/present/receive";
        form.AddField("present_id", present_id);
        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

    /// <summary>
    /// On a parse failure the coroutine exits with the loading overlay hidden.
    /// </summary>
    IEnumerator StartPost(byte[] rawData, string url)
    {
        nowLoading.SetActive(true);
        IEnumerator Post_Corutine = post.Post(rawData, url);
        yield return StartCoroutine(Post_Corutine);

        JsonData jsondata = new JsonData();
        try
        {
            jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
        }
        catch
        {
            nowLoading.SetActive(false);
            yield break; 
        }
        set_parametor(jsondata);
        nowLoading.SetActive(false);
    }

    private void set_parametor(JsonData jsondata)
    {
        try 
        {
            // Reads item_id from the collections built by the previous reply, so it must run
            // before they are replaced below.
            if(_ITEM_DATA.InboxItems.Contains(_PresentNode.item_id[pre_id]))
            {
                _User_itemIndex_post.post_make();
            }
        }
        catch
        {
        }
        // Fresh collections replace the old ones, so presents missing from this reply drop out of
        // the node data.
        _PresentNode.Present_ID = new List<string>();
        _PresentNode.item_id = new Dictionary<string, string>();
        _PresentNode.item_name = new Dictionary<string, string>();
        _PresentNode.item_type = new Dictionary<string, string>();
        _PresentNode.stock = new Dictionary<string, string>();
        _PresentNode.expire = new Dictionary<string, string>();
        _PresentNode.subjects = new Dictionary<string, string>();
        try
        {
            // message is optional; a missing key leaves the previous message in place.
            _PresentNode.message = (string)jsondata["message"];
        }
        catch
        { }
        // Each present_id must be unique within a reply; a repeat makes Dictionary.Add throw
        // before make_nodes runs.
        for (int i = 0; i < jsondata["present_list"].Count; i++)
        {
            _PresentNode.Present_ID.Add((string)jsondata["present_list"][i]["present_id"]);
            _PresentNode.item_id.Add((string)jsondata["present_list"][i]["present_id"], (string)jsondata["present_list"][i]["item_id"]);
            _PresentNode.item_name.Add((string)jsondata["present_list"][i]["present_id"], (string)jsondata["present_list"][i]["item_name"]);
            _PresentNode.item_type.Add((string)jsondata["present_list"][i]["present_id"], (string)jsondata["present_list"][i]["item_type"]);
            _PresentNode.stock.Add((string)jsondata["present_list"][i]["present_id"], (string)jsondata["present_list"][i]["stock"]);
            _PresentNode.expire.Add((string)jsondata["present_list"][i]["present_id"], (string)jsondata["present_list"][i]["expire"]);
            _PresentNode.subjects.Add((string)jsondata["present_list"][i]["present_id"], (string)jsondata["present_list"][i]["subject"]);
       }


        _PresentNode.make_nodes();
    }
}
