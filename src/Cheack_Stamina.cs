/*
 * Decides what follows a song pick: a stamina popup, a role-select animation, an event
 * registration request or a scene change. Each branch reads the shared User_DATA and MUSIC_DATA.
 * ChangeScenes is the fallback whenever the animation or the survival request throws.
 */
using UnityEngine;

public class Cheack_Stamina : MonoBehaviour
{
  public User_DATA _User_Data;
  public MUSIC_DATA _MUSIC_DATA;
  public ChangeScenes _ChangeScenes;
  [SerializeField] Popups StaminaPopUP;
  public Music_role_select_anime _Music_role_select_anime;
  [SerializeField] SurvivalEventRegister_post _SurvivalEventRegister_post;

  public void cheack_Stamina()
  {
    // Stamina equal to the cost is enough; only a strict shortfall opens the popup.
    if (_User_Data.stamina < _MUSIC_DATA.loss_stamina)
    {
      StaminaPopUP.OtherOpen();
    }
    else if (int.Parse(_MUSIC_DATA.now_select_Music) % 5 == 0 && int.Parse(_MUSIC_DATA.now_select_Music) <= 20)
    {
      // The condition above sends song numbers that are divisible by 5 and at most 20 here, such
      // as 5, 10, 15 and 20. A non-numeric now_select_Music makes int.Parse throw out of this
      // method.
      try
      {
        _Music_role_select_anime.Play_animation();
      }
      catch
      {
        if (_MUSIC_DATA.now_selet_Mode == "Battle")
        {
          _ChangeScenes.ChangeScene("Battle");
        }
        else
        {
          _ChangeScenes.ChangeScene("Main");
        }
      }
    }

    else
    {
      if (_MUSIC_DATA.now_selet_Mode == "Battle")
      {
        _ChangeScenes.ChangeScene("Battle");
      }
      else if (_MUSIC_DATA.now_selet_Mode == "Event")
      {
        // Event types other than the two cases below fall through with no scene change.
        switch (_MUSIC_DATA.event_type)
        {
          case "score_match":
            _ChangeScenes.ChangeScene("Main");
            break;
          case "survival"://サバイバル
            try
            {
              _SurvivalEventRegister_post.post_make();
            }
            catch
            {
              _ChangeScenes.ChangeScene("Main");
            }
            break;

        }

      }
      else
      {
        _ChangeScenes.ChangeScene("Main");
      }
    }
  }


}
