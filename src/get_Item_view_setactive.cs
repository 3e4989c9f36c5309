/*
 * Sets the ranking heading once at start from the difficulty stored in _MUSIC_DATA, with one label
 * each for NORMAL, HARD and EXPERT.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class get_Item_view_setactive : MonoBehaviour {

    public MUSIC_DATA _MUSIC_DATA;

    public Text ranking_title;

    // Use this for initialization
    void Start () {
        // Any other value, null included, matches no case and leaves the heading text as it was.
        switch (_MUSIC_DATA.now_select_difficult) {
            case "NORMAL":
                ranking_title.text = "NORMAL - RANKING";
                break;

            case "HARD":
                ranking_title.text = "HARD - RANKING";
                break;

            case "EXPERT":
                ranking_title.text = "EXPERT - RANKING";
                break;
        }
    }

}
