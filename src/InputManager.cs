/*
 * Turns touches on the lower half of the screen, or the d, f, g, j and k keys in the editor, into
 * a ray along +z at the touched lane's x. The first note the ray hits goes to NoteDecison, which
 * picks a timing check by the note object's name. The checks compare the note's time with the
 * music time against cumulative windows from dicision, report a level to ScoringManager, play a
 * pooled effect and deactivate the note. Hold notes carry their state between frames in
 * Note.touch_flag. Each frame the touched lanes' cursor effects are lit and the others are
 * switched off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Supplies the music clock, the scoring manager, the per-level window widths in frames and the
    /// selected note speed.
    /// </summary>
    public Game_Config _Config;
    public GameObject Destroyer;
    private AudioSource _AudioSource;
    public AudioClip Clap;

    /// <summary>
    /// One cursor per lane, at index lane x + 2, so lanes at x -2 to 2 use entries 0 to 4.
    /// </summary>
    public GameObject[] cursor_effects;

    /// <summary>
    /// Rebuilt as {0, 1, 2, 3, 4} on each tap or click frame; lanes lit that frame are removed, and
    /// whatever remains is switched off.
    /// </summary>
    private List<int> lis;

    private int soundId1;

    // 以降テスト用
    public Text test;

    public Enemy _Enemy;

    /// <summary>
    /// 256 is bit 8, the same layer as Began_Layer_Mask; every raycast here uses this mask.
    /// </summary>
    private int layerMask = 256;
    /// <summary>
    /// Windows in _Config.decision are counted in frames at 60 fps, and multiplying by this turns
    /// them into seconds, e.g. 3 frames gives 0.05 s.
    /// </summary>
    private float frame_time = 1.0f / 60.0f;

    [SerializeField]
    private List<effectlist> Effects = new List<effectlist>();
    // holdエフェクトリスト
    public List<hold_effectlist> holde_effect = new List<hold_effectlist>();

    // ==========================================
    //  レイヤーマスク
    // ------------------------------------------
    private int Began_Layer_Mask = 1 << 8;                 // Began時
    private int Stationary_Layer_Mask = 1 << 9;            // Stationary時
    private int Hold_Layer_Mask = 1 << 10;                 // HoldNote確認用
    // ==========================================

    private float ray_long;         // Rayの長さ
    private float ray_start_position_z;     // Rayの開始位置

    /// <summary>
    /// Taken modulo 3, so each level's effect list needs at least three particle systems, and hits
    /// cycle through them.
    /// </summary>
    private int effect_last_play = 0;       // 最後に出力したエフェクト
    /// <summary>
    /// One counter per hold slot (0 and 1), taken modulo 8 against the matching hold_effectlist,
    /// which therefore needs at least eight entries.
    /// </summary>
    private int[] holde_last_play = new int[2] { 0, 0 };    // 最後に出力したHoldエフェクト
    public float z_pos = (float)3.199;

    /// <summary>
    /// Effects holds one of these per judgement level 1 to 4, at Effects[level - 1].
    /// </summary>
    [Serializable]
    public class effectlist
    {
        // lineエフェクトの親
        public List<ParticleSystem> Effect = new List<ParticleSystem>();

        public effectlist(List<ParticleSystem> effect)
        {
            this.Effect = effect;
        }
    }

    [Serializable]
    public class hold_effectlist
    {
        // holdエフェクトの親
        public List<ParticleSystem> Hold_Effect = new List<ParticleSystem>();

        public hold_effectlist(List<ParticleSystem> hold_effect)
        {
            this.Hold_Effect = hold_effect;
        }
    }
    /// <summary>
    /// Tries levels 1 to 4 in turn and takes the first window that contains the error, so the
    /// tightest matching level is scored, as level - 1. With decision {2, 2, 3, 3}, an error of
    /// 0.05 s fails level 1 (2/60 ≈ 0.033 s) and passes level 2 (4/60 ≈ 0.067 s), so it scores 1.
    /// An error beyond the level-4 window does nothing: the note stays active and unscored.
    /// </summary>
    private void timingcheck_single(GameObject note, Note _Note)
    {
        float timing_diff = Mathf.Abs(_Note.timing - _Config._TimeManager.Music_Time);

        //　誤差を測定計算
        test.text = (_Note.timing - _Config._TimeManager.Music_Time).ToString();

        for (int level = 1; level <= 4; level++)
        {
            if (timing_diff <= dicision(level) * frame_time)
            {
                Effects[level - 1].Effect[effect_last_play % 3].gameObject.SetActive(true);
                Effects[level - 1].Effect[effect_last_play % 3].transform.position = new Vector3((float)note.transform.position.x, (float)0.52, -7.5f);
                Effects[level - 1].Effect[effect_last_play % 3].Play(true);
                effect_last_play++;
                _Config._ScoringManager.scoring(level - 1, _Note.difficulty);
                note.SetActive(false);
                return;
            }
        }
    }

    /// <summary>
    /// Only the level-1 window counts; any other tap on the note scores level 4 and removes the
    /// note, so it cannot be tried again.
    /// </summary>
    private void timingcheck_perfect(GameObject note, Note _Note)
    {
        float timing_diff = Mathf.Abs(_Note.timing - _Config._TimeManager.Music_Time);

        //　誤差を測定計算
        test.text = (_Note.timing - _Config._TimeManager.Music_Time).ToString();

        if (timing_diff <= dicision(1) * frame_time)
        {
            Effects[0].Effect[effect_last_play % 3].gameObject.SetActive(true);
            Effects[0].Effect[effect_last_play % 3].transform.position = new Vector3((float)note.transform.position.x, (float)0.52, -7.5f);
            Effects[0].Effect[effect_last_play % 3].Play(true);
            effect_last_play++;
            _Config._ScoringManager.scoring(0, _Note.difficulty);
            note.SetActive(false);
            return;
        }
        _Config._ScoringManager.scoring(4, _Note.difficulty);
        note.SetActive(false);
    }

    /// <summary>
    /// touch_count picks the hold effect slot. A press inside a doubled window sets touch_flag and
    /// plays the hit effect, but scores nothing. While the note is held, Stationary and Moved keep
    /// a hold effect running. The release is judged against the end note's time, also with doubled
    /// windows, and it is the only step that scores.
    /// </summary>
    private void timingcheck_Holde(GameObject note, Note _Note, TouchPhase touchphase, int touch_count)
    {
        bool TRUE = true;

        // Only slots 0 and 1 have hold effects, so a third touch or more shares slot 1.
        if (touch_count > 1) touch_count = 1;   //タッチは三箇所以上は見ない

        // A new note's flag is null and passes; false marks a dropped hold, which no phase judges
        // again. The Began branch below returns once the flag is set.
        if (_Note.touch_flag == false)
        {
            return;
        }

        float timing_diff = Mathf.Abs(_Note.timing - _Config._TimeManager.Music_Time);

        switch (touchphase)
        {
            case TouchPhase.Began:
                if (_Note.touch_flag == TRUE)
                {
                    return;
                }

                // Began 時の誤差計測
                for (int level = 1; level <= 4; level++)
                {
                    // The windows are doubled here: with decision {2, 2, 3, 3}, level 1 accepts up
                    // to 4/60 ≈ 0.067 s instead of 0.033 s. A press outside all four windows
                    // leaves touch_flag unset, so a later press can still start the hold.
                    if (timing_diff <= dicision(level) * 2 * frame_time)
                    {
                        _Note.touch_flag = true;
                        Effects[level - 1].Effect[effect_last_play % 3].gameObject.SetActive(true);
                        Effects[level - 1].Effect[effect_last_play % 3].transform.position = new Vector3((float)note.transform.position.x, (float)0.52, -7.5f);
                        Effects[level - 1].Effect[effect_last_play % 3].Play(true);
                        effect_last_play++;
                        return;
                    }
                }
                break;

            // Stationary and Moved share the same steps. When the current slot's effect has
            // stopped, the counter advances first, and then the next of the eight effects is
            // placed at the note's x and started.
            case TouchPhase.Stationary:
                if (_Note.touch_flag == TRUE)
                {
                    // holdエフェクトが再生中かどうか
                    if (!holde_effect[touch_count].Hold_Effect[holde_last_play[touch_count] % 8].isPlaying)
                    {
                        // 未判定エフェクト再生
                        holde_last_play[touch_count]++;
                        holde_effect[touch_count].Hold_Effect[holde_last_play[touch_count] % 8].gameObject.SetActive(true);
                        holde_effect[touch_count].Hold_Effect[holde_last_play[touch_count] % 8].transform.position = new Vector3((float)note.transform.position.x, (float)0.52, -7.5f);
                        holde_effect[touch_count].Hold_Effect[holde_last_play[touch_count] % 8].Play(true);
                    }
                }
                break;

            case TouchPhase.Moved:
                if (_Note.touch_flag == TRUE)
                {
                    // holdエフェクトが再生中かどうか
                    if (!holde_effect[touch_count].Hold_Effect[holde_last_play[touch_count] % 8].isPlaying)
                    {
                        // 未判定エフェクト再生
                        holde_last_play[touch_count]++;
                        holde_effect[touch_count].Hold_Effect[holde_last_play[touch_count] % 8].gameObject.SetActive(true);
                        holde_effect[touch_count].Hold_Effect[holde_last_play[touch_count] % 8].transform.position = new Vector3((float)note.transform.position.x, (float)0.52, -7.5f);
                        holde_effect[touch_count].Hold_Effect[holde_last_play[touch_count] % 8].Play(true);
                    }
                }
                break;


            case TouchPhase.Ended:

                // A release on a hold that never started (touch_flag still null) is ignored.
                if (_Note.touch_flag != TRUE)
                {
                    return;
                }

                HoldLineRenderer holdLineRenderer = note.GetComponent<HoldLineRenderer>();

                GameObject EndNote = holdLineRenderer.EndPosition;
                Note EndNote_Note = EndNote.GetComponent<Note>();

                // From here the error is measured to the end note, reached through
                // HoldLineRenderer.EndPosition, not to the start note.
                timing_diff = Mathf.Abs(EndNote_Note.timing - _Config._TimeManager.Music_Time);

                MeshRenderer startlin = note.GetComponent<MeshRenderer>();

                // Ended 時の誤差計測
                for (int level = 1; level <= 4; level++)
                {
                    if (timing_diff <= dicision(level) * 2 * frame_time)
                    {
                        _Config._ScoringManager.scoring(level - 1, _Note.difficulty);
                        startlin.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                        note.transform.position = new Vector3(10.0f, 10.0f, 10.0f);
                        EndNote.transform.position = new Vector3(10.0f, 10.0f, 10.0f);
                        note.SetActive(false);
                        EndNote.SetActive(false);
                        return;
                    }
                }

                // Reached only when the release misses every window. The hold is marked as dropped
                // and its start is drawn at half alpha, and this method sends no score for it.
                if (timing_diff > dicision(4) * 2 * frame_time)
                {
                    _Note.touch_flag = false;

                    startlin.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                }
                break;


            default:
                break;
        }
    }

    /// <summary>
    /// The error is signed, not absolute. A note counts as hit when it is at most one level-1
    /// window ahead of the music, and also at any time after its timing has passed; either way it
    /// scores level 0.
    /// </summary>
    private void timingcheck_Slide(GameObject note, Note _Note)
    {
        float timing_diff = _Note.timing - _Config._TimeManager.Music_Time;

        if (timing_diff <= dicision(1) * frame_time)
        {
            note.SetActive(false);

            Effects[0].Effect[effect_last_play % 3].gameObject.SetActive(true);
            Effects[0].Effect[effect_last_play % 3].transform.position = new Vector3((float)note.transform.position.x, (float)0.52, -7.5f);
            Effects[0].Effect[effect_last_play % 3].Play(true);
            effect_last_play++;
            _Config._ScoringManager.scoring(0, _Note.difficulty);
        }
    }

    /// <summary>
    /// Dispatches on the exact GameObject name. Single and Perfect are judged only on Began,
    /// HoldStart on every phase, and Slide on Moved or Stationary. Any other name only writes a
    /// message to the test text.
    /// </summary>
    private void NoteDecison(GameObject note, TouchPhase touchphase, int touch_count)
    {
        Note _Note = note.GetComponent<Note>();


        switch (note.name)
        {
            case "Single":

                // Singleノーツ判定

                if (touchphase == TouchPhase.Began)
                {
                    timingcheck_single(note, _Note);
                }

                break;

            case "Perfect":

                // Perfectノーツ判定

                if (touchphase == TouchPhase.Began)
                {
                    timingcheck_perfect(note, _Note);
                }

                break;

            case "HoldStart":

                // Holdノーツ判定

                timingcheck_Holde(note, _Note, touchphase, touch_count);

                break;

            case "Slide":

                // スライドノーツ判定

                if (touchphase == TouchPhase.Moved || touchphase == TouchPhase.Stationary)
                {
                    timingcheck_Slide(note, _Note);
                }

                break;

            default:
                test.text = "ミスあり";
                break;
        }
    }

    // 判定幅を range 段階目まで合計
    private float dicision(int range)
    {
        float total = 0f;
        for (int i = 0; i < range; i++)
        {
            total += _Config.decision[i];
        }
        return total;
    }

    /// <summary>
    /// Sizes the judgement ray, places the Destroyer, sets the effect volume and subscribes the
    /// per-frame handlers. tapevent runs when there is any touch, nottap when there is none, and in
    /// the editor clickevent runs while any of the five keys is held, pressed or released.
    /// </summary>
    void Start()
    {
        // ノーツが流れる場所を設定
        ray_long = frame_time * dicision(4) * 2 * _Config._MUSIC_DATA.now_select_Note_Speed;
        // ray_long is the doubled level-4 window in seconds times the note speed. The ray starts
        // half of that before z = -7.5, where hit effects are placed, so it is centred there. With
        // 10 frames and speed 6, ray_long = 10/60 × 2 × 6 = 2, and the ray spans z -8.5 to -6.5.
        // The Destroyer then sits 0.52 below the ray's start, so notes that pass the whole ray
        // reach NoteDestroyer.
        ray_start_position_z = -7.5f - ray_long / 2;
        test.text= _Config._MUSIC_DATA.now_select_Note_Speed + " : " + ray_long;

        // 老廃物削除オブジェの位置設定
        Destroyer.transform.position = new Vector3(Destroyer.transform.position.x, Destroyer.transform.position.y, ray_start_position_z - 0.52f);

        // The effect volume comes from PlayerPrefs "SE", divided by 20: the default 5 gives 0.25,
        // and 20 gives full volume.
        _AudioSource = GetComponent<AudioSource>();
        // 効果音の音量を設定
        _AudioSource.volume = (PlayerPrefs.GetInt("SE", 5) / 20f);


        this.UpdateAsObservable()
         .Where(_ => Input.touches.Length > 0)
         .Subscribe(_ => { this.tapevent(); });

        this.UpdateAsObservable()
         .Where(_ => Input.touches.Length == 0)
         .Subscribe(_ => { this.nottap(); });

        // PCで再生するとき用
        if (Application.isEditor)
        {
            this.UpdateAsObservable()
             .Where(_ => Input.GetKey("d") || Input.GetKey("f") || Input.GetKey("g") || Input.GetKey("j") || Input.GetKey("k") ||
                         Input.GetKeyDown("d") || Input.GetKeyDown("f") || Input.GetKeyDown("g") || Input.GetKeyDown("j") || Input.GetKeyDown("k") ||
                         Input.GetKeyUp("d") || Input.GetKeyUp("f") || Input.GetKeyUp("g") || Input.GetKeyUp("j") || Input.GetKeyUp("k"))
             .Subscribe(_ => { this.clickevent(); });
        }
    }

    /// <summary>
    /// Touches in the upper half of the screen are ignored. touch_count counts only accepted
    /// touches, so the first two get hold slots 0 and 1, and any later ones share slot 1.
    /// </summary>
    private void tapevent()
    {
        // ポーズ画面中にこっそりタップしても判定されないように
        if (Time.timeScale == 0) return;

        int touch_count = 0;
        // レーンを見るリスト（非タッチ判定用）
        lis = new List<int>() {0, 1, 2, 3, 4 };

        Vector3 vector_a;
        Ray ray;
        RaycastHit hit;
        GameObject note_object;

        foreach (Touch touches in Input.touches)
        {
            if (touches.position.y <= Screen.height / 2f)
            {

                /* 判定処理 */

                vector_a = touches.position;
                // z = 3 is the depth passed to ScreenToWorldPoint; only the resulting world x is
                // used, for the ray and for the lane cursors.
                vector_a.z = 3f;

                Vector3 pos = Camera.main.ScreenToWorldPoint(vector_a);

                // Touch 位置確認用
                test.text = (Screen.height / 2f) + "  :  " + vector_a.y;

                // Began 判定用
                ray = new Ray(new Vector3(pos.x, 0.52f, ray_start_position_z), new Vector3(0, 0, ray_long));
                hit = new RaycastHit();
                // Ray normalises its direction, so the hit is the nearest layer-8 collider within
                // ray_long of the start.
                if (Physics.Raycast(ray, out hit, ray_long, layerMask))
                {
                    note_object = hit.transform.gameObject;

                    NoteDecison(note_object, touches.phase, touch_count);
                }

                // A lane lights when the touch x is within 0.5 of it. x = 0.8 lights lane 1 (entry
                // 3). x = 1.5 is exactly 0.5 from both lanes 1 and 2, so it lights neither.
                for (int i = -2; i < cursor_effects.Length - 2; i++)
                {
                    if (Mathf.Abs(pos.x - i) < 0.5)
                    {
                        cursor_effects[i + 2].SetActive(true);
                        lis.Remove(i + 2);
                    }
                }

                touch_count += 1;
            }
        }

        // The empty catch swallows any exception while cursors are switched off, for example when
        // cursor_effects has fewer than five entries; the loop stops at that point.
        try
        {
            for (int i = 0; i < lis.Count; i++)
            {
                cursor_effects[lis[i]].SetActive(false);
            }
        }
        catch { }
    }

    /// <summary>
    /// Keyboard version of tapevent for the editor. It casts one ray per frame from the lane of the
    /// pressed key, and touch_count stays 0, so holds use slot 0.
    /// </summary>
    private void clickevent()
    {
        // ポーズ画面中にこっそりタップしても判定されないように
        if (Time.timeScale == 0) return;

        int touch_count = 0;
        // レーンを見るリスト（非タッチ判定用）
        lis = new List<int>() {0, 1, 2, 3, 4 };


        float vector_a=0;

        // クリック位置を決定

        if (Input.GetKey("d")||Input.GetKeyDown("d") || Input.GetKeyUp("d"))
        {
            vector_a = -2f;
        }
        if(Input.GetKey("f") || Input.GetKeyDown("f") || Input.GetKeyUp("f"))
        {
            vector_a = -1f;
        }
        if(Input.GetKey("g") || Input.GetKeyDown("g") || Input.GetKeyUp("g"))
        {
            vector_a = 0;
        }
        if(Input.GetKey("j") || Input.GetKeyDown("j") || Input.GetKeyUp("j"))
        {
            vector_a = 1f;
        }
        if (Input.GetKey("k") || Input.GetKeyDown("k") || Input.GetKeyUp("k"))
        {
            vector_a = 2f;
        }

        // Began判定用
        Ray ray = new Ray(new Vector3(vector_a, 0.52f, ray_start_position_z), new Vector3(0, 0, ray_long));

        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(ray, out hit, ray_long, layerMask))
        {
            GameObject note_object = hit.transform.gameObject;
            
            // PCで再生するとき用
            if (Input.GetKey("d") || Input.GetKey("f") || Input.GetKey("g") || Input.GetKey("j") || Input.GetKey("k"))
            {
                NoteDecison(note_object, TouchPhase.Stationary, touch_count);
            }
            if (Input.GetKeyDown("d") || Input.GetKeyDown("f") || Input.GetKeyDown("g") || Input.GetKeyDown("j") || Input.GetKeyDown("k"))
            {
                NoteDecison(note_object, TouchPhase.Began, touch_count);
            }
            if (Input.GetKeyUp("d") || Input.GetKeyUp("f") || Input.GetKeyUp("g") || Input.GetKeyUp("j") || Input.GetKeyUp("k"))
            {
                NoteDecison(note_object, TouchPhase.Ended, touch_count);
            }

        }

        for (int i = -2; i < cursor_effects.Length - 2; i++)
        {
            if (Mathf.Abs(vector_a - i) < 0.5)
            {
                cursor_effects[i + 2].SetActive(true);
                lis.Remove(i + 2);
            }
        }

        touch_count += 1;

        try
        {
            for (int i = 0; i < lis.Count; i++)
            {
                cursor_effects[lis[i]].SetActive(false);
            }
        }
        catch { }
    }

    /// <summary>
    /// Index 4 of My_Decision_Count is the level that this class and NoteDestroyer pass to scoring
    /// for misses. The first five cursors are switched off, and the empty catch covers a shorter
    /// array.
    /// </summary>
    private void nottap()
    {
        test.text = ""+_Config._Score_DATA.My_Decision_Count[4];
        try
        {
            for (int i = 0; i < 5; i++)
            {
                cursor_effects[i].SetActive(false);
            }
        }
        catch { }
    }
}
