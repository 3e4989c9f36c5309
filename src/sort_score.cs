/*
 * Orders the entry list by the dropdown's choice: registration date, monster number or cost. The
 * direction is set by a toggle. Both settings persist in PlayerPrefs under "Sort_score" and
 * "Sort_score_order". init restores them after the list is loaded, and OnOrder flips the
 * direction. OnSort passes the sorted IDs to make_node and stores them as sort_brirolio_id, which
 * later rebuilds also use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class sort_score : MonoBehaviour
{
    public Brirolio_Score_DATA _Brirolio_Score_DATA;
    public Make_Node_Score _Make_Node_Score;

    /// <summary>
    /// Sort対象リスト
    /// </summary>
    public Dropdown _Sort_Dropdown;
    /// <summary>
    /// メニュービュー内のSortボタンObj
    /// </summary>
    public SlideInMenu _MenuView;

    /// <summary>
    /// True: 降順 / False: 昇順
    /// </summary>
    private bool sort_order;
    /// <summary>
    /// ボタンのテキスト
    /// </summary>
    public Text Sort_order_text;
    /// <summary>
    /// 矢印の向き
    /// </summary>
    public Image _ButtonImage;
    public Sprite[] Sort_images;

    /// <summary>
    /// 保存されているsortの設定を念のため実行
    /// </summary>
    public void init()
    {
        // A saved 1 means ascending (sort_order false); anything else, including the default 0,
        // means descending.
        if(PlayerPrefs.GetInt("Sort_score_order", 0) == 1)
        {
            Sort_order_text.text = "昇順";
            _ButtonImage.sprite = Sort_images[1];
            sort_order = false;
        }
        else
        {
            Sort_order_text.text = "降順";
            _ButtonImage.sprite = Sort_images[0];
            sort_order = true;
        }
        // Setting a different value fires onValueChanged, which is expected to call OnSort.
        // Setting the same value does not fire it, so that case sorts here.
        int value = PlayerPrefs.GetInt("Sort_score", 0);
        //デフォルトだと、最初「作成日時」降順の状態からスタートするため。
        if(_Sort_Dropdown.value == value)
        {
            OnSort();
        }
        _Sort_Dropdown.value = value;


    }

    /// <summary>
    /// 昇順降順のテキスト設定、ソート実行
    /// </summary>
    public void OnOrder()
    {
        // The new direction is saved immediately, before the sort runs.
        if(sort_order)
        {
            Sort_order_text.text = "昇順";
            PlayerPrefs.SetInt("Sort_score_order", 1);
            _ButtonImage.sprite = Sort_images[1];
            sort_order = false;
        }
        else
        {
            Sort_order_text.text = "降順";
            PlayerPrefs.SetInt("Sort_score_order", 0);
            _ButtonImage.sprite = Sort_images[0];
            sort_order = true;
        }

        OnSort();
    }

    /// <summary>
    /// どのソートを実行するのか
    /// </summary>
    public void OnSort()
    {
        // A dropdown value outside 0 to 2 keeps this list empty, so no nodes are built and
        // sort_brirolio_id is emptied.
        List<string> tmp_list = new List<string>();
        switch (_Sort_Dropdown.value)
        {
            case 0:
                tmp_list = SortDictionary.SortDictStr(_Brirolio_Score_DATA.regdate, sort_order);
                break;
            case 1:
                tmp_list = SortDictionary.SortDictInt(_Brirolio_Score_DATA.monster_number, sort_order);
                break;
            case 2:
                tmp_list = SortDictionary.SortDictInt(_Brirolio_Score_DATA.cost, sort_order);
                break;
        }
        PlayerPrefs.SetInt("Sort_score", _Sort_Dropdown.value);
        
        StartCoroutine(wait(tmp_list));
    }

    /// <summary>
    /// Both steps run synchronously when the coroutine starts; it then yields once and ends, so the
    /// rebuild is not delayed.
    /// </summary>
    IEnumerator wait(List<string> list)
    {
        _Make_Node_Score.make_node(list);

        // Storing the sorted list makes later rebuilds after an awaken or a sale keep this order.
        _Brirolio_Score_DATA.sort_brirolio_id = list;//ソート情報を格納

        yield return 0;
    }
}
