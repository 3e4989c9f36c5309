/*
 * Plays the scene after a score is performed: loads the recipe's picture, shows its name, counts
 * the displayed pieces down, then calls get_Brirolio_Post.post_make.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 楽譜を演奏(覚醒)した時の演出。楽譜・名前・かけらの減少を見せ、オトガミを受け取る。
/// </summary>
public class Awake_anime : MonoBehaviour
{
    public Brirolio_Score_DATA _Brirolio_Score_DATA;
    public User_DATA _User_DATA;
    public PATH_DATA _PATH_DATA;
    public get_Brirolio_Post _get_Brirolio_Post;

    public Image Brirolio_image;
    public Text Brirolio_name;
    public Text My_piace;

    public void awake_anime(string recipe_id, int cost)
    {
        AssetBundleCachingLoad.CallLoadSprite(Brirolio_image, _PATH_DATA.Tex_Brirolio_recipe + _Brirolio_Score_DATA.monster_number[recipe_id], _Brirolio_Score_DATA.monster_number[recipe_id] + "", 0, this);
        Brirolio_name.text = _Brirolio_Score_DATA.recipe_name[recipe_id];
        StartCoroutine(anime(cost));
    }

    IEnumerator anime(int cost)
    {
        //かけらを1秒かけて減らす
        for (int i = cost; i >= 0; i--)
        {
            // Shows piece + i as i runs from cost down to 0, so piece must already hold the count
            // after spending. For example, cost 4 shows five values 0.2 s apart.
            My_piace.text = "" + (_User_DATA.piece + i);
            yield return new WaitForSeconds(1f / (cost + 1));
        }
        _get_Brirolio_Post.post_make();
    }
}
