/*
 * ScriptableObject collecting battle results for the post-game screens: per-decision counts,
 * combos, skill use and mission state for both sides, plus the running battle scores that
 * Gauge_controller turns into the slider value.
 */
using UnityEngine;

[CreateAssetMenu]
///<summary>
///ゲーム終了後の演出用データを保有するクラス。
///</summary>
public class Score_DATA : ScriptableObject
{
    [System.NonSerialized] public int My_Score;                        //自分の獲得スコア
    /// <summary>
    /// Serialized arrays whose length comes from the asset; the enemy side is indexed by decision 0
    /// to 4, so it needs at least five entries.
    /// </summary>
    public int[] My_Decision_Count;                 //自分の各判定の回数
    [System.NonSerialized] public int Max_Combo;                       //自分の最大コンボ
    [System.NonSerialized] public int Skill_Count;                     //自分の使用したスキル回数
    [System.NonSerialized] public int My_Brirolio_Bounus;               //自分のオトガミのレアリティによるスコアボーナス

    public int[] Enemy_Decision_Count;              //敵の各判定の回数
    /// <summary>
    /// Enemy.Start resets this to 0, and each new longest enemy combo overwrites it.
    /// </summary>
    [System.NonSerialized] public int Enemy_Max_Combo;                 //敵の最大コンボ
    [System.NonSerialized] public bool Misstion;                       //ミッションが達成されたかどうかのbool

    [System.NonSerialized] public int misson_group;                               //ミッションの種類
    [System.NonSerialized] public int mssion_value;                               //ミッションの目標値
    [System.NonSerialized] public int capture;                               //イベント時にオトガミの捕獲ができたかどうか


    /// <summary>
    /// Gauge_controller multiplies each of the player's gauge gains by this value; at 1.0 it leaves
    /// them unchanged.
    /// </summary>
    public float My_Combo_Bounus = 1.0f;               //自分のコンボによる自分用の補正
    /// <summary>
    /// Seeded from each side's stamina in Gauge_controller.Start, then increased after every
    /// judgement.
    /// </summary>
    public float battle_My_Score = 0;                  //戦闘用のスコア
    public float Enemy_Combo_Bounus = 1.0f;            //敵のコンボによる自分用の補正
    public float battle_Enemy_Score = 0;               //戦闘用のスコア

}
