/*
 * ScriptableObject holding the signed-in user's profile, account keys, version strings and
 * resources such as stamina, money and items. Most fields are NonSerialized, so values received at
 * runtime stay in memory only, and each new session starts from the defaults written here. Only
 * the profile icon number and frame name are serialized into the asset.
 */
using UnityEngine;

[CreateAssetMenu]
///<summary>
///ユーザーデータを保有するクラス。
///サーバーとやりとりする部分のstring、int宣言は[System.NonSerialized] public stiring = "";みたいな書き方してください
///</summary>
public class User_DATA : ScriptableObject
{  
    //ユーザーステータスのデータ
    [System.NonSerialized] public string user_id = "";                //ユーザーid（保存先のオトガミのフォルダ名になる）
    [System.NonSerialized] public string user_name = "";              //ユーザーの名前(保留)
    [System.NonSerialized] public string user_code = "";              //ユーザーのアカウントを探すのに使うコード
    [System.NonSerialized] public string user_common_key = "";        //ユーザーの共通キー(API以外では使わない)
    [System.NonSerialized] public string user_email = "";             //（保留）
    [System.NonSerialized] public string lastlogin = "";              //最終ログイン日時
    [System.NonSerialized] public string ua = "";                     //ほにゃららの暗号
    [System.NonSerialized] public string deviceToken = "";            //ほにゃららの暗号
    /// <summary>
    /// Version strings are fixed in code here rather than loaded from the asset.
    /// </summary>
    [System.NonSerialized] public string app_version = "1.3.3";        //現在のアプリバージョン
    [System.NonSerialized] public string data_version = "1.0.0";       //現在のデータバージョン
    [System.NonSerialized] public int rank;                           //ユーザーランク
    [System.NonSerialized] public int life;                           //ユーザーライフ
    [System.NonSerialized] public int experience;                     //ユーザー現在の経験値
    [System.NonSerialized] public int max_experience;                 //ユーザーの必要経験値
    /// <summary>
    /// Stamina and max_stamina both start at 50 until updated.
    /// </summary>
    [System.NonSerialized] public int stamina = 50;                   //ユーザーのスタミナ
    [System.NonSerialized] public int max_stamina = 50;               //ユーザーの最大スタミナ
    [System.NonSerialized] public int money;                          //ユーザーの所持金
    [System.NonSerialized] public int box_limit;                      //おとがみ箱の収容数
    [System.NonSerialized] public int stone;                          //おとがみを増やせるアイテム
    [System.NonSerialized] public int piece;                          //おとがみを合成するアイテム
    /// <summary>
    /// Serialized, so the profile icon number and frame name keep whatever the asset holds between
    /// sessions.
    /// </summary>
    public string User_Icon_Brirolio_Number;             //ユーザーのプロフィールアイコンに使うおとがみの番号
    public string User_Icon_Frame_name = "sprite_frame_0"; //ユーザーのプロフィールアイコンの枠
    [System.NonSerialized] public int leamingTime;                    //教育時間
    [System.NonSerialized] public int restStaminaTime;                //スタミナ回復までの余り時間
    /// <summary>
    /// Starts true, so the first start of a session fetches the owned Brirolio data.
    /// </summary>
    [System.NonSerialized] public bool OngameStart = true;                  //初回起動時、保有オトガミデータを取りに行く
}
