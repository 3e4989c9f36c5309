/*
 * Exercises the song-select screen: the stage carousel, the song panel, stage purchase, the start
 * flow, rankings, survival voting, stamina items and the swipe wheel. World builds the scene
 * objects and signs in unless told not to, then waits for the stage list to fill the title text.
 * Panel, Preview, Play, RankRow and EventPanel add the UI each test needs on top of that. After
 * each action the tests advance the engine and compare on-screen texts and sprite names, the
 * MUSIC_DATA and Brirolio_DATA assets, the saved files and the requests recorded by the server.
 * Column and Icons read rows in child order, so every ranking and vote list is checked as an
 * ordered sequence.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Song select: stage list, song panel, stage purchase, start, rankings, events, stamina items, swipe wheel.
public class WorldTests : GameTest
{
    /// <summary>
    /// The signed-in user. World(false) keeps the value from an earlier World call.
    /// </summary>
    User_DATA user;
    MUSIC_DATA music;
    Brirolio_DATA bri;
    World_Config config;
    FixedScrollRect scroll;
    IndexWorld index;
    World_PostReqest world;

    /// <summary>
    /// A team whose only member, creature 103, sits in slot 0. Its stats are HP 500, attack 200,
    /// defense 140, level 20, and its one skill is 65. Slots 1–4 are null.
    /// </summary>
    const string Team = "{\"brirolio_list\":[\"103\",null,null,null,null],\"organization\":{\"103\":{\"brirolio_info\":{\"monster_number\":\"7\",\"monster_name\":\"Solla\",\"rank\":\"2\","
        + "\"hp\":\"500\",\"attack\":\"200\",\"defense\":\"140\",\"curLv\":\"20\",\"curExp\":\"70\",\"nextExp\":\"200\"},\"skill_list\":[{\"skill_id\":\"65\",\"skill_level\":\"1\"}]}}}";

    /// <summary>
    /// Creates n objects, each carrying a T and named from the type name plus its index.
    /// </summary>
    static T[] Make<T>(int n) where T : Component { return Enumerable.Range(0, n).Select(i => new GameObject(typeof(T).Name + i).AddComponent<T>()).ToArray(); }
    /// <summary>
    /// Sprites named "s0", "s1" and so on, so an assert on a sprite's name reveals which index the
    /// code picked.
    /// </summary>
    static Sprite[] Sprites(int n) { return Enumerable.Range(0, n).Select(i => new Sprite("s" + i)).ToArray(); }
    static string[] Column(GameObject content, string path)
    {
        // Reads the Text at path under each direct child of content, in child order. One entry per
        // row.
        return content.transform.Cast<Transform>().Select(t => t.FindChild(path).GetComponent<Text>().text).ToArray();
    }
    static string[] Icons(GameObject content, string path)
    {
        // Same walk as Column but returns sprite names. A row whose Image has no sprite yields
        // null.
        return content.transform.Cast<Transform>().Select(t => t.FindChild(path).GetComponent<Image>().sprite?.name).ToArray();
    }
    /// <summary>
    /// Reads key[i].value from the saved Achievement file.
    /// </summary>
    string Achievement(string key, int i) { return (string)JsonMapper.ToObject(Save_Json.FileLoad("Achievement"))[key][i]["value"]; }

    // The stage-select scene: signs in (files from the title), then loads the stage list (3 pages: event, stage 1, stage 2).
    void World(bool signIn = true)
    {
        // Only the first call in a test signs in and writes the Team. Calls after LoadScene("")
        // pass false to keep the user and the files.
        if (signIn)
        {
            user = SignIn();
            Save_Json.FileWrite("Brirolio_organization_1", Team);
        }
        Hub();
        Set(Engine.Wire<ChangeSpeed>(), "SpeedTexts", Make<Text>(2));
        scroll = Engine.Wire<FixedScrollRect>();
        // Three pages: the event page at index 0, then stage 1 and stage 2. With page width 2208,
        // stage 2 sits at -4416.
        scroll.page_count = 3;
        index = Engine.Wire<IndexWorld>();
        index.stage_icons = Make<Image>(3);
        index.lock_icons = Make<Image>(3);
        // Only icon 0 is offset. The tests check that the current stage's icon ends at x 0.
        index.stage_icons[0].transform.localPosition = new Vector3(-390, 0, 0);
        Set(index, "_AnimationCurve", AnimationCurve.Linear(-4, 0.5f, 0, 1));
        world = Engine.Wire<World_PostReqest>();
        world._Campaign_Icon_Change.icons = Sprites(4);
        config = world._Config;
        music = config._MUSIC_DATA;
        bri = config._Brirolio_DATA;
        // The stage list has arrived once World_title is non-empty. The extra Step lets one frame
        // run after that.
        Assert.True(Engine.RunUntil(() => index.World_title.text != "", 5));
        Engine.Step();
    }

    // The song panel with its mode row, start button and stage purchase popup.
    Attach_Music Panel()
    {
        Attach_Music panel = Engine.Wire<Attach_Music>();
        panel.difficculties = Make<Text>(3);
        panel.Start_sprites = Sprites(2);
        panel._setMode.hovers = Make<Image>(3);
        // The start switch gets a Store popup and a buy popup, which the purchase and lock tests
        // read.
        panel._SwchStartText.Store = Popup("Store");
        panel._SwchStartText._Buy._Popup = Popup("BuyPopup");
        Engine.Step();
        return panel;
    }

    // The battle preview: enemy and the five team slots on their own paged scroll.
    SetBattoleStatus Preview()
    {
        SetBattoleStatus p = Engine.Wire<SetBattoleStatus>();
        // Three enemy skill slots and three team skill slots, each with an icon and a level image.
        foreach (string f in new[] { "Skill_icons", "Skill_level", "MySkill_icons", "MySkill_level" }) Set(p, f, Make<Image>(3));
        foreach (string f in new[] { "MyBrirolio_image", "Organization_Icon_Avater", "Organization_Icon_frame" }) Set(p, f, Make<Image>(5));
        Set(p, "Skill_level_sprite", Sprites(4));
        Set(p, "dummy_icon", Sprites(2));
        // Five team nodes, each with Avater and frame Images, paged by their own five-page Mask
        // scroll.
        Set(p, "OrgNode", Enumerable.Range(0, 5).Select(i =>
        {
            GameObject node = new GameObject("Org" + i);
            Child(node, "Avater").AddComponent<Image>();
            Child(node, "frame").AddComponent<Image>();
            return node;
        }).ToArray());
        FixedScrollRect mask = Engine.Wire<FixedScrollRect>("Mask");
        mask.page_count = 5;
        Set(p, "_Brirolio_view_Mask", mask);
        // The three stat texts start at "0". J21 expects 500, 200 and 140 in them after the
        // preview has run.
        foreach (string f in new[] { "Mybrirolio_HP", "Mybrirolio_ATK", "Mybrirolio_DEF" }) Get<Text>(p, f).text = "0";
        return p;
    }

    // Start button handler with the team preview, its stamina check and the boss roulette.
    Play_game Play()
    {
        Preview();
        Music_role_select_anime roulette = Engine.Wire<Music_role_select_anime>();
        roulette.gameObject.AddComponent<AudioSource>();
        roulette.Music_title = Make<Text>(5);
        // The stamina check gets its own popup, so J23 can assert it opens when Life is short.
        Set(Engine.Wire<Cheack_Stamina>(), "StaminaPopUP", Popup("StaminaPopUP"));
        return Engine.Wire<Play_game>();
    }

    static GameObject RankRow()
    {
        // A ranking row template whose child paths match the Column and Icons lookups in J24 and
        // J25.
        GameObject row = Engine.Prefab("Row");
        GameObject frame = Child(row, "Frame");
        frame.AddComponent<Image>();
        Child(frame, "ranking").AddComponent<Text>();
        Child(row, "Score").AddComponent<Text>();
        Child(row, "Name").AddComponent<Text>();
        GameObject icon = Child(row, "UserIcon");
        Child(icon, "Avatar").AddComponent<Image>();
        Child(icon, "frame").AddComponent<Image>();
        return row;
    }

    Event_data_set EventPanel()
    {
        Event_data_set e = Engine.Wire<Event_data_set>();
        e.Status_Mask = new[] { new GameObject("Mask0"), new GameObject("Mask1") };
        // Every status mask and both event panels start inactive, so a test can see which one the
        // event data turns on.
        foreach (GameObject g in e.Status_Mask) g.SetActive(false);
        Set(e, "RoundImages", Sprites(5));
        e.Score_match_Event.SetActive(false);
        e.Survival_Event.SetActive(false);
        return e;
    }

    [Fact]
    public void WorldTests_J20_stage_list_fills_carousel_tiles_campaign_and_event_arrow()
    {
        // An active "piece" campaign makes the campaign icon show Sprites index 1, "s1".
        server.State.Campaigns.Add("piece");
        World();
        setMusicTitle[] tiles = new[] { 1, 2, 3, 6 }.Select(id => { setMusicTitle t = Engine.Wire<setMusicTitle>(); t.music_id = id; return t; }).ToArray();
        Event_arrow_set arrow = Engine.Wire<Event_arrow_set>();
        arrow.Event_arrow.SetActive(false);
        Engine.Run(0.5f);

        // The stage list request carries the signed-in user's id, "1".
        Assert.Equal("1", server.Requests.Find(r => r.Path == "/music/select/index").Form["user_id"]);
        Assert.Equal(new[] { "100", "1", "2" }, music.Music_in_Stage_list);
        Assert.Equal("Stage 1", index.World_title.text);
        Assert.False(index.Stage_Buy_Button.activeSelf);
        // Stage 2 is locked until bought, so only lock icon 2 is enabled and the buy button stays
        // hidden on stage 1.
        Assert.Equal(new[] { false, false, true }, index.lock_icons.Select(l => l.enabled));
        Assert.Equal(0f, index.stage_icons[1].transform.localPosition.x);
        Assert.Equal(new[] { "Music 01", "Music 02", "Music 03", "Music 06" }, tiles.Select(t => t.this_title.text));
        // Songs 3 and 6 show locked tiles, songs 1 and 2 do not.
        Assert.Equal(new[] { false, false, true, true }, tiles.Select(t => t.lock_icon.enabled));
        Assert.Equal("11", tiles[0].encount_brirolio.sprite.name);
        Assert.Equal("s1", world._Campaign_Icon_Change.campaign_icon.sprite.name);
        Assert.True(arrow.Event_arrow.activeSelf);
        // The Achievement score total is written from the loaded list; here it is 12000.
        Assert.Equal("12000", Achievement("Score_num", 0));
        Assert.False(world.nowLoading.activeSelf);

        // Dragging left by more than half a page snaps to stage 2, which is for sale.
        Input.SetMouse(new Vector3(1500, 600, 0), true);
        Engine.Step();
        Input.SetMouse(new Vector3(200, 600, 0), true);
        Engine.Step();
        Input.SetMouse(new Vector3(200, 600, 0), false);
        Engine.Run(1);
        // -4416 is -2 × 2208, the page index 2 that holds stage 2.
        Assert.Equal(-4416f, scroll.AnchoredPosition);
        Assert.Equal("Stage 2", index.World_title.text);
        Assert.True(index.Stage_Buy_Button.activeSelf);
        Assert.Equal(0f, index.stage_icons[2].transform.localPosition.x);

        Unreadable("/music/select/index", world.post_make, world.nowLoading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_J21_song_panel_follows_song_mode_difficulty_speed_and_preview()
    {
        World();
        Attach_Music panel = Panel();
        LabelOnOff label = Engine.Wire<LabelOnOff>();
        hover_on hover = Engine.Wire<hover_on>();
        hover.hover_icon = Make<Image>(4);
        hover.difficult_text = Make<Text>(3);
        SetBattoleStatus preview = Preview();
        Engine.Step();

        // Choosing song 2 fills the panel and sets the NORMAL score path and enemy 12. It disables
        // the carousel scroll. The Life cost stays 0 until a mode is set.
        panel.Onselect("2");
        Assert.Equal("決定", panel._SwchStartText.Start_Button_Text.text);
        Assert.Equal(new[] { "Music 02", "Composer B", "0" }, new[] { panel.Music_title.text, config.Compoer.text, config.Hight_score.text });
        Assert.Equal(new[] { "4", "7", "10" }, panel.difficculties.Select(t => t.text));
        Assert.Equal("MusicalScores/Normal/song02n", music.now_select_source_path);
        Assert.Equal(12, bri.Enemy_Brirolio_Number);
        Assert.False(scroll.enabled);
        Assert.Equal(0, music.loss_stamina);
        Engine.Run(1);
        // After one second the song's preview clip is "song02_short".
        Assert.Equal("song02_short", config._AudioSource.clip.name);
        Assert.False(Get<GameObject>(label, "Item_Label").activeSelf);

        // The Tune button: mode, mission text and Life cost follow.
        panel._setMode.OnClick("Tune");
        // Mode, mission text and Life cost follow only after both Onchange_mode and set_tune run.
        // set_tune runs again after HARD so the cost reflects the new difficulty: 10.
        panel.Onchange_mode();
        panel._set_loss_life.set_tune();
        panel.OndifficulteSelect("HARD");
        panel._set_loss_life.set_tune();
        // Hover index 1 lights only hover_icon[1]. One OnUP stores note speed 6 and shows "4" in
        // the first speed text.
        hover.Onclick(1);
        config._ChangeSpeed.OnUP();
        Engine.Step();
        Assert.True(Get<GameObject>(label, "Item_Label").activeSelf);
        Assert.Equal("2000コンボ以上", panel.mission.text);
        Assert.Equal("MusicalScores/Hard/song02h", music.now_select_source_path);
        Assert.Equal("HARD", panel.Music_diff.text);
        Assert.Equal(10, music.loss_stamina);
        Assert.Equal(new[] { false, true, false, false }, hover.hover_icon.Select(i => i.enabled));
        Assert.Equal(6f, PlayerPrefs.GetFloat("Note_Speed"));
        Assert.Equal("4", Get<Text[]>(config._ChangeSpeed, "SpeedTexts")[0].text);

        // The preview: enemy at HARD and the team's first slot counting up to its stats.
        preview.OnClick();
        Engine.Run(2);
        // At HARD the enemy shows HP "600", name "Enemy12" and a Life cost of "- 10", matching
        // loss_stamina above.
        Assert.Equal(new[] { "600", "Enemy12", "- 10", "HARD" }, new[] { "brirolio_HP", "Brirolio_name", "LossLife", "Difficlte" }.Select(f => Get<Text>(preview, f).text));
        Assert.Equal("skill_62", Get<Image[]>(preview, "Skill_icons")[0].sprite.name);
        // The first team slot shows creature 103's HP, attack, defense and name from the Team
        // file, with skill 65's icon.
        Assert.Equal(new[] { "500", "200", "140", "Solla" }, new[] { "Mybrirolio_HP", "Mybrirolio_ATK", "Mybrirolio_DEF", "MyBrirolio_name" }.Select(f => Get<Text>(preview, f).text));
        Assert.Equal("skill_65", Get<Image[]>(preview, "MySkill_icons")[0].sprite.name);
        Assert.Equal("sprite_frame_2", Get<Image[]>(preview, "Organization_Icon_frame")[0].sprite.name);
        Assert.Equal("s0", Get<Image[]>(preview, "MyBrirolio_image")[1].sprite.name);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_J22_buying_a_stage_survives_a_failed_request_and_needs_50_otodama()
    {
        World();
        Attach_Music panel = Panel();
        SwchStartText start = panel._SwchStartText;
        Buy_stage_stamina_PostReqest buy = start._Buy;
        SelectPost hub = Engine.Find<SelectPost>();
        hub.Buy_stage_stamina_PostReqest = buy;
        setMusicTitle tile = Engine.Wire<setMusicTitle>();
        tile.music_id = 6;
        // Move the carousel straight to stage 2, whose song 6 tile must show a lock.
        scroll.AnchoredPosition = -4416;
        Engine.Run(0.2f);
        Assert.True(tile.lock_icon.enabled);

        panel.Onselect("6");
        // Mode 2 is the purchase state of the start button. Pressing it fills the buy popup with
        // the 50-otodama offer for Stage 2.
        Assert.Equal(2, start.mode);
        start.Onlick();
        Assert.Equal("オトダマを50個消費して\nStage 2を開放しますか？", buy.buy_massage.text);
        Assert.True(buy.buy_button.activeSelf);

        // Failed purchase: the popup opens, the loading overlay is hidden and Stage_purchase["2"]
        // stays 0.
        server.Fail("/user/purchase/stage", 503);
        buy.Buy_post_make();
        Engine.Run(0.5f);
        Assert.True(IsOpen(Engine.Find<Popups>()));
        Assert.False(buy.nowLoading.activeSelf);
        Assert.Equal(0, music.Stage_purchase["2"]);
        hub.retry();
        Engine.Run(0.5f);
        Assert.Equal(2, Requests("/user/purchase/stage"));
        // The resent request is the second one and names stage_id "2".
        Assert.Equal("2", server.Requests.FindLast(r => r.Path == "/user/purchase/stage").Form["stage_id"]);
        Assert.Equal("Stage 2を開放しました。", buy.buy_massage.text);
        Assert.Equal(1, music.Stage_purchase["2"]);
        // The stone count after buying is 50, matching the 50 the offer says it consumes.
        Assert.Equal(50, user.stone);
        // After buying, the start button returns to "決定" with mode 0. The stage buy button and the
        // song 6 lock icon turn off.
        Assert.Equal(new object[] { "決定", 0 }, new object[] { start.Start_Button_Text.text, start.mode });
        Assert.False(index.Stage_Buy_Button.activeSelf);
        Assert.False(tile.lock_icon.enabled);

        // 49 otodama: only the message, no request.
        user.stone = 49;
        buy.Buy_post_make();
        Engine.Run(0.5f);
        Assert.Equal("オトダマがありませんストアへ移動しますか？", buy.buy_massage.text);
        Assert.True(buy.store_button.activeSelf);
        Assert.Equal(2, Requests("/user/purchase/stage"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_J23_start_plays_tutorial_once_checks_stamina_then_roulette_to_Main()
    {
        World();
        // Song 4 is marked as cleared on NORMAL before song 5 is picked in Tune mode. Song 5's
        // title shows as "???".
        music.normal_clear_flag["4"] = 1;
        Attach_Music panel = Panel();
        Play_game play = Play();
        Engine.Step();
        panel.Onselect("5");
        panel._setMode.OnClick("Tune");
        panel._set_loss_life.set_tune();
        Assert.Equal("???", panel.Music_title.text);

        // The first start plays the tutorial movie and saves play_movie as true. Stamina stays 30.
        play.Onclick();
        Assert.EndsWith("/Tutorial.mp4", Handheld.lastMoviePath);
        Assert.True((bool)JsonMapper.ToObject(Save_Json.FileLoad("tutorial"))["play_movie"][0]);
        Assert.Equal(30, user.stamina);

        // An empty slot does nothing; too little Life opens the stamina popup.
        play._set_Organization_Brirolio.org_id = 1;
        play.Onclick();
        play._set_Organization_Brirolio.org_id = 0;
        // With 4 Life, less than the 5 this start costs, the stamina popup opens and nothing is
        // deducted.
        user.stamina = 4;
        play.Onclick();
        Engine.Run(0.5f);
        Assert.True(IsOpen(Get<Popups>(play._Cheack_Stamina, "StaminaPopUP")));
        Assert.Equal(4, user.stamina);

        user.stamina = 30;
        play.Onclick();
        // 30 − 5 = 25 once the start goes through.
        Assert.Equal(25, user.stamina);
        // Roulette texts after the first hold songs 4 to 1 in descending order.
        Assert.Equal(new[] { "Music 04", "Music 03", "Music 02", "Music 01" }, play._Cheack_Stamina._Music_role_select_anime.Music_title.Skip(1).Select(t => t.text));
        // The battle data is copied from slot 0 of the Team: number 7, frame, id 103, HP 500 as
        // My_Stamina, level 20 and skill 65.
        Assert.Equal(new object[] { "7", "sprite_frame_2", "103", 500, 20, "65" },
            new object[] { bri.My_Brirolio_Number, bri.My_Icon_Frame_name, bri.My_Brirolio_ID, bri.My_Stamina, bri.Brirolio_Level, bri.My_set_skil_list[0] });
        Engine.Run(4);
        // After four seconds the active scene name is empty. Main becomes active within three
        // more.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 3));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_J24_song_ranking_rows_in_order_are_replaced_on_a_second_request()
    {
        World();
        music.now_select_Music = "1";
        music.now_select_difficult = "HARD";
        Ranking_PostReqest ranking = Engine.Wire<Ranking_PostReqest>();
        ranking._RankingNode.User_Ranking_prefab = RankRow();
        get_Item_view_setactive title = Engine.Wire<get_Item_view_setactive>();
        Engine.Step();
        // The ranking title is built from now_select_difficult.
        Assert.Equal("HARD - RANKING", title.ranking_title.text);

        // Two posts in a row. The rows from the second replace those from the first, so content
        // still has three children.
        ranking.post_make();
        Engine.Run(0.5f);
        ranking.post_make();
        Engine.Run(0.5f);
        GameObject content = ranking._RankingNode.Content;
        // The last request sends stage 1, music 1 and difficulty "1" for HARD.
        Assert.Equal(new[] { "1", "1", "1" }, new[] { "stage_id", "music_id", "difficulty" }.Select(k => server.Requests.FindLast(r => r.Path == "/music/select/lanking").Form[k]));
        Assert.Equal(new[] { "1", "2", "3" }, Column(content, "Frame/ranking"));
        Assert.Equal(new[] { "Alice", "Bob", "Player1" }, Column(content, "Name"));
        Assert.Equal(new[] { "98000", "85000", "12000" }, Column(content, "Score"));
        // Badges, frames and avatars are read per row in rank order, so each array lines up with
        // ranks 1 to 3.
        Assert.Equal(new[] { "ranking_badge_0", "ranking_badge_1", "ranking_badge_2" }, Icons(content, "Frame"));
        Assert.Equal(new[] { "sprite_frame_3", "sprite_frame_1", "sprite_frame_0" }, Icons(content, "UserIcon/frame"));
        Assert.Equal(new[] { "5", "6", "7" }, Icons(content, "UserIcon/Avatar"));

        Unreadable("/music/select/lanking", ranking.post_make, ranking.nowLoading);
        Assert.Equal(3, content.transform.childCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_J25_score_match_panel_and_event_ranking()
    {
        World();
        Event_data_set panel = EventPanel();
        Event_Ranking_Post ranking = Engine.Wire<Event_Ranking_Post>();
        ranking._Event_Ranking_Node.User_Ranking_prefab = RankRow();
        Engine.Run(0.2f);
        Assert.True(panel.Score_match_Event.activeSelf);
        // The Score_match panel turns on with the current points "120個" and the next reward
        // threshold "200個".
        Assert.Equal(new[] { "120個", "200個" }, new[] { panel.point.text, panel.next_reward.text });

        ranking.first_post();
        Engine.Run(0.5f);
        ranking.first_post();
        Engine.Run(0.5f);
        // Two first_post calls produce one event ranking request.
        Assert.Equal(1, Requests("/music/select/event_lanking"));
        GameObject content = ranking._Event_Ranking_Node.Content;
        Assert.Equal(new[] { "1", "2", "3" }, Column(content, "Frame/ranking"));
        // The third row shows "-" for name and score.
        Assert.Equal(new[] { "Alice", "Bob", "-" }, Column(content, "Name"));
        Assert.Equal(new[] { "900", "400", "-" }, Column(content, "Score"));
        Assert.Equal(new[] { "ranking_badge_0", "ranking_badge_1", "ranking_badge_2" }, Icons(content, "Frame"));
        Assert.Equal(new[] { "sprite_frame_3", "sprite_frame_2", "sprite_frame_0" }, Icons(content, "UserIcon/frame"));
        // The user's own event points, 120, match the panel's point text.
        Assert.Equal("120", ranking._Event_Ranking_Node.User_point_text.text);

        Unreadable("/music/select/event_lanking", ranking.post_make, ranking.nowLoading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_J26_survival_register_vote_list_detail_and_vote()
    {
        // Survival event with the user at rank 2. This must be set before World loads the event
        // data.
        var ev = server.State.Events[0];
        ev["event_type"] = "survival";
        ev["my_rank"] = "2";
        World();
        Event_data_set panel = EventPanel();
        Attach_Music song = Panel();
        Play();
        Engine.Run(0.1f);
        Assert.Equal(new[] { "エントリー可", "一回戦" }, new[] { Get<Text>(panel, "EntryText").text, Get<Text>(panel, "Round").text });
        // The Vote button stays non-interactable during entry.
        Assert.False(Get<Button>(panel, "Vote_Button").interactable);

        // Entering: the event song's start registers, then the round roulette goes on to Main.
        song.Event();
        Assert.Equal("一回戦", Get<Text>(song, "survivalMusicTitle").text);
        // Survival takes the EXPERT path without the "ev" suffix: Expart/song03e.
        Assert.Equal("MusicalScores/Expart/song03e", music.now_select_source_path);
        SurvivalEventRegister_post register = Engine.Find<SurvivalEventRegister_post>();
        Unreadable("/survival/register/index", register.post_make, Get<GameObject>(register, "nowLoading"));
        Engine.Find<Cheack_Stamina>().cheack_Stamina();
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 8));
        // The register request sends event_id "1" and the server marks the entry as registered.
        Assert.Equal("registered", ev["entry_flg"]);
        Assert.Equal("1", server.Requests.Find(r => r.Path == "/survival/register/index").Form["event_id"]);

        // Voting period: the list, a candidate's detail, the vote.
        ev["round"] = "0";
        music.lastAcsses = DateTime.MinValue;
        Engine.LoadScene("");
        World(false);
        SurvivalEventVoteList_post list = Engine.Wire<SurvivalEventVoteList_post>();
        SurvivalEventShowDetail_post detail = Engine.Wire<SurvivalEventShowDetail_post>();
        Set(detail, "VoteButtons", Make<Button>(3));
        Set(detail, "_UserDetailPopup", Popup("Detail"));
        SurvivalEventNodeMake make = Get<SurvivalEventNodeMake>(list, "_SurvivalEventNodeMake");
        // The row template lives under an inactive parent outside Content. Column and Icons over
        // Content therefore read only the rows built from it.
        GameObject templates = new GameObject("Templates");
        templates.SetActive(false);
        GameObject row = Engine.Wire<SurvivalEventNodes>("UserBace").gameObject;
        row.transform.SetParent(templates.transform, false);
        foreach (string path in new[] { "UserIcon", "UserIconFrame" }) Child(row, path).AddComponent<Image>();
        Child(Child(row, "UsernameLabel"), "UserName").AddComponent<Text>();
        GameObject slider = Child(row, "RatioSlider");
        slider.AddComponent<Slider>();
        Child(Child(slider, "Background"), "RatioText").AddComponent<Text>();
        Child(Child(row, "obtain_amount"), "ObtainAmountText").AddComponent<Text>();
        Set(make, "temp_UserBace", row);
        SurvivalEventVote_post vote = Engine.Wire<SurvivalEventVote_post>();
        Set(vote, "_UserDetailPopup", Get<Popups>(detail, "_UserDetailPopup"));
        Set(vote, "_ConfirmPopup", Popup("Confirm"));
        Engine.Step();

        Unreadable("/vote/vote_list/list", list.post_make, Get<GameObject>(list, "nowLoading"));
        list.post_make();
        Engine.Run(0.5f);
        GameObject content = Get<GameObject>(make, "Content");
        Assert.Equal(new[] { "Alice", "Bob" }, Column(content, "UsernameLabel/UserName"));
        // Vote ratios per candidate; Bob's 39.5% also sets his slider to 0.395.
        Assert.Equal(new[] { "60.5%", "39.5%" }, Column(content, "RatioSlider/Background/RatioText"));
        Assert.Equal(new[] { "10G", "5G" }, Column(content, "obtain_amount/ObtainAmountText"));
        Assert.Equal(new[] { "sprite_frame_3", "sprite_frame_1" }, Icons(content, "UserIconFrame"));
        Assert.Equal(0.395f, content.transform.GetChild(1).FindChild("RatioSlider").GetComponent<Slider>().value, 3);

        // The detail view is opened for row 1, Bob. The request's your_id "12" is his id.
        Unreadable("/vote/vote_list/detail", content.transform.GetChild(1).GetComponent<SurvivalEventNodes>().OnClick, Get<GameObject>(detail, "nowLoading"));
        content.transform.GetChild(1).GetComponent<SurvivalEventNodes>().OnClick();
        Engine.Run(0.5f);
        Assert.Equal("12", server.Requests.FindLast(r => r.Path == "/vote/vote_list/detail").Form["your_id"]);
        Assert.Equal(new[] { "Music 03", "85000", "Music 04", "80000" }, new[] { "FirstMusicTitle", "FirstScore", "SecondMusicTitle", "SecondScore" }.Select(f => Get<Text>(detail, f).text));
        Assert.Equal("sprite_frame_1", Get<Image>(detail, "UserIconFrame").sprite.name);
        Assert.Equal("sprite_frame_1", Get<Image>(detail, "VoteUserIconFrame").sprite.name);
        Button[] buttons = Get<Button[]>(detail, "VoteButtons");
        // Vote button 0 is shown and usable, and the detail popup is open.
        Assert.True(buttons[0].gameObject.activeSelf && buttons[0].interactable);
        Assert.True(IsOpen(Get<Popups>(detail, "_UserDetailPopup")));

        Unreadable("/vote/vote_list/index", () => vote.call_post(false), Get<GameObject>(vote, "nowLoading"));
        vote.call_post(false);
        Engine.Run(1);
        // The vote goes to Bob: vote_flg becomes "0" for Alice and "1" for Bob, and
        // vote_flag["12"] is "1".
        Assert.Equal(new[] { "0", "1" }, server.State.VoteList.Select(v => v["vote_flg"]));
        Assert.Equal("1", list.vote_flag["12"]);
        Assert.Equal("投票が完了しました。", Get<Text>(vote, "ConfirmText").text);
        Assert.True(IsOpen(Get<Popups>(vote, "_ConfirmPopup")));

        // Alice's detail now offers moving the vote from Bob.
        content.transform.GetChild(0).GetComponent<SurvivalEventNodes>().OnClick();
        Engine.Run(0.5f);
        // The re-vote button, index 2, appears. It pairs Bob's frame, sprite_frame_1, as the
        // current vote with Alice's, sprite_frame_3, as the new one.
        Assert.True(buttons[2].gameObject.activeSelf);
        Assert.Equal(new[] { "sprite_frame_1", "sprite_frame_3" }, new[] { "ReVoteUserIconFrame", "ReVoteNextUserIconFrame" }.Select(f => Get<Image>(detail, f).sprite.name));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_J27_stamina_item_counts_use_and_refresh()
    {
        user = SignIn();
        Hub();
        ItemStock stock = Engine.Wire<ItemStock>();
        User_itemIndex_post items = Engine.Wire<User_itemIndex_post>();
        StaminaRecover_post recover = Engine.Wire<StaminaRecover_post>();
        Set(recover, "ItemSprite", Sprites(3));
        Set(recover, "ItemUsePopUP", Popup("ItemUse"));
        Engine.Step();
        Unreadable("/user/item/index", items.post_make, Get<GameObject>(items, "nowLoading"));
        items.post_make();
        Engine.Run(0.5f);
        // Five stock texts for the three item kinds: counts 3, 1 and 2, plus the deadlines of the
        // two timed kinds.
        Assert.Equal(new[] { "3", "12-31 23:59", "1", "06-30 12:00", "2" },
            new[] { "periodHarfItemNum", "periodHarfItemDedline", "periodAllItemNum", "periodAllItemDedline", "NonperiodAllItemNum" }.Select(f => Get<Text>(stock, f).text));
        Assert.False(Get<Button>(stock, "ItemShopButton").gameObject.activeSelf);

        user.stamina = 20;
        recover.SetIcon("11");
        // Item "11" at 20 Life: count 3 → 2 and Life 20 → 45, shown as "(+25)". The icon is
        // Sprites index 0.
        Assert.Equal(new[] { "3", "2", "20", "45", "(+25)" }, new[] { "Item_num", "Item_num_after", "Stamina", "Stamina_after", "Stamina_puls" }.Select(f => Get<Text>(recover, f).text));
        Assert.Equal("s0", Get<Image>(recover, "Item_Icon").sprite.name);
        Unreadable("/user/item/used", recover.post_make, Get<GameObject>(recover, "nowLoading"));
        // Unreadable leaves Life at 20. The real post that follows raises it to 45.
        Assert.Equal(20, user.stamina);
        recover.post_make();
        Engine.Run(1);
        // The use request sends item_id "11" with number "1". The stock text for that kind drops
        // to "2".
        Assert.Equal(new[] { "11", "1" }, new[] { "item_id", "number" }.Select(k => server.Requests.Find(r => r.Path == "/user/item/used").Form[k]));
        Assert.Equal(45, user.stamina);
        Assert.Equal("アイテムを使用しました。", Get<Text>(recover, "TitleLabel").text);
        Assert.Equal("2", Get<Text>(stock, "periodHarfItemNum").text);

        // At full Life the popup only confirms.
        user.stamina = 50;
        recover.SetIcon("12");
        Assert.Equal("これ以上Lifeを回復できません。", Get<Text>(recover, "TitleLabel").text);
        Assert.Equal(new[] { false, true }, new[] { "ApplyButton", "ConfirmButton" }.Select(f => Get<Button>(recover, f).gameObject.activeSelf));
        Assert.Equal("50", Get<Text>(recover, "Stamina_after").text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_J28_swipes_on_the_left_move_the_wheel()
    {
        FrickEvent frick = Engine.Wire<FrickEvent>();
        ItemScroll wheel = Engine.Wire<ItemScroll>();
        GameObject[] items = Enumerable.Range(0, 3).Select(i => new GameObject("Item" + i)).ToArray();
        Set(wheel, "Items", items);
        // Identity curves make scale and position equal to their input, so the final x can be
        // traced from the index.
        foreach (string f in new[] { "_ScaleCurve", "_PositionXCurve", "_PositionYCurve" }) Set(wheel, f, AnimationCurve.Linear(0, 0, 1, 1));
        MUSIC_DATA data = Engine.Asset<MUSIC_DATA>();
        Engine.Step();
        Action<float, float, float> swipe = (x, y0, y1) =>
        {
            Input.SetMouse(new Vector3(x, y0, 0), true);
            Engine.Step();
            Input.SetMouse(new Vector3(x, y1, 0), true);
            Engine.Step();
            Input.SetMouse(new Vector3(x, y1, 0), false);
            Engine.Step();
        };
        // Swipes at x 500 with y rising from 300 to 700 twice, then falling once, net to a counter
        // of 1. The swipe at x 1500 does not change it.
        swipe(500, 300, 700);
        swipe(500, 300, 700);
        swipe(500, 700, 300);
        swipe(1500, 300, 700);
        Assert.Equal(1, data.counter);
        Engine.Run(1);
        float at = Get<float>(wheel, "index");
        Assert.InRange(at, 0.85f, 1.15f);
        // With identity curves, item 1 sits at 300 × (index / 5 + 0.25). An index of 1 gives 300 ×
        // 0.45 = 135.
        Assert.Equal(300 * (at / 5 + 0.25f), items[1].transform.localPosition.x, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_stage_and_song_locks()
    {
        // With song 1's normal clear set to "0", Battle mode is disabled and shows its lock icon.
        server.State.Music[0]["normal_clear"] = "0";
        World();
        Attach_Music panel = Panel();
        SwchStartText start = panel._SwchStartText;
        Engine.Step();
        Assert.False(panel._setMode.Battle_mode.interactable);
        Assert.True(panel._setMode.Lock_Icon.enabled);

        // Song 2 waits for song 1; songs 1 and 6 open with their stage.
        panel.Onselect("2");
        // Song 2 shows "未開放", mode 1 and start sprite s1. Pressing start then asks for Music 01 to
        // be cleared first.
        Assert.Equal(new object[] { "未開放", 1, "s1" }, new object[] { start.Start_Button_Text.text, start.mode, panel.Start_image.sprite.name });
        start.Onlick();
        Assert.Equal("Music 01をクリアしてください。", start._Buy.buy_massage.text);
        Assert.True(start._Buy.ok_button.activeSelf);
        panel.Onselect("6");
        Assert.Equal(new object[] { "購入", 2 }, new object[] { start.Start_Button_Text.text, start.mode });
        foreach (string id in new[] { "1", "6" })
        {
            // Once stage 2 is bought, songs 1 and 6 both show "決定", mode 0 and sprite s0.
            music.Stage_purchase["2"] = 1;
            panel.Onselect(id);
            Assert.Equal(new object[] { "決定", 0, "s0" }, new object[] { start.Start_Button_Text.text, start.mode, panel.Start_image.sprite.name });
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_mission_texts_per_group_and_mode()
    {
        World();
        Attach_Music panel = Panel();
        panel.Onselect("1");
        string[] tune = { "スコア7点以上", "7コンボ以上", "PERFECT率7%以上", "MISS7回以下", "フルコンボ", "バトルモードで入手可能" };
        string[] battle = { "スコア7点以上", "7コンボ以上", "PERFECT率7 %以上", "MISS7回以下", "フルコンボ", "*レアドロップ" };
        for (int g = 0; g < 6; g++)
        {
            // For each group g from 0 to 5 with value 7, Tune shows tune[g]. Battle shows "バトルに勝利"
            // plus battle[g] and copies g and 7 into mission_grope and mission_value.
            bri.mission_grope_N["1"] = g;
            bri.mission_value_N["1"] = 7;
            panel._setMode.OnClick("Tune");
            panel.Onchange_mode();
            Assert.Equal(tune[g], panel.mission.text);
            panel._setMode.OnClick("Battle");
            panel.Onchange_mode();
            Assert.Equal("バトルに勝利\n" + battle[g], panel.mission.text);
            Assert.Equal(new[] { g, 7 }, new[] { bri.mission_grope, bri.mission_value });
        }
        // Normal mode keeps the last text.
        panel._setMode.OnClick("Normal");
        panel.Onchange_mode();
        Assert.Equal("バトルに勝利\n*レアドロップ", panel.mission.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_score_path_suffixes_per_difficulty_and_event_type()
    {
        World();
        Attach_Music panel = Panel();
        Func<string, string> path = d => { panel.OndifficulteSelect(d); return music.now_select_source_path; };
        string[] levels = { "NORMAL", "HARD", "EXPERT", "MASTER" };
        panel.Onselect("1");
        // Normal mode: NORMAL→Normal/…n, HARD→Hard/…h, EXPERT→Expart/…e, and MASTER→Expart/…mev.
        Assert.Equal(new[] { "MusicalScores/Normal/song01n", "MusicalScores/Hard/song01h", "MusicalScores/Expart/song01e", "MusicalScores/Expart/song01mev" }, levels.Select(path));
        panel.Event();
        Assert.Equal("Event", music.now_selet_Mode);
        // Event mode adds "ev" to each NORMAL, HARD and EXPERT path; MASTER stays …mev.
        Assert.Equal(new[] { "MusicalScores/Normal/song03nev", "MusicalScores/Hard/song03hev", "MusicalScores/Expart/song03eev", "MusicalScores/Expart/song03mev" }, levels.Select(path));
        music.event_type = "survival";
        // With a survival event the suffix is dropped again, and the high score display is hidden.
        Assert.Equal(new[] { "MusicalScores/Normal/song03n", "MusicalScores/Hard/song03h", "MusicalScores/Expart/song03e" }, levels.Take(3).Select(path));
        Assert.False(panel.HightScore.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WorldTests_stage_list_is_fetched_again_after_ten_minutes_or_without_tables()
    {
        World();
        Assert.Equal(1, Requests("/music/select/index"));

        // Under ten minutes: no request; the carousel and the Achievement totals come from memory.
        music.Normal_Hight_Score["2"] = 500;
        // 9.9 minutes since the last fetch: no request. The Achievement total is rebuilt from
        // memory: 12000 + 500 = 12500.
        music.lastAcsses = DateTime.Now.AddMinutes(-9.9);
        Engine.LoadScene("");
        World(false);
        Assert.Equal(1, Requests("/music/select/index"));
        Assert.Equal("Stage 1", index.World_title.text);
        Assert.Equal("12500", Achievement("Score_num", 0));

        // Exactly ten minutes triggers a fetch, the second request.
        music.lastAcsses = DateTime.Now.AddMinutes(-10);
        Engine.LoadScene("");
        World(false);
        Assert.Equal(2, Requests("/music/select/index"));

        // Emptying mission_grope_H also forces a fetch, the third request, even though the last
        // one was just made.
        bri.mission_grope_H.Clear();
        Engine.LoadScene("");
        World(false);
        Assert.Equal(3, Requests("/music/select/index"));
        Assert.Empty(Engine.Exceptions);
    }
}
