/*
 * ScriptableObject that gathers the path strings used to load scores, sounds, icons and frames.
 * Most paths are relative folders ending in a slash. Some are full remote addresses, and a few end
 * in a partial file name rather than a slash, so the caller must append the remaining part.
 */
using UnityEngine;

[CreateAssetMenu]
///<summary>
///ゲーム中の各データのパスを保有するクラス。
///SOの箱にはstringしか置いてませんので、対応する場合は用途に応じ変更してください。
///</summary>
public class PATH_DATA : ScriptableObject
{
    /// <summary>
    /// NonSerialized paths always take the values written here, whatever the asset holds.
    /// </summary>
    [System.NonSerialized] public string Score_E = @"MusicalScores/Expart/";                        //エキスパートモードのスコアデータのパス
    [System.NonSerialized] public string Score_H = @"MusicalScores/Hard/";                           //ハードモードのスコアデータのパス
    [System.NonSerialized] public string Score_N = @"MusicalScores/Normal/";                         //ノーマルモードのスコアデータのパス
    /// <summary>
    /// Unlike the relative score paths above, this and the three icon, recipe and thumbnail paths
    /// below are full remote addresses.
    /// </summary>
    [System.NonSerialized] public string Sounds = @"https://assets.example/resource/AssetBundle/Android/sound/"; //戦闘用曲データのパス

    [System.NonSerialized] public string Sounds_demo = @"Sounds/Demo/";   //ボーカル無しver.の戦闘用曲データのパス

    [System.NonSerialized] public string Tex_Brirolio_Icon = @"https://assets.example/resource/AssetBundle/Android/icon/icon";           //オトガミイラストデータのパス
    [System.NonSerialized] public string Tex_Brirolio_recipe = @"https://assets.example/resource/AssetBundle/Android/brirolio_score/brirolio_score"; //オトガミ設計図データのパス
    [System.NonSerialized] public string Tex_Brirolio_Thum = @"https://assets.example/resource/AssetBundle/Android/thum/thum";           //オトガミ楽譜サムネイルデータのパス
    [System.NonSerialized] public string Tex_Skill = @"Texture/image/Skills/skill_";//スキル用パス
    /// <summary>
    /// These serialized paths take their values from the asset, so inspector edits override the
    /// defaults written here.
    /// </summary>
    public string Tex_etc = @"Texture/etc/";                                         //その他画像のパス
    public string Tex_Note = @"Texture/image/note/";                                 //音符の画像のパス
    public string Tex_Frame_Rearity = @"Texture/image/frame/sprite_frame"; //レアリティ枠のパス
    public string Tex_Frame_Attribution = @"Texture/image/frame/sprite_frame_bg"; //属性枠のパス　
    public string Tex_Frame_Type = @"Texture/image/frame/type/"; //タイプ枠のパス　
    public string Tex_Number1 = @"Texture/image/number_1/"; //戦闘用数値表示のパス
    public string Tex_Number2 = @"Texture/image/number_2/"; //戦闘用スコア表示のパス
}
