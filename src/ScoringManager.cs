/*
 * Awake resets the shared Score_DATA, and then scoring runs once per judged note. The active skill
 * flags may rewrite the judgement, and the final value drives the counts, combo, score and labels.
 * In Battle it also drives the skill, the gauge and the enemy.
 */
using UnityEngine;

/// <summary>
/// Counts every judged note (0 = PERFECT .. 3, 4 = MISS): judgement counts, combo, combo bonus and
/// score, where all PERFECT gives 1000000. In Battle each note also charges the skill, moves the
/// gauge and gives the enemy its turn.
/// </summary>
public class ScoringManager : MonoBehaviour
{
    public Game_Config _Config;
    public Score_DATA _Score_DATA;
    public SkillManager _SkillManager;
    public Enemy _Enemy;
    public NumSprite ComboLabel;
    public NumSprite ScoreLabel;

    public int Note_Num;            //譜面のノーツ数（GameControllerが設定）
    private int combo;
    private float total;            //判定ごとの重みの合計
    /// <summary>
    /// Score weight per judgement index. With Note_Num 4 and judgements 0, 1, 4, 0: total is 1 +
    /// 0.7 + 0 + 1 = 2.7, so My_Score is round(1000000 × 2.7 / 4) = 675000.
    /// </summary>
    private float[] weight = { 1f, 0.7f, 0.5f, 0.2f, 0f };

    void Awake()
    {
        // Score_DATA は前のプレイの値を持ったままなので、シーンの始めに戻す
        _Score_DATA.My_Score = 0;
        _Score_DATA.My_Decision_Count = new int[5];
        _Score_DATA.Max_Combo = 0;
        _Score_DATA.Skill_Count = 0;
        _Score_DATA.My_Brirolio_Bounus = 0;
        _Score_DATA.Enemy_Decision_Count = new int[5];
        _Score_DATA.My_Combo_Bounus = 1;
        _Score_DATA.Enemy_Combo_Bounus = 1;
        _Score_DATA.capture = 0;
    }

    public void scoring(int judge, float difficulty)
    {
        // 相手のスキル：パーフェクト以外はミス／自分のスキル：判定を1段階上げる
        if (_Config.perfect_flag && judge > 0 && judge < 4)
        {
            // perfect_flag is checked before My_decision_up: judgements 1 to 3 become 4, while 0
            // and 4 stay as they are.
            judge = 4;
        }
        else if (_Config.My_decision_up && judge > 0 && judge < 4)
        {
            // Moves 1 to 0, 2 to 1 and 3 to 2.
            judge--;
        }

        _Score_DATA.My_Decision_Count[judge]++;

        if (judge < 2)
        {
            combo++;
            if (_Score_DATA.Max_Combo < combo)
            {
                _Score_DATA.Max_Combo = combo;
            }
            // Adds 0.01 for each judgement 0 or 1, capped at 2, so it reaches about 2 after 100 in
            // a row. Judgements 2 to 4 reset it to 1 and the combo to 0.
            _Score_DATA.My_Combo_Bounus = Mathf.Min(_Score_DATA.My_Combo_Bounus + 0.01f, 2f);
        }
        else
        {
            combo = 0;
            _Score_DATA.My_Combo_Bounus = 1;
        }

        total += weight[judge];
        _Score_DATA.My_Score = (int)System.Math.Round(1000000.0 * total / Note_Num);

        ComboLabel.setnumber(combo);
        ScoreLabel.setnumber(_Score_DATA.My_Score);

        if (_Config._MUSIC_DATA.now_selet_Mode == "Battle")
        {
            _SkillManager.Skill_charge(judge);
            _Config._Gauge_controller.change_slider(0, judge);
            // 敵の判定は最後（難易度によっては例外になるため）
            _Enemy.Enemy_NoteDecison(difficulty);
        }
    }
}
