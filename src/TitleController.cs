/*
 * prePostLogin sends the saved id and key, both empty on a first start, and set_login copies the
 * reply into _User_DATA and writes the local save files. A new account then goes to the name view
 * and, through set_name, to the first-creature view. An existing account instead fetches the login
 * bonus and loads the Menu scene. new_account is set by prePostLogin and read by set_login and
 * create_file, so the login request must come first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using LitJson;

/// <summary>
/// タイトル画面: ログイン(初回はアカウント作成→名前入力→最初のオトガミ選択)、ログインボーナス、メニューへ。
/// </summary>
public class TitleController : MonoBehaviour
{
    public SelectPost _SelectPost;
    public User_DATA _User_DATA;
    public Postrequests post;
    public ChangeScenes _ChangeScenes;
    public GameObject nowLoading;

    public GameObject TapStart;
    public GameObject NameView;             //名前入力
    public InputField NameInput;
    public GameObject SelectBrirolioView;   //最初のオトガミ選択(SelectBrirolio)
    public GameObject LoginBonusView;       //お知らせ
    public Text LoginBonusMessage;

    bool new_account;

    //Tap Startボタン
    public void OnTapStart()
    {
        // Hidden before the request, so a second tap cannot start another login.
        TapStart.SetActive(false);
        prePostLogin();
    }

    public void prePostLogin()
    {
        _SelectPost.last_post = 6;
        WWWForm form = new WWWForm();
        string url = "https://game-api.example/user/login/index";

        //保存データがなければ新規アカウント
        string savedata = Save_Json.FileLoad("savedata");
        // An empty savedata file marks a new account. In that case user_id and common_key are sent
        // empty and lastlogin starts at 0.
        new_account = savedata == string.Empty;
        string id = string.Empty, key = string.Empty;
        if (!new_account)
        {
            JsonData json = JsonMapper.ToObject(savedata);
            id = (string)json["user_id"];
            key = (string)json["common_key"];
            _User_DATA.lastlogin = (string)json["type"];
        }
        else
        {
            _User_DATA.lastlogin = "0";
        }
        form.AddField("user_id", id);
        form.AddField("common_key", key);
        StartCoroutine(StartPost(form.data, url, set_login));
    }

    public void prePostChangeName()
    {
        _SelectPost.last_post = 7;
        WWWForm form = new WWWForm();
        string url = "https://game-api.example/user/name/change";
        form.AddField("user_name", NameInput.text);
        StartCoroutine(StartPost(form.data, url, set_name));
    }

    /// <summary>
    /// Shared by login and name change. The loading view is hidden before the callback, and the
    /// callback runs only when the reply parses as JSON; otherwise the flow stays on the current
    /// view.
    /// </summary>
    IEnumerator StartPost(byte[] rawData, string url, Action<JsonData> set_parametor)
    {
        nowLoading.SetActive(true);
        IEnumerator Post_Corutine = post.Post(rawData, url);
        yield return StartCoroutine(Post_Corutine);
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
        nowLoading.SetActive(false);
        set_parametor(jsondata);
    }

    void set_login(JsonData jsondata)
    {
        JsonData info = jsondata["user_info"];
        _User_DATA.user_id = (string)info["user_id"];
        _User_DATA.user_common_key = (string)info["common_key"];
        _User_DATA.user_name = (string)info["user_name"];
        _User_DATA.user_code = (string)info["user_code"];
        // Numbers arrive as JSON strings and go through int.Parse, which throws on a non-number
        // and leaves the remaining fields unset.
        _User_DATA.rank = int.Parse((string)info["rank"]);
        _User_DATA.experience = int.Parse((string)info["experience"]);
        _User_DATA.max_experience = int.Parse((string)info["max_experience"]);
        _User_DATA.stamina = int.Parse((string)info["stamina"]);
        _User_DATA.max_stamina = int.Parse((string)info["max_stamina"]);
        _User_DATA.money = int.Parse((string)info["money"]);
        _User_DATA.stone = int.Parse((string)info["stone"]);
        _User_DATA.piece = int.Parse((string)info["piece"]);
        _User_DATA.box_limit = int.Parse((string)info["box_limit"]);

        PlayerPrefs.SetString("user_id", _User_DATA.user_id);
        PlayerPrefs.Save();
        Save_Json.FileWrite("exp", "{\"exp\":\"" + _User_DATA.experience + "\"}");

        // Stores the id and key just received, together with the lastlogin read at login, so the
        // next start is no longer a new account.
        JsonData savedata = new JsonData();
        savedata["type"] = _User_DATA.lastlogin;
        savedata["user_id"] = _User_DATA.user_id;
        savedata["common_key"] = _User_DATA.user_common_key;
        Save_Json.FileWrite("savedata", JsonMapper.ToJson(savedata));

        //後の画面が読むファイル(新規アカウントは作り直す)
        create_file("Achievement", "{\"Score_num\":[{\"value\":\"0\"},{\"value\":\"0\"},{\"value\":\"0\"}],\"Clear_stage\":[{\"value\":\"0\"}],\"Play_count\":[{\"value\":\"0\"},{\"value\":\"0\"},{\"value\":\"0\"}],\"User_rank\":[{\"value\":\"0\"}],\"Open_Story\":[{\"value\":\"0\"}]}");
        JsonData tutorial = new JsonData();
        // Adds one key per public field of TutorialData, each holding an array with a single
        // false; a field named x gives {"x":[false]}.
        foreach (var field in typeof(TutorialData).GetFields())
        {
            tutorial[field.Name] = new JsonData();
            tutorial[field.Name].Add(false);
        }
        create_file("tutorial", JsonMapper.ToJson(tutorial));
        create_file("Tutorial_ver2", "{\"play_battle\":[false]}");
        // Team file for this user, with five empty slots.
        create_file("Brirolio_organization_" + _User_DATA.user_id, "{\"brirolio_list\":[null,null,null,null,null],\"organization\":{}}");

        //パートナーのアイコン(まだなければ"null")
        string icon = Save_Json.FileLoad("User_icon");
        // A new account ignores any stored icon file, and both values become the string null.
        if (new_account || icon == string.Empty)
        {
            _User_DATA.User_Icon_Brirolio_Number = "null";
            _User_DATA.User_Icon_Frame_name = "null";
        }
        else
        {
            JsonData icon_json = JsonMapper.ToObject(icon);
            _User_DATA.User_Icon_Brirolio_Number = (string)icon_json["icon"];
            _User_DATA.User_Icon_Frame_name = (string)icon_json["frame"];
        }

        if (new_account)
        {
            NameView.SetActive(true);
        }
        else
        {
            StartCoroutine(CheckLoginBonus());
        }
    }

    void create_file(string name, string json)
    {
        // A new account overwrites every file. An existing account only gets files that are
        // missing or empty, so its saved progress stays.
        if (new_account || Save_Json.FileLoad(name) == string.Empty)
        {
            Save_Json.FileWrite(name, json);
        }
    }

    void set_name(JsonData jsondata)
    {
        // The name is taken from the reply, not from NameInput, and then the view moves on to
        // choosing the first creature.
        _User_DATA.user_name = (string)jsondata["user_name"];
        NameView.SetActive(false);
        SelectBrirolioView.SetActive(true);
    }

    public IEnumerator CheckLoginBonus()
    {
        nowLoading.SetActive(true);
        WWWForm form = new WWWForm();
        string url = "https://game-api.example/user/login_bonus/index";
        form.AddField("user_id", _User_DATA.user_id);
        IEnumerator Post_Corutine = post.Post(form.data, url);
        yield return StartCoroutine(Post_Corutine);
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
        nowLoading.SetActive(false);
        LoginBonusMessage.text = (string)jsondata["message"];
        LoginBonusView.SetActive(true);
        // The bonus message stays up for two seconds before the Menu scene loads. A reply that
        // does not parse leaves the player on the title.
        yield return new WaitForSeconds(2f);
        _ChangeScenes.ChangeScene("Menu");
    }
}
