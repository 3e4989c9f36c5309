using UnityEngine;

/// <summary>
/// Hub of the play scenes (Main and Battle): the shared data assets, the managers, the timing
/// windows and the skill flags that the play scripts read through it.
/// </summary>
public class Game_Config : MonoBehaviour
{
    public MUSIC_DATA _MUSIC_DATA;
    public PATH_DATA _PATH_DATA;
    public Score_DATA _Score_DATA;
    public Brirolio_DATA _Brirolio_DATA;

    public TimeManager _TimeManager;
    public ScoringManager _ScoringManager;
    public GameController _GameController;
    public Music_progress _Music_progress;
    public Gauge_controller _Gauge_controller;
    public AudioSource _AudioSource;      //曲を鳴らすAudioSource

    //判定幅（フレーム）。段階ごとに足し合わせて使う
    public float[] decision = new float[] { 3f, 4.5f, 3.5f, 2.5f };

    //スキルの効果中フラグ
    public bool skill_cut;
    public bool Enemy_skill_cut;
    public bool perfect_flag;
    public bool enemy_perfect_flag;
    public bool My_decision_up;
    public bool Enemy_decision_up;
    public bool My_combo_protection;
    public bool Enemy_combo_protection;

    public int Skill_count;               //このプレイで使われたスキルの回数
}
