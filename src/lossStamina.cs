/*
 * Handles a retry click: after cheack_Stamina runs, it returns when stamina is below the song's
 * loss_stamina; otherwise it disables the retry button and consumes stamina.
 */
using UnityEngine;
using UnityEngine.UI;

public class lossStamina : MonoBehaviour {

    public User_DATA _User_DATA;
    public MUSIC_DATA _MUSIC_DATA;
    [SerializeField]
    private Cheack_Stamina _Cheack_Stamina;
    [SerializeField]
    private StaminaController _StaminaController;
    [SerializeField]
    private Button RetryButton;

    public void Onclick()
    {
        _Cheack_Stamina.cheack_Stamina();

        if (_User_DATA.stamina < _MUSIC_DATA.loss_stamina)
        {
            return;
        }
        RetryButton.interactable = false;
        _StaminaController.consume_stamina();

    }
}
