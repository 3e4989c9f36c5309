/*
 * Sends the result of a finished song to the game server and applies the reply to the shared data
 * components. Start sets win from the player's share of the combined battle score. In Battle mode
 * it also evaluates the mission into _Score_DATA.capture and shows the mission text and clear
 * marker, and in every mode it then calls post_make. post_make builds the form, and StartPost runs
 * Postrequests.Post as a nested coroutine; only a reply that parses as JSON reaches set_parametor.
 * set_parametor writes rewards, stamina, clear flags, recipe, partner and next-enemy data, then
 * StartPost fades the loading screen and calls dilay(0f).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Facebook.Unity;
using UnityEngine.UI;
using Firebase;
using Firebase.Messaging;
using UnityEngine.Networking;

public class Battle_Result_PostReqest : MonoBehaviour {

    public MUSIC_DATA _MUSIC_DATA;
    public Score_DATA _Score_DATA;
    public User_DATA _User_DATA;
    public PATH_DATA _PATH_DATA;
    public Brirolio_DATA _Brirolio_DATA;
    public Brirolio_Score_DATA _Brirolio_Score_DATA;
    public Update_orgBrirolio _Update_orgBrirolio;
    public SelectPost _SelectPost;
    public Battle_ResultController _ResultController;
    /// <summary>
    /// Its Post coroutine yields the response text only when the request succeeds, so StartPost can
    /// tell success from failure by what Current holds.
    /// </summary>
    public Postrequests post;
    public LoadingAnimation _LoadingAnimation;
    public GameObject nowLoading;
    public Text Mission_Text;
    /// <summary>
    /// clear[0] is shown when the mission was captured and clear[1] otherwise, so Battle mode needs
    /// both elements assigned.
    /// </summary>
    public GameObject[] clear;
    /// <summary>
    /// 1 when the player's battle score is more than half of both scores together, else 0; it is
    /// sent as the win field and gates the clear flags in set_parametor.
    /// </summary>
    int win;
    // Use this for initialization
    void Start () {
        // A score of exactly half the total counts as a loss. Mission group 5 in chack_capture
        // uses this same comparison.
        if (_Score_DATA.battle_My_Score / (_Score_DATA.battle_My_Score + _Score_DATA.battle_Enemy_Score) > 0.5f) {
            win = 1;
        } else {
            win = 0;
        }
        // chack_capture must run before the display below because the clear marker reads the
        // capture value it writes. Outside Battle mode, capture is not recomputed and post_make
        // sends whatever value _Score_DATA already holds.
        if (_MUSIC_DATA.now_selet_Mode == "Battle") {
            chack_capture();
        }
        if (_MUSIC_DATA.now_selet_Mode == "Battle") {
            // Group 0 is a minimum score, 1 a minimum combo, 2 a minimum PERFECT percentage, 3 a
            // maximum MISS count, 4 a full combo and 5 winning the battle; any other group leaves
            // the text as it was.
            switch (_Brirolio_DATA.mission_grope) {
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
                    Mission_Text.text = "バトルに勝利";
                    break;
            }
            if (_Score_DATA.capture == 1) {
                clear[0].SetActive(true);
            } else {
                clear[1].SetActive(true);
            }
        }
        // Runs in every mode, so a result is posted even when no mission was evaluated.
        post_make();
	}

    /// <summary>
    /// Resets capture to 0 and sets it to 1 only when the condition for the current mission group
    /// holds against mission_value. A group outside 0 to 5 leaves capture at 0.
    /// </summary>
    private void chack_capture(){
        _Score_DATA.capture = 0;
        switch(_Brirolio_DATA.mission_grope){
            case 0:
                if(_Score_DATA.My_Score >= _Brirolio_DATA.mission_value){
                    _Score_DATA.capture = 1;
                }
                break;
            case 1:
                if (_Score_DATA.Max_Combo >= _Brirolio_DATA.mission_value){
                    _Score_DATA.capture = 1;
            }
                break;
            case 2:
                // The perfect rate is index 0 as a percentage of the sum of all judgement counts.
                // Example: counts 90, 5, 3, 1, 1 sum to 100, giving 90, which passes a
                // mission_value of 85.
                float need_count = 0;
                for (int i = 0; i < _Score_DATA.My_Decision_Count.Length; i++){
                    need_count += _Score_DATA.My_Decision_Count[i];
                }
                if ((_Score_DATA.My_Decision_Count[0]*100f) / need_count >= _Brirolio_DATA.mission_value){
                    _Score_DATA.capture = 1;
                }
                break;
            case 3:
                // Group 3, shown as a MISS limit, compares index 4 of the judgement counts and
                // passes when it is at or below mission_value.
                if (_Score_DATA.My_Decision_Count[4] <= _Brirolio_DATA.mission_value){
                    _Score_DATA.capture = 1;
                }
                break;
            case 4:
                // A full combo requires indices 2, 3 and 4 of the judgement counts to be zero;
                // indices 0 and 1 may hold any value.
                if (_Score_DATA.My_Decision_Count[2] == 0 && _Score_DATA.My_Decision_Count[3] == 0 && _Score_DATA.My_Decision_Count[4] == 0){
                    _Score_DATA.capture = 1;
                }
                break;
            case 5:
                // Same comparison as win in Start, so this mission is captured exactly when win is
                // 1.
                if(_Score_DATA.battle_My_Score / (_Score_DATA.battle_My_Score + _Score_DATA.battle_Enemy_Score) > 0.5f){
                    _Score_DATA.capture = 1;
                }
                break;
        }
    }

    /// <summary>
    /// Builds the battle result form from the shared data components, using the win and capture
    /// values already set by Start, and hands the encoded bytes to StartPost.
    /// </summary>
    public void post_make(){
        _SelectPost.last_post = 33;
        WWWForm form = new WWWForm();
        string url = "https://game-server.example/music/result/battle";
        form.AddField("stage_id", _MUSIC_DATA.now_select_stage_id);
        form.AddField("music_id", _MUSIC_DATA.now_select_Music);
        form.AddField("monster_id", _Brirolio_DATA.My_Brirolio_ID);
        // NORMAL, HARD, EXPERT and MASTER map to rank 0 to 3; any other difficulty name adds no
        // rank field.
        switch (_MUSIC_DATA.now_select_difficult){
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
        form.AddField("win", win);
        form.AddField("capture", _Score_DATA.capture);
        form.AddField("monster_number", _Brirolio_DATA.Enemy_Brirolio_Number);
        form.AddField("score", "" + _Score_DATA.My_Score);

        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData,url));
    }


    /// <summary>
    /// Shows nowLoading, waits for Postrequests.Post to finish, then reads its last yielded value
    /// as the response body.
    /// </summary>
    IEnumerator StartPost(byte[] rawData,string url){
        nowLoading.SetActive(true);
        // The enumerator is kept in a variable so that its Current can be read after the coroutine
        // ends; on success, Post's last yield is the response text.
        IEnumerator Post_Corutine = post.Post(rawData, url);
        Coroutine coroutine = StartCoroutine(Post_Corutine);
        // Yielding the Coroutine suspends this method until Post has run to its end, including an
        // early yield break.
        yield return coroutine;
        JsonData jsondata;
        try {
            // Post yields nothing on timeout, HTTP error or a nonzero result, so Current is not a
            // JSON string. Parsing then fails, nowLoading is hidden and the retry popup is left to
            // handle it.
            jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
        }
        catch {
            nowLoading.SetActive(false);
            yield break;
        }
        // An exception from set_parametor ends this coroutine here, so hiding the indicator,
        // fading and dilay run only after every required field has been applied.
        set_parametor(jsondata);
        nowLoading.SetActive(false);
        _LoadingAnimation.FadeOut();
        _ResultController.dilay(0f);
    }

    /// <summary>
    /// Reply values are JSON strings, cast to string and parsed as int. The six reward fields and
    /// the new_enemy Count check are outside any try, so a missing key there throws back to
    /// StartPost. The optional sections sit in try blocks, and writes done before a failing field
    /// remain.
    /// </summary>
    void set_parametor(JsonData jsondata){
      
        _ResultController.responce_rank = int.Parse((string)jsondata["reward"]["rank"]);
        _ResultController.responce_money = int.Parse((string)jsondata["reward"]["money"]);
        _ResultController.responce_get_experinece = int.Parse((string)jsondata["reward"]["get_experience"]);
        _ResultController.responce_experinece = int.Parse((string)jsondata["reward"]["experience"]);
        _ResultController.responce_experinece_next = int.Parse((string)jsondata["reward"]["experience_next"]);
        _ResultController.responce_life = int.Parse((string)jsondata["reward"]["life"]);
        // high_score is stored in the table for the current difficulty and in Hight_score. MASTER
        // has no table here, so it changes only Hight_score. If the field is missing, the
        // exception is swallowed and nothing more in this block is written.
        try {
            switch (_MUSIC_DATA.now_select_difficult){
                case "NORMAL":
                    _MUSIC_DATA.Normal_Hight_Score[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["reward"]["high_score"]);
                    break;
                case "HARD":
                    _MUSIC_DATA.Hard_Hight_Score[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["reward"]["high_score"]);
                    break;
                case "EXPERT":
                    _MUSIC_DATA.Expert_Hight_Score[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["reward"]["high_score"]);
                    break;
            }
            _MUSIC_DATA.Hight_score = int.Parse((string)jsondata["reward"]["high_score"]);
        } catch {
        }
        // Each life granted adds one to max_stamina and lifts stamina to the new maximum. Example:
        // life 2, max 10, stamina 4 gives max 11 and stamina 11, then max 12 and stamina 12. A
        // life of 0 or less changes nothing.
        for (int i = 0; i < _ResultController.responce_life; i++){
            _User_DATA.max_stamina++;
            if (_User_DATA.stamina < _User_DATA.max_stamina){
                _User_DATA.stamina = _User_DATA.max_stamina;
            }
        }
        // Stores the total experience, as text, in a one-entry JSON object written under the name
        // exp.
        Dictionary<string, string> BattleJson = new Dictionary<string, string> { 
            { "exp", "" + _ResultController.responce_experinece }
        };
        string save_info_param = JsonMapper.ToJson(BattleJson);
        Save_Json.FileWrite("exp", save_info_param);

        // Clear flags are set only for a Battle win on NORMAL, HARD or EXPERT; MASTER sets none.
        if (_MUSIC_DATA.now_selet_Mode == "Battle" && win == 1){
            switch (_MUSIC_DATA.now_select_difficult){
                case "NORMAL":
                    _MUSIC_DATA.normal_clear_flag[_MUSIC_DATA.now_select_Music] = 1;
                    break;
                case "HARD":
                    _MUSIC_DATA.hard_clear_flag[_MUSIC_DATA.now_select_Music] = 1;
                    break;
                case "EXPERT":
                    _MUSIC_DATA.expert_clear_flag[_MUSIC_DATA.now_select_Music] = 1;
                    break;
            }
        }
        try {
            // sort_brirolio_id is a plain list, so the same recipe can be added more than once,
            // while the dictionaries keep their first value.
            _Brirolio_Score_DATA.sort_brirolio_id.Add((string)jsondata["recipe_info"]["recipe_id"]);
            _Brirolio_Score_DATA.monster_number.AddIfNotExists<string,int>((string)jsondata["recipe_info"]["recipe_id"],int.Parse((string)jsondata["recipe_info"]["monster_number"]));
            _Brirolio_Score_DATA.recipe_name.AddIfNotExists<string, string>((string)jsondata["recipe_info"]["recipe_id"], _Brirolio_DATA.Enemy_Brirolio_Name);
            _Brirolio_Score_DATA.rank.AddIfNotExists<string, int>((string)jsondata["recipe_info"]["recipe_id"],int.Parse((string)jsondata["recipe_info"]["rank"]));
            _Brirolio_Score_DATA.cost.AddIfNotExists<string, int>((string)jsondata["recipe_info"]["recipe_id"], int.Parse((string)jsondata["recipe_info"]["cost"]));
            // The recipe's monster number becomes recipe_number, and the piece count from reward
            // becomes responce_fragment.
            _ResultController.recipe_number = (string)jsondata["recipe_info"]["monster_number"];
            _ResultController.responce_fragment =int.Parse((string)jsondata["reward"]["brirolio_piece"]);
            // Sets encount for the recipe's monster number to 1 through the indexer; if that
            // assignment throws, AddIfNotExists adds the entry instead.
            try {
                _Brirolio_DATA.encount[(string)jsondata["recipe_info"]["monster_number"]] = 1;
            } catch {
                _Brirolio_DATA.encount.AddIfNotExists<string, int>((string)jsondata["recipe_info"]["monster_number"],  1);
            }
        } catch {
            // Reached when recipe_info is absent or any step above throws. Battle mode still reads
            // the piece count, and writes made before the failure stay in place.
            if (_MUSIC_DATA.now_selet_Mode == "Battle") {
                _ResultController.responce_fragment = int.Parse((string)jsondata["reward"]["brirolio_piece"]);
            }
        }
        // _Update_orgBrirolio.post_make runs only after all five partner values parse; a missing
        // partner_info skips it with no other effect.
        try {
            _ResultController.responce_Brirolio_get_experinece = int.Parse((string)jsondata["partner_info"]["get_experience"]);
            _ResultController.responce_Brirolio_experinece = int.Parse((string)jsondata["partner_info"]["experience"]);
            _ResultController.responce_Brirolio_experinece_next = int.Parse((string)jsondata["partner_info"]["next_experience"]);
            _ResultController.responce_Brirolio_level = int.Parse((string)jsondata["partner_info"]["level"]);
            _ResultController.responce_Brirolio_level_delta = int.Parse((string)jsondata["partner_info"]["level_delta"]);
            _Update_orgBrirolio.post_make();
        } catch {
        }
        try {
            // Because this block runs later, these per-difficulty scores replace the ones written
            // from reward.high_score above. Every value is indexed by the current music, and an
            // exception stops the block at the failing field.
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
            // Same indexer-then-AddIfNotExists pattern as for the recipe, here with the encount
            // value taken from the reply.
            try {
                _Brirolio_DATA.encount[(string)jsondata["new_enemy"]["enemy_info"]["monster_number"]] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["encount"]);
            } catch {
                _Brirolio_DATA.encount.AddIfNotExists<string,int>((string)jsondata["new_enemy"]["enemy_info"]["monster_number"],int.Parse((string)jsondata["new_enemy"]["enemy_info"]["encount"]));
            }
        } catch {
        }
        // new_enemy must be present because its Count is read outside any try. A non-empty
        // new_enemy must also carry stats and skill lists under enemy_info for normal, hard and
        // expert, which are stored with the suffixes N, H and E.
        if (jsondata["new_enemy"].Count != 0)
        {
            _Brirolio_DATA.monster_atk_N[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["normal"]["enemy_param"]["attack"]);
            _Brirolio_DATA.monster_def_N[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["normal"]["enemy_param"]["defense"]);
            _Brirolio_DATA.monster_stamina_N[_MUSIC_DATA.now_select_Music] = int.Parse((string)jsondata["new_enemy"]["enemy_info"]["normal"]["enemy_param"]["hp"]);
            // A slot with no entries stores "0" as both skill id and level, so the value left from
            // the previous enemy for this music is overwritten.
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

            // Hard stats and skill slots follow the same pattern as normal, including "0" for
            // empty slots.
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
            // Expert follows the same pattern, completing all three difficulties for the current
            // music.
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
}
