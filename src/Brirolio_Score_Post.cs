/*
 * Loads the user's entry list from the server when the component starts. Only the user_id stored
 * in PlayerPrefs is posted. set_parametor rebuilds the ID list in server order and fills the
 * per-ID dictionaries of Brirolio_Score_DATA from the "myrecipe" array. After that, StartPost
 * builds the nodes, applies the saved sort, applies the box limit and fades out the loading
 * animation, in that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class Brirolio_Score_Post : MonoBehaviour
{

    public SelectPost _SelectPost;
    public Brirolio_Score_DATA _Brirolio_Score_DATA;
    public User_DATA _User_DATA;
    public sort_score _sort_score;
    public Score_boxlimit _Score_boxlimit;
    public Make_Node_Score _Make_Node_Score;

    public LoadingAnimation _LoadingAnimation;
    public GameObject nowLoading;

    public Postrequests post;

    // Use this for initialization
    void Start()
    {
        post_make();
    }

    /// <summary>
    /// サーバーからもらったデータを格納する部分
    /// </summary>
    /// <param name="jsondata">Post後帰ってくるデータ</param>
    private void set_parametor(JsonData jsondata)
    {

        // The ID list is rebuilt; AddIfNotExists overwrites, so existing entries take the new values.
        _Brirolio_Score_DATA.sort_brirolio_id = new List<string>();

        // Each element must carry recipe_id, monster_number, recipe_name, rank, cost, protect and
        // regdate as strings. monster_number, rank and cost go through int.Parse, and this call
        // sits outside the try in StartPost. An exception here therefore ends the coroutine before
        // the overlay is hidden.
        for (int i = 0; i < jsondata["myrecipe"].Count; i++)
        {
            // Only the ID list is replaced. Nothing here clears the dictionaries, so IDs absent
            // from the response keep their old dictionary entries.
            _Brirolio_Score_DATA.sort_brirolio_id.Add((string)jsondata["myrecipe"][i]["recipe_id"]);
            _Brirolio_Score_DATA.monster_number.AddIfNotExists((string)jsondata["myrecipe"][i]["recipe_id"], int.Parse((string)jsondata["myrecipe"][i]["monster_number"]));
            _Brirolio_Score_DATA.recipe_name.AddIfNotExists((string)jsondata["myrecipe"][i]["recipe_id"], (string)jsondata["myrecipe"][i]["recipe_name"]);
            _Brirolio_Score_DATA.rank.AddIfNotExists((string)jsondata["myrecipe"][i]["recipe_id"], int.Parse((string)jsondata["myrecipe"][i]["rank"]));
            _Brirolio_Score_DATA.cost.AddIfNotExists((string)jsondata["myrecipe"][i]["recipe_id"], int.Parse((string)jsondata["myrecipe"][i]["cost"]));
            _Brirolio_Score_DATA.protect.AddIfNotExists((string)jsondata["myrecipe"][i]["recipe_id"], (string)jsondata["myrecipe"][i]["protect"]);
            _Brirolio_Score_DATA.regdate.AddIfNotExists((string)jsondata["myrecipe"][i]["recipe_id"], (string)jsondata["myrecipe"][i]["regdate"]);
        }
    }

    /// <summary>
    /// 送る情報を決める
    /// </summary>
    public void post_make()
    {
        _SelectPost.last_post = 16;

        WWWForm form = new WWWForm();

        string url = "https://game-server.example/myrecipe/mylist/index";

        // Falls back to "2" when no user_id is stored.
        form.AddField("user_id", PlayerPrefs.GetString("user_id", "2"));

        var rawData = form.data;

        StartCoroutine(StartPost(rawData,url));
    }

    IEnumerator StartPost(byte[] rawData, string url)
    {
        nowLoading.SetActive(true);

        System.Collections.IEnumerator Post_Corutine = post.Post(rawData, url);
        Coroutine coroutine = StartCoroutine(Post_Corutine);
        yield return coroutine;

        JsonData jsondata;

        try { jsondata = JsonMapper.ToObject((string)Post_Corutine.Current); }
        catch { nowLoading.SetActive(false); yield break; }
        //データ取得後に以下を実行
        set_parametor(jsondata);

        nowLoading.SetActive(false);

        // These steps run only after a parsed reply. sort_score.init then rebuilds the nodes in
        // the saved order and replaces sort_brirolio_id. On a parse failure none of them run, and
        // the loading animation is not faded.
        _Make_Node_Score.make_node_score();
        _sort_score.init();
        _Score_boxlimit.boxlimit();
        _LoadingAnimation.FadeOut();

    }
}
