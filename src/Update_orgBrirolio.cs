/*
 * post_make posts My_Brirolio_ID and starts StartPost, which shows nowLoading, waits for the
 * request coroutine, maps the text it ends on into API_Detail and passes it to set_parametor.
 * set_parametor loads the user's Organization save, stores the detail under the companion's id,
 * copies six stats into _Brirolio_DATA and writes the save back.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// After a result, fetches the current companion's detail and stores it in the per-user
/// organization save and in _Brirolio_DATA.
/// </summary>
public class Update_orgBrirolio : MonoBehaviour
{
    public SelectPost _SelectPost;
    public Brirolio_DATA _Brirolio_DATA;
    public User_DATA _User_DATA;
    public GameObject nowLoading;
    public Postrequests post;

    public void post_make()
    {
        // Records 28 in _SelectPost.last_post before the request.
        _SelectPost.last_post = 28;
        WWWForm form = new WWWForm();
        string url = "https://api.example/mybrirolio/detail/index";
        form.AddField("monster_id", _Brirolio_DATA.My_Brirolio_ID);
        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

    private IEnumerator StartPost(byte[] rawData, string url)
    {
        nowLoading.SetActive(true);
        IEnumerator Post_Corutine = post.Post(rawData, url);
        Coroutine coroutine = StartCoroutine(Post_Corutine);
        yield return coroutine;
        API_Detail jsondata;
        try
        {
            jsondata = JsonMapper.ToObject<API_Detail>((string)Post_Corutine.Current); //responseのjsonデータ
        }
        catch
        {
            // On a parse failure the saved organization stays unchanged and nowLoading is hidden.
            nowLoading.SetActive(false);
            yield break;
        }
        set_parametor(jsondata);
        nowLoading.SetActive(false);
    }

    private void set_parametor(API_Detail json_data)
    {
        string json = Save_Json.FileLoad("Brirolio_organization_" + _User_DATA.user_id);
        // The save name includes user_id, so each user keeps a separate organization file.
        Organization Brirolio_organization = JsonMapper.ToObject<Organization>(json);
        Brirolio_organization.organization[_Brirolio_DATA.My_Brirolio_ID] = json_data;
        // Each stat is parsed from a string; a failure throws before FileWrite, so the save keeps
        // its old content while stats already assigned remain.
        _Brirolio_DATA.My_Attack =  int.Parse(json_data.brirolio_info.attack);
        _Brirolio_DATA.My_Defence = int.Parse(json_data.brirolio_info.defense);
        _Brirolio_DATA.My_Stamina = int.Parse(json_data.brirolio_info.hp);
        _Brirolio_DATA.Brirolio_Level = int.Parse(json_data.brirolio_info.curLv);
        _Brirolio_DATA.experience = int.Parse(json_data.brirolio_info.curExp);
        _Brirolio_DATA.max_experience = int.Parse(json_data.brirolio_info.nextExp);
        Save_Json.FileWrite("Brirolio_organization_" + _User_DATA.user_id, JsonMapper.ToJson(Brirolio_organization));
    }
}
