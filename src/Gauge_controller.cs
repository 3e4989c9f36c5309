/*
 * Keeps the battle slider at the player's share of the combined battle score; both scores start
 * from stamina, and each judgement adds attack over the opposing defence, scaled by a per-decision
 * damage factor.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 

public class Gauge_controller : MonoBehaviour
{
  public Brirolio_DATA _Brirolio_DATA;
  public Score_DATA _Score_DATA;
  
  public Slider ButtleGauge;

  /// <summary>
  /// Indexed by decision 0 to 4; decision 2, for example, adds 20% of a full hit.
  /// </summary>
  private ArrayList damage = new ArrayList(){
    1.0f, 0.5f, 0.2f, 0.1f, 0.0f
  };

  void Start()
  {
    _Score_DATA.battle_My_Score = _Brirolio_DATA.My_Stamina;
    _Score_DATA.battle_Enemy_Score = _Brirolio_DATA.Enemy_Stamina;
    gauge();
  }

  public void change_slider(int char_kind, int dicision){

    // char_kind 0 is the player and also gets the combo bonus; any other value updates the enemy.
    if (char_kind == 0){
      _Score_DATA.battle_My_Score += 
      ( (float)_Brirolio_DATA.My_Attack / (float)_Brirolio_DATA.Enemy_Defence )*
      _Score_DATA.My_Combo_Bounus * (float)damage[dicision];
    }else{
      _Score_DATA.battle_Enemy_Score += 
      ( (float)_Brirolio_DATA.Enemy_Attack / (float)_Brirolio_DATA.My_Defence )* 
      (float)damage[dicision];
    }
    gauge();
  }

  public void gauge(){
    // Example: scores of 120 and 80 give 120 / 200 = 0.6.
    ButtleGauge.value = _Score_DATA.battle_My_Score / (_Score_DATA.battle_My_Score + _Score_DATA.battle_Enemy_Score);
  }

}
