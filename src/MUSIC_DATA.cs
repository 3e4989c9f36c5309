/*
 * One asset shared by the scenes for song selection and play. The NonSerialized fields at the top
 * hold the current choice, and the dictionaries hold stage, song and clear data keyed by id.
 * GameController reads now_select_source_path and now_select_Note_Speed to load and place the
 * chart, and the battle result screen shows now_select_difficult and _Music_Title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CreateAssetMenu lets the editor create an instance of this asset from its Create menu.
/// </summary>
[CreateAssetMenu]
///<summary>
///ステージ・楽曲データと曲選択の状態を保有するクラス。
///辞書はステージ一覧の受信時にAddされるので、すべて初期化しておく。
///</summary>
public class MUSIC_DATA : ScriptableObject
{
    //曲選択の状態
    [System.NonSerialized] public string now_selet_Mode = "Normal";          //Normal/Tune/Battle/Event
    [System.NonSerialized] public string now_select_difficult = "NORMAL";    //NORMAL/HARD/EXPERT/MASTER
    [System.NonSerialized] public string now_select_Music = "1";             //選択中のmusic_id
    [System.NonSerialized] public string now_select_stage_id = "";
    [System.NonSerialized] public string now_select_audio_name = "";
    /// <summary>
    /// GameController loads this path with Resources.Load as a TextAsset and reads its text as a
    /// JSON array of chart notes.
    /// </summary>
    [System.NonSerialized] public string now_select_source_path = "";        //譜面のResourcesパス
    [System.NonSerialized] public string _Music_Title = "";
    /// <summary>
    /// GameController spawns each note distance / speed seconds before its time; at this default,
    /// 10.5 / 5 gives 2.1 s.
    /// </summary>
    [System.NonSerialized] public float now_select_Note_Speed = 5;
    [System.NonSerialized] public int Hight_score;
    [System.NonSerialized] public int loss_stamina;                          //プレイで消費するLife
    [System.NonSerialized] public int counter;
    /// <summary>
    /// Starts at DateTime.MinValue, which is earlier than any real time.
    /// </summary>
    [System.NonSerialized] public DateTime lastAcsses = DateTime.MinValue;   //最後にステージ一覧を取得した時刻

    //ステージ（キーはstage_id）
    public List<string> Music_in_Stage_list = new List<string>();
    /// <summary>
    /// Unity does not serialize Dictionary fields, so these hold data only in memory even without
    /// NonSerialized; the public List&lt;string&gt; fields are serialized with the asset.
    /// </summary>
    public Dictionary<string, int> Stage_purchase = new Dictionary<string, int>();
    public Dictionary<string, string> stage_name = new Dictionary<string, string>();
    public List<string> campaign_kind = new List<string>();

    //楽曲（キーはmusic_id）
    public Dictionary<string, string> Expert_Music_Score_Path = new Dictionary<string, string>();
    public Dictionary<string, string> Hard_Music_Score_Path = new Dictionary<string, string>();
    public Dictionary<string, string> Normal_Music_Score_Path = new Dictionary<string, string>();
    public Dictionary<string, string> Music_Title = new Dictionary<string, string>();
    public Dictionary<string, string> Music_Audio_name = new Dictionary<string, string>();
    public Dictionary<string, string> Music_Demo_Path = new Dictionary<string, string>();
    public Dictionary<string, string> compoer = new Dictionary<string, string>();
    public Dictionary<string, int> Expert_Difficulty = new Dictionary<string, int>();
    public Dictionary<string, int> Hard_difficulty = new Dictionary<string, int>();
    public Dictionary<string, int> Normal_difficulty = new Dictionary<string, int>();
    public Dictionary<string, int> Expert_Hight_Score = new Dictionary<string, int>();
    public Dictionary<string, int> Hard_Hight_Score = new Dictionary<string, int>();
    public Dictionary<string, int> Normal_Hight_Score = new Dictionary<string, int>();

    //クリアフラグ（Tune/Battle）
    public Dictionary<string, int> normal_clear_flag = new Dictionary<string, int>();
    public Dictionary<string, int> hard_clear_flag = new Dictionary<string, int>();
    public Dictionary<string, int> expert_clear_flag = new Dictionary<string, int>();
    //クリアフラグ（Normal）
    public Dictionary<string, int> standard_normal_clear_flag = new Dictionary<string, int>();
    public Dictionary<string, int> standard_hard_clear_flag = new Dictionary<string, int>();
    public Dictionary<string, int> standard_expert_clear_flag = new Dictionary<string, int>();

    //イベント
    [System.NonSerialized] public string eventMusicID = "100";               //イベントのstage_id
    [System.NonSerialized] public string event_id = "";
    [System.NonSerialized] public string event_type = "none";                //score_match/survival/none
    /// <summary>
    /// The event figures are held as strings; point is the only number among them.
    /// </summary>
    [System.NonSerialized] public string total_point = "";
    [System.NonSerialized] public string ranking = "";
    [System.NonSerialized] public string next_reward_point = "";
    [System.NonSerialized] public int point;
    [System.NonSerialized] public string round = "";
    [System.NonSerialized] public string play = "";
    [System.NonSerialized] public string limit = "";
    [System.NonSerialized] public string entry_tate = "";
    [System.NonSerialized] public string result_date = "";
    [System.NonSerialized] public string end_date = "";
    [System.NonSerialized] public string entry_flag = "";
    [System.NonSerialized] public string my_rank = "";
    [System.NonSerialized] public string stay = "";
    [System.NonSerialized] public string count = "";
}
