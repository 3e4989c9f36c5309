/*
 * Toggles the protect flag of the selected entry on the server between "0" and "2". After a parsed
 * reply, the local flag, the lock icon sprite and the sale button's interactable state all flip
 * together. The reply's content is never read: the new state is derived from the local flag as it
 * stands when the reply arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class Brirolio_sore_lock_Post : MonoBehaviour
{
    public SelectPost _SelectPost;
    public Brirolio_Score_DATA _Brirolio_Score_DATA;

    public GameObject nowLoading;

    public Postrequests post;

    public Image lock_Icon;

    [SerializeField]
    private Button Sale_Button;

    public void post_make()
    {
        _SelectPost.last_post = 22;
        WWWForm form = new WWWForm();

        string url = "https://game-server.example/myrecipe/mylist/protect";

        form.AddField("recipe_id", _Brirolio_Score_DATA.now_select_score_id);
        // Any value other than "0" or "2" adds no protect field, leaving only recipe_id in the
        // form.
        switch (_Brirolio_Score_DATA.protect[_Brirolio_Score_DATA.now_select_score_id])
        {
            case "0":
                form.AddField("protect", "2");
                break;
            case "2":
                form.AddField("protect", "0");
                break;
        }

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
        // Sprites are loaded on every reply. Array.Find returns null when no sprite has the given
        // name.
        Sprite[] resourece_lock = Resources.LoadAll<Sprite>("Texture/image/MyBrirolio/monster_detail_menu");

        // The flip matches what was sent only if the local flag did not change during the request.
        switch (_Brirolio_Score_DATA.protect[_Brirolio_Score_DATA.now_select_score_id])
        {
            // "0" becomes "2", shows monster_detail_menu_0 and disables selling. This is the same
            // pairing set_Score_data uses when it displays a "2" entry.
            case "0":
                _Brirolio_Score_DATA.protect[_Brirolio_Score_DATA.now_select_score_id] = "2";
                lock_Icon.sprite = Array.Find<Sprite>(resourece_lock, (sprite) => sprite.name.Equals("monster_detail_menu_0"));
                Sale_Button.interactable = false;
                break;
            case "2":
                _Brirolio_Score_DATA.protect[_Brirolio_Score_DATA.now_select_score_id] = "0";
                lock_Icon.sprite = Array.Find<Sprite>(resourece_lock, (sprite) => sprite.name.Equals("monster_detail_menu_1"));
                Sale_Button.interactable = true;
                break;
        }
    }
}
