/*
 * Links the account to an SNS login. The caller fills the token, secret and account type,
 * post_make sends them as a form, and StartPost waits on Postrequests. On a parsable reply,
 * set_parametor writes the type into the local save data and User_DATA and switches the profile
 * buttons to the matching icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

// プロフィール情報を取得して表示
public class profile_link_Post : MonoBehaviour 
{

    public SelectPost _SelectPost;
    public User_DATA _User_DATA;
    public GameObject nowLoading;
    public Postrequests post;
    /// <summary>
    /// Twitter_login sets these before calling post_make, and NonSerialized keeps them out of the
    /// scene data.
    /// </summary>
    [System.NonSerialized]
    public string access_token;
    [System.NonSerialized]
    public string access_secret;
    [System.NonSerialized]
    public string account_type; 

    public GameObject[] buttons;
    [SerializeField]
    Sprite[] snsIcons;

    [SerializeField]
    Text explain;
    public void post_make()
    {
        // Code 29 lets SelectPost.retry resend with whatever token fields are held at that time.
        _SelectPost.last_post = 29;
        WWWForm form = new WWWForm();
        //post送信先作成
        string url = "https://game-api.example/user/profile/link";
        form.AddField("access_token", access_token);
        form.AddField("access_secret", access_secret);

        form.AddField("account_type", account_type);

        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

    /// <summary>
    /// Shows the loading overlay while the request runs; if the reply cannot be parsed as JSON the
    /// coroutine exits with the overlay hidden.
    /// </summary>
    IEnumerator StartPost(byte[] rawData, string url)
    {
        nowLoading.SetActive(true);
        var Post_Corutine = post.Post(rawData, url);
        var coroutine = StartCoroutine(Post_Corutine);
        yield return coroutine;
        JsonData jsondata;
        try
        {
            // Post_Corutine.Current holds the last value the request yielded, which is read here
            // as the reply text.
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

    void set_parametor(JsonData jsondata)
    {
        // The reply's contents are not read; once it parses, the local save gets its "type"
        // replaced.
        string loaded_json = Save_Json.FileLoad("savedata");
        JsonData jsonData = JsonMapper.ToObject(loaded_json);
        jsonData["type"] = account_type;
        _User_DATA.lastlogin = account_type;
        explain.text = "ログインアカウント";
        Save_Json.FileWrite("savedata", JsonMapper.ToJson(jsonData));
        if (_User_DATA.lastlogin == "1")
        {
            buttons[0].GetComponent<Image>().sprite = snsIcons[1];
        }
        else
        {
            buttons[0].GetComponent<Image>().sprite = snsIcons[0];
        }
        // Shows the icon in buttons[0] and hides buttons[1] and buttons[2], so the array needs at
        // least three entries.
        buttons[0].SetActive(true);
        buttons[1].SetActive(false);
        buttons[2].SetActive(false);
    }
}
