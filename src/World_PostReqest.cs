/*
 * Picks between cached and freshly fetched song, stage and monster data when the scene starts,
 * then refreshes the local "Achievement" save. If the cache is at least ten minutes old, or the
 * composer or hard-mission tables are empty, post_make posts the user id, StartPost waits for the
 * reply and parses it, set_parametor fills the shared _Config._MUSIC_DATA and
 * _Config._Brirolio_DATA tables, and only then are _IndexWorld.init and the fade-out called.
 * Otherwise the cached tables are used at once: the index is initialised, campaign icons are
 * reopened from the stored kinds, and achievement totals are recomputed. Both paths rewrite the
 * same four achievement values with the same rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public class World_PostReqest : MonoBehaviour
{
    // Start is called before the first frame update 
    public World_Config _Config;
    public SelectPost _SelectPost;
    public LoadingAnimation _LoadingAnimation;
    /// <summary>
    /// Shown while the request runs. It is hidden again on success or when the reply cannot be
    /// parsed.
    /// </summary>
    public GameObject nowLoading;
    /// <summary>
    /// Supplies the Post coroutine. The last value it yields is read back as the reply text.
    /// </summary>
    public Postrequests post;
    /// <summary>
    /// Initialised only once _Config holds usable data, either from the cache or after
    /// set_parametor.
    /// </summary>
    public IndexWorld _IndexWorld;
    /// <summary>
    /// Opens campaign icons by kind. It is called from the cached path and from set_parametor.
    /// </summary>
    public Campaign_Icon_Change _Campaign_Icon_Change;
    void Start()
    {
        Application.targetFrameRate = 60;
        TimeSpan span = DateTime.Now - _Config._MUSIC_DATA.lastAcsses;
        // The minutes are truncated to int, so 9.9 minutes gives 9 and the cache is kept, while
        // 10.0 gives 10 and a fetch starts. A lastAcsses in the future gives a negative span,
        // which never triggers a fetch on its own. The two Count checks force a fetch when the
        // tables were never filled.
        if((int)span.TotalMinutes >= 10 || _Config._MUSIC_DATA.compoer.Count == 0 || _Config._Brirolio_DATA.mission_grope_H.Count == 0)
        {
            post_make();
            // The time is stored as soon as the request is started, not when the reply arrives. A
            // reply that fails to parse still holds off the next fetch for ten minutes, unless one
            // of the two tables is still empty.
            _Config._MUSIC_DATA.lastAcsses = DateTime.Now;
        }
        else
        {
            // On the cached path the index is set up and faded in at once, with no loading
            // indicator and no network call.
            _IndexWorld.init();
            _LoadingAnimation.FadeOut();
            // campaign_kind holds the kinds saved by the last successful campaign read in
            // set_parametor, so the same icons are opened again without a fetch.
            for(int i = 0; i < _Config._MUSIC_DATA.campaign_kind.Count; i++)
            {
                _Campaign_Icon_Change.open_Campaign(_Config._MUSIC_DATA.campaign_kind[i]);
            }

            // The Achievement save is loaded, four of its values are overwritten and the whole
            // document is written back. Other fields pass through unchanged.
            string json1 = Save_Json.FileLoad("Achievement");
            JsonData jsondata1 = JsonMapper.ToObject(json1);
            // Totals are summed per difficulty and stored as strings. For example, Expert scores
            // of 1000 and 2500 give "3500" at Score_num[2]. Score_num index 2 is Expert, 1 is Hard
            // and 0 is Normal.
            int all_score1 = 0;
            foreach(string key in _Config._MUSIC_DATA.Expert_Hight_Score.Keys)
            {
                all_score1 += _Config._MUSIC_DATA.Expert_Hight_Score[key];
            }
            jsondata1["Score_num"][2]["value"] = string.Empty + all_score1;

            all_score1 = 0;
            foreach(string key in _Config._MUSIC_DATA.Hard_Hight_Score.Keys)
            {
                all_score1 += _Config._MUSIC_DATA.Hard_Hight_Score[key];
            }
            jsondata1["Score_num"][1]["value"] = string.Empty + all_score1;

            all_score1 = 0;
            foreach(string key in _Config._MUSIC_DATA.Normal_Hight_Score.Keys)
            {
                all_score1 += _Config._MUSIC_DATA.Normal_Hight_Score[key];
            }
            jsondata1["Score_num"][0]["value"] = string.Empty + all_score1;

            // Counts cleared stages. Only keys whose integer value is a multiple of 5 are checked,
            // so "10" is tested and "11" is skipped. int.Parse throws on a key that is not
            // numeric.
            int ste = 0;
            foreach(string key in _Config._MUSIC_DATA.normal_clear_flag.Keys)
            {
                if(int.Parse(key) % 5 == 0)
                {
                    // A key counts once if any of the six flags is 1, whether standard or normal,
                    // on any difficulty. Every flag table is read with the same key taken from
                    // normal_clear_flag.
                    if(
                    _Config._MUSIC_DATA.standard_normal_clear_flag[key] == 1 ||
                    _Config._MUSIC_DATA.standard_hard_clear_flag[key] == 1 ||
                    _Config._MUSIC_DATA.standard_expert_clear_flag[key] == 1 ||
                    _Config._MUSIC_DATA.normal_clear_flag[key] == 1 ||
                    _Config._MUSIC_DATA.hard_clear_flag[key] == 1 ||
                    _Config._MUSIC_DATA.expert_clear_flag[key] == 1
                    )
                    {
                        ste++;
                    }
                }
            }
            jsondata1["Clear_stage"][0]["value"] = string.Empty + ste;
            Save_Json.FileWrite("Achievement",JsonMapper.ToJson(jsondata1));
        }
    }

    /// <summary>
    /// Builds a form containing only the user id and starts StartPost. Control returns before the
    /// reply arrives, so callers such as Start continue right away.
    /// </summary>
    public void post_make()
    {
        _SelectPost.last_post = 1;
        WWWForm form = new WWWForm();
        string url = "https://music-game.example/music/select/index";
        form.AddField("user_id", _Config._User_DATA.user_id);
        // Only the encoded body bytes are passed on, and the form's own headers are not forwarded.
        // post.Post receives the raw bytes and the URL.
        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

    IEnumerator StartPost(byte[] rawData, string url)
    {
        nowLoading.SetActive(true);
        // The enumerator is kept in a variable, not passed straight to StartCoroutine, so its
        // Current can be read after the nested coroutine has finished.
        IEnumerator Post_Corutine = post.Post(rawData, url);
        Coroutine P_coroutine = StartCoroutine(Post_Corutine);
        // Waits until post.Post completes. Its final yielded value is treated as the reply body.
        yield return P_coroutine;
        JsonData jsondata;
        try
        {
            // Both the cast to string and the JSON parse sit inside the try, so either kind of
            // failure goes to the catch below.
            jsondata = JsonMapper.ToObject((string)Post_Corutine.Current); // 受け取った文字列 
        }
        catch
        {
            // If the reply is not valid JSON, the coroutine ends here. In that case nowLoading
            // is hidden, and _IndexWorld.init and FadeOut are not called.
            nowLoading.SetActive(false);
            yield break;
        }
        // The raw reply is logged only after it has parsed as JSON.
        Debug.Log((string)Post_Corutine.Current);
        // set_parametor is not wrapped in a try. An exception from it ends this coroutine, so
        // init, hiding nowLoading and FadeOut do not run.
        set_parametor(jsondata);
        _IndexWorld.init();
        nowLoading.SetActive(false);
        _LoadingAnimation.FadeOut();
    }

    /// <summary>
    /// Copies a parsed reply into _Config in three sections: event stages, normal stages with
    /// per-song data, and campaigns. It then recomputes the Achievement totals. Only the event and
    /// campaign sections catch their own exceptions; a failure in the normal-stage section
    /// propagates to StartPost.
    /// </summary>
    void set_parametor(JsonData jsondata)
    {
        // A fresh list is built on each fetch. Event stage ids go in first, then normal stage ids
        // in reply order.
        _Config._MUSIC_DATA.Music_in_Stage_list = new List<string>();
        //イベントステージ
        try
        {
            for (int i = 0; i < jsondata["event_stage"].Count; i++)
            {
                // event_id, event_type and eventMusicID are overwritten on every pass. With
                // several event entries, the scalar event fields end up holding the last entry's
                // values, while every stage id is added to the list.
                _Config._MUSIC_DATA.event_id = (string)jsondata["event_stage"][i]["event_id"];
                _Config._MUSIC_DATA.event_type = (string)jsondata["event_stage"][i]["event_type"];
                // A score_match event reads point, ranking and next reward point from the user
                // object. These are kept as strings.
                if (_Config._MUSIC_DATA.event_type == "score_match")
                {
                    _Config._MUSIC_DATA.total_point = (string)jsondata["event_stage"][i]["user"]["point"];
                    _Config._MUSIC_DATA.ranking = (string)jsondata["event_stage"][i]["user"]["ranking"];
                    _Config._MUSIC_DATA.next_reward_point = (string)jsondata["event_stage"][i]["user"]["next_reward_point"];
                }
                // A survival event reads round timing and user entry state. Note the JSON key
                // names: entry_flg goes into entry_flag and entry_date goes into entry_tate.
                if(_Config._MUSIC_DATA.event_type == "survival"){
                    _Config._MUSIC_DATA.round = (string)jsondata["event_stage"][i]["round"]["round"];
                    _Config._MUSIC_DATA.play = (string)jsondata["event_stage"][i]["round"]["play"];
                    _Config._MUSIC_DATA.limit = (string)jsondata["event_stage"][i]["round"]["limit"];
                    _Config._MUSIC_DATA.entry_tate = (string)jsondata["event_stage"][i]["round"]["entry_date"];
                    _Config._MUSIC_DATA.result_date = (string)jsondata["event_stage"][i]["round"]["result_date"];
                    _Config._MUSIC_DATA.end_date = (string)jsondata["event_stage"][i]["round"]["end_date"];

                    _Config._MUSIC_DATA.entry_flag = (string)jsondata["event_stage"][i]["user"]["entry_flg"];
                    _Config._MUSIC_DATA.my_rank = (string)jsondata["event_stage"][i]["user"]["my_rank"];
                    _Config._MUSIC_DATA.stay = (string)jsondata["event_stage"][i]["user"]["stay"];
                    _Config._MUSIC_DATA.count = (string)jsondata["event_stage"][i]["user"]["count"];
                }
                
                _Config._MUSIC_DATA.Music_in_Stage_list.Add((string)jsondata["event_stage"][i]["stage_id"]);
                // Event stages take their purchase value from "status", while normal stages use
                // "purchase". Both are parsed with int.Parse.
                _Config._MUSIC_DATA.Stage_purchase.AddIfNotExists((string)jsondata["event_stage"][i]["stage_id"], int.Parse((string)jsondata["event_stage"][i]["status"]));
                _Config._MUSIC_DATA.stage_name.AddIfNotExists((string)jsondata["event_stage"][i]["stage_id"], (string)jsondata["event_stage"][i]["stage_name"]);
                // For event stages the stage id also serves as the song key in the music tables
                // below.
                _Config._MUSIC_DATA.eventMusicID = (string)jsondata["event_stage"][i]["stage_id"];
                // The song tables are skipped only for a survival event whose round is "0". Every
                // other event type, and every survival round other than "0", adds its song. round
                // was set from this same entry a few lines above.
                if(_Config._MUSIC_DATA.event_type != "survival" || (_Config._MUSIC_DATA.event_type == "survival" && _Config._MUSIC_DATA.round != "0")){
                    // Event songs give difficulty as a plain string under music.expert, music.hard
                    // and music.normal. No high scores or clear flags are added for them, so they
                    // do not count toward the Achievement totals.
                    _Config._MUSIC_DATA.Expert_Music_Score_Path.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, Path.Combine(_Config._PATH_DATA.Score_E, (string)jsondata["event_stage"][i]["music"]["game_title"]));
                    _Config._MUSIC_DATA.Hard_Music_Score_Path.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, Path.Combine(_Config._PATH_DATA.Score_H, (string)jsondata["event_stage"][i]["music"]["game_title"]));
                    _Config._MUSIC_DATA.Normal_Music_Score_Path.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, Path.Combine(_Config._PATH_DATA.Score_N, (string)jsondata["event_stage"][i]["music"]["game_title"]));
                    _Config._MUSIC_DATA.Music_Title.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, (string)jsondata["event_stage"][i]["music"]["music_title"]);
                    _Config._MUSIC_DATA.Music_Audio_name.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, (string)jsondata["event_stage"][i]["music"]["game_title"]);
                    // The demo clip name is the game title with "_short" appended, placed under
                    // Sounds_demo.
                    _Config._MUSIC_DATA.Music_Demo_Path.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, Path.Combine(_Config._PATH_DATA.Sounds_demo, (string)jsondata["event_stage"][i]["music"]["game_title"] + "_short"));
                    _Config._MUSIC_DATA.Expert_Difficulty.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, int.Parse((string)jsondata["event_stage"][i]["music"]["expert"]));
                    _Config._MUSIC_DATA.Hard_difficulty.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, int.Parse((string)jsondata["event_stage"][i]["music"]["hard"]));
                    _Config._MUSIC_DATA.Normal_difficulty.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, int.Parse((string)jsondata["event_stage"][i]["music"]["normal"]));
                    _Config._MUSIC_DATA.compoer.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, (string)jsondata["event_stage"][i]["music"]["composer"]);
                }
            }
            // When the reply has an empty event array, the eventMusicID kept from earlier data is
            // listed with the placeholder name "EVENT STAGE" and purchase value 3. event_type is
            // left as it was here, unlike in the catch below.
            if (jsondata["event_stage"].Count == 0)
            {
                _Config._MUSIC_DATA.Music_in_Stage_list.Add(_Config._MUSIC_DATA.eventMusicID);
                _Config._MUSIC_DATA.stage_name.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, "EVENT STAGE");
                _Config._MUSIC_DATA.Stage_purchase.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, 3);
                _Config._MUSIC_DATA.total_point = "-";
                _Config._MUSIC_DATA.ranking = "-";
            }
        }
        catch
        {
            // Any exception in the event section lands here. Entries already added before the
            // failure stay in place. The current eventMusicID is appended with the same
            // placeholders, and event_type is set to "none".
            _Config._MUSIC_DATA.Music_in_Stage_list.Add(_Config._MUSIC_DATA.eventMusicID);
            _Config._MUSIC_DATA.event_type = "none";
            _Config._MUSIC_DATA.stage_name.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, "EVENT STAGE");
            _Config._MUSIC_DATA.Stage_purchase.AddIfNotExists(_Config._MUSIC_DATA.eventMusicID, 3);
            _Config._MUSIC_DATA.total_point = "-";
            _Config._MUSIC_DATA.ranking = "-";
        }





        //通常ステージ
        for (int i = 0; i < jsondata["stage"].Count; i++)
        {
            _Config._MUSIC_DATA.Music_in_Stage_list.Add((string)jsondata["stage"][i]["stage_id"]);
            _Config._MUSIC_DATA.Stage_purchase.AddIfNotExists((string)jsondata["stage"][i]["stage_id"], int.Parse((string)jsondata["stage"][i]["purchase"]));
            _Config._MUSIC_DATA.stage_name.AddIfNotExists((string)jsondata["stage"][i]["stage_id"], (string)jsondata["stage"][i]["stage_name"]);
            for (int j = 0; j < jsondata["stage"][i]["music"].Count; j++)
            {
                _Config._MUSIC_DATA.Expert_Music_Score_Path.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], Path.Combine(_Config._PATH_DATA.Score_E, (string)jsondata["stage"][i]["music"][j]["game_title"]));
                _Config._MUSIC_DATA.Hard_Music_Score_Path.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], Path.Combine(_Config._PATH_DATA.Score_H, (string)jsondata["stage"][i]["music"][j]["game_title"]));
                _Config._MUSIC_DATA.Normal_Music_Score_Path.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], Path.Combine(_Config._PATH_DATA.Score_N, (string)jsondata["stage"][i]["music"][j]["game_title"]));
                _Config._MUSIC_DATA.Music_Title.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["music_title"]);
                _Config._MUSIC_DATA.Music_Audio_name.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["game_title"]);
                _Config._MUSIC_DATA.Music_Demo_Path.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], Path.Combine(_Config._PATH_DATA.Sounds_demo, (string)jsondata["stage"][i]["music"][j]["game_title"] + "_short"));

                // Normal-stage songs nest score, difficulty and clear data under each difficulty
                // object. The scores and difficulties must be JSON strings because of the direct
                // string cast.
                _Config._MUSIC_DATA.Expert_Hight_Score.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse((string)jsondata["stage"][i]["music"][j]["expert"]["score"]));
                _Config._MUSIC_DATA.Expert_Difficulty.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse((string)jsondata["stage"][i]["music"][j]["expert"]["difficulty"]));
                _Config._MUSIC_DATA.Hard_Hight_Score.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse((string)jsondata["stage"][i]["music"][j]["hard"]["score"]));
                _Config._MUSIC_DATA.Hard_difficulty.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse((string)jsondata["stage"][i]["music"][j]["hard"]["difficulty"]));
                _Config._MUSIC_DATA.Normal_Hight_Score.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse((string)jsondata["stage"][i]["music"][j]["normal"]["score"]));
                _Config._MUSIC_DATA.Normal_difficulty.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse((string)jsondata["stage"][i]["music"][j]["normal"]["difficulty"]));
                _Config._MUSIC_DATA.compoer.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["composer"]);
                // Clear flags are built by concatenating with string.Empty, which calls
                // JsonData.ToString. A JSON number 1 or a string "1" both parse to 1.
                _Config._MUSIC_DATA.normal_clear_flag.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["normal"]["clear"]));
                _Config._MUSIC_DATA.hard_clear_flag.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["hard"]["clear"]));
                _Config._MUSIC_DATA.expert_clear_flag.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["expert"]["clear"]));
                _Config._MUSIC_DATA.standard_normal_clear_flag.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["normal"]["clear_normal"]));
                _Config._MUSIC_DATA.standard_hard_clear_flag.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["hard"]["clear_normal"]));
                _Config._MUSIC_DATA.standard_expert_clear_flag.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["expert"]["clear_normal"]));

                // The monster number and rarity are per song. Level, attack, defense and hp follow
                // for each of the three difficulties.
                _Config._Brirolio_DATA.monster_number.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["monster_number"]));
                _Config._Brirolio_DATA.monster_rarity.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["monster_rarity"]));

                _Config._Brirolio_DATA.monster_Level_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["normal"]["level"]));
                _Config._Brirolio_DATA.monster_atk_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["normal"]["enemy_param"]["attack"]));
                _Config._Brirolio_DATA.monster_def_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["normal"]["enemy_param"]["defense"]));
                _Config._Brirolio_DATA.monster_stamina_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["normal"]["enemy_param"]["hp"]));
                // Up to three skill slots are read per difficulty. A missing slot throws, which
                // skips only the rest of this difficulty's slots. Slots read before the failure
                // stay added, and parsing goes on with the hard data.
                try
                {
                    _Config._Brirolio_DATA.monster_skill_1_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["normal"]["skill_list"]["slot_1"]["skill_id"]);
                    // Skill ids and levels are stored as strings, without parsing.
                    _Config._Brirolio_DATA.monster_skill_level1_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["normal"]["skill_list"]["slot_1"]["skill_level"]);
                    _Config._Brirolio_DATA.monster_skill_2_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["normal"]["skill_list"]["slot_2"]["skill_id"]);
                    _Config._Brirolio_DATA.monster_skill_level2_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["normal"]["skill_list"]["slot_2"]["skill_level"]);
                    _Config._Brirolio_DATA.monster_skill_3_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["normal"]["skill_list"]["slot_3"]["skill_id"]);
                    _Config._Brirolio_DATA.monster_skill_level3_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["normal"]["skill_list"]["slot_3"]["skill_level"]);
                }
                catch
                {

                }

                _Config._Brirolio_DATA.monster_Level_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["hard"]["level"]));
                _Config._Brirolio_DATA.monster_atk_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["hard"]["enemy_param"]["attack"]));
                _Config._Brirolio_DATA.monster_def_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["hard"]["enemy_param"]["defense"]));
                _Config._Brirolio_DATA.monster_stamina_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["hard"]["enemy_param"]["hp"]));
                // Hard skill slots follow the same rule: a failure part-way keeps the earlier
                // slots and moves on to expert.
                try
                {
                    _Config._Brirolio_DATA.monster_skill_1_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["hard"]["skill_list"]["slot_1"]["skill_id"]);
                    _Config._Brirolio_DATA.monster_skill_level1_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["hard"]["skill_list"]["slot_1"]["skill_level"]);
                    _Config._Brirolio_DATA.monster_skill_2_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["hard"]["skill_list"]["slot_2"]["skill_id"]);
                    _Config._Brirolio_DATA.monster_skill_level2_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["hard"]["skill_list"]["slot_2"]["skill_level"]);
                    _Config._Brirolio_DATA.monster_skill_3_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["hard"]["skill_list"]["slot_3"]["skill_id"]);
                    _Config._Brirolio_DATA.monster_skill_level3_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["hard"]["skill_list"]["slot_3"]["skill_level"]);
                }
                catch
                {

                }

                _Config._Brirolio_DATA.monster_Level_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["expert"]["level"]));
                _Config._Brirolio_DATA.monster_atk_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["expert"]["enemy_param"]["attack"]));
                _Config._Brirolio_DATA.monster_def_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["expert"]["enemy_param"]["defense"]));
                _Config._Brirolio_DATA.monster_stamina_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["expert"]["enemy_param"]["hp"]));
                // Expert skill slots follow the same rule. A failure here leaves the encounter and
                // mission data below unaffected.
                try
                {
                    _Config._Brirolio_DATA.monster_skill_1_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["expert"]["skill_list"]["slot_1"]["skill_id"]);
                    _Config._Brirolio_DATA.monster_skill_level1_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["expert"]["skill_list"]["slot_1"]["skill_level"]);
                    _Config._Brirolio_DATA.monster_skill_2_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["expert"]["skill_list"]["slot_2"]["skill_id"]);
                    _Config._Brirolio_DATA.monster_skill_level2_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["expert"]["skill_list"]["slot_2"]["skill_level"]);
                    _Config._Brirolio_DATA.monster_skill_3_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["expert"]["skill_list"]["slot_3"]["skill_id"]);
                    _Config._Brirolio_DATA.monster_skill_level3_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["expert"]["skill_list"]["slot_3"]["skill_level"]);
                }
                catch
                {

                }


                // This table is keyed by the monster number, not by music_id, so songs that share
                // a monster share a single encount entry. The monster number must be a JSON string
                // here because of the direct cast, unlike the concatenation used a few lines
                // above.
                _Config._Brirolio_DATA.encount.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["enemy_info"]["monster_number"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["enemy_info"]["encount"]));
                // The rarity frame image path is Tex_Frame_Rearity combined with the rarity
                // string.
                _Config._Brirolio_DATA.monster_rarity_img.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], Path.Combine(_Config._PATH_DATA.Tex_Frame_Rearity, (string)jsondata["stage"][i]["music"][j]["enemy_info"]["monster_rarity"]));
                _Config._Brirolio_DATA.monster_name_dic.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], (string)jsondata["stage"][i]["music"][j]["enemy_info"]["monster_name"]);

                // Mission group and value are stored for each difficulty. mission_grope_H is also
                // one of Start's checks for whether a fetch is needed.
                _Config._Brirolio_DATA.mission_grope_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["normal"]["mission_group"]));
                _Config._Brirolio_DATA.mission_value_N.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["normal"]["mission_value"]));

                _Config._Brirolio_DATA.mission_grope_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["hard"]["mission_group"]));
                _Config._Brirolio_DATA.mission_value_H.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["hard"]["mission_value"]));

                _Config._Brirolio_DATA.mission_grope_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["expert"]["mission_group"]));
                _Config._Brirolio_DATA.mission_value_E.AddIfNotExists((string)jsondata["stage"][i]["music"][j]["music_id"], int.Parse(string.Empty + jsondata["stage"][i]["music"][j]["expert"]["mission_value"]));


            }
        }


        //キャンペーン
        try
        {
            // Each fetch replaces the stored kinds.
            _Config._MUSIC_DATA.campaign_kind.Clear();
            // If reading a campaign entry throws, the kinds stored and icons opened up to that
            // point remain, and the empty catch lets parsing continue to the achievements.
            for (int i = 0; i < jsondata["campaign_info"].Count; i++)
            {
                // Kinds are stored so that Start can reopen the icons when it reuses the cache.
                _Config._MUSIC_DATA.campaign_kind.Add((string)jsondata["campaign_info"][i]["kind"]);
                // The icon for each campaign kind is opened as soon as it is read.
                _Campaign_Icon_Change.open_Campaign((string)jsondata["campaign_info"][i]["kind"]);
            }
        }
        catch
        {
               
        }

            // Same recalculation as Start's cached path, now run on the tables just filled. Only
            // normal-stage songs contribute, since event songs add no scores or clear flags.
            string json = Save_Json.FileLoad("Achievement");
            JsonData jsondata1 = JsonMapper.ToObject(json);
            int all_score = 0;
            foreach (string key in _Config._MUSIC_DATA.Expert_Hight_Score.Keys)
            {
                all_score += _Config._MUSIC_DATA.Expert_Hight_Score[key];
            }
            // Expert total goes to index 2, Hard to index 1 and Normal to index 0, each written as
            // a string.
            jsondata1["Score_num"][2]["value"] = string.Empty + all_score;

            all_score = 0;
            foreach (string key in _Config._MUSIC_DATA.Hard_Hight_Score.Keys)
            {
                all_score += _Config._MUSIC_DATA.Hard_Hight_Score[key];
            }
            jsondata1["Score_num"][1]["value"] = string.Empty + all_score;

            all_score = 0;
            foreach (string key in _Config._MUSIC_DATA.Normal_Hight_Score.Keys)
            {
                all_score += _Config._MUSIC_DATA.Normal_Hight_Score[key];
            }
            jsondata1["Score_num"][0]["value"] = string.Empty + all_score;

            int ste = 0;
            foreach (string key in _Config._MUSIC_DATA.normal_clear_flag.Keys)
            {
                // As on the cached path, only numeric keys that are multiples of 5 are counted.
                // For example, "15" is tested and "16" is skipped.
                if (int.Parse(key) % 5 == 0)
                {
                    // A song counts once if any of its six standard or normal clear flags is 1,
                    // across the three difficulties.
                    if (
                    _Config._MUSIC_DATA.standard_normal_clear_flag[key] == 1 ||
                    _Config._MUSIC_DATA.standard_hard_clear_flag[key] == 1 ||
                    _Config._MUSIC_DATA.standard_expert_clear_flag[key] == 1 ||
                    _Config._MUSIC_DATA.normal_clear_flag[key] == 1 ||
                    _Config._MUSIC_DATA.hard_clear_flag[key] == 1 ||
                    _Config._MUSIC_DATA.expert_clear_flag[key] == 1
                    )
                    {
                        ste++;
                    }
                }
            }
            jsondata1["Clear_stage"][0]["value"] = string.Empty + ste;
            // The updated document is written back under the same "Achievement" name it was loaded
            // from.
            Save_Json.FileWrite("Achievement", JsonMapper.ToJson(jsondata1));
    }
}
