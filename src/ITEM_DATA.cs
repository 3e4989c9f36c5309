/*
 * ScriptableObject holding the item catalogue as int-keyed tables for id, name, type, stock and
 * expiry, which share the same keys.
 */
using UnityEngine;
using System.Collections.Generic; 

[CreateAssetMenu(fileName = "ITEM_DATA", menuName = "ITEM_DATA")]
public class ITEM_DATA : ScriptableObject
{
    [System.NonSerialized] public List<int> index = new List<int>();   //番号
    /// <summary>
    /// Unity does not serialize Dictionary fields, so these tables are filled at runtime and are
    /// not saved in the asset.
    /// </summary>
    public Dictionary<int, string> item_id = new Dictionary<int, string>();   //IDをstringに
    public Dictionary<int, string> item_name = new Dictionary<int, string>();   //名前
    public Dictionary<int, string> item_type = new Dictionary<int, string>();   //アイテムのタイプ（御傘、飼料、美味しそうな草、家宝）
    public Dictionary<int, int> stock = new Dictionary<int, int>();   //在庫
    public Dictionary<int, string> expire_date = new Dictionary<int, string>(); //賞味期限
    //以下保留
    public List<string> InboxItems = new List<string>() { "11", "12", "13"}; 
}
