/*
 * Holds the player's scores as parallel dictionaries keyed by recipe_id, with sort_brirolio_id
 * giving the display order; Remove drops an id from all of them at once. Every field is
 * NonSerialized, so the values live only in memory and are not saved into the asset.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
///<summary>
///所持している楽譜(レシピ)のデータを保有するクラス。recipe_idがキー。
///</summary>
public class Brirolio_Score_DATA : ScriptableObject
{
    [System.NonSerialized] public List<string> sort_brirolio_id = new List<string>();                       //表示順のrecipe_id
    [System.NonSerialized] public Dictionary<string, int> monster_number = new Dictionary<string, int>();   //オトガミの番号
    [System.NonSerialized] public Dictionary<string, string> recipe_name = new Dictionary<string, string>(); //楽譜名
    [System.NonSerialized] public Dictionary<string, int> rank = new Dictionary<string, int>();             //ランク(0~2)
    [System.NonSerialized] public Dictionary<string, int> cost = new Dictionary<string, int>();             //消費かけら数
    [System.NonSerialized] public Dictionary<string, string> protect = new Dictionary<string, string>();    //"0":保護なし "2":保護
    [System.NonSerialized] public Dictionary<string, string> regdate = new Dictionary<string, string>();    //取得日時
    [System.NonSerialized] public string now_select_score_id = "";                                           //選択中のrecipe_id

    //楽譜を一覧のすべてのデータから外す
    public void Remove(string id)
    {
        // An unknown id changes nothing and throws nothing. If the id is listed twice in
        // sort_brirolio_id, only its first entry is removed.
        sort_brirolio_id.Remove(id);
        monster_number.Remove(id);
        recipe_name.Remove(id);
        rank.Remove(id);
        cost.Remove(id);
        protect.Remove(id);
        regdate.Remove(id);
    }
}
