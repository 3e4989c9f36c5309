/*
 * Routes one button click by the value of mode. Mode 0 slides in a team-organization view and
 * slides out a music-select menu, choosing each from the selected mode and event type in
 * _MUSIC_DATA. Modes 1 and 2 pass a number to _Buy.massage_button_onoff and then open the store
 * popup. Other values do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwchStartText : MonoBehaviour {

	[SerializeField]
	private MUSIC_DATA _MUSIC_DATA;

	public Text Start_Button_Text ;
	public Buy_stage_stamina_PostReqest _Buy;


	public Popups Store;
	public SlideInMenu Organization_view;
    [SerializeField]
    private SlideInMenu Battle_Organization_view;

    public SlideInMenu SelectMusic;
    [SerializeField]
    private SlideInMenu survivalSelectMusic;
    public int mode;//0はLegend/Battle,1は回復 2はチケット買う


	[SerializeField]
	private Animator Enemy_brirolio;
	[SerializeField]
	private Animator Enemy_Status;
	[SerializeField]
	private Animator VS;
	[SerializeField]
	private Animator Thunder;
	
	public void Onlick () {
        switch (mode)
        {
            case 0:
			if(_MUSIC_DATA.now_selet_Mode == "Battle"){
                    Battle_Organization_view.SlideInVertical();

                    // Zero-length crossfades on layer 0 from normalized time 0 start all four
                    // cut-in animations immediately from their first frame.
                    Enemy_brirolio.CrossFade("CutIn", 0f, 0, 0f);
                    Enemy_Status.CrossFade("StatusCutIn", 0f, 0, 0f);
                    VS.CrossFade("ButtleVS_In", 0f, 0, 0f);
                    Thunder.CrossFade("Buttle_Thunder1", 0f, 0, 0f);
                }else{
                    Organization_view.SlideInVertical();
                }

			// When the mode is Battle, this check is false, so SelectMusic is the menu that slides
			// out.
			if (_MUSIC_DATA.now_selet_Mode == "Event" && _MUSIC_DATA.event_type == "survival"){
				survivalSelectMusic.SlideOutVertical();
			} else {
				SelectMusic.SlideOutVertical();
			}

				break;
		case 1:
				_Buy.massage_button_onoff(8);
			Store.OtherOpen();
				break;
		case 2:
				_Buy.massage_button_onoff(1);
			Store.OtherOpen();
				break;
		}
	
	}
}
