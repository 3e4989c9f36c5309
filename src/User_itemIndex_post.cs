/*
 * Refreshes the player's item box. post_make records its code and posts the user id, and the
 * parsed reply replaces every ITEM_DATA collection. Present_PostReqest calls it after an inbox
 * item is received.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class User_itemIndex_post : MonoBehaviour
{
    [SerializeField]
    private User_DATA _User_DATA;
    [SerializeField]
    private ITEM_DATA _ITEM_DATA;

    [SerializeField]
    private GameObject        nowLoading;
    [SerializeField]
    private Postrequests      post;
    [SerializeField]
    private SelectPost        _SelectPost;

    public void post_make()
    {
        WWWForm form = new WWWForm();
        _SelectPost.last_post = 40;
        string url = "https://game-api.example/user/item/index";
        form.AddField("user_id", _User_DATA.user_id);
        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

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
            // A parse failure only hides the overlay; ITEM_DATA keeps the previous box.
            nowLoading.SetActive(false);
            yield break; 
        }
        // The overlay is hidden before the data is rebuilt.
        nowLoading.SetActive(false);
        set_parametor(jsondata);
    }

    private void set_parametor(JsonData jsondata)
    {
        // Every collection is new and keyed by the entry's position in item_box rather than by
        // item_id, so the third entry has key 2.
        _ITEM_DATA.index = new List<int>();
        _ITEM_DATA.item_id = new Dictionary<int, string>();
        _ITEM_DATA.item_name = new Dictionary<int, string>();
        _ITEM_DATA.item_type = new Dictionary<int, string>();
        _ITEM_DATA.stock = new Dictionary<int, int>();
        _ITEM_DATA.expire_date = new Dictionary<int, string>();

        for (int i = 0; i < jsondata["item_box"].Count; i++)
        {
            _ITEM_DATA.index.Add(i);
            _ITEM_DATA.item_id.AddIfNotExists(i, (string)jsondata["item_box"][i]["item_id"]);
            _ITEM_DATA.item_name.AddIfNotExists(i, (string)jsondata["item_box"][i]["item_name"]);
            _ITEM_DATA.item_type.AddIfNotExists(i, (string)jsondata["item_box"][i]["item_type"]);
            // stock arrives as a string and is parsed to int, so "12" becomes 12. A non-numeric
            // value throws and stops the rebuild part-way.
            _ITEM_DATA.stock.AddIfNotExists(i, int.Parse((string)jsondata["item_box"][i]["stock"]));
            _ITEM_DATA.expire_date.AddIfNotExists(i, (string)jsondata["item_box"][i]["expire_date"]);

        }
    }
}
