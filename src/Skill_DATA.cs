/*
 * The constructor builds every skill lookup from the text table. Each row is split on commas, and
 * a row whose field 2 has slash-separated parts expands into consecutive ids that share its
 * description. All dictionaries are keyed by the id as a decimal string, and level_max is 10 for
 * every id. skill_level_up_table, debag and enemy are not filled here.
 */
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
    public List<int> skill_level_up_table = new List<int>();                     //レベルごとの強化に要るSP（sp_table_post が取得）
    public int debag;                                                            //デバッグ用のスキルid
    public bool enemy;                                                           //デバッグ用：敵が使うか

    //スキル表：最初のid, 名前, 効果値1〜4, 効果時間の伸び, 説明。「/」で区切った値は小・中・大の3つのidに順に入る
    private static readonly string[] table =
    {
        "1,攻撃アップ,10/20/30,0,0,0,25/50/75,しばらくの間、自分の攻撃力が上がる",
        "4,攻撃ダウン,10/20/30,0,0,0,25/50/75,しばらくの間、相手の攻撃力が下がる",
        "7,防御アップ,10/20/30,0,0,0,25/50/75,しばらくの間、自分の防御力が上がる",
        "10,防御ダウン,10/20/30,0,0,0,25/50/75,しばらくの間、相手の防御力が下がる",
        "15,判定アップ,0/0/0,0,0,0,25/50/75,しばらくの間、判定が1段階良くなる",
        "18,判定ダウン,-100,0,0,0,50,しばらくの間、相手の判定が厳しくなる",
        "19,スキル封印,0/0/0,0,0,0,25/50/75,しばらくの間、相手はスキルを使えない",
        "24,リカバリー,5,0,0,0,0,押されているとき、体力の5%×レベル分を取り戻す",
        "25,コンボブレイク,10,0,0,0,0,相手のコンボボーナスを10%×レベル分下げる",
        "26,ブルーム,30/30/30,0,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面をまぶしくする",
        "29,ノイズ,30/30/30,0,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面を乱す",
        "32,ブラー,30/30/30,0,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面をぼかす",
        "35,ツイスト,30/30/30,30/40/50,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面をねじる",
        "38,ダーク,5/5/5,0,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面を暗くする",
        "41,モーションブラー,30/30/30,0,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面を残像で見にくくする",
        "44,フラッシュ,50/50/50,0,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面を点滅させる",
        "47,ビネット,30/30/30,0,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面のふちを暗くする",
        "50,モノクロ,0/0/0,0,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面を白黒にする",
        "53,セピア,0/0/0,0,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面をセピア色にする",
        "56,トーンダウン,10/10/10,0,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面を暗くする",
        "59,フィッシュアイ,30/30/30,0,5/10/15,5/10/15,25/50/75,しばらくの間、相手の画面をゆがませる",
        "62,あらしがみ,0,0,10,10,50,しばらくの間、相手の画面に嵐を起こす",
        "63,らいしん,100,0,10,10,50,しばらくの間、相手の画面に雷を落とす",
        "64,みけっと,200,0,10,10,50,しばらくの間、相手にメッセージを送りつける",
        "65,さぎし,0,0,0,0,0,相手のスキルを1つ盗んで使う",
        "66,あらごと,100,50,10,10,50,しばらくの間、相手の画面を揺らす",
        "67,とれんど,50,0,10,10,50,しばらくの間、相手の画面に音符を流す",
        "68,パーフェクトオーラ,0,0,0,0,50,しばらくの間、相手はPERFECT以外がMISSになる",
    };

    public Skill_DATA()
    {
        foreach (string row in table)
        {
            // Field 0 is the first id, 1 the name, 2 value_1, 3 to 5 value_2 to value_4, 6
            // skill_time and 7 the description. A comma inside the description would cut it at
            // that comma.
            string[] f = row.Split(',');
            // The number of parts in field 2 decides how many ids a row makes. For example, the
            // row starting at 1 with 10/20/30 makes ids 1, 2 and 3, with value_1 of 10, 20 and 30
            // and skill_time of 25, 50 and 75.
            string[] sizes = f[2].Split('/');
            for (int i = 0; i < sizes.Length; i++)
            {
                // Each id is the row's first id plus the offset. Add throws on a key already
                // present, so row ranges must not overlap (for example, 1 to 3 and then 4 to 6).
                string id = string.Empty + (int.Parse(f[0]) + i);
                value_1.Add(id, int.Parse(sizes[i]));
                value_2.Add(id, int.Parse(pick(f[3], i)));
                value_3.Add(id, int.Parse(pick(f[4], i)));
                value_4.Add(id, int.Parse(pick(f[5], i)));
                skill_time.Add(id, int.Parse(pick(f[6], i)));
                // Three-part rows get the i-th character of 小中大 appended, and single-part rows
                // keep the bare name.
                skill_name.Add(id, f[1] + (sizes.Length == 1 ? string.Empty : "小中大".Substring(i, 1)));
                content.Add(id, f[7]);
                level_max.Add(id, "10");
            }
        }
    }

    /// <summary>
    /// Returns the i-th slash part, or the single value for every i when there is no slash. A slash
    /// list must have at least as many parts as field 2.
    /// </summary>
    private static string pick(string values, int i)
    {
        string[] v = values.Split('/');
        return v[v.Length == 1 ? 0 : i];
    }
}
