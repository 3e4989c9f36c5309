/*
 * Loads the saved note speed from PlayerPrefs (default 5), shows it on two labels and lets OnUP
 * and OnDown step it by one and save it. The labels show the stored value minus 2, so the default
 * displays as 3.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ChangeSpeed : MonoBehaviour
{
    public World_Config _World_Config;
    [SerializeField]
    private Text[] SpeedTexts;
    // Use this for initialization
    private void Start()
    {
        _World_Config._MUSIC_DATA.now_select_Note_Speed = PlayerPrefs.GetFloat("Note_Speed", 5);

        // ObserveEveryValueChanged checks the value every frame, so changes made anywhere, not
        // only through these buttons, reach the labels.
        this.ObserveEveryValueChanged(x => _World_Config._MUSIC_DATA.now_select_Note_Speed).Subscribe(_ =>
        {
            SpeedTexts[0].text = ""+(_World_Config._MUSIC_DATA.now_select_Note_Speed - 2);
        });

        this.ObserveEveryValueChanged(x => _World_Config._MUSIC_DATA.now_select_Note_Speed).Subscribe(_ =>
        {
            SpeedTexts[1].text = "" + (_World_Config._MUSIC_DATA.now_select_Note_Speed - 2);
        });
    }

    public void OnUP()
    {
        // Raises the speed only while the shown value is below 15, so the display stops at 15
        // (stored 17).
        if (_World_Config._MUSIC_DATA.now_select_Note_Speed - 2 < 15)
        {
            _World_Config._MUSIC_DATA.now_select_Note_Speed += 1;
            PlayerPrefs.SetFloat("Note_Speed", _World_Config._MUSIC_DATA.now_select_Note_Speed);
        }
    }

    public void OnDown()
    {
        // Lowers the speed only while the shown value is above 1, so the display stops at 1
        // (stored 3).
        if (_World_Config._MUSIC_DATA.now_select_Note_Speed - 2 > 1)
        {
            _World_Config._MUSIC_DATA.now_select_Note_Speed -= 1;
            PlayerPrefs.SetFloat("Note_Speed", _World_Config._MUSIC_DATA.now_select_Note_Speed);
        }
    }
}
