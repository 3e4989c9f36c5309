/*
 * Highlights one entry in a row of icons and recolors its label, matching hover_icon and
 * difficult_text by index. Start turns every icon off and then picks the entry to light. With more
 * than two icons it picks from the stored difficulty; otherwise it picks from the stored mode.
 * Onclick is the click handler: it clears all entries and then lights only the index it is given.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class hover_on : MonoBehaviour {

    public Image[] hover_icon;

    public Text[] difficult_text;

    public World_Config _Config;

	// Use this for initialization
	void Start () {
        for (int i = 0; i < hover_icon.Length; i++) {
            hover_icon[i].enabled = false;
        }
        // More than two icons means the difficulty row. With two or fewer, the mode row is used,
        // and Normal and Event both light index 0.
        if (hover_icon.Length > 2) {
            switch (_Config._MUSIC_DATA.now_select_difficult) {
                case "NORMAL":
                    hover_icon[0].enabled = true;
                    difficult_text[0].color = new Color(1f, 1f, 1f);
                    break;

                case "HARD":
                    hover_icon[1].enabled = true;
                    difficult_text[1].color = new Color(1f, 1f, 1f);
                    break;

                case "EXPERT":
                    hover_icon[2].enabled = true;
                    difficult_text[2].color = new Color(1f, 1f, 1f);
                    break;

                case "MASTER":
                    // MASTER lights index 3 only in Event mode, and this branch does not recolor
                    // that entry's text.
                    if (_Config._MUSIC_DATA.now_selet_Mode == "Event") {
                        hover_icon[3].enabled = true;
                    }
                    break;
            }
        } else {
            switch (_Config._MUSIC_DATA.now_selet_Mode) {
                case "Normal":
                    hover_icon[0].enabled = true;
                    break;
                case "Tune":
                    hover_icon[1].enabled = true;
                    break;
                case "Event":
                    hover_icon[0].enabled = true;
                    break;
            }
        }
    }

    public void Onclick(int button_number) {

        for (int i = 0; i < hover_icon.Length; i++) {
            hover_icon[i].enabled = false;
            try {
                // Unselected labels get the blue tint, except index 3, which is set back to white.
                // When difficult_text is shorter than hover_icon, the out-of-range access throws
                // and the empty catch skips the recolor.
                difficult_text[i].color = new Color(0.011764706f, 0.60784316f, 0.8980392f);
                if (i == 3) {
                    difficult_text[i].color = new Color(1f, 1f, 1f);
                }
            }
            catch (System.Exception) {
            }
            // A button_number outside the array range matches no index, so every icon stays off.
            if (i == button_number) {
                hover_icon[i].enabled = true;
                try {
                    difficult_text[i].color = new Color(1f, 1f, 1f);
                }
                catch (System.Exception) {
                }
            }
        }
    }
}
