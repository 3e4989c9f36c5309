/*
 * Fills the detail view for one entry and builds its confirmation popups. set_data stores the ID
 * in two places: locally, for the popups, and as now_select_score_id, which the post components
 * read. It then loads the image, writes the name, the held piece count and the cost, and sets the
 * lock icon and sale button from the protect flag. Awake_popup_massage and Sale_popup_massage each
 * show one popup button and write the message for last_select_ID. Calling either one before
 * set_data leaves last_select_ID null.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class set_Score_data : MonoBehaviour
{
    public Brirolio_Score_DATA _Brirolio_Score_DATA;
    public User_DATA _User_DATA;
    public PATH_DATA _PATH_DATA;

    /// <summary>
    /// オトガミ画像
    /// </summary>
    public Image Brirolio_score;

    /// <summary>
    /// オトガミ名
    /// </summary>
    public Text Score_name;

    /// <summary>
    /// 所持オトガミのかけら数
    /// </summary>
    public Text My_piace;

    /// <summary>
    /// 消費オトガミのかけら数
    /// </summary>
    public Text cost_piase;

    /// <summary>
    /// 錠前アイコン(左右反転表示にすると視認出来ない為)
    /// </summary>
    public Image lock_Icon;

    /// <summary>
    /// ワード(演奏、返還などの終了ポップアップ)
    /// </summary>
    public Text Awake_wards;

    /// <summary>
    /// 解放ポップボタン
    /// </summary>
    public GameObject Awake_Button;

    /// <summary>
    /// 返還ポップボタン
    /// </summary>
    public GameObject Sale_Button;

    /// <summary>
    /// 返還ボタン
    /// </summary>
    [SerializeField]
    private Button Menu_Sale_Button;

    /// <summary>
    /// ポップアップの入れ替え用
    /// </summary>
    private string last_select_ID;


    private Sprite[] resourece_lock;

    /// <summary>
    /// 曲情報Viewの設定
    /// </summary>
    /// <param name="score_ID">曲ID</param>
    public void set_data(string score_ID)
    {
        //曲IDの格納
        last_select_ID = score_ID;
        // Selecting here decides which entry a later awaken, sale or lock request acts on.
        _Brirolio_Score_DATA.now_select_score_id = score_ID;

        //UI要素に先程のIDから取得したデータを設定
        AssetBundleCachingLoad.CallLoadSprite(Brirolio_score, _PATH_DATA.Tex_Brirolio_recipe + _Brirolio_Score_DATA.monster_number[score_ID], _Brirolio_Score_DATA.monster_number[score_ID] + "", 0, this);

        Score_name.text = _Brirolio_Score_DATA.recipe_name[score_ID];
        My_piace.text = "" + _User_DATA.piece;
        // A cost of 30 displays as "- 30".
        cost_piase.text = "- " + _Brirolio_Score_DATA.cost[score_ID];

        //保護状態により見た目を変更
        switch (_Brirolio_Score_DATA.protect[score_ID])
        {
            case "0":
                lock_Icon.sprite = Array.Find<Sprite>(resourece_lock, (sprite) => sprite.name.Equals("monster_detail_menu_1"));
                Menu_Sale_Button.interactable = true;
                break;
            case "2":
                lock_Icon.sprite = Array.Find<Sprite>(resourece_lock, (sprite) => sprite.name.Equals("monster_detail_menu_0"));
                Menu_Sale_Button.interactable = false;
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Loaded once; set_data depends on this array having been filled.
        resourece_lock = Resources.LoadAll<Sprite>("Texture/image/MyBrirolio/monster_detail_menu");
    }

    /// <summary>
    /// 解放ポップアップの設定
    /// </summary>
    public void Awake_popup_massage()
    {
        Awake_Button.SetActive(true);
        Sale_Button.SetActive(false);

        // Newlines in the name become spaces so it reads inline. A cost of 30 gives
        // "オトガミのかけらを30個消費して" on the first line.
        Awake_wards.text = "オトガミのかけらを" + _Brirolio_Score_DATA.cost[last_select_ID] + "個消費して\n" + _Brirolio_Score_DATA.recipe_name[last_select_ID].Replace('\n',' ') + "を演奏しますか？";
    }

    /// <summary>
    /// 返還ポップアップの設定
    /// </summary>
    public void Sale_popup_massage()
    {
        Awake_Button.SetActive(false);
        Sale_Button.SetActive(true);
        // Rank 0, 1 and 2 show 1000, 2000 and 3000 in the text, and any other rank leaves the
        // previous text. The amount actually credited comes from the server's "money" field.
        switch (_Brirolio_Score_DATA.rank[last_select_ID])
        {
            case 0:
                Awake_wards.text = _Brirolio_Score_DATA.recipe_name[last_select_ID].Replace('\n', ' ') + "を返還しますか？\n1000ゴールドを獲得します。";
                break;
            case 1:
                Awake_wards.text = _Brirolio_Score_DATA.recipe_name[last_select_ID].Replace('\n', ' ') + "を返還しますか？\n2000ゴールドを獲得します。";
                break;
            case 2:
                Awake_wards.text = _Brirolio_Score_DATA.recipe_name[last_select_ID].Replace('\n', ' ') + "を返還しますか？\n3000ゴールドを獲得します。";
                break;
        }
    }
}
