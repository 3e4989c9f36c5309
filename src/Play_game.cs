/*
 * Starts a song when the start button is pressed. A tutorial movie runs instead of the song the
 * first time a non-Battle mode is started, and again the first time Battle mode is started; each
 * time is recorded as a flag in saved JSON. After that the method picks the formation slot, checks
 * stamina and, when enough remains, locks the start buttons, spends stamina and sets up the enemy.
 * It then copies the slot's stats into _Brirolio_DATA.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Start-song handler: plays first-run tutorial movies, then checks and spends stamina and copies
/// the chosen slot's stats into _Brirolio_DATA.
/// </summary>
public class Play_game : MonoBehaviour
{
    public StaminaController _StaminaController;
    public Cheack_Stamina _Cheack_Stamina;
    public Attach_Music _Attach_Music;
    public set_Organization_Brirolio _set_Organization_Brirolio;
    public Tutorial _Tutorial;

    [SerializeField] private User_DATA _User_DATA;
    [SerializeField] private SetBattoleStatus _SetBattoleStatus;
    public Brirolio_DATA _Brirolio_DATA;
    public PATH_DATA _PATH_DATA;
    public MUSIC_DATA _MUSIC_DATA;
    [SerializeField] private Button StartButton;
    [SerializeField] private Button StartBattleButton;
    public void Onclick()
    {
        string json_data = Save_Json.FileLoad("tutorial");
        JsonData jso = JsonMapper.ToObject(json_data);
        // The flag is saved as true before the movie plays, so the next press skips this branch.
        // play_movie must be a JSON array.
        if (!(bool)jso["play_movie"][0]&&_MUSIC_DATA.now_selet_Mode!="Battle")
        {
            jso["play_movie"][0] = true;
            Save_Json.FileWrite("tutorial", JsonMapper.ToJson(jso));
            _Tutorial.movie_tutorial();
            return;
        }

        // The empty catch swallows any failure to read or parse Tutorial_ver2, or a missing
        // play_battle key, and the song start simply continues.
        try
        {
            //チュートリアル開始時、処理開始。
            string json_data_ver2 = Save_Json.FileLoad("Tutorial_ver2");
            JsonData jso_ver2 = JsonMapper.ToObject(json_data_ver2);
            //チュートリアルフラグがfalseなら処理開始。
            if (!(bool)jso_ver2["play_battle"][0] && _MUSIC_DATA.now_selet_Mode == "Battle")
            {
                //チュートリアルフラグを折る。
                jso_ver2["play_battle"][0] = true;
                Save_Json.FileWrite("Tutorial_ver2", JsonMapper.ToJson(jso_ver2));
                _Tutorial.movie_tutorial_battle();
                return;
            }
        }
        catch
        {
        }




        // In Battle mode, the slot shown in the battle selector (index_esc, kept by
        // SetBattoleStatus.ChangeBrirolio) replaces the org_id set by the formation screen.
        if (_MUSIC_DATA.now_selet_Mode == "Battle")
        {
        _set_Organization_Brirolio.org_id = _SetBattoleStatus.index_esc;
        }


        // An empty slot holds the literal string "null", not a null reference, and starting is
        // refused for it.
        if (_set_Organization_Brirolio.brirolio_id[_set_Organization_Brirolio.org_id] == "null")
        {
            return;
        }

        _Cheack_Stamina.cheack_Stamina();
        
        // There is no else branch, so with too little stamina the buttons stay enabled and nothing
        // changes.
        if (_User_DATA.stamina >= _MUSIC_DATA.loss_stamina)
        {
            // Both buttons are disabled before stamina is consumed, so further taps are ignored
            // once it has been spent.
            StartButton.interactable = false;
            StartBattleButton.interactable = false;
            _StaminaController.consume_stamina();

            _Attach_Music.enemy_set();
            //第一音符の役者情報を読み出す
            _Brirolio_DATA.My_Brirolio_Number = _set_Organization_Brirolio.brirolio_number[_set_Organization_Brirolio.org_id];
            // Example: brirolio_rank "2" gives "sprite_frame_2", the same naming that
            // SetBattoleStatus.init uses.
            _Brirolio_DATA.My_Icon_Frame_name = "sprite_frame_"+_set_Organization_Brirolio.brirolio_rank[_set_Organization_Brirolio.org_id];
            _Brirolio_DATA.My_Brirolio_ID = _set_Organization_Brirolio.brirolio_id[_set_Organization_Brirolio.org_id];
            // These stat strings must be integer text, because int.Parse throws otherwise, and by
            // then stamina has already been spent.
            _Brirolio_DATA.My_Stamina = int.Parse(_set_Organization_Brirolio.brirolio_hp[_set_Organization_Brirolio.org_id]);
            _Brirolio_DATA.My_Attack = int.Parse(_set_Organization_Brirolio.brirolio_attak[_set_Organization_Brirolio.org_id]);
            _Brirolio_DATA.My_Defence = int.Parse(_set_Organization_Brirolio.brirolio_defense[_set_Organization_Brirolio.org_id]);
            _Brirolio_DATA.My_Brirolio_Name = _set_Organization_Brirolio.brirolio_name[_set_Organization_Brirolio.org_id];
            _Brirolio_DATA.Brirolio_Level = int.Parse(_set_Organization_Brirolio.brirolio_cur_lv[_set_Organization_Brirolio.org_id]);
            _Brirolio_DATA.experience = int.Parse(_set_Organization_Brirolio.brirolio_cur_exp[_set_Organization_Brirolio.org_id]);
            _Brirolio_DATA.max_experience = int.Parse(_set_Organization_Brirolio.brirolio_next_exp[_set_Organization_Brirolio.org_id]);
            
            // Fresh empty lists are set first, so if the skill lookups below throw, the play scene
            // gets no skills instead of the previous slot's.
            _Brirolio_DATA.My_set_skil_list = new System.Collections.Generic.List<string>();
            _Brirolio_DATA.My_set_skil_level_list = new System.Collections.Generic.List<string>();

            try
            {

                _Brirolio_DATA.My_set_skil_list = _set_Organization_Brirolio.brirolio_skill_id[_set_Organization_Brirolio.org_id];
                _Brirolio_DATA.My_set_skil_level_list = _set_Organization_Brirolio.brirolio_skill_level[_set_Organization_Brirolio.org_id];

            }
            catch
            {

            }
}
    }
}
