/*
 * ScriptableObject shared across scenes that holds the player's and the enemy's battle stats,
 * skills, icons and mission for the current fight, plus lookup tables keyed by string per
 * difficulty. Battle code reads and writes it in place. Enemy.Start writes Enemy_power and
 * perfect_probability here before any judgement, and Gauge_controller reads the stamina, attack
 * and defence values from it. The dictionaries are not serialized by Unity, so they start empty in
 * each session and must be filled at runtime before use. The _N, _H and _E suffixes follow the
 * NORMAL, HARD and EXPERT difficulties in the field comments.
 */
using UnityEngine;
using System.Collections.Generic; 

[CreateAssetMenu]
///<summary>
///ゲーム中のオトガミと敵オトガミの戦闘ステータスを保有するクラス。
///</summary>
public class Brirolio_DATA : ScriptableObject
{
    /// <summary>
    /// Gauge_controller divides My_Attack by Enemy_Defence and Enemy_Attack by My_Defence for each
    /// hit, and seeds each side's battle score from its stamina.
    /// </summary>
    public int My_Attack;     //攻撃力
    public int My_Defence;    //防御力
    public int My_Stamina;    //スタミナ　
    public int My_SP;         //スキルポイント
    public List<string> My_set_skil_list;        //追加したスキルのリスト
    public List<string> My_set_skil_level_list;  //スキルレベルのリスト
    public string My_Brirolio_Name = "コマイヌ";//名前
    public string My_Brirolio_ID = "hhlihlj";      //ID
    public int Brirolio_Level = 20;       //オトガミのレベル
    /// <summary>
    /// These defaults, like the name, ID and level above, are only starting values in the asset and
    /// are meant to be overwritten.
    /// </summary>
    public int experience = 50;
    public int max_experience = 500;
    public int My_brirolio_attributes;            //自分のオトガミの属性
    public string My_Icon_Frame_name = "sprite_frame_0"; //アイコンの枠の種類
    public string My_Brirolio_Number;             //オトガミ図鑑の

    public int Enemy_Attack;     //攻撃力
    public int Enemy_Defence;    //防御力
    public int Enemy_Stamina;    //スタミナ
    public int Enemy_SP;         //スキルポイント
    public int Enemy_Level;              //オトガミのレベル
    public List<string> Enemy_set_skil_list;        //追加したスキルのリスト
    public List<string> Enemy_set_skil_level_list;  //スキルレベルのリスト
    public int Enemy_brirolio_attributes;      //敵のオトガミの属性
    /// <summary>
    /// Enemy.Start sets this to 0.97, 0.98 or 0.99 by difficulty, and the judgement multiplies the
    /// incoming difficulty value by it to get the success chance.
    /// </summary>
    public float Enemy_power;                         //敵の補正、算出データ
    /// <summary>
    /// Fraction of the success chance that counts as perfect: 0.75 on NORMAL and HARD, 0.8 on
    /// EXPERT, set by Enemy.Start.
    /// </summary>
    public float perfect_probability;                 //敵の補正、perfectが出る確率
    public string Enemy_Icon_Frame_name;      //敵のアイコンの枠の種類
    public string Enemy_Brirolio_Name;             //敵のオトガミの名前
    /// <summary>
    /// Unlike My_Brirolio_Number, which is a string, this is an int.
    /// </summary>
    public int Enemy_Brirolio_Number;          //オトガミ図鑑の

    /// <summary>
    /// The mission chosen for the current battle, typically copied from one of the per-difficulty
    /// mission tables below.
    /// </summary>
    public int mission_grope;
    public int mission_value;

    /// <summary>
    /// NonSerialized keeps these initial values out of the asset, so they hold only in memory.
    /// </summary>
    [System.NonSerialized] public int Event_Brirolio_Number = 42;         //イベントのオトガミの図鑑番号
    [System.NonSerialized] public string Event_Brirolio_name = "チンドン"; //イベントのオトガミの名前



    /// <summary>
    /// Dictionary fields are skipped by Unity's serializer, so this and every table below exist
    /// only while the game runs.
    /// </summary>
    public Dictionary<string, int> monster_number = new Dictionary<string, int>(); //オトガミ図鑑の

    public Dictionary<string, int> monster_rarity = new Dictionary<string, int>(); //オトガミレアリズの図鑑推移ごとに星
    public Dictionary<string, string> monster_rarity_img = new Dictionary<string, string>(); //オトガミの星の画像参照用
    public Dictionary<string, string> monster_name_dic = new Dictionary<string, string>();//オトガミの名前

    public Dictionary<string, int> encount = new Dictionary<string, int>(); //オトガミ図鑑の推移ごとにエンカウント率

    //ノーマルモードのレベルと攻撃力と防御力とスタミナを出力
    public Dictionary<string, int> monster_Level_N = new Dictionary<string, int>();
    public Dictionary<string, int> monster_atk_N = new Dictionary<string, int>();
    public Dictionary<string, int> monster_def_N = new Dictionary<string, int>();
    public Dictionary<string, int> monster_stamina_N = new Dictionary<string, int>();

    //ハードモードのレベルと攻撃力と防御力とスタミナ
    public Dictionary<string, int> monster_Level_H = new Dictionary<string, int>();
    public Dictionary<string, int> monster_atk_H = new Dictionary<string, int>();
    public Dictionary<string, int> monster_def_H = new Dictionary<string, int>();
    public Dictionary<string, int> monster_stamina_H = new Dictionary<string, int>();

    //エキスパートモードのレベルと攻撃力と防御力とスタミナ
    public Dictionary<string, int> monster_Level_E = new Dictionary<string, int>();
    public Dictionary<string, int> monster_atk_E = new Dictionary<string, int>();
    public Dictionary<string, int> monster_def_E = new Dictionary<string, int>();
    public Dictionary<string, int> monster_stamina_E = new Dictionary<string, int>();

    //ノーマルモードの各スキルをセットする文字列
    public Dictionary<string, string> monster_skill_1_N = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_2_N = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_3_N = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_level1_N = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_level2_N = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_level3_N = new Dictionary<string, string>();


    // ハードモードの各スキルをセットする文字列
    public Dictionary<string, string> monster_skill_1_H = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_2_H = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_3_H = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_level1_H = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_level2_H = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_level3_H = new Dictionary<string, string>();
    
    //エキスパートモードの各スキルをセットする文字列
    public Dictionary<string, string> monster_skill_1_E = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_2_E = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_3_E = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_level1_E = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_level2_E = new Dictionary<string, string>();
    public Dictionary<string, string> monster_skill_level3_E = new Dictionary<string, string>();

    //ノーマルモードの各ミッションをセットする文字列
    public Dictionary<string, int> mission_grope_N = new Dictionary<string, int>(); //ミッションの種類
                                                                                  
    public Dictionary<string, int> mission_value_N = new Dictionary<string, int>();//ミッションの目標値

    //ハードモードの各ミッションをセットする文字列
    public Dictionary<string, int> mission_grope_H = new Dictionary<string, int>();
    public Dictionary<string, int> mission_value_H = new Dictionary<string, int>();

    //エキスパートモードの各ミッションをセットする文字列
    public Dictionary<string, int> mission_grope_E = new Dictionary<string, int>();
    public Dictionary<string, int> mission_value_E = new Dictionary<string, int>();

    /// <summary>
    /// Fixed lists of int numbers; the second contains every entry of the first plus several more.
    /// </summary>
    public List<int> rare_otogamyes = new List<int>() { 2, 3, 4, 10, 28, 29, 30, 35, 40 };
    public List<int> recpi_awake = new List<int>() { 2, 3, 4, 10, 28, 29, 30, 31, 32, 33, 34, 35, 36, 40, 41 };
}
