/*
 * Spends the user's piece count to awaken the currently selected entry. post_make checks the
 * balance against that entry's cost, then posts user_id and recipe_id. StartPost shows the loading
 * overlay and waits for the nested Postrequests coroutine. Only when the reply parses as JSON does
 * set_parametor run: it switches the view, deducts the cost, plays the animation, drops the entry
 * and rebuilds the node list.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class Brirolio_Awake_Post : MonoBehaviour
{
    public SelectPost _SelectPost;
    public Brirolio_Score_DATA _Brirolio_Score_DATA;
    public User_DATA _User_DATA;
    public Make_Node_Score _Make_Node_Score;
    public Brirolio_score_Swich_view _Swich_view;
    public Awake_anime _Awake_anime;

    public GameObject nowLoading;

    public Postrequests post;

    public Popups popup_less_piace;

    public void post_make()
    {
        // A balance below the cost opens the popup and sends nothing; an equal balance passes,
        // e.g. 5 pieces against a cost of 5 proceeds.
        if (_User_DATA.piece < _Brirolio_Score_DATA.cost[_Brirolio_Score_DATA.now_select_score_id])
        {
            popup_less_piace.OtherOpen();
            return;
        }

        _SelectPost.last_post = 17;
        WWWForm form = new WWWForm();

        string url = "https://game-server.example/myrecipe/mylist/used";

        form.AddField("user_id", _User_DATA.user_id);
        form.AddField("recipe_id", _Brirolio_Score_DATA.now_select_score_id);

        var rawData = form.data;

        StartCoroutine(StartPost(rawData, url));
    }

    IEnumerator StartPost(byte[] rawData, string url)
    {
        nowLoading.SetActive(true);

        // The coroutine is kept in a variable so that, once it finishes, its last yielded value in
        // Current can be read as the response text.
        System.Collections.IEnumerator Post_Corutine = post.Post(rawData, url);
        Coroutine coroutine = StartCoroutine(Post_Corutine);
        yield return coroutine;

        JsonData jsondata;
        try
        {
            // If the response cannot be parsed, the coroutine ends here: the loading overlay is
            // hidden and no shards are deducted.
            jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
        }
        catch
        {
            nowLoading.SetActive(false);
            yield break;
        }
        //データ取得後に以下を実行
        set_parametor(jsondata);

        nowLoading.SetActive(false);
    }

    private void set_parametor(JsonData jsondata)
    {
        _Swich_view.Onclick_awake(true);

        // The cost is looked up again after the reply, so now_select_score_id must not change
        // while the request is pending.
        _User_DATA.piece -= _Brirolio_Score_DATA.cost[_Brirolio_Score_DATA.now_select_score_id];

        _Awake_anime.awake_anime(_Brirolio_Score_DATA.now_select_score_id,_Brirolio_Score_DATA.cost[_Brirolio_Score_DATA.now_select_score_id]);

        // The entry is removed before the nodes are rebuilt from sort_brirolio_id.
        _Brirolio_Score_DATA.Remove(_Brirolio_Score_DATA.now_select_score_id);
        _Make_Node_Score.make_node(_Brirolio_Score_DATA.sort_brirolio_id);
    }
}
