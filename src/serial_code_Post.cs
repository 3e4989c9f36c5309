/*
 * Redeems a serial code. post_make sends the input field's text as a form, and StartPost waits on
 * Postrequests behind a loading overlay. The reply's message is then shown in a confirmation
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using Fabric.Twitter;

public class serial_code_Post : MonoBehaviour
{
    public SelectPost _SelectPost;

    public GameObject nowLoading;
    public Postrequests post;

    public InputField _serial_code;
    public Text serial_code_message;

    public Popups _serial_code_confirme;

    public void post_make()
    {
        // An empty field returns before last_post is set, so SelectPost.retry keeps its earlier
        // code.
        if(_serial_code.text == string.Empty)
        {
            return;
        }
        // Code 26 lets retry resend. Because retry rereads the field, any edit made before a retry
        // is what gets sent.
        _SelectPost.last_post = 26;
        WWWForm form = new WWWForm();
        //post送信先作成
        string url = "https://game-api.example/user/serial/index";

        form.AddField("code", _serial_code.text);

        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData , url ));
    }

    /// <summary>
    /// On an unparsable reply the coroutine stops with the loading overlay hidden.
    /// </summary>
    IEnumerator StartPost(byte[] rawData , string url )
    {
        nowLoading.SetActive(true);
        var Post_Corutine = post.Post(rawData, url);
        var coroutine = StartCoroutine(Post_Corutine);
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
        set_parametor(jsondata);
        nowLoading.SetActive(false);
    }

    void set_parametor(JsonData jsondata)
    {
        // The text comes from the reply's "message" field whatever the outcome, and OtherOpen then
        // shows the popup.
        serial_code_message.text = (string)jsondata["message"];

        _serial_code_confirme.OtherOpen();
    }
}
