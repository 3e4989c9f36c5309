/*
 * Drives the stage carousel: keeps the stage title, buy button and lock icons in step with the
 * selected page of FixedScrollRect. It also slides and scales the stage icons as the scroll
 * position changes. Start must run before the first scroll change, because icon_movement reads the
 * icon positions Start caches. init subscribes to the page index, the scroll position and the
 * current stage's purchase state. It also picks the opening page from saved tutorial progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using LitJson;

public class IndexWorld : MonoBehaviour
{
    public Text World_title;
    public FixedScrollRect _FixedScrollRect;

    public World_Config _Config;

    public Image[] stage_icons;
    public Image[] lock_icons;
    public GameObject Stage_Buy_Button;

    /// <summary>
    /// Only element 0 is read later; every icon is placed relative to the first icon's starting
    /// spot.
    /// </summary>
    Vector3[] icon_StartPos;

    float icon_Anchor;

    [SerializeField]
    AnimationCurve _AnimationCurve;

    public string stageID;

    void Start()
    {
        icon_StartPos = new Vector3[stage_icons.Length];
        for (int i = 0; i < stage_icons.Length; i++)
        {
            icon_StartPos[i] = stage_icons[i].transform.localPosition;
        }

    }
    public void init()
    {
        // These values are checked every frame, so a purchase made while the page stays put still
        // refreshes the lock and buy state through the third subscription.
        this.ObserveEveryValueChanged(_ => _FixedScrollRect.crrent_world).Subscribe(_ => OnValueChanged());
        this.ObserveEveryValueChanged(_ => _FixedScrollRect.AnchoredPosition).Subscribe(_ => icon_movement());
        this.ObserveEveryValueChanged(_ => _Config._MUSIC_DATA.Stage_purchase[_Config._MUSIC_DATA.Music_in_Stage_list[_FixedScrollRect.crrent_world]]).Subscribe(_ => OnValueChanged());


        string json = Save_Json.FileLoad("tutorial");
        var jsondata = JsonMapper.ToObject(json);
        //曲選択が見せたかどうか
        if ((bool)jsondata["play_song_select"][0] == false)
        {
            // Each page is 2208 units wide and later pages sit at more negative positions, so
            // -2208 is the page at index 1.
            _FixedScrollRect.AnchoredPosition = -2208;
        }
        else
        //チュートリアル終了の場合
        {
            //選択したステージへ飛ばす
            try
            {

                if (_Config._MUSIC_DATA.Music_in_Stage_list.IndexOf(_Config._MUSIC_DATA.now_select_stage_id) != -1)
                {
                    // Example: a selected stage at list index 3 gives 3 × -2208 = -6624.
                    _FixedScrollRect.AnchoredPosition =
                        _Config._MUSIC_DATA.Music_in_Stage_list.IndexOf(_Config._MUSIC_DATA.now_select_stage_id) * (-2208);
                }
                else
                {
                    _FixedScrollRect.AnchoredPosition = -2208;
                }
            }
            catch
            {
                // Any failure in the lookup falls back to the page at index 1.
                _FixedScrollRect.AnchoredPosition = -2208;
            }

        }
    }

    void OnValueChanged()
    {
        // Any exception, such as a missing stage name or a non-numeric ID, ends the update
        // silently and leaves whatever was already set.
        try
        {

            stageID = _Config._MUSIC_DATA.Music_in_Stage_list[_FixedScrollRect.crrent_world];
            World_title.text = _Config._MUSIC_DATA.stage_name[stageID];

            // Purchase state 1, or a stage ID of 100 or more, counts as unlocked: no buy button
            // and no lock icon.
            if (_Config._MUSIC_DATA.Stage_purchase[_Config._MUSIC_DATA.Music_in_Stage_list[_FixedScrollRect.crrent_world]] == 1 ||
                int.Parse(_Config._MUSIC_DATA.Music_in_Stage_list[_FixedScrollRect.crrent_world]) >= 100)
            {
                Stage_Buy_Button.SetActive(false);
            }
            else
            {
                Stage_Buy_Button.SetActive(true);
            }

            // Lock icon i follows stage list entry i, so lock_icons and the stage list need at
            // least as many entries as stage_icons.
            for (int i = 0; i < stage_icons.Length; i++)
            {
                if (_Config._MUSIC_DATA.Stage_purchase[_Config._MUSIC_DATA.Music_in_Stage_list[i]] == 1
                        || int.Parse(_Config._MUSIC_DATA.Music_in_Stage_list[i]) >= 100)
                {
                    lock_icons[i].enabled = false;

                }
                else
                {
                    lock_icons[i].enabled = true;
                }
            }
        }
        catch { }

    }
    void icon_movement()
    {
        // Converts the scroll position into a page offset, negative as the view moves to later
        // pages.
        icon_Anchor = _FixedScrollRect.AnchoredPosition / 2208;
        for (int i = 0; i < stage_icons.Length; i++)
        {
            // The C# remainder keeps the sign of the left side, so results of zero or below are
            // wrapped by adding the icon count. Example with five icons: icon 0 at page offset -4
            // gives (0 - 4 + 3) % 5 = -1, wrapped to slot 4, so x is the first start plus 520. A
            // remainder of exactly 0 wraps to slot 5, plus 650.
            if ((i + icon_Anchor + 3) % stage_icons.Length > 0)
                stage_icons[i].transform.localPosition = icon_StartPos[0] + new Vector3(130 * ((i + icon_Anchor + 3) %
                    stage_icons.Length), 0, 0);
            else
                stage_icons[i].transform.localPosition = icon_StartPos[0] + new Vector3(130 * (stage_icons.Length + (i + icon_Anchor + 3) %
                    stage_icons.Length), 0, 0);

            // Both scale axes come from the curve sampled at the icon's local x divided by 100.
            stage_icons[i].transform.localScale = new Vector3(_AnimationCurve.Evaluate((stage_icons[i].transform.localPosition.x) / 100), _AnimationCurve.Evaluate((stage_icons[i].transform.localPosition.x) / 100), 1);
            // Icons more than 326 units either side of the local origin are hidden.
            if (stage_icons[i].transform.localPosition.x > 326 || stage_icons[i].transform.localPosition.x < -326)
            {
                stage_icons[i].gameObject.SetActive(false);
            }
            else
            {
                stage_icons[i].gameObject.SetActive(true);
            }
        }
    }
}
