/*
 * On Start and on each post_make call, asks the server how long it is until an ad may be watched.
 * The wait is stored in User_DATA.leamingTime as seconds. If the reply is not JSON, the coroutine
 * ends with nothing changed.
 */
using UnityEngine;
using System.Collections;
using LitJson;

/// <summary>
/// 広告を見られるまでの残り時間をサーバーから取得する(CountDownTimerの再送可能版)。
/// </summary>
public class AdTime_post : MonoBehaviour
{
    public SelectPost _SelectPost;
    public User_DATA _User_DATA;
    public Postrequests post;

    void Start()
    {
        post_make();
    }

    public void post_make()
    {
        _SelectPost.last_post = 42;
        WWWForm form = new WWWForm();
        string url = "https://game-server.example/user/ad/time";
        form.AddField("user_id", _User_DATA.user_id);
        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

    IEnumerator StartPost(byte[] rawData, string url)
    {
        IEnumerator Post_Corutine = post.Post(rawData, url);
        yield return StartCoroutine(Post_Corutine);
        JsonData jsondata;
        try
        {
            jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
        }
        catch
        {
            yield break;
        }
        set_parametor(jsondata);
    }

    private void set_parametor(JsonData jsondata)
    {
        // interval_time holds hours:minutes:seconds, so "01:30:15" gives 3600 + 1800 + 15 = 5415.
        // A value with fewer than three parts, or a part that is not a number, throws.
        var time = ((string)jsondata["interval_time"]).Split(':');
        _User_DATA.leamingTime = int.Parse(time[0]) * 3600 + int.Parse(time[1]) * 60 + int.Parse(time[2]);
    }
}
