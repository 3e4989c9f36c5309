using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Runs a play: loads the chart at MUSIC_DATA.now_select_source_path, starts the song once its clip
/// is loaded, spawns each note ahead of its time so it reaches the judge line (z = -7.5) on time,
/// and after "GameOver" opens the result for the mode.
/// </summary>
public class GameController : MonoBehaviour
{
    public Game_Config _Config;
    public MusicManager _MusicManager;
    /// <summary>
    /// One template per note kind, named after the kind: "Single", "Perfect", "HoldStart" (with
    /// HoldLineRenderer and MeshRenderer), "HoldEnd" and "Slide". Each carries a Note and a collider
    /// crossing y = 0.52 in its lane.
    /// </summary>
    public GameObject[] Note_prefabs;
    public GameObject Result;           //通常の結果画面
    public GameObject Battle_Result;    //バトルの結果画面

    private string phase = "Ready";     //Ready → Play → GameOver → Result
    /// <summary>
    /// Song length in seconds: the longer of the clip and the chart, so a short clip does not cut
    /// the chart off. The result opens 2 s after it, like MusicManager's timer.
    /// </summary>
    public float music_length;

    /// <summary>One chart entry: time and end (holds) in seconds, lane 0-4, kind as above, difficulty = the enemy's chance on it.</summary>
    public class Chart_note
    {
        public string kind;
        public double time;
        public double end;
        public int lane;
        public double difficulty;
    }

    private Chart_note[] notes;
    private int next;
    private float offset;               //タイミング調整（秒）
    private float distance = 10.5f;     //ノーツが流れる距離

    void Start()
    {
        notes = JsonMapper.ToObject<Chart_note[]>(Resources.Load<TextAsset>(_Config._MUSIC_DATA.now_select_source_path).text);
        offset = PlayerPrefs.GetInt("timing", 8) / 60f;
        for (int i = 0; i < notes.Length; i++)
        {
            music_length = Mathf.Max(music_length, (float)(notes[i].kind == "HoldStart" ? notes[i].end : notes[i].time) + offset);
        }
        _Config._ScoringManager.Note_Num = notes.Length;
        StartCoroutine(play());
    }

    IEnumerator play()
    {
        // 曲の読み込みを待って再生
        while (_MusicManager.music == 0)
        {
            yield return null;
        }
        music_length = Mathf.Max(music_length, _MusicManager.music);
        _MusicManager.PlayMusicFromStart();
        phase = "Play";
    }

    public void SetPhase(string phase)
    {
        this.phase = phase;
    }

    void Update()
    {
        if (phase == "Ready")
        {
            return;
        }
        float time = _Config._TimeManager.Music_Time;
        float speed = _Config._MUSIC_DATA.now_select_Note_Speed;
        while (next < notes.Length && time >= notes[next].time + offset - distance / speed)
        {
            spawn(notes[next], time, speed);
            next++;
        }
        if (phase == "GameOver" && time >= music_length + 2)
        {
            phase = "Result";
            _Config._Score_DATA.Skill_Count = _Config.Skill_count;
            if (_Config._MUSIC_DATA.now_selet_Mode == "Battle")
            {
                Battle_Result.SetActive(true);
            }
            else
            {
                Result.SetActive(true);
            }
        }
    }

    void spawn(Chart_note chart, float time, float speed)
    {
        GameObject note = make(chart.kind, chart.time, chart, time, speed);
        if (chart.kind == "HoldStart")
        {
            HoldLineRenderer hold = note.GetComponent<HoldLineRenderer>();
            hold._Config = _Config;
            hold.EndPosition = make("HoldEnd", chart.end, chart, time, speed);
        }
    }

    GameObject make(string kind, double chart_time, Chart_note chart, float time, float speed)
    {
        float timing = (float)chart_time + offset;
        GameObject note = Instantiate(System.Array.Find(Note_prefabs, p => p.name == kind), new Vector3(chart.lane - 2, 0.52f, -7.5f + speed * (timing - time)), Quaternion.identity);
        // InputManager は名前で種類を見分ける（Instantiate が付ける "(Clone)" を外す）
        note.name = kind;
        // Note.Start が x に +90 回すので、流れる向きが -z になるよう戻しておく
        note.transform.Rotate(-90, 0, 0);
        // 終点は時刻の目印だけ。ほかは NoteDestroyer がミスにし（tag）、InputManager の Raycast が当たる（layer 8）
        note.tag = kind == "HoldEnd" ? "Untagged" : "Note";
        note.layer = kind == "HoldEnd" ? 0 : 8;
        Note _Note = note.GetComponent<Note>();
        _Note.note_speed = speed;
        _Note.timing = timing;
        _Note.difficulty = (float)chart.difficulty;
        note.SetActive(true);
        return note;
    }
}
