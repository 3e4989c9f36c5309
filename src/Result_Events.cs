/*
 * Drives the results screen. Start loads the Brirolio and user icons and their rarity frames.
 * NextPhase steps a counter through eleven phases and calls one ResultController method for each.
 * Phase starts at -1, so the first NextPhase call runs phase 0, and calls past phase 10 only
 * advance the counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class Result_Events : MonoBehaviour {
    public PATH_DATA _PATH_DATA;
    public User_DATA _User_DATA;
    public Brirolio_DATA _Brirolio_DATA;
    public ResultController _ResultController;

    public Image My_Icon;
    public Image My_Icon_Frame;
    public Image My_Image;
    public Image User_Icon;
    public Image User_Icon_Frame;

    private int Phase = -1;
    void Start()
    {
        // Frames are looked up by name among all sprites at Tex_Frame_Rearity; Array.Find returns
        // null when no name matches.
        Sprite[] sprite_resources = Resources.LoadAll<Sprite>(_PATH_DATA.Tex_Frame_Rearity);
        AssetBundleCachingLoad.CallLoadSprite(My_Icon, _PATH_DATA.Tex_Brirolio_Thum + _Brirolio_DATA.My_Brirolio_Number, (string.Empty + _Brirolio_DATA.My_Brirolio_Number), 0, this);
        My_Icon_Frame.sprite = System.Array.Find(sprite_resources, delegate (Sprite sprite) { return sprite.name.Equals(_Brirolio_DATA.My_Icon_Frame_name); });
        AssetBundleCachingLoad.CallLoadSprite(My_Image, _PATH_DATA.Tex_Brirolio_Icon + _Brirolio_DATA.My_Brirolio_Number, (string.Empty + _Brirolio_DATA.My_Brirolio_Number), 0, this);
        // The user icon is loaded only when the stored number is not the text "null".
        if (_User_DATA.User_Icon_Brirolio_Number != "null")
        {
            AssetBundleCachingLoad.CallLoadSprite(User_Icon, _PATH_DATA.Tex_Brirolio_Thum + _User_DATA.User_Icon_Brirolio_Number, (string.Empty + _User_DATA.User_Icon_Brirolio_Number), 0, this);
        }
        User_Icon_Frame.sprite = System.Array.Find(sprite_resources, delegate (Sprite sprite) { return sprite.name.Equals(_User_DATA.User_Icon_Frame_name); });
    }

    public void NextPhase()
    {
        Phase++;
        // Stopping first ends any animation left from the previous phase, including the coroutine
        // that made this call, before the next phase starts.
        _ResultController.stop_coroutine();
        switch (Phase)
        {
            case 0:
                _ResultController.Disition_countUP();
                break;
            case 1:
                _ResultController.Combo_countUP();
                break;
            case 2:
                _ResultController.Score_countUP();
                break;
            case 3:
                _ResultController.set_rank();
                break;
            case 4:
                _ResultController.popUp_getitem();
                break;
            case 5:
                _ResultController.User_EXP_countUP();
                break;
            case 6:
                _ResultController.User_coin_countUP();
                break;
            case 7:
                _ResultController.User_fragment_countUP();
                break;
            case 8:
                _ResultController.instantiate_recipe();
                break;
            case 9:
                _ResultController.popUp_getitem_EXP_countUP();
                break;
            case 10:
                _ResultController.return_button_On();
                break;
            default:
                break;
        }

    }
}
