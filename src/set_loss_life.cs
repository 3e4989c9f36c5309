using UnityEngine;

/// <summary>
/// Sets the Life a play will cost from the selected mode and difficulty. Normal mode is practice
/// and costs nothing; Tune, Battle and Event cost more the harder the difficulty.
/// </summary>
public class set_loss_life : MonoBehaviour
{
    public MUSIC_DATA _MUSIC_DATA;

    public void set_tune()
    {
        if (_MUSIC_DATA.now_selet_Mode == "Normal")
        {
            _MUSIC_DATA.loss_stamina = 0;
            return;
        }
        switch (_MUSIC_DATA.now_select_difficult)
        {
            case "NORMAL":
                _MUSIC_DATA.loss_stamina = 5;
                break;
            case "HARD":
                _MUSIC_DATA.loss_stamina = 10;
                break;
            case "EXPERT":
                _MUSIC_DATA.loss_stamina = 15;
                break;
            case "MASTER":
                _MUSIC_DATA.loss_stamina = 20;
                break;
        }
    }
}
