/*
 * Deducts a song's stamina cost outside Normal mode and takes nothing when stamina falls short:
 * with 10 stamina and a cost of 15, stamina stays 10.
 */
using UnityEngine;

public class StaminaController : MonoBehaviour
{
  public User_DATA _User_DATA;
  public MUSIC_DATA _MUSIC_DATA;
  public void consume_stamina()
  {
    if (_MUSIC_DATA.now_selet_Mode == "Normal") { return; }
    if (_User_DATA.stamina >= _MUSIC_DATA.loss_stamina)
    {
      _User_DATA.stamina -= _MUSIC_DATA.loss_stamina;
    }
  }
}
