/*
 * Drives the home menu, config, story and web screen components through the GameTest harness and
 * checks what they show, save and send. Each Fact seeds save files, PlayerPrefs or server replies,
 * wires components with Engine.Wire, advances simulated time with Engine.Run or Engine.Step, and
 * then asserts on UI text, object activity, saved JSON and recorded requests. Helpers build shared
 * fixtures: Menu loads a stamina-keeping menu scene, Lane builds a four-note timing demo,
 * StoryScene builds the chapter list and SetLocks fills thirteen lock slots. Most tests end by
 * requiring Engine.Exceptions to be empty, so an exception thrown in any frame fails the test even
 * when the other asserts pass.
 */
using System;
using System.Linq;
using Fabric.Twitter;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Home (menu header, stamina, room, banners, navigation) and config/story/web screens.
public class HomeTests : GameTest
{
    /// <summary>
    /// Looks up a direct child by name with Transform.FindChild and returns its component of type
    /// T. If no child has that name, the chained GetComponent call fails with a null reference.
    /// </summary>
    static T Get<T>(Component c, string child) where T : Component
    {
        return c.transform.FindChild(child).GetComponent<T>();
    }

    /// <summary>
    /// Parses a saved file with LitJson and casts one top-level key to string. The cast throws when
    /// the stored value is a JSON number, so a check such as Saved("stamina", "stamina") == "41"
    /// also requires the value to be written as a string.
    /// </summary>
    static string Saved(string file, string key)
    {
        return (string)JsonMapper.ToObject(Save_Json.FileLoad(file))[key];
    }

    // The menu scene's stamina keeper, started by loading "Menu".
    User_DATA Menu(bool adTimer)
    {
        // Signs in first, so the scene built below finds a player. The builder is registered
        // before LoadScene because it runs when "Menu" is loaded, and it runs again on every later
        // reload.
        User_DATA user = SignIn();
        Engine.RegisterScene("Menu", () =>
        {
            Hub();
            Engine.Wire<StaminaManager>();
            // With adTimer true, the scene also counts down leamingTime. J07 relies on this, and
            // the capping test passes false so that only stamina moves.
            if (adTimer) Engine.Wire<CountDownTimer>();
        });
        Engine.LoadScene("Menu");
        return user;
    }

    [Fact]
    public void J06_Home_header_shows_the_player()
    {
        // The saved icon file names sprite "5" and a frame sprite, and the header must show both.
        Save_Json.FileWrite("User_icon", "{\"image\":5,\"icon\":\"5\",\"frame\":\"sprite_frame_2\"}");
        User_DATA user = SignIn();
        // 125 seconds left is shown in minutes and seconds: 125 = 2*60 + 5, giving "2:05".
        user.restStaminaTime = 125;
        UserSetting home = Engine.Wire<UserSetting>();
        // The 0.2 s run lets Start and the first updates fill the labels before anything is read.
        Engine.Run(0.2f);

        Assert.Equal("Player1", home.UserName.text);
        Assert.Equal("5", home.Rank.text);
        Assert.Equal("5", home.User_Icon.sprite.name);
        Assert.Equal("sprite_frame_2", home.User_Icon_Frame.sprite.name);
        Assert.Equal("20/100", home.exp_text.text);
        // exp 20 out of a 100 cap gives the label "20/100" and a slider value of 20 / 100 = 0.2.
        Assert.Equal(0.2f, home.exp_slider.value, 3);
        Assert.Equal(new[] { "100", "10000", "10" }, new[] { home.stone.text, home.money.text, home.piace.text });
        Assert.Equal("30/50", home.stamina_text.text);
        Assert.Equal("2:05", Get<Text>(home, "intervalTime").text);
        Assert.True(home.transform.FindChild("ato").gameObject.activeSelf);
        // Showing the header also records the rank in the Achievement file, as the string "5"
        // under User_rank[0].value.
        Assert.Equal("5", (string)JsonMapper.ToObject(Save_Json.FileLoad("Achievement"))["User_rank"][0]["value"]);

        // The fields are changed directly on the player, with no call to the header, so these
        // asserts prove the header rereads the player on later frames. Stamina 40 of 50 gives a
        // slider value of 0.8.
        user.stamina = 40;
        user.money = 9000;
        Engine.Run(0.5f);
        Assert.Equal("40/50", home.stamina_text.text);
        Assert.Equal(0.8f, home.stamina_slider.value, 1);
        Assert.Equal("9000", home.money.text);
        // At full stamina (50/50) the countdown label is blanked and "ato" is hidden, even though
        // restStaminaTime still holds 300.
        user.stamina = 50;
        user.restStaminaTime = 300;
        Engine.Step();
        Assert.Equal("", Get<Text>(home, "intervalTime").text);
        Assert.False(home.transform.FindChild("ato").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J07_Stamina_is_kept_regenerated_and_synced_on_pause_and_resume()
    {
        // The saved stamina and exp are strings, the same form the keeper writes back.
        Save_Json.FileWrite("stamina", "{\"stamina\":\"40\",\"exp\":\"20\"}");
        // A 2-second timer means one point is regained within the 2.1 s run below.
        PlayerPrefs.SetInt("restStaminaTime", 2);
        User_DATA user = Menu(true);
        // After 2.1 s the timer has expired once: stamina goes from 40 to 41 and the timer
        // restarts at 300. Loading the scene sent exactly one active-time request.
        Engine.Run(2.1f);

        Assert.Equal(1, Requests("/user/time/active"));
        Assert.Equal(41, user.stamina);
        Assert.Equal(300, user.restStaminaTime);
        Assert.Equal("41", Saved("stamina", "stamina"));

        // Pausing reports inactivity to the server with the player's user_id "1".
        Engine.Broadcast("OnApplicationPause", true);
        Assert.Equal("1", server.Requests.Find(r => r.Path == "/user/time/inactive").Form["user_id"]);
        // The next active-time reply says 900 seconds passed. At 300 s per point that is 3 points,
        // so 41 becomes 44.
        server.Reply("/user/time/active", "{\"result\":0,\"timestamp\":900}");
        Engine.Broadcast("OnApplicationPause", false);
        Engine.Run(0.1f);
        Assert.Equal(44, user.stamina);
        Assert.Equal("44", Saved("stamina", "stamina"));
        Assert.Equal(1800, user.leamingTime);

        // Coming back to Menu, only the new scene's timers count: one second a second.
        Engine.LoadScene("Menu");
        Engine.Run(0.1f);
        // The baselines are taken after a 0.1 s settle. If a timer from the earlier scene still
        // ran, each value would drop by 6 over the 3 s run instead of 3.
        int rest = user.restStaminaTime, learning = user.leamingTime;
        Engine.Run(3f);
        Assert.Equal(rest - 3, user.restStaminaTime);
        Assert.Equal(learning - 3, user.leamingTime);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Copies a LitJson array into string[] so Assert.Contains can search it. Each element must be
    /// a JSON string or the cast throws.
    /// </summary>
    static string[] Lines(JsonData set)
    {
        string[] lines = new string[set.Count];
        for (int i = 0; i < set.Count; i++) lines[i] = (string)set[i];
        return lines;
    }

    static string HourKey(int h)
    {
        // Maps an hour to its roomserif key: 7-11 morning, 13-16 noontime, 18-19 evening, 21-23
        // night and 1-5 midnight. The hours 0, 6, 12, 17 and 20 match no band and fall through to
        // "serif". For example, 12 gives "serif" and 21 gives "night".
        return h > 6 && h < 12 ? "morning" : h > 12 && h < 17 ? "noontime" : h > 17 && h < 20 ? "evening" : h > 20 ? "night" : h > 0 && h < 6 ? "midnight" : "serif";
    }

    [Fact]
    public void J08_Room_speech_shows_a_line_for_the_hour()
    {
        // The database's keys are the hour bands plus the general "serif" set.
        JsonData lines = JsonMapper.ToObject(Resources.Load<TextAsset>("Database/roomserif").text);
        RoomReaction room = Engine.Wire<RoomReaction>();
        Engine.Run(0.3f);
        // The first line, shown after 0.3 s with the balloon fully filled, always comes from the
        // general "serif" set.
        Assert.Equal(1f, room.balloon.fillAmount, 3);
        Assert.Contains(room.Serif.text, Lines(lines["serif"]));

        // Five seconds later the line is cleared and the balloon emptied.
        Engine.Run(5f);
        Assert.Equal("", room.Serif.text);
        Assert.Equal(0f, room.balloon.fillAmount);

        // After the pause a new line appears, drawn from the set for the current hour.
        Engine.Run(15.5f);
        Assert.NotEqual("", room.Serif.text);
        Assert.Contains(room.Serif.text, Lines(lines[HourKey(DateTime.Now.Hour)]));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J09_Banners_slide_and_rotate_every_7_seconds()
    {
        AutoScrolle strip = Engine.Wire<AutoScrolle>();
        GameObject[] banners = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The three banners start one width apart, at x 0, 1000 and 2000.
            banners[i] = Child(strip.gameObject, "Banner" + i);
            banners[i].transform.localPosition = new Vector3(1000 * i, 0, 0);
        }
        // The private "wide" field is set to the same 1000 spacing used above.
        Set(strip, "wide", 1000);
        // The strip gets its own copy of the array, so the test's array keeps the original order
        // whatever the strip does to its copy, and the indexes below always name the same banner.
        Set(strip, "Bunneres", banners.Clone());

        // Just after the 7 s period a slide is under way, and banner 1 has left x 1000.
        Engine.Run(7.1f);
        Assert.True(banners[1].transform.localPosition.x < 1000);
        Engine.Run(1f);
        // Each slide moves every banner one width left, and the banner that leaves x 0 wraps to
        // the end. Banner 0 goes 0 → -1000 → 2000, giving 2000, 0, 1000. The next period moves
        // banner 1 to the end.
        Assert.Equal(new float[] { 2000, 0, 1000 }, Array.ConvertAll(banners, b => b.transform.localPosition.x));
        Engine.Run(7f);
        Assert.Equal(new float[] { 1000, 2000, 0 }, Array.ConvertAll(banners, b => b.transform.localPosition.x));

        // Once the scene is gone its timer no longer tries to start a slide.
        System.IO.TextWriter stdout = Console.Out;
        // Console output is captured while the empty scene runs and is restored in finally, so a
        // failure here cannot leave later tests writing into the StringWriter. The 8 s run is
        // longer than one 7 s period.
        System.IO.StringWriter log = new System.IO.StringWriter();
        Console.SetOut(log);
        try
        {
            Engine.LoadScene("");
            Engine.Run(8f);
        }
        finally { Console.SetOut(stdout); }
        Assert.DoesNotContain("AutoScrolle", log.ToString());
    }

    [Fact]
    public void J10_Menu_buttons_fade_and_load_their_scene_once()
    {
        LoadingAnimation loading = Engine.Wire<LoadingAnimation>();
        // One loading icon is given, and FadeIn starts hidden so that showing it later is
        // observable.
        loading.images = new[] { Child(loading.gameObject, "icon") };
        loading.FadeIn.SetActive(false);
        BrirolioTopController top = Engine.Wire<BrirolioTopController>();
        int built = 0;
        // Counts how many times the Album scene is built, to catch a double load.
        Engine.RegisterScene("Album", () => built++);

        Engine.Run(0.6f);
        // By 0.6 s the fade animator's Speed parameter is 1 and the loading icon is hidden. By 1.1
        // s the fade-out object is off as well.
        Assert.Equal(1f, loading.Fade.floats["Speed"]);
        Assert.False(loading.images[0].activeSelf);
        Engine.Run(0.5f);
        Assert.False(loading._FadeOut.activeSelf);

        // The time scale is set to 0 to show that pressing a menu button restores it to 1.
        Time.timeScale = 0;
        // Two buttons are pressed in the same frame. The fade-in and icon show at once, but only
        // one scene load may follow, and the asserts below expect that load to be Album.
        top.GoToAlbum();
        top.GoToRecipe();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(loading.FadeIn.activeSelf && loading.images[0].activeSelf);
        Engine.Run(0.5f);
        // Half a second later the scene has not changed yet, so the load waits behind the fade.
        // RunUntil allows up to 2 more seconds for Album.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Album", 2));
        Engine.Run(1f);
        Assert.Equal(1, built);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J11_Sound_steps_are_saved_and_applied()
    {
        // The menu music is found by the object name "GameBGM".
        AudioSource bgm = new GameObject("GameBGM").AddComponent<AudioSource>();
        // SE starts at step 8, and BGM and LiveBGM show the default step of 5.
        PlayerPrefs.SetInt("SE", 8);
        GameObject seObject = new GameObject("ButtonSE");
        AudioSource seSource = seObject.AddComponent<AudioSource>();
        Button_click_SE click = seObject.AddComponent<Button_click_SE>();
        // 800 samples at 8000 Hz make a 0.1 s clip.
        click._apply_se = AudioClip.Create("apply", 800, 1, 8000, false);
        Config_Sound_Change sound = Engine.Wire<Config_Sound_Change>();
        sound.Button_Click_SE = seSource;
        Engine.Step();

        Assert.Equal(new[] { "5", "8", "5" }, new[] { sound.BGM_text.text, sound.SE_text.text, sound.LiveBGM_text.text });
        // Volume is 0.05 per step, so SE step 8 gives 0.4.
        Assert.Equal(0.4f, seSource.volume, 3);
        sound.OnBGMChanged(1);
        sound.OnSEChanged(-1);
        sound.OnLiveBGMChanged(1);
        Assert.Equal(new[] { "6", "7", "6" }, new[] { sound.BGM_text.text, sound.SE_text.text, sound.LiveBGM_text.text });
        Assert.Equal(new[] { 6, 7, 6 }, new[] { PlayerPrefs.GetInt("BGM"), PlayerPrefs.GetInt("SE"), PlayerPrefs.GetInt("LiveBGM") });
        // BGM step 6 gives 6 * 0.05 = 0.3 for the menu music and the timing sound, and SE step 7
        // gives 0.35.
        Assert.Equal(0.3f, bgm.volume, 3);
        Assert.Equal(0.3f, sound.taiming.volume, 3);
        Assert.Equal(0.35f, seSource.volume, 3);

        // apply plays its clip as a one-shot on the AudioSource of the same object.
        click.apply();
        Assert.Equal("apply", seSource.lastOneShot.name);

        // A scene without the menu music still saves the step and sets the timing sound.
        Engine.LoadScene("");
        sound = Engine.Wire<Config_Sound_Change>();
        Engine.Step();
        sound.OnBGMChanged(1);
        Assert.Equal(7, PlayerPrefs.GetInt("BGM"));
        Assert.Equal(0.35f, sound.taiming.volume, 3);
        Assert.Empty(Engine.Exceptions);
    }

    Config_timing_demo Lane(out AudioSource bgm)
    {
        // 8000 * 600 samples at 8000 Hz make a 600 s clip, so the music is still playing when the
        // demo stops it.
        bgm = new GameObject("GameBGM").AddComponent<AudioSource>();
        bgm.clip = AudioClip.Create("menu", 8000 * 600, 1, 8000, false);
        bgm.Play();
        GameObject view = new GameObject("timing_view");
        Config_timing_demo demo = Engine.Wire<Config_timing_demo>();
        demo.transform.SetParent(view.transform, false);
        // The demo is parented under timing_view, and timing_obj points to that parent object.
        demo.timing_obj = view;
        demo.note = new GameObject[4];
        demo.Effects = new ParticleSystem[4];
        demo.timing_label = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Each note is tagged "Note", put on layer 8 and given a collider, and it stays
            // inactive until the demo spawns it.
            demo.note[i] = new GameObject("Note" + i) { tag = "Note", layer = 8 };
            demo.note[i].AddComponent<Note>();
            demo.note[i].AddComponent<BoxCollider>();
            demo.note[i].SetActive(false);
            // Each of the four lanes gets its own particle effect and judgement label.
            demo.Effects[i] = Child(demo.gameObject, "Effect" + i).AddComponent<ParticleSystem>();
            demo.timing_label[i] = Child(demo.gameObject, "Label" + i);
        }
        Config_timing_destroy end = Engine.Wire<Config_timing_destroy>();
        // The lane end sits at z -10, past the z -7.5 point where the test taps. Its trigger
        // collider is where untapped notes are retired.
        end.transform.position = new Vector3(-1, 0.52f, -10);
        end.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return demo;
    }

    [Fact]
    public void J12_Timing_offset_moves_the_demo_notes_and_an_on_time_tap_is_judged()
    {
        Config_change_speed speed = Engine.Wire<Config_change_speed>();
        Engine.Step();
        // The label shows the offset from 0, while the stored preference runs 8 higher: +1 shows
        // "1" and stores 9.
        Assert.Equal("0", speed.Timing.text);
        speed.OnTimingChanged(1);
        Assert.Equal("1", speed.Timing.text);
        Assert.Equal(9, PlayerPrefs.GetInt("timing"));

        Config_timing_demo demo = Lane(out AudioSource bgm);
        Note first = demo.note[0].GetComponent<Note>();
        Engine.Step();
        // Starting the demo stops the menu music, and onclick(false) at the end restarts it.
        Assert.False(bgm.isPlaying);
        // Speed 5: a note travels 10.5 units in 2.1 s, so the 4 s beat (+9 frames) spawns at about 2.05 s.
        Assert.True(Engine.RunUntil(() => demo.note[0].activeSelf, 3));
        // The range gives about one frame of slack around the expected spawn time of 4.15 - 2.1 =
        // 2.05 s.
        Assert.InRange(Time.time, 2.0f, 2.12f);
        Assert.Equal(4 + 9 / 60f, first.timing, 4);

        // The untapped note passes the line and is retired at the lane end.
        Assert.True(Engine.RunUntil(() => !demo.note[0].activeSelf, 3));
        // The second note is already moving when the first is retired.
        Assert.True(demo.note[1].activeSelf);
        Assert.True(Engine.RunUntil(() => demo.note[1].transform.position.z <= -7.5f, 3));
        // The tap begins once note 1 reaches z -7.5. The hit removes the note, shows lane 0's
        // label, plays its effect and sets the judgement animation state.
        Input.SetTouches(new Touch(new Vector2(662, 600), TouchPhase.Began));
        Engine.Step();
        Assert.False(demo.note[1].activeSelf);
        Assert.True(demo.timing_label[0].activeSelf);
        Assert.True(demo.Effects[0].isPlaying);
        Assert.Equal("TimingAnimation", demo.timingAnimation.lastState);

        // onclick(false) leaves the demo and resumes the music.
        demo.onclick(false);
        Assert.True(bgm.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J13_Help_texts_follow_the_topic()
    {
        Config_explain_set help = Engine.Wire<Config_explain_set>();
        help.OnSelect("timing");
        Assert.StartsWith("プレイヤーの感覚に合わせて", help.explain_text.text);
        // An unknown topic leaves the previous text in place, while "status" clears it.
        help.OnSelect("unknown");
        Assert.StartsWith("プレイヤーの感覚に合わせて", help.explain_text.text);
        help.OnSelect("status");
        Assert.Equal("", help.explain_text.text);
    }

    [Fact]
    public void J14_Profile_shows_the_player_and_a_Twitter_session_links_the_account()
    {
        User_DATA user = SignIn();
        SelectPost hub = Hub();
        Sprite[] icons = { new Sprite("twitter"), new Sprite("facebook") };
        Config_Profile_set profile = Engine.Wire<Config_Profile_set>();
        // The same two sprites, named twitter and facebook, go to both the profile and the private
        // field of the link poster.
        profile.snsIcons = icons;
        profile.Account_Icon.AddComponent<Image>();
        profile.Account_Icon.SetActive(false);
        profile_link_Post link = Engine.Wire<profile_link_Post>();
        link.buttons = new[] { profile.Account_Icon, profile.Twitter_Button, profile.Facebook_Button };
        Set(link, "snsIcons", icons);
        Twitter_login twitter = Engine.Wire<Twitter_login>();
        Engine.Step();
        // The user code is shown with an "ID " prefix.
        Assert.Equal("ID 100000001", profile.user_code.text);
        Assert.Equal("Player1", profile.name.text);
        Assert.True(profile.Twitter_Button.activeSelf);

        // Without a Twitter session no link request is sent and the button stays visible.
        twitter.OnTwitter();
        Engine.Run(0.2f);
        Assert.Equal(0, Requests("/user/profile/link"));
        Assert.True(profile.Twitter_Button.activeSelf);

        // With a session, the link form carries its token and secret, and account type "2" for
        // Twitter.
        Twitter.LogInSession = new TwitterSession { authToken = new AuthToken { token = "tok", secret = "sec" } };
        twitter.OnTwitter();
        Engine.Run(0.2f);
        var form = server.Requests.Find(r => r.Path == "/user/profile/link").Form;
        Assert.Equal(new[] { "tok", "sec", "2" }, new[] { form["access_token"], form["access_secret"], form["account_type"] });
        // After the reply, the hub's last_post is 29, the player's lastlogin becomes "2", and the
        // savedata file stores type "2" with user_id "1".
        Assert.Equal(29, hub.last_post);
        Assert.Equal("2", user.lastlogin);
        Assert.Equal("2", Saved("savedata", "type"));
        Assert.Equal("1", Saved("savedata", "user_id"));
        // The link buttons give way to the linked account's icon, using the twitter sprite.
        Assert.True(profile.Account_Icon.activeSelf);
        Assert.False(profile.Twitter_Button.activeSelf || profile.Facebook_Button.activeSelf);
        Assert.Equal("twitter", profile.Account_Icon.GetComponent<Image>().sprite.name);
        Assert.Equal("ログインアカウント", Get<Text>(link, "explain").text);
        Assert.False(link.nowLoading.activeSelf);
        Unreadable("/user/profile/link", link.post_make, link.nowLoading);

        // Next visit: the linked account is shown instead of the link buttons.
        Engine.LoadScene("");
        // A fresh profile reads the stored type "2" from savedata, hides the Twitter button and
        // shows the logged-in account label.
        profile = Engine.Wire<Config_Profile_set>();
        profile.snsIcons = icons;
        profile.Account_Icon.AddComponent<Image>();
        Engine.Step();
        Assert.False(profile.Twitter_Button.activeSelf);
        Assert.Equal("ログインアカウント", profile.explain.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J15_Log_out_forgets_the_account_and_signs_out()
    {
        User_DATA user = SignIn();
        Twitter.Session = new TwitterSession { authToken = new AuthToken() };
        Facebook.Unity.FB.IsLoggedIn = true;
        // Logging out empties user_id, the common key and savedata, but keeps the Achievement
        // file. It also drops the Twitter session and the Facebook login.
        Engine.Wire<Config_LogOut>().Onclick();
        Assert.Equal("", user.user_id);
        Assert.Equal("", user.user_common_key);
        Assert.Equal("", Save_Json.FileLoad("savedata"));
        Assert.NotEqual("", Save_Json.FileLoad("Achievement"));
        Assert.Null(Twitter.Session);
        Assert.False(Facebook.Unity.FB.IsLoggedIn);
    }

    [Fact]
    public void J16_Serial_code_shows_the_reply_and_is_hidden_for_data_version_0()
    {
        User_DATA user = SignIn();
        SelectPost hub = Hub();
        // Errors use the scene's shared popup, and success uses the confirm popup assigned next.
        Popups retry = Engine.Find<Popups>();
        serial_code_Post serial = Engine.Wire<serial_code_Post>();
        Popups confirm = serial._serial_code_confirme = Popup("Confirm");
        Engine.Step();

        // An empty code sends no request, and the hub never reaches post 26.
        serial.post_make();
        Engine.Run(0.2f);
        Assert.Empty(server.Requests.FindAll(r => r.Path == "/user/serial/index"));
        Assert.NotEqual(26, hub.last_post);

        // An accepted code shows the server's message, opens the confirm popup, hides the loading
        // cover and sets last_post to 26.
        serial._serial_code.text = "GIFT2024";
        serial.post_make();
        Engine.Run(0.5f);
        Assert.Equal("シリアルコードを受け付けました。", serial.serial_code_message.text);
        Assert.True(IsOpen(confirm));
        Assert.False(serial.nowLoading.activeSelf);
        Assert.Equal(26, hub.last_post);

        // A rejected code shows its message in the shared popup, and the loading cover is hidden
        // on this path too.
        serial._serial_code.text = "WRONG";
        serial.post_make();
        Engine.Run(0.5f);
        Assert.Equal("無効なシリアルコードです。", PopupText(retry));
        Assert.True(IsOpen(retry));
        Assert.False(serial.nowLoading.activeSelf);

        Engine.LoadScene("");
        // With data version "0.0.0", Config_Start hides the serial code entry.
        user.data_version = "0.0.0";
        Config_Start config = Engine.Wire<Config_Start>();
        Engine.Step();
        Assert.False(config.serial_code.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J17_Panels_slide_switch_pages_and_toggle()
    {
        Config_swich_view config = Engine.Wire<Config_swich_view>();
        SlideInMenu menu = config._menu_view;
        SlideInMenu view = Engine.Wire<SlideInMenu>("View"), sub = Engine.Wire<SlideInMenu>("Sub");
        // Short 0.2 s slides let each move finish within the runs below.
        menu.duration = view.duration = sub.duration = 0.2f;
        Engine.Step();

        // Panels sit at x 0 when shown and at -2208 when moved off. Onclick slides the menu off
        // and the chosen view in.
        config.Onclick(view.gameObject);
        Engine.Run(0.3f);
        Assert.Equal(-2208f, menu.transform.localPosition.x);
        Assert.Equal(0f, view.transform.localPosition.x);
        Engine.Run(0.4f);
        Assert.Equal(-2208f, view.transform.localPosition.x);
        // nextOnclick swaps which of view and sub sits at x 0. A second call with the same panel
        // swaps them back.
        config.nextOnclick(sub.gameObject);
        Engine.Run(0.7f);
        Assert.Equal(new[] { 0f, -2208f }, new[] { view.transform.localPosition.x, sub.transform.localPosition.x });
        config.nextOnclick(sub.gameObject);
        Engine.Run(0.7f);
        Assert.Equal(new[] { -2208f, 0f }, new[] { view.transform.localPosition.x, sub.transform.localPosition.x });
        // Onclick with the view again returns both the menu and the view to x 0.
        config.Onclick(view.gameObject);
        Engine.Run(0.7f);
        Assert.Equal(new[] { 0f, 0f }, new[] { menu.transform.localPosition.x, view.transform.localPosition.x });

        Story_swich_view story = Engine.Wire<Story_swich_view>();
        story._Chapter_view = Engine.Wire<SlideInMenu>("Chapters");
        story._Chapter_view.duration = 0.2f;
        Engine.Step();
        // The story switch moves both the chapter view and the target panel to -2208.
        story.Onclick(sub.gameObject);
        Engine.Run(0.7f);
        Assert.Equal(new[] { -2208f, -2208f }, new[] { story._Chapter_view.transform.localPosition.x, sub.transform.localPosition.x });
        // SlideInVertical moves the panel along y to 1242.
        sub.SlideInVertical();
        Engine.Run(0.3f);
        Assert.Equal(1242f, sub.transform.localPosition.y);

        Change_page pages = Engine.Wire<Change_page>();
        pages.pages = new[] { Child(pages.gameObject, "P0"), Child(pages.gameObject, "P1"), Child(pages.gameObject, "P2") };
        Engine.Step();
        // On start only the first page is active. Onclick(2) then leaves only the third page
        // active.
        Assert.Equal(new[] { true, false, false }, Array.ConvertAll(pages.pages, p => p.activeSelf));
        pages.Onclick(2);
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(pages.pages, p => p.activeSelf));

        GameObject toggleObject = new GameObject("Toggle");
        Toggle toggle = toggleObject.AddComponent<Toggle>();
        ToggleImage image = toggleObject.AddComponent<ToggleImage>();
        image.offGraphic = Child(toggleObject, "Off").AddComponent<Image>();
        Engine.Step();
        // The off graphic is hidden while the toggle is on. It shows as soon as isOn is cleared,
        // with no frame step, so the change is applied when isOn is set.
        Assert.False(image.offGraphic.enabled);
        toggle.isOn = false;
        Assert.True(image.offGraphic.enabled);

        Story_scroll_reset scroll = Engine.Wire<Story_scroll_reset>();
        // Onclick returns the scrolled content to the origin.
        scroll.content.localPosition = new Vector3(0, 500, 0);
        scroll.Onclick();
        Assert.Equal(Vector3.zero, scroll.content.localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    Story_create_node StoryScene(int rank)
    {
        // The rank is set on the player asset before wiring, so the story list reads it in Start.
        Engine.Asset<User_DATA>().rank = rank;
        Story_create_node story = Engine.Wire<Story_create_node>();
        // The act prefab gets the children the list fills for each node: a name label, a button,
        // an image and a lock image that starts hidden.
        GameObject node = Engine.Prefab("Act");
        node.AddComponent<bookdata>();
        Child(node, "ActName").AddComponent<Text>();
        Child(node, "Button").AddComponent<Button>();
        Child(node, "Image").AddComponent<Image>();
        Child(node, "Lock").AddComponent<Image>().enabled = false;
        story.node_act = node;
        // There are thirteen chapter backgrounds, named chapter0 to chapter12 in chapter order.
        story._Story_text_set.Story_background_splites = Enumerable.Range(0, 13).Select(i => new Sprite("chapter" + i)).ToArray();
        story._Story_text_set.Story_background.SetActive(false);
        Engine.Step();
        return story;
    }

    [Fact]
    public void J18_Story_lists_the_chapter_and_shows_an_open_act()
    {
        User_DATA user = SignIn();
        Story_create_node story = StoryScene(user.rank);
        Engine.Run(1.1f);
        Assert.False(story._LoadingAnimation._FadeOut.activeSelf);

        // Two chapter clicks in one frame still leave only two act nodes after the step, the acts
        // of the chapter chosen last. That chapter's first act is locked at this player's rank.
        story.OnClick("0");
        story.OnClick("1");
        Engine.Step();
        Transform list = story.parent.transform;
        Assert.Equal(2, list.childCount);
        Assert.Equal("第1話  森の調べ", Get<Text>(list.GetChild(0), "ActName").text);
        Assert.True(Get<Image>(list.GetChild(0), "Lock").enabled);

        // Back in the first chapter, the second act is open. Pressing it shows its title, the
        // chapter0 background and the act's text.
        story.OnClick("0");
        Engine.Step();
        Assert.False(Get<Image>(list.GetChild(1), "Lock").enabled);
        Get<Button>(list.GetChild(1), "Button").onClick.Invoke();
        Story_text_set text = story._Story_text_set;
        Assert.Equal("小さな歌声", story.Title.text);
        Assert.True(text.Story_background.activeSelf);
        Assert.Equal("chapter0", text.Story_background_image.sprite.name);
        Assert.Equal("第1章 第2話\n（本文）\n", text.Story_text.text);

        Story_lock_onoff locks = Engine.Wire<Story_lock_onoff>();
        // The lock panel opens only the first chapter at this rank, and records 1 open chapter
        // under Open_Story in the Achievement file.
        SetLocks(locks);
        Engine.Step();
        Assert.Equal(new[] { false, true, true }, new[] { locks.lock_icons[0].activeSelf, locks.lock_icons[1].activeSelf, locks.lock_icons[12].activeSelf });
        Assert.True(locks.act_Buttons[0].enabled && !locks.act_Buttons[1].enabled);
        Assert.Equal("1", (string)JsonMapper.ToObject(Save_Json.FileLoad("Achievement"))["Open_Story"][0]["value"]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Story_every_chapter_opened_at_rank_62_has_an_act_to_read()
    {
        Story_create_node story = StoryScene(62);
        Transform list = story.parent.transform;
        for (int chapter = 0; chapter < 13; chapter++)
        {
            // At rank 62 the first act of every chapter is unlocked. Chapters 3 and 12 are also
            // opened: for chapter 3 that means background chapter3 and text starting "第4章 第1話".
            story.OnClick("" + chapter);
            Engine.Step();
            Assert.False(Get<Image>(list.GetChild(0), "Lock").enabled);
            if (chapter != 3 && chapter != 12) continue;
            Get<Button>(list.GetChild(0), "Button").onClick.Invoke();
            Assert.Equal("chapter" + chapter, story._Story_text_set.Story_background_image.sprite.name);
            Assert.Equal("第" + (chapter + 1) + "章 第1話\n（本文）\n", story._Story_text_set.Story_text.text);
        }
        Assert.Empty(Engine.Exceptions);
    }

    static void SetLocks(Story_lock_onoff locks)
    {
        // All thirteen slots start locked-looking: buttons disabled and avatars grey at 0.5. Only
        // what Story_lock_onoff unlocks becomes enabled or white.
        locks.lock_icons = new GameObject[13];
        locks.act_Buttons = new Button[13];
        locks.avaters = new Image[13];
        for (int i = 0; i < 13; i++)
        {
            locks.lock_icons[i] = Child(locks.gameObject, "Lock" + i);
            locks.act_Buttons[i] = Child(locks.gameObject, "Act" + i).AddComponent<Button>();
            locks.act_Buttons[i].enabled = false;
            locks.avaters[i] = Child(locks.gameObject, "Avatar" + i).AddComponent<Image>();
            locks.avaters[i].color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    [Fact]
    public void J19_Web_page_links_and_store_page_open()
    {
        WebDisplay web = Engine.Wire<WebDisplay>();
        web.Button.SetActive(false);
        // Opening the terms page shows the close button and a visible web view with fixed margins.
        // closeWebView hides the view.
        web.tos_swich();
        WebViewObject view = Engine.Find<WebViewObject>();
        Assert.True(web.Button.activeSelf);
        Assert.Equal("https://game-web.example/webview/term.php", view.url);
        Assert.Equal(new[] { 220, 207, 220, 85 }, view.margins);
        Assert.True(view.visibility);
        web.closeWebView();
        Assert.False(view.visibility);

        // The link is passed unchanged to Application.OpenURL, and the store button opens the
        // store page once.
        Engine.Wire<OpenURL>().Link("https://example.com/news");
        Assert.Equal("https://example.com/news", Application.lastOpenedURL);
        Engine.Wire<OpenAppGoogleStore>().Onclick();
        Assert.Equal(1, UniStoreOpener.opened);
    }

    [Fact]
    public void Volume_and_timing_steps_stop_at_their_bounds()
    {
        new GameObject("GameBGM").AddComponent<AudioSource>();
        // BGM starts one step below the 20 cap and SE one step above 0, so three steps in each
        // direction hit the bounds.
        PlayerPrefs.SetInt("BGM", 19);
        PlayerPrefs.SetInt("SE", 1);
        Config_Sound_Change sound = Engine.Wire<Config_Sound_Change>();
        Config_change_speed speed = Engine.Wire<Config_change_speed>();
        Engine.Step();
        for (int i = 0; i < 3; i++)
        {
            sound.OnBGMChanged(1);
            sound.OnSEChanged(-1);
            sound.OnLiveBGMChanged(-1);
        }
        Assert.Equal(new[] { "20", "0", "16" }, new[] { sound.BGM_text.text, sound.SE_text.text, sound.LiveBGM_text.text });
        Assert.Equal(new[] { 20, 0 }, new[] { PlayerPrefs.GetInt("BGM"), PlayerPrefs.GetInt("SE") });
        // The top step gives 20 * 0.05 = 1 for the music, and step 0 mutes the click sound.
        Assert.Equal(1f, GameObject.Find("GameBGM").GetComponent<AudioSource>().volume);
        Assert.Equal(0f, sound.Button_Click_SE.volume);

        // The offset label stops at 20 and the stored value at 28. Going down, it stops at -20 and
        // -12, so the stored value stays 8 above the label.
        for (int i = 0; i < 25; i++) speed.OnTimingChanged(1);
        Assert.Equal("20", speed.Timing.text);
        Assert.Equal(28, PlayerPrefs.GetInt("timing"));
        for (int i = 0; i < 45; i++) speed.OnTimingChanged(-1);
        Assert.Equal("-20", speed.Timing.text);
        Assert.Equal(-12, PlayerPrefs.GetInt("timing"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Story_locks_follow_the_rank()
    {
        // Open_Story starts at "0" so that each rank's count can be seen to overwrite it.
        Save_Json.FileWrite("Achievement", "{\"Open_Story\":[{\"value\":\"0\"}]}");
        foreach (int rank in new[] { 0, 6, 62 })
        {
            Engine.LoadScene("");
            Story_create_node story = StoryScene(rank);
            story.OnClick("1");
            Story_lock_onoff locks = Engine.Wire<Story_lock_onoff>();
            SetLocks(locks);
            Engine.Step();
            // Act ranks 6 and 8; chapter i opens at rank 1, 6, 11 ... 56, 62.
            Transform act = story.parent.transform.GetChild(0), next = story.parent.transform.GetChild(1);
            Assert.Equal(rank < 6, Get<Image>(act, "Lock").enabled);
            Assert.Equal(rank < 6, !Get<Button>(act, "Button").enabled);
            // A locked act's image is tinted grey at 118/255. An open act's image is white.
            Assert.Equal(rank < 6 ? new Color(118f / 255f, 118f / 255f, 118f / 255f) : Color.white, Get<Image>(act, "Image").color);
            Assert.Equal(rank < 8, Get<Image>(next, "Lock").enabled);
            int open = Array.FindAll(locks.lock_icons, l => !l.activeSelf).Length;
            // Rank 6 passes the openings at 1 and 6, so two chapters open. Rank 62 opens all 13,
            // and rank 0 opens none.
            Assert.Equal(rank == 0 ? 0 : rank == 6 ? 2 : 13, open);
            Assert.Equal(open, Array.FindAll(locks.act_Buttons, b => b.enabled).Length);
            Assert.Equal(open, Array.FindAll(locks.avaters, a => a.color.Equals(Color.white)).Length);
            Assert.Equal("" + open, (string)JsonMapper.ToObject(Save_Json.FileLoad("Achievement"))["Open_Story"][0]["value"]);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Stamina_regenerates_every_300_seconds_and_time_away_is_capped()
    {
        // The active-time reply sent at scene start says 295 s passed, so a 300 s timer has 5
        // left.
        server.Reply("/user/time/active", "{\"result\":0,\"timestamp\":295}");
        User_DATA user = Menu(false);
        Engine.Run(0.1f);
        Assert.Equal(5, user.restStaminaTime);
        // After 4.5 s the timer shows 1 with stamina still 30. The next 0.5 s ends the period:
        // stamina becomes 31 and the timer restarts at 300, which is also saved.
        Engine.Run(4.5f);
        Assert.Equal(30, user.stamina);
        Assert.Equal(1, user.restStaminaTime);
        Engine.Run(0.5f);
        Assert.Equal(31, user.stamina);
        Assert.Equal(300, PlayerPrefs.GetInt("restStaminaTime"));

        // Away 100 s: only the timer moves. Away 20 000 s (66 points): filled to the maximum, no further.
        server.Reply("/user/time/active", "{\"result\":0,\"timestamp\":100}");
        Engine.Broadcast("OnApplicationPause", false);
        Engine.Run(0.1f);
        Assert.Equal(31, user.stamina);
        // 100 s away takes the timer from 300 to 200.
        Assert.Equal(200, user.restStaminaTime);
        server.Reply("/user/time/active", "{\"result\":0,\"timestamp\":20000}");
        Engine.Broadcast("OnApplicationPause", false);
        Engine.Run(0.1f);
        // Once stamina is full, the timer stays at 300 instead of counting down, and the capped 50
        // is saved.
        Assert.Equal(50, user.stamina);
        Engine.Run(3f);
        Assert.Equal(50, user.stamina);
        Assert.Equal(300, user.restStaminaTime);
        Assert.Equal("50", Saved("stamina", "stamina"));
        Assert.Empty(Engine.Exceptions);
    }
}
