/*
 * Slides the music selection menu back in. In Event mode, event_type chooses between the
 * score_match menu and the survival menu, and any other event_type slides in neither.
 */
using UnityEngine;
using UniRx;

public class returnSelectMusic : MonoBehaviour {

	[SerializeField]
	MUSIC_DATA _MUSIC_DATA;
	[SerializeField]
	SlideInMenu _SelectMusic;

	[SerializeField]
	SlideInMenu _survivalSelectMusic;
	
    public void ReturnSelectMusic() {

        if (_MUSIC_DATA.now_selet_Mode == "Event") {
            switch (_MUSIC_DATA.event_type) {
                case "score_match":
                    _SelectMusic.SlideInVertical();
                    break;
                case "survival":
                    _survivalSelectMusic.SlideInVertical();
                    break;
            }
        } else {
            // Outside Event mode the standard _SelectMusic menu is always the one shown.
            _SelectMusic.SlideInVertical();
        }
    }
}
