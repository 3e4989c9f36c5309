/*
 * Sends the achievement data saved on the device, together with the user id, to the server as a
 * form post, and shows the loading object until the reply arrives. post_make stores 27 in
 * last_post and starts StartPost, which waits on Postrequests.Post and takes the reply from that
 * coroutine's Current value.
 */
using UnityEngine;
using System.Collections;
using LitJson;

/// <summary>
/// 端末に保存した実績("Achievement")をサーバーへ送る。
/// </summary>
public class Achievement_load_json : MonoBehaviour
{
    public SelectPost _SelectPost;
    public User_DATA _User_DATA;
    public Postrequests post;
    public GameObject nowLoading;

    public void post_make()
    {
        _SelectPost.last_post = 27;
        WWWForm form = new WWWForm();
        string url = "https://game-api.example/user/achievement/index";
        form.AddField("user_id", _User_DATA.user_id);
        form.AddField("achievement", Save_Json.FileLoad("Achievement"));
        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

    IEnumerator StartPost(byte[] rawData, string url)
    {
        nowLoading.SetActive(true);
        IEnumerator Post_Corutine = post.Post(rawData, url);
        yield return StartCoroutine(Post_Corutine);
        try
        {
            // The reply is parsed only to see whether it is JSON. The result is discarded, and
            // both outcomes hide the loading object.
            JsonMapper.ToObject((string)Post_Corutine.Current);
        }
        catch
        {
            nowLoading.SetActive(false);
            yield break;
        }
        nowLoading.SetActive(false);
    }
}
