/*
 * Fills the event panel once the event music appears in the stage names, choosing the score-match
 * or survival layout from event_type. The survival path sets entry text and button state from
 * entry_flag and the round label and vote button from round. It also picks a round badge from
 * round, stay and my_rank. Both paths then show overlays chosen by the purchase state of the first
 * stage in Music_in_Stage_list. The "none" type only shows the second status mask.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class Event_data_set : MonoBehaviour
{
    public World_Config _Config;
    public FixedScrollRect _FixedScrollRect;

    public int music_id;
    public Image event_Brirolio;
    public Text point;
    public Text next_reward;

    public GameObject[] Status_Mask;
    public GameObject Score_match_Event;

    [SerializeField] Image RoundImage;
    [SerializeField] Sprite[] RoundImages;

    [SerializeField] Text Round;
    [SerializeField] Text EntryText;

    [SerializeField] Button Vote_Button;
    [SerializeField] Image Entry_Button;

    public GameObject Survival_Event;

    public GameObject result_announcement;
    [SerializeField] GameObject Survivalresult_announcement;


    /// <summary>
    /// Rank threshold for the round "0", stay "2" case below: ranks of 5 and above select badge 2,
    /// lower ranks badge 4.
    /// </summary>
    int finalist = 5;
    [SerializeField] GameObject batch;

    void Start()
    {
        // init runs once, on the first frame where stage_name contains the event music ID.
        this.UpdateAsObservable().Where(x => _Config._MUSIC_DATA.stage_name.ContainsKey(_Config._MUSIC_DATA.eventMusicID)).Take(1).Subscribe(_ => { init(); });
    }
    void init()
    {
        switch (_Config._MUSIC_DATA.event_type)
        {
            case "score_match":
                set_score_matchparametor();
                break;
            case "survival":
                set_survivalParametor();
                break;
            case "none":
                // Status_Mask needs at least two entries; index 1 serves both this case and
                // purchase state 3.
                Status_Mask[1].SetActive(true);
                break;
            default:
                break;
        }
    }
    void set_survivalParametor()
    {
        Survival_Event.SetActive(true);

        // Only an unregistered player gets a clickable, fully opaque entry button; the other two
        // states leave the button's raycast and color as they were.
        if (_Config._MUSIC_DATA.entry_flag == "unregistered")
        {
            EntryText.text = "エントリー可";
            Entry_Button.raycastTarget = true;
            Entry_Button.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        else if (_Config._MUSIC_DATA.entry_flag == "registered"
            )
        {
            EntryText.text = "エントリー済";
        }
        else
        {
            EntryText.text = "エントリー不可";
        }

        // Round "0" overrides the entry text set above and blocks the entry button even for
        // unregistered players. Rounds "1" and "2" disable voting, and round "3" changes only the
        // label.
        switch (_Config._MUSIC_DATA.round)
        {
            case "0":
                Round.text = "投票期間";
                Entry_Button.raycastTarget = false;
                EntryText.text = "投票期間";
                batch.SetActive(true);
                break;
            case "1":
                Round.text = "一回戦";
                Vote_Button.interactable = false;
                break;
            case "2":
                Round.text = "二回戦";
                Vote_Button.interactable = false;
                break;
            case "3":
                Round.text = "決勝戦";
                break;
            default:
                break;
        }

        // Both values must be numeric strings or int.Parse throws and the rest of this setup is
        // skipped. Example: round "2", stay "1" takes this branch and shows badge 3; round "1",
        // stay "1" takes the else branch and shows badge 0. RoundImages needs at least five
        // sprites.
        if (int.Parse(_Config._MUSIC_DATA.round) > int.Parse(_Config._MUSIC_DATA.stay))
        {
            switch (_Config._MUSIC_DATA.stay)
            {
                case "1":
                    RoundImage.sprite = RoundImages[3];
                    break;
                case "2":
                    RoundImage.sprite = RoundImages[4];
                    break;
                case "3":
                    RoundImage.sprite = RoundImages[2];
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (_Config._MUSIC_DATA.stay)
            {
                case "1":
                    RoundImage.sprite = RoundImages[0];
                    break;
                case "2":
                    RoundImage.sprite = RoundImages[1];
                    break;
                case "3":
                    RoundImage.sprite = RoundImages[2];
                    break;
                default:
                    break;
            }
        }
        // Round "0" never exceeds a stay of 1 or more, so this block overrides the else-branch
        // choice. Example: stay "2", my_rank "3" gets badge 1 above, then badge 4 here since 3 <
        // 5; my_rank "7" gets badge 2.
        if (_Config._MUSIC_DATA.round == "0")
        {
            switch (_Config._MUSIC_DATA.stay)
            {
                case "1":
                    RoundImage.sprite = RoundImages[3];
                    break;
                case "2":
                    if (int.Parse(_Config._MUSIC_DATA.my_rank) >= finalist) RoundImage.sprite = RoundImages[2];
                    else RoundImage.sprite = RoundImages[4];
                    break;
                default:
                    break;
            }
        }


        // State 0 keeps the survival panel, 1 shows the result announcement, 2 the first status
        // mask, and 3 the second mask with the survival panel hidden; states 1 to 3 also hide the
        // round badge.
        switch (_Config._MUSIC_DATA.Stage_purchase[_Config._MUSIC_DATA.Music_in_Stage_list[0]])
        {
            case 0:
                Survival_Event.SetActive(true);
                break;
            case 1:
                Survivalresult_announcement.SetActive(true);
                RoundImage.enabled = false;
                break;
            case 2:
                Status_Mask[0].SetActive(true);
                RoundImage.enabled = false;
                break;
            case 3:
                Status_Mask[1].SetActive(true);
                RoundImage.enabled = false;
                Survival_Event.SetActive(false);
                break;
            default:
                break;
        }
    }
    void set_score_matchparametor()
    {
        Score_match_Event.SetActive(true);
        AssetBundleCachingLoad.CallLoadSprite(event_Brirolio, _Config._PATH_DATA.Tex_Brirolio_Icon + _Config._Brirolio_DATA.Event_Brirolio_Number, string.Empty + _Config._Brirolio_DATA.Event_Brirolio_Number, 0, this);
        // Values are shown as stored, with the counter suffix appended and no number formatting.
        point.text = _Config._MUSIC_DATA.total_point + "個";
        next_reward.text = _Config._MUSIC_DATA.next_reward_point + "個";

        // Same purchase-state overlays as the survival path, except that no round badge is
        // involved and only state 3 hides this panel.
        switch (_Config._MUSIC_DATA.Stage_purchase[_Config._MUSIC_DATA.Music_in_Stage_list[0]])
        {
            case 0:
                Score_match_Event.SetActive(true);
                break;
            case 1:
                result_announcement.SetActive(true);

                break;
            case 2:
                Status_Mask[0].SetActive(true);
                break;
            case 3:
                Status_Mask[1].SetActive(true);
                Score_match_Event.SetActive(false);

                break;
            default:
                break;
        }
    }
}
