/*
 * Replays the last server request after a failure. Each request component writes its code into
 * last_post when it starts, and retry calls the same entry method again through the matching
 * field. Components reached by several codes take a different method for each code. Codes 3, 18
 * and 23, zero, and any value above 47 match no case, so retry then does nothing.
 */
using UnityEngine;
public class SelectPost : MonoBehaviour
{

    /// <summary>
    /// Each field needs a component assigned in the scene for its code; a case that reaches an
    /// unassigned one throws a null reference.
    /// </summary>
    public World_PostReqest _World_PostReqest;
    public Buy_stage_stamina_PostReqest Buy_stage_stamina_PostReqest;
    public Ranking_PostReqest _Ranking_PostReqest;
    public Download_PostReqest _Download_PostReqest;
    public Present_PostReqest _Present_PostReqest;
    public TitleController _TitleController;
    public MyBrirolioController _MyBrirolioController;
    public DetailManager _DetailManager ;
    public UpgradeController _UpgradeController;
    public UpgradeListController _UpgradeListController;
    public StoreController _StoreController;
    public Result_PostReqest _Result_PostReqest;
    public Brirolio_Score_Post _Brirolio_Score_Post;
    public Brirolio_Awake_Post _Brirolio_Awake_Post ; 
    public Brirolio_score_sale_Post _Brirolio_score_sale_Post;
    public get_Brirolio_Post _get_Brirolio_Post;
    public AlbumController _AlbumController;
    public Brirolio_sore_lock_Post _Brirolio_sore_lock_Post;
    public serial_code_Post _serial_code_Post;
    public Achievement_load_json _Achievement_load_json;
    public SelectBrirolio _SelectBrirolio;
    public Update_orgBrirolio _Update_orgBrirolio;
    public profile_link_Post _profile_link_Post;
    public Event_Ranking_Post _Event_Ranking_Post;
    public Battle_Result_PostReqest _Battle_Result_PostReqest;
    public sp_table_post _sp_table_post;
    public Skill_upgrade_post _Skill_upgrade_post;
    public Select_organization _Select_organization;
    public get_brirolio_list_post _get_brirolio_list_post;
    public Store_getItemList_Post _Store_getItemList_Post;
    public ItemBuyConfirmPopup_post _ItemBuyConfirmPopup_post;
    public User_itemIndex_post _User_itemIndex_post;
    public StaminaRecover_post _StaminaRecover_post;
    public AdTime_post _AdTime_post;
    public AdIndex_post _AdIndex_post;
    public SurvivalEventRegister_post _SurvivalEventRegister_post;
    public SurvivalEventVoteList_post _SurvivalEventVoteList_post;
    public SurvivalEventShowDetail_post _SurvivalEventShowDetail_post;
    public SurvivalEventVote_post _SurvivalEventVote_post;

    /// <summary>
    /// The request components write this value, for example 26 from serial_code_Post and 29 from
    /// profile_link_Post; retry only reads it.
    /// </summary>
    public int last_post;
    /// <summary>
    /// The resent request uses the component's current state, not a copy taken at the first send.
    /// </summary>
    public void retry()
    {
        switch(last_post)
        {
            case 1:
                _World_PostReqest.post_make();
                break;
            case 2:
                Buy_stage_stamina_PostReqest.Buy_post_make();
                break;
            case 4:
                _Ranking_PostReqest.post_make();
                break;
            case 5:
                _Present_PostReqest.post_make();
                break;
            // Codes 6 and 7 both go to the title controller, one for login and one for the name
            // change.
            case 6:
                _TitleController.prePostLogin();
                break;
            case 7:
                _TitleController.prePostChangeName();
                break;
            case 8:
                _MyBrirolioController.prePostMyBrirolio();
                break;
            // Codes 9, 10, 11 and 30 all go to the detail manager, each to its own method.
            case 9:
                _DetailManager.prePostBrirolioDetail();
                break;
            case 10:
                _DetailManager.prePostProtect();
                break;
            case 11:
                _DetailManager.prePostRelease();
                break;
            case 12:
                _UpgradeController.prePostUpgrade();
                break;
            case 13:
                _UpgradeListController.prePostEstimation();
                break;
            case 14:
                _StoreController.prePostPurchase();
                break;
            case 15:
                _Result_PostReqest.post_make();
                break;
            case 16:
                _Brirolio_Score_Post.post_make();
                break;
            case 17:
                _Brirolio_Awake_Post.post_make();
                break;
            case 19:
                _Brirolio_score_sale_Post.post_make();
                break;
            case 20:
                _get_Brirolio_Post.post_make();
                break;
            case 21:
                _AlbumController.prePost();
                break;
            case 22:
                _Brirolio_sore_lock_Post.post_make();
                break;
            // Codes 24, 25 and 31 share the selection component, each mapped to a separate
            // pre-post call.
            case 24:
                _SelectBrirolio.prepostGetBrirolio();
                break;
            case 25:
                _SelectBrirolio.prepostGetDetail();
                break;
            // serial_code_Post rereads its input field, so an emptied field makes the retry return
            // without sending.
            case 26:
                _serial_code_Post.post_make();
                break;
            case 27:
                _Achievement_load_json.post_make();
                break;
            case 28:
                _Update_orgBrirolio.post_make();
                break;
            // profile_link_Post resends whatever token, secret and type it still holds.
            case 29:
                _profile_link_Post.post_make();
                break;
            case 30:
                _DetailManager.post_make();
                break;
            case 31:
                _SelectBrirolio.prepostpartoner();
                break;
            case 32:
                _Event_Ranking_Post.post_make();
                break;
            case 33:
                _Battle_Result_PostReqest.post_make();
                break;
            case 34:
                _sp_table_post.post_make();
                break;
            case 35:
                _Skill_upgrade_post.post_make();
                break;
            case 36:
                _Select_organization.post_make();
                break;
            case 37:
                _get_brirolio_list_post.post_make();
                break;
            case 38:
                _Store_getItemList_Post.post_make();
                break;
            case 39:
                _ItemBuyConfirmPopup_post.post_make();
                break;
            case 40:
                _User_itemIndex_post.post_make();
                break;
            case 41:
                _StaminaRecover_post.post_make();
                break;
            case 42:
                _AdTime_post.post_make();
                break;
            case 43:
                _AdIndex_post.post_make();
                break;
            // Codes 44 to 47 go to the four survival event components, in the order of their
            // fields.
            case 44:
                _SurvivalEventRegister_post.post_make();
                break;
            case 45:
                _SurvivalEventVoteList_post.post_make();
                break;
            case 46:
                _SurvivalEventShowDetail_post.post_make();
                break;
            case 47:
                _SurvivalEventVote_post.post_make();
                break;
        }
    }
}
