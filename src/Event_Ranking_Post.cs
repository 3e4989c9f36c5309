/*
 * Fetches the event ranking from the game server and hands it to Event_Ranking_Node. post_make
 * posts the current event_id, and StartPost waits on the Postrequests coroutine while the loading
 * overlay is shown. The reply is parsed with LitJson, then set_parametor rebuilds the node's rank
 * list and dictionaries and asks it to redraw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class Event_Ranking_Post : MonoBehaviour
{
    public World_Config _Config;
    public Postrequests post;
    public GameObject nowLoading;

    public Event_Ranking_Node _Event_Ranking_Node;
    public SelectPost _SelectPost;
    public void first_post()
    {
        // An empty Rank list means nothing has been loaded yet; once a ranking is held, this does
        // nothing and only a direct post_make call refreshes it.
        if (_Event_Ranking_Node.Rank.Count == 0)
        {
            post_make();
        }
    }
    public void post_make()
    {
        _SelectPost.last_post = 32;
        var form = new WWWForm();
        string url = "https://game-server.example/music/select/event_lanking";
        form.AddField("event_id", _Config._MUSIC_DATA.event_id);

        var rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

    IEnumerator StartPost(byte[] rawData, string url)
    {
        nowLoading.SetActive(true);
        // Keeping the enumerator lets the code read its last yielded value, Current, as the
        // response text once the nested coroutine finishes.
        IEnumerator Post_Corutine = post.Post(rawData, url);
        yield return StartCoroutine(Post_Corutine);
        JsonData jsondata;
        try
        {
            // On unparseable response the coroutine stops here and nowLoading is hidden.
            jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
        }
        catch
        {
            nowLoading.SetActive(false);
            yield break;
        }
        Debug.Log((string)Post_Corutine.Current);
        set_parametor(jsondata);
        nowLoading.SetActive(false);
    }
    void set_parametor(JsonData jsondata)
    {
        // Fresh collections are needed because Dictionary.Add throws on a key already present; a
        // rank repeated inside one response would still throw.
        _Event_Ranking_Node.Rank = new List<string>();
        _Event_Ranking_Node.user_name = new Dictionary<string, string>();
        _Event_Ranking_Node.point = new Dictionary<string, string>();
        _Event_Ranking_Node.brirolio_number = new Dictionary<string, string>();
        _Event_Ranking_Node.brirolio_rarity = new Dictionary<string, string>();

        for (int i = 0; i < jsondata["lanking"].Count; i++)
        {
            // Each field goes through LitJson's explicit string conversion, so rank, point, rarity
            // and the rest must arrive as JSON strings; a JSON number throws InvalidCastException.
            _Event_Ranking_Node.Rank.Add((string)jsondata["lanking"][i]["rank"]);
            _Event_Ranking_Node.user_name.Add((string)jsondata["lanking"][i]["rank"], (string)jsondata["lanking"][i]["user_name"]);
            _Event_Ranking_Node.point.Add((string)jsondata["lanking"][i]["rank"], (string)jsondata["lanking"][i]["point"]);
            _Event_Ranking_Node.brirolio_number.Add((string)jsondata["lanking"][i]["rank"], (string)jsondata["lanking"][i]["partner_brirolio_number"]);
            _Event_Ranking_Node.brirolio_rarity.Add((string)jsondata["lanking"][i]["rank"], (string)jsondata["lanking"][i]["rarity"]);
        }
        // user_lanking holds the player's own entry, apart from the listed ranking.
        _Event_Ranking_Node.user_point = (string)jsondata["user_lanking"]["point"];
        _Event_Ranking_Node.user_rank = (string)jsondata["user_lanking"]["rank"];

        _Event_Ranking_Node.make_nodes();
    }

}
