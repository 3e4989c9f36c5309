/*
 * Runs a timing-calibration demo. A clip plays while a clock advances in fixed steps, and four
 * reused notes travel the lane two seconds apart. Taps are judged against each note's target time.
 * Start sets up the notes and two per-frame streams: one spawns notes through generate_note, and
 * one passes touches through tapevent, NoteDecison and timingcheck_single. Spawning advances
 * count. A hit, or a note reaching a trigger, calls restart, which hides a note by reset_count.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class Config_timing_demo : MonoBehaviour
{
    public GameObject timing_obj;

    Note[] _Note = new Note[4];
    public GameObject[] note;
    [SerializeField]
    float[] timing = new float[4];
    float next_timing;

    float frame_time = 1 / 60f;
    float adjTime;
    float decision = 3f; //フレーム単位
    float distance = 10.5f;//ノートが流れる距離

    float time = 0;
    int count = 0; //次の音符用
    int reset_count = 0;  //音符リセット用
    int layerMask = 256;

    public MUSIC_DATA _MUSIC_DATA;
    public ParticleSystem effect;
    float ray_long ;      //+10の距離をとる間に判定が消える27.5フレーム目から

    //フレーム　4     5    6   7    8
    //時間       0.0668     0.0835  0.1	 0.1168
    float ray_start_position_z ;
    public AudioSource _AudioSource;
    public ParticleSystem[] Effects;
    bool isPlaying;

    private GameObject _GameBGM;
    private AudioSource _Audio_GameBGM;
    public GameObject[] timing_label;
    public Animator timingAnimation;
    public UnityEngine.UI.Text text;
    void Start()
    {
        // This is the travel time to the line, distance over speed: 10.5 / 10.5 = 1 s, so each
        // note spawns that long before its target.
        adjTime = distance / _MUSIC_DATA.now_select_Note_Speed;

        for (int i = 0; i < note.Length; i++)
        {
            timing[i] = 4 + i * 2;
            _Note[i] = note[i].GetComponent<Note>();
            _Note[i].note_speed = _MUSIC_DATA.now_select_Note_Speed;
            note[i].transform.position = new Vector3(-1.0f, 0.52f, 3.0f);
        }
        // The ray spans 16 frames of travel and is centred on z -7.5. At speed 15 it is 4 units
        // long and runs from -9.5 to -5.5.
        ray_long = frame_time * 16f * _MUSIC_DATA.now_select_Note_Speed;
        ray_start_position_z = -7.5f - ray_long / 2f;

        // Without a GameBGM object, Find gives null and GetComponent throws. _Audio_GameBGM then
        // stays null, and OnEnable and OnDisable skip it.
        try
        {
            _GameBGM = GameObject.Find("GameBGM");
            _Audio_GameBGM = _GameBGM.GetComponent<AudioSource>();
            _Audio_GameBGM.Pause();
        }
        catch
        {

        }

        StartCoroutine(play_music());

        //奏者入力監視
        this.UpdateAsObservable()
       .Where(_ => Input.touches.Length > 0)
       .Subscribe(_ =>
       {
           tapevent();
       });

        //ノート設置管理
        this.UpdateAsObservable()
        .Where(_ => time >= (timing[count % 4] - adjTime) +frame_time* PlayerPrefs.GetInt("timing", 8))
        .Subscribe(_ =>
        {
            generate_note();
        });
    }
    System.Collections.IEnumerator play_music()
    {
        yield return _AudioSource.clip;
        _AudioSource.Play();
        isPlaying = true;
        var TimerStream = this.FixedUpdateAsObservable()
           .Where(_ => isPlaying);
        TimerStream.Subscribe(_ =>
        {
            // The clock counts fixed steps from Play, not the clip's playback position.
            time += Time.fixedDeltaTime;

        });
    }

    void OnEnable()
    {
        _AudioSource.UnPause();
        if(_Audio_GameBGM)
        {
            _Audio_GameBGM.Pause();
        }
    }

    void OnDisable()
    {
        _AudioSource.Pause();
        if(_Audio_GameBGM)
        {
            _Audio_GameBGM.UnPause();
        }
    }
    /// <summary>
    /// タイミング取得の範囲
    /// </summary>
    /// <param name="range">読んだ音符からの時間差設定</param>
    /// <returns>allowableTime+=decitions[]</returns>
    float[] decisions = new float[] { 3f, 4.5f, 3.5f, 2.5f };
    /// <summary>
    /// Sums the first range windows in frames: 1 gives 3, 2 gives 7.5, 3 gives 11 and 4 gives 13.5.
    /// range must stay within 0 to 4.
    /// </summary>
    float dicision(int range)
    {
        float allowableTime = 0;
        for (int count = 0; count < range; count++)
        {
            allowableTime += decisions[count];
        }
        return allowableTime;
    }

    //単一ノーツ（タップのみ）
    void timingcheck_single(GameObject note, Note _Note)
    {
        float timelag = Mathf.Abs(time - _Note.timing);
        // Tries the windows from tightest to widest and takes the first that holds. A lag of 0.1 s
        // misses 3 frames (0.05 s) but fits 7.5 frames (0.125 s), so the second effect and label
        // show. Beyond 0.225 s the tap does nothing.
        for (float _count = 1; _count <= 4; _count++)
        {
            if (timelag <= dicision((int)_count) * frame_time)
            {
                Effects[(int)_count - 1].gameObject.SetActive(true);
                Effects[(int)_count - 1].transform.position = new Vector3(note.transform.position.x, 0.52f, -7.5f);
                Effects[(int)_count - 1].Play(true);

                note.SetActive(false);
                for (int i = 0; i < timing_label.Length; i++)
                {
                    timing_label[i].SetActive(false);
                }
                timing_label[(int)_count - 1].SetActive(true);
                timingAnimation.Play("TimingAnimation", 0, 0);
                // restart hides the note at reset_count, which is the tapped note only while notes
                // are judged in spawn order.
                restart() ;
                return;
            }
        }
    }

    //単一ノーツの判定
    void NoteDecison(GameObject note, TouchPhase touchphase)
    {
        Note _Note = note.GetComponent<Note>();
        // Only the first frame of a touch is judged, so a held finger does not score twice.
        if (touchphase == TouchPhase.Began)
        {
            timingcheck_single(note, _Note);
        }
    }
    //レイヤー衝突したらどっちからタッチされていたか判定
    void tapevent()
    {
        foreach (var touch in Input.touches)
        {
            Vector3 wetouchPosition = touch.position;

            wetouchPosition.z = 3.0f;

            Vector3 wordPosition = Camera.main.ScreenToWorldPoint(wetouchPosition);

            var ray = new Ray(new Vector3(wordPosition.x,0.52f,ray_start_position_z), new Vector3(0,0,ray_long));
            var hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit, ray_long, layerMask))
            {
                var note = hit.transform.gameObject;
                NoteDecison(note, touch.phase);
            }
        }
    }
    //オブジェクト指定箇所のノートを配置
    void generate_note()
    {
        note[count % 4].SetActive(true);
        note[count % 4].transform.position = new Vector3(-1.0f, 0.52f, 3.0f);
        Note _Note = note[count % 4].GetComponent<Note>();

        // The target includes the offset: for the first note it is 4 + 8/60 = 4.133 s.
        _Note.timing = timing[count % 4] + frame_time* PlayerPrefs.GetInt("timing",8);
        // After spawning note n, the slot for note n+1 gets 4 + 2(n+1). After the fourth spawn,
        // slot 0 becomes 12.
        next_timing = 4 + 2f * (count + 1);//次の音符の設定
        count++;
        timing[count % 4] = next_timing;
    }

    public void onclick(bool set_avtive)
    {
        timing_obj.SetActive(set_avtive);
    }
    public void restart()
    {
        note[reset_count % 4].SetActive(false);
        note[reset_count % 4].transform.position = new Vector3(-1.0f, 0.52f, 3.0f);
        reset_count++;
    }

    //音符消去
    private void OnTriggerEnter(Collider other)
    {
        // A Note-tagged collider reaching this trigger counts as passed and is cleared through
        // restart.
        if (other.tag == "Note")
        {
            var _Note = other.GetComponent<Note>();
            restart();
        }
    }
}
