/*
 * Sorts a string-keyed dictionary's entries by value, ascending or, when reverce is true,
 * descending, and returns only the keys in that order. String and int values have separate
 * comparer pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 
/*
キーと値が両方とも文字列のディクショナリを値でソートするスクリプト
   
第一引数：ディクショナリ
第二引数：逆順にしたいときはtrueを代入。昇順ならfalse
   
戻り値：キー文字列のListリスト
戻り値からディクショナリを参照するときは、dict["戻り値.Item(i)"]という形にすれば、値が参照できる。
*/
 
public class SortDictionary : MonoBehaviour{
 
    private static int CompareKeyValuePair(KeyValuePair<string, string> x, KeyValuePair<string, string> y){
        // A null string value makes this CompareTo call throw.
        return x.Value.CompareTo(y.Value);
    }
    private static int Rv_CompareKeyValuePair(KeyValuePair<string, string> x, KeyValuePair<string, string> y){
        // Negating the comparison turns ascending order into descending order.
        return x.Value.CompareTo(y.Value)*-1;
    }
 
/************************************************最初の関数*************************************************/
 
    public static List<string> SortDictStr(Dictionary<string, string> dict, bool reverce){
        // KeyValuePair のリストを作成し、値の比較で sort する
        List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>(dict);
        
        //CompareKeyValuePair 関数により値を比較し、引数が true のときそれを逆順にした値を比較する
        if (reverce==true){
            // String values compare with string.CompareTo, which is culture-sensitive text
            // ordering, not numeric: "3" and "10" sort ascending as "10", "3".
            list.Sort(Rv_CompareKeyValuePair);
        }else{
            list.Sort(CompareKeyValuePair);
        }
 
        // KeyValuePair リストから Key のリストを作成する
        List<string> keys = new List<string>();
        // List.Sort is not stable, so keys with equal values may come out in any order; an empty
        // dictionary yields an empty list.
        foreach (KeyValuePair<string, string> pair in list){
            keys.Add(pair.Key);
        }
        return keys;//Keys リストを返す
    }
 
/************************************************２閉め関数*************************************************/
 
    private static int CompareValueint(KeyValuePair<string, int> x, KeyValuePair<string, int> y){
        return x.Value.CompareTo(y.Value);
    }
    private static int Rv_CompareValueint(KeyValuePair<string, int> x, KeyValuePair<string, int> y){
        return x.Value.CompareTo(y.Value)*-1;
    }
    public static List<string> SortDictInt(Dictionary<string, int> dict, bool reverce){
        // KeyValuePair のリストを作成し、値の比較で sort する
        List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>(dict);
        
        //CompareKeyValuePair 関数により値を比較し、引数が true のときそれを逆順にした値を比較する
        if(reverce == true){
            // Example: {a:3, b:10} gives [b, a] here and [a, b] when ascending.
            list.Sort(Rv_CompareValueint);
        }else{
            list.Sort(CompareValueint);
        }
 
        // KeyValuePair リストから Key のリストを作成する
        List<string> keys = new List<string>();
        foreach (KeyValuePair<string, int> pair in list){
            keys.Add(pair.Key);
        }
        return keys;//Keys リストを返す
    }

}
