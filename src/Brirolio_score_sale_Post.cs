/*
 * Returns the selected entry to the server in exchange for money. Entries whose protect flag is
 * "2" are skipped without a request. After a parsed reply, the returned money is added to the
 * user's total, the entry is removed, the node list is rebuilt, the view is toggled and the
 * confirmation popup closes.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Brirolio_score_sale_Post : MonoBehaviour
{
    public SelectPost _SelectPost;
    public Brirolio_Score_DATA _Brirolio_Score_DATA;
    public User_DATA _User_DATA;
    public Make_Node_Score _Make_Node_Score;

    public GameObject nowLoading;

    public Postrequests post;

    public Brirolio_score_Swich_view _swich_view;
    public Popups _confirem_view;

    public void post_make()
    {
        // Only "2" blocks the request; "0" or any other value is posted.
        if("2" == _Brirolio_Score_DATA.protect[_Brirolio_Score_DATA.now_select_score_id])
        {
            return;
        }

        _SelectPost.last_post = 19;
        WWWForm form = new WWWForm();

        string url = "https://game-server.example/myrecipe/mylist/release";

        form.AddField("recipe_id", _Brirolio_Score_DATA.now_select_score_id);

        var rawData = form.data;

        StartCoroutine(StartPost(rawData, url));
    }

    IEnumerator StartPost(byte[] rawData, string url)
    {
        nowLoading.SetActive(true);

        System.Collections.IEnumerator Post_Corutine = post.Post(rawData, url);
        Coroutine coroutine = StartCoroutine(Post_Corutine);
        yield return coroutine;

        JsonData jsondata;
        try
        {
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
        // "money" arrives as a string and is added rather than assigned, e.g. 5000 held plus
        // "1000" gives 6000.
        _User_DATA.money += int.Parse((string)jsondata["money"]);

        _Brirolio_Score_DATA.Remove(_Brirolio_Score_DATA.now_select_score_id);

        _Make_Node_Score.make_node(_Brirolio_Score_DATA.sort_brirolio_id);
        _swich_view.Onclick();
        _confirem_view.Close();
    }
}
