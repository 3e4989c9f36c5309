/*
 * Fetches the ranking for the selected stage, song and difficulty and passes it to RankingNode.
 * post_make builds the form and starts StartPost, which shows the loading indicator and waits for
 * the Postrequests coroutine. StartPost then parses the result and refills RankingNode's
 * collections through set_parametor. Only after that does it call make_nodes, which reads those
 * collections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class Ranking_PostReqest : MonoBehaviour
{
    public World_Config _Config;
    public FixedScrollRect _FixedScrollRect;
    public RankingNode _RankingNode;
    public Postrequests post;
    public GameObject nowLoading;
    public SelectPost _SelectPost;


    public void post_make()
    {

        _SelectPost.last_post = 4;

        WWWForm form = new WWWForm();

        string URL = "https://api.example//music/select/lanking";

        // The stage is looked up in Music_in_Stage_list by the index of the world currently
        // centred in the scroll view.
        form.AddField("stage_id", _Config._MUSIC_DATA.Music_in_Stage_list[(int)_FixedScrollRect.crrent_world]);
        form.AddField("music_id", _Config._MUSIC_DATA.now_select_Music);
        // Difficulty is sent as 0, 1 or 2; any other string sends no difficulty field at all.
        switch (_Config._MUSIC_DATA.now_select_difficult)
        {
            case ("NORMAL"):
                form.AddField("difficulty", 0);
                break;
            case ("HARD"):
                form.AddField("difficulty", 1);
                break;
            case ("EXPERT"):
                form.AddField("difficulty", 2);
                break;
        }

        byte[] rawData = form.data;

        StartCoroutine(StartPost(rawData, URL));

    }
    IEnumerator StartPost(byte[] rawData, string url)
    {

        nowLoading.SetActive(true);
        IEnumerator Post_Corutine = post.Post(rawData, url);

        // Yielding the started coroutine suspends StartPost until the request finishes. Current
        // then holds the post coroutine's last yielded value, which is read below as the response
        // text.
        Coroutine coroutine = StartCoroutine(Post_Corutine);

        yield return coroutine;
        JsonData jsondata;
        try
        {
            // If the response is not valid JSON the coroutine ends here and the loading indicator
            // is hidden.
            jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
        }
        catch
        {
            nowLoading.SetActive(false);
            yield break;
        }

        set_parametor(jsondata);
        nowLoading.SetActive(false);

        _RankingNode.make_nodes();
    }

    void set_parametor(JsonData jsondata)
    {

        // Every collection is replaced rather than appended to, so rows from an earlier request do
        // not carry over.
        _RankingNode.Ranking_ID = new List<string>();
        _RankingNode.user_name = new Dictionary<string, string>();
        _RankingNode.score = new Dictionary<string, string>();
        _RankingNode.lank = new Dictionary<string, string>();
        _RankingNode.brirolio_number = new Dictionary<string, string>();
        _RankingNode.brirolio_rarity = new Dictionary<string, string>();

        // Each field must be a JSON string for the casts. Each user_id must appear only once,
        // because Dictionary.Add throws on a repeated key.
        for (var i = 0; i < jsondata["lanking"].Count; i++)
        {
            _RankingNode.Ranking_ID.Add((string)jsondata["lanking"][i]["user_id"]);
            _RankingNode.user_name.Add((string)jsondata["lanking"][i]["user_id"], (string)jsondata["lanking"][i]["user_name"]);
            _RankingNode.score.Add((string)jsondata["lanking"][i]["user_id"], (string)jsondata["lanking"][i]["score"]);
            _RankingNode.lank.Add((string)jsondata["lanking"][i]["user_id"], (string)jsondata["lanking"][i]["rank"]);
            _RankingNode.brirolio_number.Add((string)jsondata["lanking"][i]["user_id"], (string)jsondata["lanking"][i]["partner_brirolio_number"]);
            _RankingNode.brirolio_rarity.Add((string)jsondata["lanking"][i]["user_id"], (string)jsondata["lanking"][i]["rarity"]);
        }
    }
}
