using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
///<summary>
///スキルの効果値・効果時間・説明を skill_id ごとに保有するクラス。
///</summary>
public class Skill_DATA : ScriptableObject
{
    public Dictionary<string, int> value_1 = new Dictionary<string, int>();      //効果値1（%）
    public Dictionary<string, int> value_2 = new Dictionary<string, int>();      //効果値2（%）
    public Dictionary<string, int> value_3 = new Dictionary<string, int>();      //効果値3（%）
    public Dictionary<string, int> value_4 = new Dictionary<string, int>();      //効果値4（%）
    public Dictionary<string, int> skill_time = new Dictionary<string, int>();   //効果時間の伸び（1/100秒）
    public Dictionary<string, string> skill_name = new Dictionary<string, string>(); //スキル名
    public Dictionary<string, string> content = new Dictionary<string, string>();    //効果の説明
    public Dictionary<string, string> level_max = new Dictionary<string, string>();  //最大レベル
    public List<int> skill_level_up_table = new List<int>();                     //レベルごとの強化に要るSP
    public int debag;                                                            //デバッグ用のスキルid
    public bool enemy;                                                           //デバッグ用：敵が使うか
}
