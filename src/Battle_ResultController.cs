/*
 * Shows a battle's result in five timed steps counted by Phase. Start fills the screen from the
 * current user and partner data. Each dilay call waits and then runs the next step, and that step
 * schedules the one after it. The server's responce values reach User_DATA only in step 2, and the
 * buttons appear only in the last step, so the player cannot leave before every step has run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle result screen. Battle_Result_PostReqest fills the responce_* fields from the server's
/// reply and calls dilay(0); then the steps run one after another like ResultController's:
/// judgements and max combos of both sides, score and win or loss, user rewards, recipe drop,
/// partner growth and the buttons.
/// </summary>
public class Battle_ResultController : MonoBehaviour
{
    public Score_DATA _Score_DATA;
    public MUSIC_DATA _MUSIC_DATA;
    public User_DATA _User_DATA;
    public Brirolio_DATA _Brirolio_DATA;
    public PATH_DATA _PATH_DATA;

    public Text Difficult;
    public Text Title;
    public Text Score;
    public Text[] Disition;
    public Text[] Enemy_Disition;
    public NumSprite MaxCombo;
    public NumSprite Enemy_MaxCombo;
    public GameObject Win;
    public GameObject Lose;
    public Slider User_EXP_Slider;
    public Text User_Rank;
    public Text Next_Rankup_EXP;
    public Text Get_User_EXP;
    public Text money;
    public Text get_money;
    public Text fragment;
    public Text get_fragment;
    public GameObject Brirolio_Score;
    public GameObject Brirolio_Score_parent;
    public Text Brirolio_Level;
    public Text Brirolio_EXP;
    public Text Get_Brirolio_EXP;
    public GameObject MAP_Button;
    public GameObject Return_Button;

    //結果シーンレスポンス関連-----------
    public int responce_money;
    public int responce_get_experinece;
    public int responce_experinece;
    public int responce_experinece_next;
    public int responce_life;
    public int responce_rank;
    public int responce_fragment;
    public int responce_Brirolio_get_experinece;
    public int responce_Brirolio_experinece;
    public int responce_Brirolio_experinece_next;
    public int responce_Brirolio_level;
    public int responce_Brirolio_level_delta;
    public string recipe_number;
    //---------------------------

    private int Phase = -1;

    void Start()
    {
        Difficult.text = _MUSIC_DATA.now_select_difficult;
        Title.text = _MUSIC_DATA._Music_Title;
        User_Rank.text = string.Empty + _User_DATA.rank;
        // The values are cast to float so the ratio is a fraction; integer division would give 0
        // until the bar is full.
        User_EXP_Slider.value = (float)_User_DATA.experience / (float)_User_DATA.max_experience;
        money.text = string.Empty + _User_DATA.money;
        fragment.text = string.Empty + _User_DATA.piece;
        Brirolio_Level.text = string.Empty + _Brirolio_DATA.Brirolio_Level;
        Brirolio_EXP.text = _Brirolio_DATA.experience + "/" + _Brirolio_DATA.max_experience;
    }

    /// <summary>
    /// Every call starts its own wait and advances Phase once, so a call made while a step is still
    /// pending moves the sequence one step further.
    /// </summary>
    public void dilay(float time)
    {
        StartCoroutine(dilay_col(time));
    }

    IEnumerator dilay_col(float time)
    {
        yield return new WaitForSeconds(time);
        NextPhase();
    }

    void NextPhase()
    {
        // Phase grows on every call; once it passes 4, no case matches and nothing more happens.
        Phase++;
        switch (Phase)
        {
            case 0:
                // 自分と敵の判定数と最大コンボ
                for (int i = 0; i < Disition.Length; i++)
                {
                    // Both columns are walked with one index, so Enemy_Disition and both count
                    // arrays need at least as many entries as Disition.
                    Disition[i].text = string.Empty + _Score_DATA.My_Decision_Count[i];
                    Enemy_Disition[i].text = string.Empty + _Score_DATA.Enemy_Decision_Count[i];
                }
                MaxCombo.setnumber(_Score_DATA.Max_Combo);
                Enemy_MaxCombo.setnumber(_Score_DATA.Enemy_Max_Combo);
                dilay(0.5f);
                break;
            case 1:
                // スコアと勝敗（ゲージの自分の割合が半分を超えたら勝ち）
                Score.text = string.Empty + _Score_DATA.My_Score;
                // A win needs the player's share of the battle score to exceed one half; an exact
                // half shows Lose.
                bool win = _Score_DATA.battle_My_Score / (_Score_DATA.battle_My_Score + _Score_DATA.battle_Enemy_Score) > 0.5f;
                Win.SetActive(win);
                Lose.SetActive(!win);
                dilay(1f);
                break;
            case 2:
                // ユーザーの経験値・ランク・お金・かけら
                Get_User_EXP.text = "+" + responce_get_experinece;
                Next_Rankup_EXP.text = responce_experinece + "/" + responce_experinece_next;
                User_Rank.text = string.Empty + responce_rank;
                User_EXP_Slider.value = (float)responce_experinece / (float)responce_experinece_next;
                // Rank and experience are replaced by the server's values, while money and pieces
                // below are added as deltas to what the user already has.
                _User_DATA.rank = responce_rank;
                _User_DATA.experience = responce_experinece;
                _User_DATA.max_experience = responce_experinece_next;
                _User_DATA.money += responce_money;
                money.text = string.Empty + _User_DATA.money;
                get_money.text = "+ " + responce_money;
                _User_DATA.piece += responce_fragment;
                fragment.text = string.Empty + _User_DATA.piece;
                get_fragment.text = "+ " + responce_fragment;
                dilay(0.5f);
                break;
            case 3:
                // 楽譜を手に入れたらアイコンを出す
                if (recipe_number != string.Empty)
                {
                    // Only an empty recipe_number skips the icon. The copy keeps its local layout
                    // under the parent and gets its sprite asynchronously.
                    GameObject buff = Instantiate(Brirolio_Score, this.transform.position, Quaternion.identity);
                    buff.transform.SetParent(Brirolio_Score_parent.transform, false);
                    AssetBundleCachingLoad.CallLoadSprite(buff.GetComponent<Image>(), _PATH_DATA.Tex_Brirolio_recipe + recipe_number, (string.Empty + recipe_number), 0, this);
                }
                dilay(0.5f);
                break;
            case 4:
                // パートナーの成長（レベル0の返答なら元の値のまま）とボタン
                if (responce_Brirolio_level != 0)
                {
                    Brirolio_Level.text = string.Empty + responce_Brirolio_level;
                    Brirolio_EXP.text = responce_Brirolio_experinece + "/" + responce_Brirolio_experinece_next;
                }
                Get_Brirolio_EXP.text = "+" + responce_Brirolio_get_experinece;
                // No dilay is scheduled here, so this is the last step.
                MAP_Button.SetActive(true);
                Return_Button.SetActive(true);
                break;
        }
    }
}
