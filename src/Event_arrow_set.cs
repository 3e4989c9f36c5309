/*
 * Shows the event arrow once the stage data is available, if the first stage in
 * Music_in_Stage_list has purchase state 0.
 */
using LitJson;
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;


public class Event_arrow_set : MonoBehaviour
{
    public World_Config _Config;
    public GameObject Event_arrow;

    void Start()
    {
        // Polls each frame until stage_name holds the event music ID, then Take(1) runs
        // set_parametor once.
        this.UpdateAsObservable().Where(x => _Config._MUSIC_DATA.stage_name.ContainsKey(_Config._MUSIC_DATA.eventMusicID)).Take(1).Subscribe(_ => { set_parametor(); });
    }

    void set_parametor()
    {
        switch (_Config._MUSIC_DATA.Stage_purchase[_Config._MUSIC_DATA.Music_in_Stage_list[0]])
        {
            case 0:
                Event_arrow.SetActive(true);
                // As first sibling it comes before the other children in layout and draw order.
                Event_arrow.transform.SetAsFirstSibling();
                break;
            default:
                break;
        }
    }
}
