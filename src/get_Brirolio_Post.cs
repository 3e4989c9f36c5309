/*
 * Sends the id of the selected score to the server. If the reply parses as JSON, it stores the
 * returned monster id and loads that creature's icon into Brirolio_image. post_make builds the
 * form and starts StartPost. StartPost shows nowLoading while Postrequests.Post runs as a nested
 * coroutine, then passes the parsed reply to set_parametor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;

/// <summary>
/// 演奏した楽譜からオトガミを受け取る。
/// </summary>
public class get_Brirolio_Post : MonoBehaviour
{
    public SelectPost _SelectPost;
    public Brirolio_Score_DATA _Brirolio_Score_DATA;
    public PATH_DATA _PATH_DATA;

    public GameObject nowLoading;
    public Postrequests post;

    public Image Brirolio_image;
    [System.NonSerialized]
    public string monster_id;

    public void post_make()
    {
        // The value 20 is written to SelectPost.last_post before the request is sent.
        _SelectPost.last_post = 20;
        WWWForm form = new WWWForm();

        string url = "https://game-api.example/mybrirolio/get/index";

        form.AddField("recipe_id", _Brirolio_Score_DATA.now_select_score_id);

        var rawData = form.data;

        StartCoroutine(StartPost(rawData, url));
    }

    IEnumerator StartPost(byte[] rawData, string url)
    {
        nowLoading.SetActive(true);

        IEnumerator Post_Corutine = post.Post(rawData, url);
        yield return StartCoroutine(Post_Corutine);

        JsonData jsondata;
        try
        {
            // Current holds the last value the Post coroutine yielded, read as the reply text.
            // Only this parse is inside the try, so a parse failure hides nowLoading and leaves
            // monster_id and the image unchanged.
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
        monster_id = (string)jsondata["monster_id"];
        string number = (string)jsondata["monster_number"];
        // The icon path is the PATH_DATA.Tex_Brirolio_Icon prefix with monster_number appended,
        // and the number is also passed on as its own argument.
        AssetBundleCachingLoad.CallLoadSprite(Brirolio_image, _PATH_DATA.Tex_Brirolio_Icon + number, number, 0, this);
    }
}
