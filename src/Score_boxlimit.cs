/*
 * Shows the count of sorted score ids over the user's box_limit, for example 12/50, and redraws
 * whenever that count changes after boxlimit is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 楽譜の所持数/収容数を表示する。返還で数が減ると表示も変わる。
/// </summary>
public class Score_boxlimit : MonoBehaviour
{
    public Brirolio_Score_DATA _Brirolio_Score_DATA;
    public User_DATA _User_DATA;
    public Text boxlimit_text;

    public void boxlimit()
    {
        this.ObserveEveryValueChanged(_ => _Brirolio_Score_DATA.sort_brirolio_id.Count)
            .Subscribe(count => boxlimit_text.text = count + "/" + _User_DATA.box_limit);
    }
}
