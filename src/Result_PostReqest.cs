/*
 * Sends the finished play's result to the server and applies the reply to the shared game data and
 * local saves. Start first runs only in Tune mode: it settles whether the mission was met and
 * shows its label and clear marker. Then, in every mode, post_make builds a form whose url and
 * fields depend on mode, difficulty and event type. StartPost runs the request through post as a
 * nested coroutine, parses the text it ends on as JSON and hands it to set_parametor, which fills
 * _ResultController, _MUSIC_DATA, _Brirolio_DATA, _Brirolio_Score_DATA and _User_DATA and rewrites
 * the Achievement and exp saves. Only after that does it fade out and call
 * _ResultController.dilay.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Result_PostReqest : MonoBehaviour
{
    public MUSIC_DATA _MUSIC_DATA;
    public Score_DATA _Score_DATA;
    public User_DATA _User_DATA;
    public PATH_DATA _PATH_DATA;
    /// <summary>
    /// Supplies the mission group and value read in Start and chack_capture, and receives the new
    /// enemy's data in set_parametor.
    /// </summary>
    public Brirolio_DATA _Brirolio_DATA;
    public Brirolio_Score_DATA _Brirolio_Score_DATA;
    public Update_orgBrirolio _Update_orgBrirolio;

    public SelectPost _SelectPost;
    public ResultController _ResultController;

    /// <summary>
    /// Supplies the request coroutine; StartPost reads the last value it yields as the response
    /// text.
    /// </summary>
    public Postrequests post;
    public LoadingAnimation _LoadingAnimation;
    public GameObject nowLoading;
    public GameObject Mission_Panel;
    public Text Mission_Text;
    /// <summary>
    /// Needs at least two entries: index 0 is shown when the mission was met, index 1 when it was
    /// not.
    /// </summary>
    public GameObject[] clear;

    // Start is called before the first frame update
    void Start()
    {
        // Only Tune plays have a mission; the capture check must run before post_make, because the
        // Tune request sends _Score_DATA.capture.
        if (_MUSIC_DATA.now_selet_Mode == "Tune")
        {
            chack_capture();

            Mission_Panel.SetActive(true);
            // The label shows mission_value in the group's wording; group 5 gets a label even
            // though chack_capture never meets it, and a group outside 0 to 5 leaves Mission_Text
            // unchanged.
            switch (_Brirolio_DATA.mission_grope)
            {
                case 0:
                    Mission_Text.text = "スコア" + _Brirolio_DATA.mission_value + "点以上";
                    break;
                case 1:
                    Mission_Text.text = _Brirolio_DATA.mission_value + "コンボ以上";
                    break;
                case 2:
                    Mission_Text.text = "PERFECT率" + _Brirolio_DATA.mission_value + "%以上";
                    break;
                case 3:
                    Mission_Text.text = "MISS" + _Brirolio_DATA.mission_value + "回以下";
                    break;
                case 4:
                    Mission_Text.text = "フルコンボ";
                    break;
                case 5:
                    Mission_Text.text = "バトルモードで入手可能";
                    break;
            }
            if (_Score_DATA.capture == 1)
            {
                clear[0].SetActive(true);
            }
            else
            {
                clear[1].SetActive(true);
            }
        }
        // Every mode posts the result, Tune or not.
        post_make();
    }

    /// <summary>
    /// Sets _Score_DATA.capture to 1 if the play meets the mission for _Brirolio_DATA.mission_grope,
    /// otherwise to 0. Group 5 is never met from a play result, and an unknown group also gives 0.
    /// </summary>
    private void chack_capture()
    {
        // Reset first so an earlier result never carries over; each case can only raise it to 1.
        _Score_DATA.capture = 0;
        switch (_Brirolio_DATA.mission_grope)
        {
            case 0:
                if (_Score_DATA.My_Score >= _Brirolio_DATA.mission_value)
                {
                    _Score_DATA.capture = 1;
                }
                break;
            case 1:
                if (_Score_DATA.Max_Combo >= _Brirolio_DATA.mission_value)
                {
                    _Score_DATA.capture = 1;
                }
                break;
            case 2:
                // lank totals every judgement count. Example: counts 80, 15, 3, 1, 1 sum to 100,
                // and 80 * 100 / 100 = 80 meets a mission_value of 80. If every count is zero, 0 /
                // 0 gives NaN, the comparison is false and capture stays 0.
                float lank = 0f;
                for (int i = 0; i < _Score_DATA.My_Decision_Count.Length; i++)
                {
                    lank += _Score_DATA.My_Decision_Count[i];
                }
                if (_Score_DATA.My_Decision_Count[0] * 100f / lank >= _Brirolio_DATA.mission_value)
                {
                    _Score_DATA.capture = 1;
                }
                break;
            case 3:
                // Index 4 is the count checked against the limit; a count equal to mission_value
                // still passes.
                if (_Score_DATA.My_Decision_Count[4] <= _Brirolio_DATA.mission_value)
                {
                    _Score_DATA.capture = 1;
                }
                break;
            case 4:
                // Here indexes 2, 3 and 4 must all be zero, while indexes 0 and 1 may hold any
                // count.
                if (_Score_DATA.My_Decision_Count[2] == 0 && _Score_DATA.My_Decision_Count[3] == 0 && _Score_DATA.My_Decision_Count[4] == 0)
                {
                    _Score_DATA.capture = 1;
                }
                break;
            case 5:
                break;
        }
    }

    public void post_make()
    {
        // Records 15 in _SelectPost.last_post before sending; Update_orgBrirolio records 28 for
        // its own request.
        _SelectPost.last_post = 15;
        WWWForm form = new WWWForm();
        // Default url, kept when the mode is neither Tune nor Event.
        string url = "https://api.example/music/result/normal";
        form.AddField("stage_id", _MUSIC_DATA.now_select_stage_id);
        form.AddField("music_id", _MUSIC_DATA.now_select_Music);
        form.AddField("monster_id", _Brirolio_DATA.My_Brirolio_ID);
        // Difficulty maps to rank 0 to 3; any other string sends no rank field at all.
        switch (_MUSIC_DATA.now_select_difficult)
        {
            case "NORMAL":
                form.AddField("rank", 0);
                break;
            case "HARD":
                form.AddField("rank", 1);
                break;
            case "EXPERT":
                form.AddField("rank", 2);
                break;
            case "MASTER":
                form.AddField("rank", 3);
                break;
        }
        // Tune adds the capture value computed in Start and the enemy's number, and switches to
        // the tune url.
        if (_MUSIC_DATA.now_selet_Mode == "Tune")
        {
            form.AddField("capture", _Score_DATA.capture);
            form.AddField("monster_number", _Brirolio_DATA.Enemy_Brirolio_Number);
            url = "https://api.example/music/result/tune";
        }
        // This if/else tests only Event, so a Tune play also takes the else branch and sends the
        // plain score.
        if (_MUSIC_DATA.now_selet_Mode == "Event")
        {
            form.AddField("event_id", _MUSIC_DATA.event_id);
            switch (_MUSIC_DATA.event_type)
            {
                case "score_match":
                    // score_match sends the score plus the companion bonus, e.g. 9000 + 500 =
                    // 9500; an event_type other than the two listed sends no score field.
                    form.AddField("score", _Score_DATA.My_Score + _Score_DATA.My_Brirolio_Bounus);
                    break;
                case "survival":
                    form.AddField("score", _Score_DATA.My_Score);
                    form.AddField("game_title", _MUSIC_DATA.now_select_audio_name);
                    break;
            }
            url = "https://api.example/music/result/event_stage";
        }
        else
        {
            form.AddField("score", _Score_DATA.My_Score);
        }


        // The encoded form body goes to post.Post together with the url chosen above.
        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

    private IEnumerator StartPost(byte[] rawData, string url)
    {
        // The loader stays visible for the whole request and is hidden on both outcomes below.
        nowLoading.SetActive(true);
        // The enumerator is kept so that, once the nested coroutine finishes, its Current holds
        // the last value it yielded, which is cast to string as the response body.
        IEnumerator Post_Corutine = post.Post(rawData, url);
        Coroutine coroutine = StartCoroutine(Post_Corutine);
        yield return coroutine;
        JsonData jsondata;
        try
        {
            jsondata = JsonMapper.ToObject((string)Post_Corutine.Current); //responseのjsonデータ

        }
        catch
        {
            // If the response cannot be parsed, the coroutine stops here. nowLoading is hidden and
            // the result screen is never started.
            nowLoading.SetActive(false);
            yield break;
        }
        // set_parametor is not inside the try: if it throws, the coroutine ends there, nowLoading
        // stays visible and dilay is not called.
        set_parametor(jsondata);
        nowLoading.SetActive(false);
        _LoadingAnimation.FadeOut();
        // Reached only after every field has been applied, so the result screen reads filled
        // values.
        _ResultController.dilay(0f);
    }

    /// <summary>
    /// Applies the parsed reply in a fixed order: reward values, high score, achievement save,
    /// stamina, exp save, clear flags, recipe, partner stats, new enemy, then event data. Each
    /// optional section has its own try, so a missing part only skips the rest of that section, and
    /// writes made before the failure stay.
    /// </summary>
    private void set_parametor(JsonData jsondata)
    {
        //値を取得して代入する
        _ResultController.responce_rank = int.Parse((string)jsondata["reward"]["rank"]);
        // The rank above and these reward fields have no try: each must be a JSON string holding
        // an integer, or set_parametor throws before any save is written.
        _ResultController.responce_money = int.Parse((string)jsondata["reward"]["money"]);
        _ResultController.responce_get_experinece = int.Parse((string)jsondata["reward"]["get_experience"]);
        _ResultController.responce_experinece = int.Parse((string)jsondata["reward"]["experience"]);
        _ResultController.responce_experinece_next = int.Parse((string)jsondata["reward"]["experience_next"]);
        _ResultController.responce_life = int.Parse((string)jsondata["reward"]["life"]);
        // Kept before the reply overwrites Hight_score, because the Score_num update below needs
        // the earlier value.
        int old_high_score = _MUSIC_DATA.Hight_score;
        try
        {
            // If high_score is missing or not an integer, the empty catch skips both writes and
            // the previous high scores remain; MASTER updates only Hight_score, not a
            // per-difficulty array.
            switch (_MUSIC_DATA.now_select_difficult)
            {
                case "NORMAL":
                    _MUSIC_DATA.Normal_Hight_Score[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["reward"]["high_score"]);
                    break;
                case "HARD":
                    _MUSIC_DATA.Hard_Hight_Score[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["reward"]["high_score"]);
                    break;
                case "EXPERT":
                    _MUSIC_DATA.Expert_Hight_Score[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["reward"]["high_score"]);
                    break;
                case "MASTER":
                    break;
            }
            _MUSIC_DATA.Hight_score = int.Parse((string)jsondata["reward"]["high_score"]);
        }
        catch
        {
        }
        //----------------------------

        //実績操作
        //----------
        string Achievement_load = Save_Json.FileLoad("Achievement");
        // The saved Achievement text must parse as JSON holding Play_count, and Score_num and
        // User_rank where they are used, or this throws outside any try.
        JsonData Achievement_E = JsonMapper.ToObject(Achievement_load);
        switch (_MUSIC_DATA.now_select_difficult)
        {
            case "NORMAL":
                //jsonに読み込む場合
                Achievement_E["Play_count"][0]["value"] = "" + (1 + int.Parse("" + Achievement_E["Play_count"][0]["value"]));
                break;
            case "HARD":
                //jsonに読み込む場合
                Achievement_E["Play_count"][1]["value"] = "" + (1 + int.Parse("" + Achievement_E["Play_count"][1]["value"]));
                break;
            case "EXPERT":
                //jsonに読み込む場合
                Achievement_E["Play_count"][2]["value"] = "" + (1 + int.Parse("" + Achievement_E["Play_count"][2]["value"]));
                break;
            case "MASTER":
                break;
        }
        // The score total grows by how much this play beat the high score held before the reply.
        if (_MUSIC_DATA.now_selet_Mode != "Event" && old_high_score < _Score_DATA.My_Score)
        {
            switch (_MUSIC_DATA.now_select_difficult)
            {
                case "NORMAL":
                    //jsonに読み込む場合
                    Achievement_E["Score_num"][0]["value"] = "" + (long.Parse("" + Achievement_E["Score_num"][0]["value"]) - old_high_score + _Score_DATA.My_Score);
                    break;
                case "HARD":
                    //jsonに読み込む場合
                    Achievement_E["Score_num"][1]["value"] = "" + (long.Parse("" + Achievement_E["Score_num"][1]["value"]) - old_high_score + _Score_DATA.My_Score);
                    break;
                case "EXPERT":
                    //jsonに読み込む場合
                    Achievement_E["Score_num"][2]["value"] = "" + (long.Parse("" + Achievement_E["Score_num"][2]["value"]) - old_high_score + _Score_DATA.My_Score);
                    break;
                case "MASTER":
                    break;
            }
        }
        // User_rank is saved only when the reply's life value is nonzero.
        if (_ResultController.responce_life != 0)
        {
            Achievement_E["User_rank"][0]["value"] = "" + _ResultController.responce_rank;
        }
        // All achievement edits are written back in one FileWrite that replaces the file.
        Save_Json.FileWrite("Achievement", JsonMapper.ToJson(Achievement_E));
        //----------

        //スタミナ上昇（Brirolio_Menu
        //----------
        for (int i = 0; i < _ResultController.responce_life; i++)
        {
            // Each life point raises the cap by one and tops stamina up to the new cap if it is
            // below. Example: life 2, max 10, stamina 3 gives max 12 and stamina 12. Zero or
            // negative life leaves both unchanged.
            _User_DATA.max_stamina++;
            if (_User_DATA.stamina < _User_DATA.max_stamina)
            {
                _User_DATA.stamina = _User_DATA.max_stamina;
            }
        }
        //----------

        //exp
        //----------

        //経験値の初期化
        Dictionary<string, string> exp_load = new Dictionary<string, string>();
        // The exp save is replaced by a one-key object holding the reply's total experience as a
        // string.
        exp_load.Add("exp", "" + _ResultController.responce_experinece);

        string json_ = JsonMapper.ToJson(exp_load);
        Save_Json.FileWrite("exp", json_);
        //----------
        //クリアフラグ
        if (_MUSIC_DATA.now_selet_Mode == "Normal")
        {   //フラグ
            switch (_MUSIC_DATA.now_select_difficult)
            {
                case "NORMAL":
                    _MUSIC_DATA.standard_normal_clear_flag[_MUSIC_DATA.now_select_Music] = 1;
                    break;
                case "HARD":
                    _MUSIC_DATA.standard_hard_clear_flag[_MUSIC_DATA.now_select_Music] = 1;
                    break;
                case "EXPERT":
                    _MUSIC_DATA.standard_expert_clear_flag[_MUSIC_DATA.now_select_Music] = 1;
                    break;
                case "MASTER":
                    break;
            }
        }
        if (_MUSIC_DATA.now_selet_Mode == "Tune")
        {   //フラグ
            switch (_MUSIC_DATA.now_select_difficult)
            {
                case "NORMAL":
                    _MUSIC_DATA.normal_clear_flag[_MUSIC_DATA.now_select_Music] = 1;
                    break;
                case "HARD":
                    _MUSIC_DATA.hard_clear_flag[_MUSIC_DATA.now_select_Music] = 1;
                    break;
                case "EXPERT":
                    _MUSIC_DATA.expert_clear_flag[_MUSIC_DATA.now_select_Music] = 1;
                    break;
                case "MASTER":
                    break;
            }
        }
        //----------

        //おともの入手
        try
        {
            // sort_brirolio_id uses plain Add, so receiving the same recipe again adds a duplicate
            // entry. The dictionaries use AddIfNotExists and keep the first value.
            _Brirolio_Score_DATA.sort_brirolio_id.Add((string)jsondata["recipe_info"]["recipe_id"]);
            // A missing or unparsable recipe_info field jumps to the catch, and entries added
            // before that point are kept.
            _Brirolio_Score_DATA.monster_number.AddIfNotExists((string)jsondata["recipe_info"]["recipe_id"], int.Parse((string)jsondata["recipe_info"]["monster_number"]));
            _Brirolio_Score_DATA.recipe_name.AddIfNotExists((string)jsondata["recipe_info"]["recipe_id"], _Brirolio_DATA.Enemy_Brirolio_Name);
            _Brirolio_Score_DATA.rank.AddIfNotExists((string)jsondata["recipe_info"]["recipe_id"], int.Parse((string)jsondata["recipe_info"]["rank"]));
            _Brirolio_Score_DATA.cost.AddIfNotExists((string)jsondata["recipe_info"]["recipe_id"], int.Parse((string)jsondata["recipe_info"]["cost"]));
            _ResultController.recipe_number = (string)jsondata["recipe_info"]["monster_number"];
            _ResultController.responce_fragment = int.Parse((string)jsondata["reward"]["brirolio_piece"]);
            try
            {
                // If setting through the indexer throws, AddIfNotExists adds the number with 1
                // instead.
                _Brirolio_DATA.encount[(string)jsondata["recipe_info"]["monster_number"]] = 1;
            }
            catch
            {
                _Brirolio_DATA.encount.AddIfNotExists((string)jsondata["recipe_info"]["monster_number"], 1);

            }
        }
        catch
        {
            // Without recipe_info, a Tune play still takes the fragment count; this parse runs
            // inside the catch, so a missing brirolio_piece here throws out of set_parametor.
            if (_MUSIC_DATA.now_selet_Mode == "Tune")
            {
                _ResultController.responce_fragment = int.Parse((string)jsondata["reward"]["brirolio_piece"]);

            }
        }
        //----------

        //お供のパラメーター取得
        try
        {
            // The detail request starts only if all five partner fields parse; any failure skips
            // it silently.
            _ResultController.responce_Brirolio_get_experinece = int.Parse((string)jsondata["partner_info"]["get_experience"]);
            _ResultController.responce_Brirolio_experinece = int.Parse((string)jsondata["partner_info"]["experience"]);
            _ResultController.responce_Brirolio_experinece_next = int.Parse((string)jsondata["partner_info"]["next_experience"]);
            _ResultController.responce_Brirolio_level = int.Parse((string)jsondata["partner_info"]["level"]);
            _ResultController.responce_Brirolio_level_delta = int.Parse((string)jsondata["partner_info"]["level_delta"]);
            // Starts Update_orgBrirolio's own request coroutine; the rest of this method continues
            // without waiting for it.
            _Update_orgBrirolio.post_make();
        }
        catch
        {
        }
        //----------

        //新しい敵
        try {
            // The new enemy's per-difficulty scores overwrite the stored high-score arrays for the
            // current music, replacing any value written from reward.high_score above.
            _MUSIC_DATA.Normal_Hight_Score[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["normal"]["score"]);
            _Brirolio_DATA.mission_grope_N[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["normal"]["mission_group"]);
            _Brirolio_DATA.mission_value_N[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["normal"]["mission_value"]);

            _MUSIC_DATA.Hard_Hight_Score[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["hard"]["score"]);
            _Brirolio_DATA.mission_grope_H[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["hard"]["mission_group"]);
            _Brirolio_DATA.mission_value_H[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["hard"]["mission_value"]);

            _MUSIC_DATA.Expert_Hight_Score[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["expert"]["score"]);
            _Brirolio_DATA.mission_grope_E[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["expert"]["mission_group"]);
            _Brirolio_DATA.mission_value_E[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["expert"]["mission_value"]);

            _Brirolio_DATA.monster_number[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["monster_number"]);
            _Brirolio_DATA.monster_name_dic[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["monster_name"];
            _Brirolio_DATA.monster_rarity[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["monster_rarity"]);
            try
            {
                _Brirolio_DATA.encount[(string)jsondata["new_enemy"]["enemy_info"]["monster_number"]] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["encount"]);
            }
            catch
            {
                _Brirolio_DATA.encount.AddIfNotExists((string)jsondata["new_enemy"]["enemy_info"]["monster_number"], int.Parse((string)jsondata["new_enemy"]["enemy_info"]["encount"]));
            }
            // Set only when every line above succeeded; a failure part-way leaves earlier writes
            // in place and this flag unchanged.
            _ResultController.brirolio_get = true;
        }
        catch
        { }

        try
        {
            // A new_enemy with no members skips the stat copy; if new_enemy cannot be read, the
            // exception falls into the empty catch.
            if (jsondata["new_enemy"].Count != 0)
            {
                _Brirolio_DATA.monster_atk_N[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["normal"]["enemy_param"]["attack"]);
                _Brirolio_DATA.monster_def_N[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["normal"]["enemy_param"]["defense"]);
                _Brirolio_DATA.monster_stamina_N[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["normal"]["enemy_param"]["hp"]);
                // An empty skill slot stores "0" for both skill id and level, so each reached slot
                // always gets a value.
                if (jsondata["new_enemy"]["enemy_info"]["normal"]["skill_list"]["slot_1"].Count != 0)
                {
                    _Brirolio_DATA.monster_skill_1_N[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["normal"]["skill_list"]["slot_1"]["skill_id"];
                    _Brirolio_DATA.monster_skill_level1_N[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["normal"]["skill_list"]["slot_1"]["skill_level"];
                }
                else
                {
                    _Brirolio_DATA.monster_skill_1_N[_MUSIC_DATA.now_select_Music] = "0";
                    _Brirolio_DATA.monster_skill_level1_N[_MUSIC_DATA.now_select_Music] = "0";
                }
                if (jsondata["new_enemy"]["enemy_info"]["normal"]["skill_list"]["slot_2"].Count != 0)
                {
                    _Brirolio_DATA.monster_skill_2_N[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["normal"]["skill_list"]["slot_2"]["skill_id"];
                    _Brirolio_DATA.monster_skill_level2_N[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["normal"]["skill_list"]["slot_2"]["skill_level"];
                }
                else
                {
                    _Brirolio_DATA.monster_skill_2_N[_MUSIC_DATA.now_select_Music] = "0";
                    _Brirolio_DATA.monster_skill_level2_N[_MUSIC_DATA.now_select_Music] = "0";
                }
                if (jsondata["new_enemy"]["enemy_info"]["normal"]["skill_list"]["slot_3"].Count != 0)
                {
                    _Brirolio_DATA.monster_skill_3_N[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["normal"]["skill_list"]["slot_3"]["skill_id"];
                    _Brirolio_DATA.monster_skill_level3_N[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["normal"]["skill_list"]["slot_3"]["skill_level"];
                }
                else
                {
                    _Brirolio_DATA.monster_skill_3_N[_MUSIC_DATA.now_select_Music] = "0";
                    _Brirolio_DATA.monster_skill_level3_N[_MUSIC_DATA.now_select_Music] = "0";
                }
                // Hard and expert repeat the normal pattern with the _H and _E arrays.
                _Brirolio_DATA.monster_atk_H[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["hard"]["enemy_param"]["attack"]);
                _Brirolio_DATA.monster_def_H[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["hard"]["enemy_param"]["defense"]);
                _Brirolio_DATA.monster_stamina_H[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["hard"]["enemy_param"]["hp"]);
                if (jsondata["new_enemy"]["enemy_info"]["hard"]["skill_list"]["slot_1"].Count != 0)
                {
                    _Brirolio_DATA.monster_skill_1_H[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["hard"]["skill_list"]["slot_1"]["skill_id"];
                    _Brirolio_DATA.monster_skill_level1_H[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["hard"]["skill_list"]["slot_1"]["skill_level"];
                }
                else
                {
                    _Brirolio_DATA.monster_skill_1_H[_MUSIC_DATA.now_select_Music] = "0";
                    _Brirolio_DATA.monster_skill_level1_H[_MUSIC_DATA.now_select_Music] = "0";
                }
                if (jsondata["new_enemy"]["enemy_info"]["hard"]["skill_list"]["slot_2"].Count != 0)
                {
                    _Brirolio_DATA.monster_skill_2_H[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["hard"]["skill_list"]["slot_2"]["skill_id"];
                    _Brirolio_DATA.monster_skill_level2_H[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["hard"]["skill_list"]["slot_2"]["skill_level"];
                }
                else
                {
                    _Brirolio_DATA.monster_skill_2_H[_MUSIC_DATA.now_select_Music] = "0";
                    _Brirolio_DATA.monster_skill_level2_H[_MUSIC_DATA.now_select_Music] = "0";
                }
                if (jsondata["new_enemy"]["enemy_info"]["hard"]["skill_list"]["slot_3"].Count != 0)
                {
                    _Brirolio_DATA.monster_skill_3_H[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["hard"]["skill_list"]["slot_3"]["skill_id"];
                    _Brirolio_DATA.monster_skill_level3_H[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["hard"]["skill_list"]["slot_3"]["skill_level"];
                }
                else
                {
                    _Brirolio_DATA.monster_skill_3_H[_MUSIC_DATA.now_select_Music] = "0";
                    _Brirolio_DATA.monster_skill_level3_H[_MUSIC_DATA.now_select_Music] = "0";
                }
                _Brirolio_DATA.monster_atk_E[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["expert"]["enemy_param"]["attack"]);
                _Brirolio_DATA.monster_def_E[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["expert"]["enemy_param"]["defense"]);
                _Brirolio_DATA.monster_stamina_E[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["expert"]["enemy_param"]["hp"]);
                if (jsondata["new_enemy"]["enemy_info"]["expert"]["skill_list"]["slot_1"].Count != 0)
                {
                    _Brirolio_DATA.monster_skill_1_E[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["expert"]["skill_list"]["slot_1"]["skill_id"];
                    _Brirolio_DATA.monster_skill_level1_E[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["expert"]["skill_list"]["slot_1"]["skill_level"];
                }
                else
                {
                    _Brirolio_DATA.monster_skill_1_E[_MUSIC_DATA.now_select_Music] = "0";
                    _Brirolio_DATA.monster_skill_level1_E[_MUSIC_DATA.now_select_Music] = "0";
                }
                if (jsondata["new_enemy"]["enemy_info"]["expert"]["skill_list"]["slot_2"].Count != 0)
                {
                    _Brirolio_DATA.monster_skill_2_E[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["expert"]["skill_list"]["slot_2"]["skill_id"];
                    _Brirolio_DATA.monster_skill_level2_E[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["expert"]["skill_list"]["slot_2"]["skill_level"];
                }
                else
                {
                    _Brirolio_DATA.monster_skill_2_E[_MUSIC_DATA.now_select_Music] = "0";
                    _Brirolio_DATA.monster_skill_level2_E[_MUSIC_DATA.now_select_Music] = "0";
                }
                if (jsondata["new_enemy"]["enemy_info"]["expert"]["skill_list"]["slot_3"].Count != 0)
                {
                    _Brirolio_DATA.monster_skill_3_E[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["expert"]["skill_list"]["slot_3"]["skill_id"];
                    _Brirolio_DATA.monster_skill_level3_E[_MUSIC_DATA.now_select_Music] = (string)jsondata["new_enemy"]["enemy_info"]["expert"]["skill_list"]["slot_3"]["skill_level"];
                }
                else
                {
                    _Brirolio_DATA.monster_skill_3_E[_MUSIC_DATA.now_select_Music] = "0";
                    _Brirolio_DATA.monster_skill_level3_E[_MUSIC_DATA.now_select_Music] = "0";
                }
            }
        }
        catch
        { }

        // Event data is read only for Event plays, chosen by event_type.
        if (_MUSIC_DATA.now_selet_Mode == "Event")
        {
            switch (_MUSIC_DATA.event_type)
            {
                case "score_match":
                    // These reward fields and brirolio_piece have no try, so a score_match reply
                    // must carry all of them.
                    _MUSIC_DATA.point = int.Parse((string)jsondata["reward"]["point"]);
                    _MUSIC_DATA.total_point = (string)jsondata["reward"]["total_point"];
                    _MUSIC_DATA.ranking = (string)jsondata["reward"]["ranking"];
                    _MUSIC_DATA.next_reward_point = (string)jsondata["reward"]["next_reward_point"];

                    _ResultController.responce_fragment = int.Parse((string)jsondata["reward"]["brirolio_piece"]);
                    //報酬の取得
                    try
                    {
                        // reward_get is set when at least one reward arrived; items keeps each
                        // item_type once, while recipes gets a monster number for every type "4"
                        // entry, duplicates included.
                        if (jsondata["total_event_point_reward"].Count != 0)
                        {
                            _ResultController.reward_get = true;
                        }
                        for (int i = 0; i < jsondata["total_event_point_reward"].Count; i++)
                        {
                            var item_type = (string)jsondata["total_event_point_reward"][i]["item_type"];
                            if (!_ResultController.items.Contains(item_type))
                            {
                                _ResultController.items.Add(item_type);
                            }
                            if (item_type == "4")
                            {
                                _ResultController.recipes.Add((string)jsondata["total_event_point_reward"][i]["monster_number"]);
                            }
                        }
                    }
                    catch { }
                    break;


                case "survival":
                    // survival copies four event_data strings as they are, without parsing.
                    _MUSIC_DATA.entry_flag = (string)jsondata["event_data"]["entry_flg"];
                    _MUSIC_DATA.my_rank = (string)jsondata["event_data"]["my_rank"];
                    _MUSIC_DATA.stay = (string)jsondata["event_data"]["stay"];
                    _MUSIC_DATA.count = (string)jsondata["event_data"]["count"];
                    break;
            }

        }
    }
}
