/*
 * Drives the detail view for one owned creature. View stores the id and starts a POST whose JSON
 * reply fills _API_Detail, the images, skill icons, texts, type label and exp gauge, then decides
 * whether the release button may be used. brirolio_id is set only by that reply. The protect,
 * release and partner requests send it, and save uses it, so a detail load must finish before any
 * of them is used. Each request turns on the loading overlay shared from MyBrirolioController and
 * records its own code in SelectPost.last_post before it starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class DetailManager : MonoBehaviour {

    [SerializeField]
    private ResourceManager resource; 	        //リソース管理者によってキャッシュされている画像たち
    [SerializeField]
    private MyBrirolioController m_o_Controlelr;

    #region detailcanvas

    #region Image

    [SerializeField]
    private Image tex_Nor_Brirolio;		        //詳細ビュー、普通サイズのおとがみ
    [SerializeField]
    private Image tex_icon;				        //詳細ビュー、大きいサイズのおとがみ
    [SerializeField]
    private Image tex_frame;                    //詳細ビュー、渡されたレア度
    [SerializeField]
    private Image tex_partner_icon;             //詳細ビュー、相棒確認ビューの普通サイズのおとがみ
    [SerializeField]
    private Image tex_partner_frame;            //詳細ビュー、相棒確認ビューの渡されたレア度
    [SerializeField]
    private Image tex_conf_partner_icon;        //詳細ビュー、相棒設定ビューの普通サイズのおとがみ
    [SerializeField]
    private Image tex_conf_partner_frame;       //詳細ビュー、相棒設定ビューの渡されたレア度
    [SerializeField]
    private Image tex_release_icon;		        //詳細ビュー、放生確認ビュービューの普通サイズのおとがみ
    [SerializeField]
    private Image tex_release_frame;            //詳細ビュー、放生確認ビュービューの渡されたレア度
    #endregion

    #region Button

    [SerializeField]
    private Button b_Protect;			        //ボタン、おとがみ保護
    [SerializeField]
    private Button b_Upgrade;			        //ボタン、おとがみ強化
    [SerializeField]
    private Button b_Skill;				        //ボタン、おとがみスキル
    [SerializeField]
    private Button b_Escape;			        //ボタン、おとがみ逃がす

    #endregion

    #region Text

    [SerializeField]
    public Text t_Name;
    [SerializeField]
    public Text t_Name_label;
    [SerializeField]
    public Text t_Level;
    [SerializeField]
    public Text t_HP;
    [SerializeField]
    public Text t_ATK;
    [SerializeField]
    public Text t_DEF;
    [SerializeField]
    public Text t_SP;
    [SerializeField]
    public Text t_type;

    #endregion

    #region Sprite
    [SerializeField]
    private Sprite s_Lock;
    [SerializeField]
    private Sprite s_UnLock;
    #endregion

    [SerializeField]
    public Slider gauge_exp;
    #endregion

    /// <summary>
    /// Id of the creature currently shown. It changes only when a detail reply arrives for a
    /// different id, and that change is also what triggers reloading the images and frames.
    /// </summary>
    public string brirolio_id;

    /// <summary>
    /// Last parsed detail reply. The protect toggle rewrites its protect field in place, and
    /// ViewUpgrade and save pass it on as it stands.
    /// </summary>
    public API_Detail _API_Detail;

    [SerializeField]
    private Canvas detailCanvas;                //ノードをタップしたときに表示するビュー
    [SerializeField]
    private Canvas menuCanvas;                  //所持ビューのみに反映するビュー


    [SerializeField]
    private UpgradeController _upgradeController;       //強化ボタンを押したときに呼び出される

    [SerializeField]
    private GameObject ConfirmReleaseView;              //放生確認ビュー
    [SerializeField]
    private GameObject ReleaseView;                     //放生完了ビュー
    [SerializeField]
    private Text t_confirm;                             //放生確認ビュー上で表示するテキスト(現状使ってない)

    [SerializeField]
    private GameObject view_partner;                    //相棒結果確認ビュー
    [SerializeField]
    private GameObject view_confirmPartner;             //相棒確認ビュー

    #region Skill_areas

    [SerializeField]
    private PATH_DATA m_path_data;                      // パスデータ
    [SerializeField]
    private User_DATA m_user_data;                      // ユーザーデータ

    [SerializeField]
    private set_skill_data _set_skill_data;              // skill ビューを設定するオブジェクト
    /// <summary>
    /// Skill_icons and Skill_level are indexed 0 to 2 by the skill loop, so each needs at least
    /// three entries. Skill_level_sprite is indexed by the parsed skill level.
    /// </summary>
    public Image[] Skill_icons;                         // skill icon
    public Image[] Skill_level;                         // skill　level
    public Sprite[] Skill_level_sprite;                 // skill leve　sprite

    #endregion

    /// <summary>
    /// Last id passed to View. prePostBrirolioDetail always requests this id, so calling it again
    /// reloads the same creature.
    /// </summary>
    private string m_id;


    #region Skill_areas
    private string url_detail = "https://game-api.example/mybrirolio/detail/index";
    private string url_protect = "https://game-api.example/mybrirolio/detail/protect";
    private string url_release = "https://game-api.example/mybrirolio/detail/release";
    #endregion

    [SerializeField]
    private SelectPost m_selectPost;

    [SerializeField]
    private UpgradeAnimation _UpgradeAnimation;

    void Start()
    {
        // Stays hidden until a detail reply has been applied; RequestBrirolioDetail enables it at
        // the end.
        detailCanvas.enabled = false;

        // Both release views start closed. RequestReleaseBrirolio later swaps the confirm view for
        // the done view.
        ConfirmReleaseView.SetActive(false);
        ReleaseView.SetActive(false);
    }

    /// <summary>
    /// Stored so the detail request re-issued by prePostBrirolioDetail targets the tapped creature.
    /// </summary>
    public void View(string id)
    {
        m_id = id;
        prePostBrirolioDetail();
    }

    public void changeProtect()
    {
        // changeProtect and releaseBrirolio act on brirolio_id, the creature from the last applied
        // detail reply, not on m_id.
        prePostProtect();
    }

    public void releaseBrirolio()
    {
        prePostRelease();
    }

    public void ViewUpgrade()
    {
        // Both canvases are hidden so only the upgrade screen is visible. The controller receives
        // the info from the last detail reply, so a detail load must have completed first.
        detailCanvas.enabled = false;
        menuCanvas.enabled = false;

        _upgradeController.init(_API_Detail.brirolio_info,brirolio_id);
    }


    private IEnumerator RequestBrirolioDetail(string id)
    {
        // The overlay is hidden again either when the reply fails to parse or after the view has
        // been filled.
        m_o_Controlelr.nowLoading.SetActive(true);
        WWWForm form = new WWWForm();
        form.AddField("monster_id", id);
        byte[] rawData = form.data;
        // Post runs as a nested coroutine. Once it finishes, its Current holds the response body,
        // which is cast to string here.
        IEnumerator post_coroutine = m_o_Controlelr.m_postrequests.Post(rawData, url_detail);
        yield return StartCoroutine(post_coroutine);

        API_Detail result = new API_Detail();
        try
        {
            // A parse failure ends the coroutine here, leaving the previous detail state and
            // canvas as they were.
            result = JsonMapper.ToObject<API_Detail>((string)post_coroutine.Current);
        }
        catch
        {
            m_o_Controlelr.nowLoading.SetActive(false);
            yield break;
        }
        _API_Detail = result;
        // Gives the upgrade animation this creature's starting stats.
        _UpgradeAnimation.currntStatusSet(result.brirolio_info);

        // Exactly three skill slots are filled. Any exception in a slot falls back to the skill
        // resource ending in 0 and hides that slot's level image. Such exceptions include a
        // shorter skill_list, a non-numeric skill_level or a level outside Skill_level_sprite. For
        // example, with two skills, slot 2 takes the fallback.
        for (int i = 0; i < 3; i++)
        {
            try
            {
                Skill_icons[i].sprite = Resources.Load<Sprite>(m_path_data.Tex_Skill + result.skill_list[i].skill_id);
                Skill_level[i].sprite = Skill_level_sprite[int.Parse(result.skill_list[i].skill_level)];
                Skill_level[i].enabled = true;
            }
            catch
            {
                Skill_icons[i].sprite = Resources.Load<Sprite>(m_path_data.Tex_Skill + "0");
                Skill_level[i].enabled = false;
            }
        }

        // Images and rarity frames are reloaded only when a different creature is shown; reopening
        // the same one keeps the sprites already set. The rank string indexes cache_frame_rearity
        // directly, so rank "3" selects element 3.
        if (brirolio_id != id)
        {
            brirolio_id = id;
            // おとがみ　真ん中
            AssetBundleCachingLoad.CallLoadSprite(tex_icon, m_path_data.Tex_Brirolio_Thum + _API_Detail.brirolio_info.monster_number , string.Empty + _API_Detail.brirolio_info.monster_number,0,this);
            // おとがみ　フレーム　レア度変更　真ん中
            tex_frame.sprite = resource.cache_frame_rearity[int.Parse(_API_Detail.brirolio_info.rank)];

            // おとがみ　左上
            AssetBundleCachingLoad.CallLoadSprite(tex_Nor_Brirolio, m_path_data.Tex_Brirolio_Icon + _API_Detail.brirolio_info.monster_number, string.Empty + _API_Detail.brirolio_info.monster_number, 0, this);
            // おとがみ　フレーム　レア度変更　相棒
            tex_partner_frame.sprite = resource.cache_frame_rearity[int.Parse(_API_Detail.brirolio_info.rank)];

            // おとがみ　相棒
            AssetBundleCachingLoad.CallLoadSprite(tex_partner_icon, m_path_data.Tex_Brirolio_Thum + _API_Detail.brirolio_info.monster_number, string.Empty + _API_Detail.brirolio_info.monster_number, 0, this);
            // おとがみ　フレーム　レア度変更　放生
            tex_release_frame.sprite = resource.cache_frame_rearity[int.Parse(_API_Detail.brirolio_info.rank)];

            // おとがみ　放生
            AssetBundleCachingLoad.CallLoadSprite(tex_release_icon, m_path_data.Tex_Brirolio_Thum + _API_Detail.brirolio_info.monster_number, string.Empty + _API_Detail.brirolio_info.monster_number, 0, this);
            // おとがみ　フレーム　レア度変更　相棒設定
            tex_conf_partner_frame.sprite = resource.cache_frame_rearity[int.Parse(_API_Detail.brirolio_info.rank)];

            // おとがみ　相棒　最後
            AssetBundleCachingLoad.CallLoadSprite(tex_conf_partner_icon, m_path_data.Tex_Brirolio_Thum + _API_Detail.brirolio_info.monster_number, string.Empty + _API_Detail.brirolio_info.monster_number, 0, this);

        }

        // テキスト変更
        t_Name.text = _API_Detail.brirolio_info.monster_name;
        // The label copy replaces line breaks in the name with spaces so it reads on one line.
        t_Name_label.text = _API_Detail.brirolio_info.monster_name.Replace('\n', ' ');
        // Shown as current over maximum: curLv 12 and maxLv 40 give "12 / 40".
        t_Level.text = _API_Detail.brirolio_info.curLv + " / " + _API_Detail.brirolio_info.maxLv;
        t_HP.text = _API_Detail.brirolio_info.hp;
        t_ATK.text = _API_Detail.brirolio_info.attack;
        t_DEF.text = _API_Detail.brirolio_info.defense;
        t_SP.text = _API_Detail.brirolio_info.skill_point;

#region タイプ変化
        // Matched on the type code string. Case 5 clears the text but keeps the previous color.
        // Any other code leaves both the text and the color from the last creature shown.
        switch (_API_Detail.brirolio_info.monster_type) 
        {
        // テナー
        case "0":
            // Channels are written as 0 to 255 and divided by 255 into the 0 to 1 range that Color
            // takes.
            t_type.color = new Color((float)3 / 255, (float)144 / 255, (float)229 / 255);
            t_type.text = "TENOR";
            break;
        // アルト
        case "1":
            t_type.color = new Color((float)242 / 255, (float)147 / 255, (float)18 / 255);
            t_type.text = "ALTO";
            break;
        // ソプラノ
        case "2":
            t_type.color = new Color((float)255 / 255, (float)64 / 255, (float)129 / 255);
            t_type.text = "SOPRANO";
            break;
        // バス
        case "3":
            t_type.color = new Color((float)0 / 255, (float)200 / 255, (float)83 / 255);
            t_type.text = "BASS";
            break;

        // ボス
        case "4":
            t_type.color = new Color((float)0 / 255, (float)0 / 255, (float)0 / 255);
            t_type.text = "BOSS";
            break;
        // チュートリアルキャラ
        case "5":
            t_type.text = string.Empty;
            break;
        }
#endregion

#region おとがみ経験値変化
        // curExp plus nextExp is treated as the level's total, and the gauge gets the current
        // share as a percentage. For example, curExp 30 and nextExp 70 give 30 / 100 * 100 = 30.
        double exp = double.Parse(_API_Detail.brirolio_info.curExp) + double.Parse(_API_Detail.brirolio_info.nextExp);
        gauge_exp.value = (float)((double.Parse(_API_Detail.brirolio_info.curExp) / exp) * 100);
#endregion

        #region ステータス変更
        // Starts unlocked and releasable. The organization check below sets the button either way;
        // every later check can only disable it.
        Image protect_img = b_Protect.transform.GetComponent<Image>();
        protect_img.sprite = s_UnLock;
        b_Escape.interactable = true;


        // The saved organization file for this user lists ids in use, and a creature listed there
        // cannot be released.
        string jsontext = Save_Json.FileLoad("Brirolio_organization_" + m_user_data.user_id);
        Organization jsondata = LitJson.JsonMapper.ToObject<Organization>(jsontext);
        if (jsondata.brirolio_list.Contains(brirolio_id))
        {
            b_Escape.interactable = false;
        }
        else
        {
            b_Escape.interactable = true;
        }

        // protect "2" means locked: the lock sprite is shown and release is disabled.
        if (_API_Detail.brirolio_info.protect == "2")
        {
            protect_img.sprite = s_Lock;
            b_Escape.interactable = false;
        }
        // With one or no creatures owned the button is disabled, so the last one cannot be
        // released.
        if (resource.my_brirolio_list.Count <= 1)
        {
            b_Escape.interactable = false;

        }
        #endregion

        #region 相棒ボタン
        // The saved User_icon file holds the current partner's id, and the partner cannot be
        // released. A missing or unreadable file is ignored and leaves the button as decided
        // above.
        try
        {

            string pertoner = Save_Json.FileLoad("User_icon");
            JsonData pertoner_data = JsonMapper.ToObject(pertoner);
            if ((string)pertoner_data["id"] == brirolio_id)
            {
                b_Escape.interactable = false;
            }
        }
        catch
        { 
            
        }
        #endregion

        detailCanvas.enabled = true;
        m_o_Controlelr.nowLoading.SetActive(false);
    }

    private IEnumerator RequestChangeProtect()
    {
        m_o_Controlelr.nowLoading.SetActive(true);

        WWWForm form = new WWWForm();
        form.AddField("monster_id", brirolio_id);
        // The request carries the new state. A current "0" sends "2" (lock); any other value sends
        // "0" (unlock).
        string p = "0";
        if(_API_Detail.brirolio_info.protect == "0")
        {
            p = "2";
        }
        form.AddField("protect", p);
        byte[] rawData = form.data;
        IEnumerator post_coroutine = m_o_Controlelr.m_postrequests.Post(rawData, url_protect);
        yield return StartCoroutine(post_coroutine);

        JsonData result = new JsonData();

        try
        {
            result = JsonMapper.ToObject((string)post_coroutine.Current);

        }
        catch
        {
            m_o_Controlelr.nowLoading.SetActive(false);
            yield break;
        }

        // Only a result of 0 flips the sprite and both stored protect values. Otherwise the state
        // is unchanged, and the code below recomputes the button from it.
        if ((int)result["result"] != 0)
        {
            // 処理に失敗しました
        }
        else
        {
            Image protect_img = b_Protect.transform.GetComponent<Image>();
            if(_API_Detail.brirolio_info.protect == "2")
            {
                protect_img.sprite = s_UnLock;
                _API_Detail.brirolio_info.protect = "0";
                resource.my_brirolio_list[brirolio_id].protect = "0";
            }
            else
            {
                protect_img.sprite = s_Lock;
                _API_Detail.brirolio_info.protect = "2";
                resource.my_brirolio_list[brirolio_id].protect = "2";
            }
        }


        // With exactly one creature owned, the button keeps the disabled state it got from the
        // detail load. Otherwise a locked creature cannot be released. An unlocked one is
        // re-checked against the organization and partner files, the same way
        // RequestBrirolioDetail does.
        if (resource.my_brirolio_list.Count != 1)
        {
            if (_API_Detail.brirolio_info.protect == "2")
            {
                b_Escape.interactable = false;
            }
            else
            {
                string jsontext = Save_Json.FileLoad("Brirolio_organization_" + m_user_data.user_id);
                Organization jsondata = LitJson.JsonMapper.ToObject<Organization>(jsontext);
                if (jsondata.brirolio_list.Contains(brirolio_id))
                {
                    b_Escape.interactable = false;
                }
                else
                {
                    b_Escape.interactable = true;
                }
                try
                {
                    if ((string)JsonMapper.ToObject(Save_Json.FileLoad("User_icon"))["id"] == brirolio_id)
                    {
                        b_Escape.interactable = false;
                    }
                }
                catch
                {
                }
            }
        }

        // The cached list keeps the state the detail view shows.
        resource.my_brirolio_list[brirolio_id].protect = _API_Detail.brirolio_info.protect;

        m_o_Controlelr.nowLoading.SetActive(false);
    }

    private IEnumerator RequestReleaseBrirolio()
    {
        m_o_Controlelr.nowLoading.SetActive(true);

        WWWForm form = new WWWForm();
        form.AddField("monster_id", brirolio_id);
        byte[] rawData = form.data;
        IEnumerator post_coroutine = m_o_Controlelr.m_postrequests.Post(rawData, url_release);
        yield return StartCoroutine(post_coroutine);

        JsonData result = new JsonData();
        try
        {
            result = JsonMapper.ToObject((string)post_coroutine.Current);
        }
        catch 
        {
            m_o_Controlelr.nowLoading.SetActive(false);
            yield break;
        }
        // On result 0 the creature is removed from the caches and the list nodes. The completion
        // view below opens after any parsed reply, including a nonzero result.
        if ((int)result["result"] != 0)
        {
            // 逃がすの結果取得に失敗しました
        }
        else
        {
            List<string> temp = new List<string>();
            temp.Add(brirolio_id);

            // Awaited so the nodes are gone before the completion view appears.
            yield return StartCoroutine(m_o_Controlelr.RemoveBrirolio(temp));
        }

        ConfirmReleaseView.SetActive(false);
        ReleaseView.SetActive(true);

        m_o_Controlelr.nowLoading.SetActive(false);
    }

    public void SetPartner()
    {
        m_o_Controlelr.nowLoading.SetActive(true);
        // The partner choice goes into user data and the User_icon file. The stored id is what the
        // detail and protect code compare against to keep the partner from being released. The
        // frame name is built from rank: rank 3 gives sprite_frame_3.
        m_user_data.User_Icon_Brirolio_Number = _API_Detail.brirolio_info.monster_number;
        m_user_data.User_Icon_Frame_name = "sprite_frame_" + _API_Detail.brirolio_info.rank;

        Dictionary<string, string> partner_data = new Dictionary<string, string>();
        partner_data.Add("image",m_user_data.User_Icon_Brirolio_Number);
        partner_data.Add("icon", m_user_data.User_Icon_Brirolio_Number);
        partner_data.Add("frame", m_user_data.User_Icon_Frame_name);
        partner_data.Add("id", brirolio_id);

        Save_Json.FileWrite("User_icon", JsonMapper.ToJson(partner_data));


        // Disabled at once because this creature is now the partner. Then the confirm view is
        // swapped for the result view.
        b_Escape.interactable = false;
        view_confirmPartner.SetActive(false);
        view_partner.SetActive(true);
        // post_make only starts its coroutine, so the overlay is hidden below before the server
        // has replied.
        post_make();
        m_o_Controlelr.nowLoading.SetActive(false);
    }

    /// <summary>
    /// Sends the partner id to the server. The reply is only parsed, and a parse failure ends the
    /// coroutine with no other effect.
    /// </summary>
    public void post_make()
    {
        m_selectPost.last_post = 30;
        WWWForm form = new WWWForm();
        string url = "https://game-api.example/mybrirolio/detail/partner";
        form.AddField("monster_id", brirolio_id);
        byte[] rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

    IEnumerator StartPost(byte[] rawData, string url)
    {
        IEnumerator Post_Corutine = m_o_Controlelr.m_postrequests.Post(rawData, url);
        yield return StartCoroutine(Post_Corutine);

        JsonData jsondata = new JsonData();
        try
        {
            jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
        }
        catch
        {
            yield break;
        }
    }
    public void prePostBrirolioDetail()
    {
        m_selectPost.last_post = 9;
        StartCoroutine(RequestBrirolioDetail(m_id));
    }
    public void prePostProtect()
    {
        m_selectPost.last_post = 10;
        StartCoroutine(RequestChangeProtect());
    }
    public void prePostRelease()
    {
        m_selectPost.last_post = 11;
        StartCoroutine(RequestReleaseBrirolio());
    }

    /// <summary>
    /// Only a creature listed in the organization file has its entry replaced with the current
    /// detail reply and the file rewritten; otherwise nothing is saved.
    /// </summary>
    public void save()
    {
        string jsontext = Save_Json.FileLoad("Brirolio_organization_" + m_user_data.user_id);
        Organization jsondata = LitJson.JsonMapper.ToObject<Organization>(jsontext);
        if (jsondata.brirolio_list.Contains(brirolio_id))
        {
            jsondata.organization[brirolio_id] = _API_Detail;
            Save_Json.FileWrite("Brirolio_organization_" + m_user_data.user_id, LitJson.JsonMapper.ToJson(jsondata));
            return;
        }
    }
}
