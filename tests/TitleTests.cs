/*
 * Drives the Title scene through its startup paths and checks what each one leaves behind: the
 * user asset, the save files on disk, the requests the server received and which scene ends up
 * active. Each test loads the scene with LoadTitle. LoadTitle registers BuildTitle as the scene's
 * builder, so the hub, title and select fields are only usable after that call. The tests then
 * trigger the title's handlers and advance the engine until a condition holds or a time limit runs
 * out. Every test ends by asserting that the engine recorded no exceptions.
 */
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
    /// <summary>
    /// Stored login record for user 1 with common key "key1". Every test except the first-run one
    /// writes it as savedata, so tapping start logs in to an existing account instead of creating
    /// one.
    /// </summary>
    const string Saved = "{\"type\":\"0\",\"user_id\":\"1\",\"common_key\":\"key1\"}";
    /// <summary>
    /// These three fields are assigned by BuildTitle when the Title scene loads and are replaced on
    /// each load.
    /// </summary>
    SelectPost hub;
    TitleController title;
    SelectBrirolio select;

    // The Title scene after the download: the retry hub, the title and the starter panel (hidden).
    void BuildTitle()
    {
        hub = Hub();
        title = Engine.Wire<TitleController>();
        // Both views start inactive so the tests can wait for activeSelf to turn true as the sign
        // of each step being reached.
        title.NameView.SetActive(false);
        title.SelectBrirolioView.SetActive(false);
        select = Engine.Wire<SelectBrirolio>();
        // Parenting the starter panel under SelectBrirolioView makes it hidden and shown together
        // with that view.
        select.transform.SetParent(title.SelectBrirolioView.transform, false);
        Set(select, "brirolio_sprite", new Sprite[4]);
        Set(select, "flavor_list", new[] { "f0", "f1", "f2", "f3" });
        Set(select, "name_list", new[] { "Sora", "Alto", "Basso", "Teno" });
        // One node per starter, each with an Avater and a frame Image. Page i of the mask maps to
        // OrgNode[i], which the scale check after the swipe relies on.
        select.OrgNode = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            select.OrgNode[i] = new GameObject("Org" + i);
            Child(select.OrgNode[i], "Avater").AddComponent<Image>();
            Child(select.OrgNode[i], "frame").AddComponent<Image>();
        }
        // Four pages match the four entries in name_list and flavor_list.
        select._Brirolio_view_Mask.page_count = 4;
        hub._TitleController = title;
        hub._SelectBrirolio = select;
    }

    void LoadTitle()
    {
        // The builder is registered before the load so that loading "Title" runs BuildTitle. The
        // single Step then runs the scene's first frame.
        Engine.RegisterScene("Title", BuildTitle);
        Engine.LoadScene("Title");
        Engine.Step();
    }

    /// <summary>
    /// Parses a save file by name. It is used to check the flags and teams the login flow writes.
    /// </summary>
    static JsonData Load(string name)
    {
        return JsonMapper.ToObject(Save_Json.FileLoad(name));
    }

    bool InMenu() { return SceneManager.GetActiveScene().name == "Menu"; }

    [Fact]
    public void Tap_Start_logs_the_saved_user_in_and_goes_to_Menu()
    {
        Save_Json.FileWrite("savedata", Saved);
        Save_Json.FileWrite("User_icon", "{\"image\":\"7\",\"icon\":\"7\",\"frame\":\"sprite_frame_2\"}");
        LoadTitle();
        // The test passes only if the Menu scene becomes active within a limit of 10.
        title.OnTapStart();
        Assert.True(Engine.RunUntil(InMenu, 10));

        User_DATA u = Engine.Asset<User_DATA>();
        // Each expected value is paired by position with a User_DATA field. This pins both the
        // server's user record and the icon values taken from the User_icon file: image "7" and
        // frame "sprite_frame_2".
        Assert.Equal(new object[] { "1", "key1", "Player1", "100000001", 5, 20, 100, 30, 50, 10000, 100, 10, 50, "0", "7", "sprite_frame_2" },
            new object[] { u.user_id, u.user_common_key, u.user_name, u.user_code, u.rank, u.experience, u.max_experience, u.stamina, u.max_stamina,
                u.money, u.stone, u.piece, u.box_limit, u.lastlogin, u.User_Icon_Brirolio_Number, u.User_Icon_Frame_name });
        Assert.Equal("1", PlayerPrefs.GetString("user_id"));
        Assert.Equal("0", (string)Load("Achievement")["User_rank"][0]["value"]);
        Assert.False((bool)Load("tutorial")["play_movie"][0]);
        Assert.False((bool)Load("Tutorial_ver2")["play_battle"][0]);
        Assert.Equal(5, Load("Brirolio_organization_1")["brirolio_list"].Count);
        // The login bonus text shown on the title must equal the message held in the server state.
        Assert.Equal(server.State.LoginBonus, title.LoginBonusMessage.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void First_run_creates_the_account_names_it_and_takes_the_chosen_starter()
    {
        LoadTitle();
        title.OnTapStart();
        // With no savedata on disk, tapping start creates a new account. The server assigns user
        // "200", and the name view opens.
        Assert.True(Engine.RunUntil(() => title.NameView.activeSelf, 5));
        User_DATA u = Engine.Asset<User_DATA>();
        // The icon number is the literal string "null", not a C# null.
        Assert.Equal(new[] { "200", "0", "null" }, new[] { u.user_id, u.lastlogin, u.User_Icon_Brirolio_Number });

        title.NameInput.text = "Mika";
        title.prePostChangeName();
        Assert.True(Engine.RunUntil(() => title.SelectBrirolioView.activeSelf, 5));
        Assert.False(title.NameView.activeSelf);

        // Page width 2208 puts position -4416 on page index 2. That page selects name_list[2]
        // "Basso", shows type "BASS" and scales OrgNode[2] to 1.2.
        select._Brirolio_view_Mask.AnchoredPosition = -2 * 2208;
        Engine.Step();
        Assert.Equal("BASS", select.Brirolio_type.text);
        Assert.Equal("Basso", select.transform.FindChild("brirolio_name").GetComponent<Text>().text);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1), select.OrgNode[2].transform.localScale);

        // Unreadable is given the tutorial path, the submit action and the loading overlay before
        // the real submit that follows.
        Unreadable("/myrecipe/tutorial/index", select.Submit, Get<GameObject>(select, "m_nowloading"));
        select.Submit();
        Assert.True(Engine.RunUntil(InMenu, 10));
        // The partner chosen on the server must be the creature with monster_number "7". It must
        // also be slot 0 of the new account's team file and the icon saved in User_icon.
        string id = server.State.Partner;
        Assert.Equal("7", server.State.Creature(id)["monster_number"]);
        JsonData team = Load("Brirolio_organization_200");
        Assert.Equal(id, (string)team["brirolio_list"][0]);
        Assert.Equal("7", (string)team["organization"][id]["brirolio_info"]["monster_number"]);
        Assert.Equal("7", (string)Load("User_icon")["icon"]);
        Assert.Equal("200", (string)Load("savedata")["user_id"]);
        Assert.Equal("Mika", u.user_name);
        Assert.Equal("Mika", server.State.Users["200"]["user_name"]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Retry_resends_the_last_title_request_and_another_screens_request()
    {
        Save_Json.FileWrite("savedata", Saved);
        LoadTitle();
        Popups popup = Engine.Find<Popups>();
        // HTTP 601 on login opens the popup with the update-data message; no Menu load happens at
        // this point.
        server.Fail("/user/login/index", 601);
        title.OnTapStart();
        Engine.Run(1);
        Assert.Equal("更新データがあります。タイトルへ移動します。", PopupText(popup));
        Assert.True(IsOpen(popup));
        hub.retry();
        Assert.True(Engine.RunUntil(InMenu, 10));
        // Two login requests: the failed one and the one resent by retry.
        Assert.Equal(2, Requests("/user/login/index"));

        // A request from the config screen: HTTP 600 turns the popup into the update prompt.
        Engine.LoadScene("Config");
        // The hub and popup are looked up again because loading Config replaces the Title scene's
        // objects.
        hub = Hub();
        popup = Engine.Find<Popups>();
        serial_code_Post serial = Engine.Wire<serial_code_Post>();
        hub._serial_code_Post = serial;
        serial._serial_code.text = "GIFT2024";
        server.Fail("/user/serial/index", 600);
        serial.post_make();
        Engine.Run(1);
        Assert.Equal("アプリの更新があります。\nアプリをアップデートしてください。", PopupText(popup));
        // For 600 the popup hides Retry and shows Store. Calling hub.retry directly still resends
        // the serial request.
        Assert.False(popup.transform.FindChild("Background/Retry").gameObject.activeSelf);
        Assert.True(popup.transform.FindChild("Background/Store").gameObject.activeSelf);
        hub.retry();
        Engine.Run(1);
        Assert.Equal(2, Requests("/user/serial/index"));
        Assert.Equal("シリアルコードを受け付けました。", serial.serial_code_message.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void A_failed_login_stays_on_the_title_with_the_retry_popup()
    {
        // The same user with a wrong common key, so the login request does not succeed.
        Save_Json.FileWrite("savedata", "{\"type\":\"0\",\"user_id\":\"1\",\"common_key\":\"wrong\"}");
        LoadTitle();
        title.OnTapStart();
        Engine.Run(5);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.True(IsOpen(Engine.Find<Popups>()));
        // After the failure the user id stays empty, no team file content is written and the login
        // bonus is never requested.
        Assert.Equal("", Engine.Asset<User_DATA>().user_id);
        Assert.Equal("", Save_Json.FileLoad("Brirolio_organization_1"));
        Assert.Equal(0, Requests("/user/login_bonus/index"));
        Assert.False(title.nowLoading.activeSelf);

        // The login goes through but the login bonus reply is not JSON: still the title, no overlay.
        Save_Json.FileWrite("savedata", Saved);
        Unreadable("/user/login_bonus/index", title.OnTapStart, title.nowLoading);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void A_second_login_keeps_the_one_team_file()
    {
        Save_Json.FileWrite("savedata", Saved);
        // A one-member team for user 1. Two full logins must leave this exact text unchanged.
        string team = "{\"brirolio_list\":[\"101\",null,null,null,null],\"organization\":{}}";
        Save_Json.FileWrite("Brirolio_organization_1", team);
        for (int run = 0; run < 2; run++)
        {
            LoadTitle();
            title.OnTapStart();
            Assert.True(Engine.RunUntil(InMenu, 10));
        }
        Assert.Equal(team, Save_Json.FileLoad("Brirolio_organization_1"));
        // Exactly one team file may exist in the Database folder after both runs.
        Assert.Single(Directory.GetFiles(Application.persistentDataPath + "/Database", "Brirolio_organization_*"));
        Assert.Empty(Engine.Exceptions);
    }
}
