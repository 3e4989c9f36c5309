/*
 * Handles song selection on the music select screen. Onselect stores the chosen song in the shared
 * _World_Config music data and decides whether the start button is open, locked or a purchase
 * button. It then fills the title, composer and level labels, may start a delayed preview clip,
 * slides in an info panel and finally calls OndifficulteSelect. OndifficulteSelect picks the chart
 * path for the current difficulty and, outside Event mode, copies that song's high score, mission
 * and enemy stats into shared state, with set_items_text formatting the mission line. Event sets
 * eventflag before calling Onselect, so event_setActive switches to the event layout for that one
 * selection. OnClose stops the preview.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Attach_Music : MonoBehaviour
{
    /// <summary>
    /// Shared holder of music data (_MUSIC_DATA), creature data (_Brirolio_DATA), paths, the audio
    /// source and some labels; every method here reads or writes through it.
    /// </summary>
    public World_Config _World_Config;

    private AudioClip Audio;

    public IndexWorld _IndexWorld;
    public set_loss_life _set_loss_life;

    public Text item;

    public Text mission;

    public Text enemy_name;

    public Text reward;

    public Image enemy;

    public SlideInMenu _SlideInMenu;

    [SerializeField]
    private SlideInMenu _survivalSlidein;

    public Text Hight_score_ranking;

    /// <summary>
    /// Key of the selected song, set by Onselect and used to index every per-song dictionary here;
    /// it must be a numeric string because Onselect parses it as an integer.
    /// </summary>
    public string Music_ID;

    /// <summary>
    /// Enumerator of the last preview started, kept so OnClose can stop it; Onselect assigns a
    /// fresh one on each selection of a song that is not hidden.
    /// </summary>
    private IEnumerator coroutine;

    public Text Music_title;

    public Text Music_diff;

    public Text Ranking_Music_title;

    /// <summary>
    /// Labels for the Normal, Hard and Expert level numbers, in that order.
    /// </summary>
    public Text[] difficculties;

    public FixedScrollRect _FixedScrollRect;

    public InfiniteScroll _InfiniteScroll;

	public SwchStartText _SwchStartText;

    public Image Start_image;

    /// <summary>
    /// Index 0 is shown for the open and purchase states, index 1 for the locked state.
    /// </summary>
    public Sprite[] Start_sprites;

    /// <summary>
    /// Set by Event and cleared by the next event_setActive call, so it changes the layout of
    /// exactly one Onselect.
    /// </summary>
    public bool eventflag;
    /// <summary>
    /// Panels that event_setActive hides or shows depending on whether the selection is an event.
    /// </summary>
    public GameObject Label;
    public GameObject Play_hover_image;
    public GameObject Ranking;
    public GameObject Items;
    public GameObject Mode;
    public GameObject EventMode_Button;
    public GameObject HightScore;
    public GameObject NoteSpeed;
    public GameObject Start;
    public setMode _setMode;

    [SerializeField]
    private Text survivalMusicTitle;
    [SerializeField]
    private Text survivalcomposer;
    /// <summary>
    /// Writes the mission line for the current mode and stores the group and value in
    /// _Brirolio_DATA. Groups 0 to 3 insert value into the text, 4 and 5 ignore it, and Battle
    /// prefixes every line with the battle-win requirement. For example, Tune with group 1 and
    /// value 300 shows "300" followed by the combo suffix. An unknown group or a mode other than
    /// Battle or Tune leaves the label unchanged.
    /// </summary>
    private void set_items_text(int grope, int value)
    {
        if (_World_Config._MUSIC_DATA.now_selet_Mode == "Battle")
        {
            switch (grope)
            {
                case 0:
                    mission.text = "バトルに勝利\nスコア" + value + "点以上";
                    break;
                case 1:
                    mission.text = "バトルに勝利\n" + value + "コンボ以上";
                    break;
                case 2:
                    mission.text = "バトルに勝利\nPERFECT率" + value + " %以上";
                    break;
                case 3:
                    mission.text = "バトルに勝利\nMISS" + value + "回以下";
                    break;
                case 4:
                    mission.text = "バトルに勝利\nフルコンボ";
                    break;
                case 5:
                    mission.text = "バトルに勝利\n*レアドロップ";
                    break;
            }
        }
        if (_World_Config._MUSIC_DATA.now_selet_Mode == "Tune")
        {
            switch (grope)
            {
                case 0:
                    mission.text = "スコア" + value + "点以上";
                    break;
                case 1:
                    mission.text = value + "コンボ以上";
                    break;
                case 2:
                    mission.text = "PERFECT率" + value + "%以上";
                    break;
                case 3:
                    mission.text = "MISS" + value + "回以下";
                    break;
                case 4:
                    mission.text = "フルコンボ";
                    break;
                case 5:
                    mission.text = "バトルモードで入手可能";
                    break;
            }
        }
        // Stored whatever the mode or group, including values that no case matched.
        _World_Config._Brirolio_DATA.mission_grope = grope;
        _World_Config._Brirolio_DATA.mission_value = value;
    }

    /// <summary>
    /// Re-applies the stored difficulty so the mission wording, which depends on the mode, is
    /// rebuilt after the mode changes.
    /// </summary>
    public void Onchange_mode()
    {
        OndifficulteSelect(_World_Config._MUSIC_DATA.now_select_difficult);
    }

    /// <summary>
    /// Each known difficulty appends a suffix to that difficulty's base path. In Event mode,
    /// score_match uses the "ev" variant and survival the plain letter. Other modes use the plain
    /// letter and also load the high score, mission and enemy stats. Music_ID must already be set
    /// and present in every dictionary read. An unknown difficulty string changes nothing.
    /// </summary>
    public void OndifficulteSelect(string difficlt)
    {
        switch (difficlt)
        {
            case "NORMAL":
                if(_World_Config._MUSIC_DATA.now_selet_Mode == "Event")
                {
                    switch (_World_Config._MUSIC_DATA.event_type)
                    {
                        case "score_match":
                            // E.g. a base path P gives P + "nev" for a score match and P + "n" for
                            // survival.
                            _World_Config._MUSIC_DATA.now_select_source_path = _World_Config._MUSIC_DATA.Normal_Music_Score_Path[Music_ID] + "nev";
                            break;
                        case "survival":
                            _World_Config._MUSIC_DATA.now_select_source_path = _World_Config._MUSIC_DATA.Normal_Music_Score_Path[Music_ID] + "n";
                            break;
                    }
                    
                }
                else
                {
                    // The high score goes to both labels and is also cached in
                    // _MUSIC_DATA.Hight_score.
                    _World_Config.Hight_score.text = "" + _World_Config._MUSIC_DATA.Normal_Hight_Score[Music_ID];
                    Hight_score_ranking.text = "" + _World_Config._MUSIC_DATA.Normal_Hight_Score[Music_ID];
                    _World_Config._MUSIC_DATA.Hight_score = _World_Config._MUSIC_DATA.Normal_Hight_Score[Music_ID];
                    _World_Config._MUSIC_DATA.now_select_source_path = _World_Config._MUSIC_DATA.Normal_Music_Score_Path[Music_ID] + "n";
                    set_items_text(_World_Config._Brirolio_DATA.mission_grope_N[Music_ID], _World_Config._Brirolio_DATA.mission_value_N[Music_ID]);
                    _World_Config._Brirolio_DATA.Enemy_Level = _World_Config._Brirolio_DATA.monster_Level_N[Music_ID];
                    _World_Config._Brirolio_DATA.Enemy_Attack = _World_Config._Brirolio_DATA.monster_atk_N[Music_ID];
                    _World_Config._Brirolio_DATA.Enemy_Defence = _World_Config._Brirolio_DATA.monster_def_N[Music_ID];
                    _World_Config._Brirolio_DATA.Enemy_Stamina = _World_Config._Brirolio_DATA.monster_stamina_N[Music_ID];
                // The skill lists are replaced with new ones each time. If any lookup throws, such
                // as a missing key, the empty catch drops it and the lists keep only the entries
                // added before the failure. The two lists stay parallel: level entry i belongs to
                // skill entry i.
                try
                {
                    _World_Config._Brirolio_DATA.Enemy_set_skil_list = new List<string>();
                    _World_Config._Brirolio_DATA.Enemy_set_skil_level_list = new List<string>();

                    _World_Config._Brirolio_DATA.Enemy_set_skil_list.Add(_World_Config._Brirolio_DATA.monster_skill_1_N[Music_ID]);
                    _World_Config._Brirolio_DATA.Enemy_set_skil_level_list.Add(_World_Config._Brirolio_DATA.monster_skill_level1_N[Music_ID]);

                    _World_Config._Brirolio_DATA.Enemy_set_skil_list.Add(_World_Config._Brirolio_DATA.monster_skill_2_N[Music_ID]);
                    _World_Config._Brirolio_DATA.Enemy_set_skil_level_list.Add(_World_Config._Brirolio_DATA.monster_skill_level2_N[Music_ID]);

                    _World_Config._Brirolio_DATA.Enemy_set_skil_list.Add(_World_Config._Brirolio_DATA.monster_skill_3_N[Music_ID]);
                    _World_Config._Brirolio_DATA.Enemy_set_skil_level_list.Add(_World_Config._Brirolio_DATA.monster_skill_level3_N[Music_ID]);
                }
                catch
                {
                }
                }
                // Set after the branch, so the choice is recorded in Event mode too, where no
                // score or enemy data is loaded.
                _World_Config._MUSIC_DATA.now_select_difficult = "NORMAL";
                Music_diff.text = "NORMAL";
                // Label colours are RGB bytes divided by 255; here they are 0, 200, 83.
                Music_diff.color = new Color(0f, 200f / 255f, 83f / 255f);
                break;
            case "HARD":
                if (_World_Config._MUSIC_DATA.now_selet_Mode == "Event")
                {
                    switch (_World_Config._MUSIC_DATA.event_type)
                    {
                        case "score_match":
                            _World_Config._MUSIC_DATA.now_select_source_path = _World_Config._MUSIC_DATA.Hard_Music_Score_Path[Music_ID] + "hev";
                            break;
                        case "survival":
                            _World_Config._MUSIC_DATA.now_select_source_path = _World_Config._MUSIC_DATA.Hard_Music_Score_Path[Music_ID] + "h";
                            break;
                    }
                }
                else
                {
                    _World_Config.Hight_score.text = "" + _World_Config._MUSIC_DATA.Hard_Hight_Score[Music_ID];
                    Hight_score_ranking.text = "" + _World_Config._MUSIC_DATA.Hard_Hight_Score[Music_ID];
                    _World_Config._MUSIC_DATA.Hight_score = _World_Config._MUSIC_DATA.Hard_Hight_Score[Music_ID];
                    _World_Config._MUSIC_DATA.now_select_source_path = _World_Config._MUSIC_DATA.Hard_Music_Score_Path[Music_ID] + "h";
                    set_items_text(_World_Config._Brirolio_DATA.mission_grope_H[Music_ID], _World_Config._Brirolio_DATA.mission_value_H[Music_ID]);
                    _World_Config._Brirolio_DATA.Enemy_Level = _World_Config._Brirolio_DATA.monster_Level_H[Music_ID];
                    _World_Config._Brirolio_DATA.Enemy_Attack = _World_Config._Brirolio_DATA.monster_atk_H[Music_ID];
                    _World_Config._Brirolio_DATA.Enemy_Defence = _World_Config._Brirolio_DATA.monster_def_H[Music_ID];
                    _World_Config._Brirolio_DATA.Enemy_Stamina = _World_Config._Brirolio_DATA.monster_stamina_H[Music_ID];
                try
                {
                    _World_Config._Brirolio_DATA.Enemy_set_skil_list = new List<string>();
                    _World_Config._Brirolio_DATA.Enemy_set_skil_level_list = new List<string>();

                    _World_Config._Brirolio_DATA.Enemy_set_skil_list.Add(_World_Config._Brirolio_DATA.monster_skill_1_H[Music_ID]);
                    _World_Config._Brirolio_DATA.Enemy_set_skil_level_list.Add(_World_Config._Brirolio_DATA.monster_skill_level1_H[Music_ID]);

                    _World_Config._Brirolio_DATA.Enemy_set_skil_list.Add(_World_Config._Brirolio_DATA.monster_skill_2_H[Music_ID]);
                    _World_Config._Brirolio_DATA.Enemy_set_skil_level_list.Add(_World_Config._Brirolio_DATA.monster_skill_level2_H[Music_ID]);

                    _World_Config._Brirolio_DATA.Enemy_set_skil_list.Add(_World_Config._Brirolio_DATA.monster_skill_3_H[Music_ID]);
                    _World_Config._Brirolio_DATA.Enemy_set_skil_level_list.Add(_World_Config._Brirolio_DATA.monster_skill_level3_H[Music_ID]);
                }
                catch
                {
                }
                }
                // Same flow as NORMAL, with the Hard dictionaries and the "h" suffix.
                _World_Config._MUSIC_DATA.now_select_difficult = "HARD";
                Music_diff.text = "HARD";
                Music_diff.color = new Color(242f / 255f, 147f / 255f, 18f / 255f);
                break;
            case "EXPERT":
                if (_World_Config._MUSIC_DATA.now_selet_Mode == "Event")
                {
                    switch (_World_Config._MUSIC_DATA.event_type)
                    {
                        case "score_match":
                            _World_Config._MUSIC_DATA.now_select_source_path =
                                _World_Config._MUSIC_DATA.Expert_Music_Score_Path[Music_ID] + "eev";
                            break;
                        case "survival":
                            _World_Config._MUSIC_DATA.now_select_source_path =
                                _World_Config._MUSIC_DATA.Expert_Music_Score_Path[Music_ID] + "e";
                            break;
                    }
                }
                else
                {
                    _World_Config.Hight_score.text =
                        "" + _World_Config._MUSIC_DATA.Expert_Hight_Score[Music_ID];
                    Hight_score_ranking.text =
                        "" + _World_Config._MUSIC_DATA.Expert_Hight_Score[Music_ID];
                    _World_Config._MUSIC_DATA.Hight_score =
                        _World_Config._MUSIC_DATA.Expert_Hight_Score[Music_ID];
                    _World_Config._MUSIC_DATA.now_select_source_path =
                        _World_Config._MUSIC_DATA.Expert_Music_Score_Path[Music_ID] + "e";
                    set_items_text(_World_Config._Brirolio_DATA.mission_grope_E[Music_ID],
                        _World_Config._Brirolio_DATA.mission_value_E[Music_ID]);
                    _World_Config._Brirolio_DATA.Enemy_Level =
                        _World_Config._Brirolio_DATA.monster_Level_E[Music_ID];
                    _World_Config._Brirolio_DATA.Enemy_Attack =
                        _World_Config._Brirolio_DATA.monster_atk_E[Music_ID];
                    _World_Config._Brirolio_DATA.Enemy_Defence =
                        _World_Config._Brirolio_DATA.monster_def_E[Music_ID];
                    _World_Config._Brirolio_DATA.Enemy_Stamina =
                        _World_Config._Brirolio_DATA.monster_stamina_E[Music_ID];
                    try
                    {
                    _World_Config._Brirolio_DATA.Enemy_set_skil_list = new List<string>();
                    _World_Config._Brirolio_DATA.Enemy_set_skil_level_list = new List<string>();

                    _World_Config._Brirolio_DATA.Enemy_set_skil_list.Add(
                            _World_Config._Brirolio_DATA.monster_skill_1_E[Music_ID]);
                        _World_Config._Brirolio_DATA.Enemy_set_skil_level_list.Add(
                            _World_Config._Brirolio_DATA.monster_skill_level1_E[Music_ID]);

                        _World_Config._Brirolio_DATA.Enemy_set_skil_list.Add(
                            _World_Config._Brirolio_DATA.monster_skill_2_E[Music_ID]);
                        _World_Config._Brirolio_DATA.Enemy_set_skil_level_list.Add(
                            _World_Config._Brirolio_DATA.monster_skill_level2_E[Music_ID]);

                        _World_Config._Brirolio_DATA.Enemy_set_skil_list.Add(
                            _World_Config._Brirolio_DATA.monster_skill_3_E[Music_ID]);
                        _World_Config._Brirolio_DATA.Enemy_set_skil_level_list.Add(
                            _World_Config._Brirolio_DATA.monster_skill_level3_E[Music_ID]);
                    }
                    catch
                    {
                    }
                }
                // Same flow as NORMAL, with the Expert dictionaries and the "e" suffix.
                _World_Config._MUSIC_DATA.now_select_difficult = "EXPERT";
                Music_diff.text = "EXPERT";
                Music_diff.color = new Color(255f / 255f, 64f / 255f, 129f / 255f);
                break;
            // In every mode this uses the Expert base path with "mev" and loads no high score,
            // mission or enemy data; the label shares EXPERT's colour.
            case "MASTER":
                _World_Config._MUSIC_DATA.now_select_source_path =
                    _World_Config._MUSIC_DATA.Expert_Music_Score_Path[Music_ID] + "mev";
                _World_Config._MUSIC_DATA.now_select_difficult = "MASTER";
                Music_diff.text = "MASTER";
                Music_diff.color = new Color(255f / 255f, 64f / 255f, 129f / 255f);
                break;
        }
    }

    /// <summary>
    /// event_setActive runs first, so now_selet_Mode is already "Event" or switched back before any
    /// of the mode checks below.
    /// </summary>
    public void Onselect(string ID)
    {
        Music_ID = ID;
        event_setActive();
        // The previous song's key, e.g. ID "7" reads the clear flags of song "6".
        // ID must parse as an integer or Int32.Parse throws.
        var stage = "" + (Int32.Parse(ID) - 1);
        // The open state (mode 0) is the default; the checks below may change it to locked or
        // purchase.
        _SwchStartText.Start_Button_Text.color = new Color(5f / 255f, 156f / 255f, 229f / 255f);
        _SwchStartText.Start_Button_Text.text = "決定";
        _SwchStartText.mode = 0;
        Start_image.sprite = Start_sprites[0];
        // IDs below 100 that are not 1, 6, 11, … open only once the previous song was cleared on
        // any difficulty in either flag set; otherwise the button shows locked (mode 1).
        if (Int32.Parse(ID) % 5 != 1 && Int32.Parse(ID) < 100)
        {
            if (_World_Config._MUSIC_DATA.standard_normal_clear_flag[stage] == 0
                && _World_Config._MUSIC_DATA.standard_hard_clear_flag[stage] == 0
                && _World_Config._MUSIC_DATA.standard_expert_clear_flag[stage] == 0
                && _World_Config._MUSIC_DATA.normal_clear_flag[stage] == 0
                && _World_Config._MUSIC_DATA.hard_clear_flag[stage] == 0
                && _World_Config._MUSIC_DATA.expert_clear_flag[stage] == 0)
            {
                _SwchStartText.Start_Button_Text.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
                _SwchStartText.Start_Button_Text.text = "未開放";
                _SwchStartText.mode = 1;
                Start_image.sprite = Start_sprites[1];
            }
        }

        else if (Int32.Parse(ID) < 100
            && _World_Config._MUSIC_DATA.Stage_purchase["" + (Int32.Parse(ID) / 5 + 1)] != 1)
        {
            _SwchStartText.Start_Button_Text.color = new Color(5f / 255f, 156f / 255f, 229f / 255f);
            _SwchStartText.Start_Button_Text.text = "購入";
            _SwchStartText.mode = 2;
            Start_image.sprite = Start_sprites[0];
        }

        // Song list scrolling is turned off while the panel is open; nothing in this class turns
        // it back on.
        _FixedScrollRect.enabled = false;
        _InfiniteScroll.enabled = false;

        // Selection state is stored before the labels and difficulty data are filled, so later
        // steps read the new song.
        _World_Config._MUSIC_DATA.now_select_stage_id = _IndexWorld.stageID;
        _World_Config._MUSIC_DATA.now_select_audio_name = _World_Config._MUSIC_DATA.Music_Audio_name[Music_ID];
        _World_Config._MUSIC_DATA._Music_Title = _World_Config._MUSIC_DATA.Music_Title[Music_ID];
        _World_Config._MUSIC_DATA.now_select_Music = Music_ID;

        // Multiples of five up to 20, such as 5 or 20, are hidden: every label shows question
        // marks and no preview starts.
        if (Int32.Parse(ID) % 5 == 0 && Int32.Parse(ID) <= 20)
        {
            _World_Config.Compoer.text = "???";
            _World_Config.Music_title.text = "???";
            Music_title.text = "???";
            Ranking_Music_title.text = "???";
            difficculties[0].text = "?";
            difficculties[1].text = "?";
            difficculties[2].text = "?";
        }

        else
        {
            // In Event mode the preview is started only inside the survival check, where the
            // survival case does nothing, so event selections play no preview. Other modes start
            // it.
            coroutine = demo_music();
            if(_World_Config._MUSIC_DATA.now_selet_Mode == "Event")
            {
                if (_World_Config._MUSIC_DATA.event_type == "survival")
                {
                    switch (_World_Config._MUSIC_DATA.event_type)
                    {
                        case "score_match":
                            StartCoroutine(coroutine);
                            break;
                        case "survival":
                            break;
                    }
                }
            }
            else
            {
                StartCoroutine(coroutine);
            }
            
            // Composer and title come from the per-song dictionaries, so Music_ID must be a key in
            // each of them.
            _World_Config.Compoer.text = "" + _World_Config._MUSIC_DATA.compoer[Music_ID];
            _World_Config.Music_title.text = _World_Config._MUSIC_DATA.Music_Title[Music_ID];
            Music_title.text = _World_Config._MUSIC_DATA.Music_Title[Music_ID];
            Ranking_Music_title.text = _World_Config._MUSIC_DATA.Music_Title[Music_ID];

            difficculties[0].text = "" + _World_Config._MUSIC_DATA.Normal_difficulty[Music_ID];
            difficculties[1].text = "" + _World_Config._MUSIC_DATA.Hard_difficulty[Music_ID];
            difficculties[2].text = "" + _World_Config._MUSIC_DATA.Expert_Difficulty[Music_ID];
            // Survival rounds 1 and 2 replace the title with a round label, and round 3 shows the
            // event song's title. Other rounds keep the song title.
            if (_World_Config._MUSIC_DATA.now_selet_Mode == "Event")
            {
                if (_World_Config._MUSIC_DATA.event_type == "survival")
                {
                    switch (_World_Config._MUSIC_DATA.round)
                    {
                        case "1":
                            Music_title.text = "一回戦";
                            break;
                        case "2":
                            Music_title.text = "二回戦";
                            break;
                        case "3":
                            Music_title.text = _World_Config._MUSIC_DATA.Music_Title[_World_Config._MUSIC_DATA.eventMusicID];
                            break;
                    }
                }
            }
        }


        //敵のオトガミ番号と名前を取得
        if(_World_Config._MUSIC_DATA.now_selet_Mode != "Event")
        {
            // Skipped in Event mode; enemy_set copies the event creature into these fields
            // instead.
            _World_Config._Brirolio_DATA.Enemy_Brirolio_Number = _World_Config._Brirolio_DATA.monster_number[Music_ID];
            _World_Config._Brirolio_DATA.Enemy_Brirolio_Name = _World_Config._Brirolio_DATA.monster_name_dic[Music_ID];
        }
        

        //スライドインで楽曲情報表示
        if (_World_Config._MUSIC_DATA.now_selet_Mode == "Event")
        {
            switch (_World_Config._MUSIC_DATA.event_type)
            {
                case "score_match":
                    _SlideInMenu.SlideInVertical();
                    break;

                case "survival":
                    _survivalSlidein.SlideInVertical();
                    break;
            }
        }
        else
        {
            _SlideInMenu.SlideInVertical();
        }

        _setMode.OnselectMusic();
        _set_loss_life.set_tune();
        // Runs last so paths, score and enemy data use the new Music_ID; because it reuses the
        // stored difficulty, switching songs keeps the player's choice.
        OndifficulteSelect(_World_Config._MUSIC_DATA.now_select_difficult);
    }

    /// <summary>
    /// Marks the coming selection as an event and selects eventMusicID. For survival it first
    /// forces EXPERT, so the OndifficulteSelect inside Onselect loads the Expert chart. The round
    /// labels repeat Onselect's logic but go to the survival panel.
    /// </summary>
    public void Event()
    {
        eventflag = true;
        if (_World_Config._MUSIC_DATA.event_type == "survival")
        {
            _World_Config._MUSIC_DATA.now_select_difficult = "EXPERT";
            switch (_World_Config._MUSIC_DATA.round)
            {
                case "1":
                    survivalMusicTitle.text = "一回戦";
                    break;

                case "2":
                    survivalMusicTitle.text = "二回戦";
                    break;
                
                case "3":
                    survivalMusicTitle.text = _World_Config._MUSIC_DATA.Music_Title[_World_Config._MUSIC_DATA.eventMusicID];
                    break;
            }
            survivalcomposer.text = _World_Config._MUSIC_DATA.compoer[_World_Config._MUSIC_DATA.eventMusicID];
        }
        Onselect(_World_Config._MUSIC_DATA.eventMusicID);
    }

    /// <summary>
    /// With eventflag set, this hides the normal panels, shows the event button, moves NoteSpeed to
    /// x = -200, sets the mode to "Event" and clears the flag. Otherwise it shows the panels again,
    /// moves NoteSpeed to x = 100 and turns an "Event" mode back into "Normal", leaving other modes
    /// unchanged.
    /// </summary>
    void event_setActive()
    {
        if (eventflag)
        {
            Label.SetActive(false);
            Play_hover_image.SetActive(false);
            Ranking.SetActive(false);
            Items.SetActive(false);
            Mode.SetActive(false);
            HightScore.SetActive(false);
            EventMode_Button.SetActive(true);
            NoteSpeed.transform.localPosition = new Vector3(-200, -363, 0);
            _World_Config._MUSIC_DATA.now_selet_Mode = "Event";
            eventflag = false;
        }
        else
        {
            Label.SetActive(true);
            Play_hover_image.SetActive(true);
            Mode.SetActive(true);
            EventMode_Button.SetActive(false);
            HightScore.SetActive(true);
            NoteSpeed.transform.localPosition = new Vector3(100, -363, 0);
            if (_World_Config._MUSIC_DATA.now_selet_Mode == "Event")
            {
                _World_Config._MUSIC_DATA.now_selet_Mode = "Normal";
            }
        }
    }

    /// <summary>
    /// In Event mode this copies the event creature into the enemy fields. Otherwise it loads the
    /// creature icon from an asset bundle and fills the reward labels.
    /// </summary>
    public void enemy_set()
    {
        //AssetBundleを利用してオトガミを表示
        if (_World_Config._MUSIC_DATA.now_selet_Mode == "Event")
        {
            _World_Config._Brirolio_DATA.Enemy_Brirolio_Number = _World_Config._Brirolio_DATA.Event_Brirolio_Number;
            _World_Config._Brirolio_DATA.Enemy_Brirolio_Name = _World_Config._Brirolio_DATA.Event_Brirolio_name;
        }
        else
        {
            // The bundle path is the icon folder plus the monster number; for example, number 12
            // gives Tex_Brirolio_Icon + "12", and the same number is also passed as a string.
            AssetBundleCachingLoad.CallLoadSprite(enemy,
                _World_Config._PATH_DATA.Tex_Brirolio_Icon + _World_Config._Brirolio_DATA.monster_number[Music_ID], "" + _World_Config._Brirolio_DATA.monster_number[Music_ID], 0, this);
            enemy_name.text = _World_Config._MUSIC_DATA.now_selet_Mode + " - クリア報酬";
            reward.text = _World_Config._Brirolio_DATA.monster_name_dic[Music_ID] + "の楽譜";
        }
    }

    /// <summary>
    /// Waits half a second, loads the clip asynchronously from Resources and plays it on the shared
    /// AudioSource. If nothing loads as an AudioClip, the as-cast sets the clip to null.
    /// </summary>
    private IEnumerator demo_music()
    {
                //少し待ってから開始
                        yield return new WaitForSeconds(0.5f);
        ResourceRequest Audio = Resources.LoadAsync<AudioClip>(_World_Config._MUSIC_DATA.Music_Demo_Path[Music_ID]);
        // Each yield waits one frame before checking the request again.
        while (!Audio.isDone)
        {
            yield return 0;
        }
        _World_Config._AudioSource.clip = Audio.asset as AudioClip;
        _World_Config._AudioSource.Play();
    }

    /// <summary>
    /// Stops the preview, also while it is still in its delay or loading.
    /// </summary>
    public void OnClose()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        if (_World_Config._AudioSource.isPlaying)
        {
            _World_Config._AudioSource.Stop();
        }
    }
}
