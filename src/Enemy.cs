/*
 * Simulates the opponent's note judgements during a battle: each call to Enemy_NoteDecison draws a
 * random number against a success chance scaled by difficulty, turns it into a decision from 0 to
 * 4, and then updates the enemy combo display, score counts, skill charge and the battle gauge.
 * Start must run first, since it writes Enemy_power and perfect_probability into the shared
 * Brirolio_DATA and sets how many combos trigger a reaction. State is shared through Game_Config's
 * data objects, and the gauge is always updated as side 1, the enemy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System; 
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
  public Game_Config _Config;
  public SkillManager _SkillManager;
  public Gauge_controller _Gauge_controller;

  private float sucsses_probability;//判定が成功する確率
  private float miss_probability;   //判定がミスになる確率
  private float enemy_input;        //敵の判定の確率算出用のfloat
  private int   decision;           //敵の判定の結果格納用
  private int   combo;              //敵のコンボ数格納用
  public GameObject comboObj;       //敵用のコンボ表示のオブジェクト
  public NumSprite   ComboLabel;    //敵用のコンボラベルのスプライトコンポーネント
  private Animator   comboAnimator; //アニメーター格納用


  public GameObject[] brirolio_reaction;

  private int reaction_timing;

  void Start()
  {
    //アニメーターを取得し、初めはコンボオブジェクトを消す
    comboAnimator = comboObj.GetComponent<Animator>();
    comboObj.SetActive(false);

    //スコア情報の最大コンボ数を0にセット
    _Config._Score_DATA.Enemy_Max_Combo = 0;

    //選んだ難易度ごとの敵の能力設定
    switch (_Config._MUSIC_DATA.now_select_difficult){
      case "NORMAL":
        _Config._Brirolio_DATA.Enemy_power = 0.97f;         //補正値
        _Config._Brirolio_DATA.perfect_probability = 0.75f; //パーフェクトが出る確率
        break;

      case "HARD":
        _Config._Brirolio_DATA.Enemy_power = 0.98f;         //補正値
        _Config._Brirolio_DATA.perfect_probability = 0.75f; //パーフェクトが出る確率
        break;

      case "EXPERT":
        _Config._Brirolio_DATA.Enemy_power = 0.99f;         //補正値
        _Config._Brirolio_DATA.perfect_probability = 0.8f;  //パーフェクトが出る確率
        break;
    }


    //パーフェクトを除くコンボの反応がされるまでの間
    switch (_Config._MUSIC_DATA.now_select_difficult){
      case "NORMAL":
        reaction_timing = 20;
        break;

      case "HARD":
        reaction_timing = 30;
        break;

      case "EXPERT":
        reaction_timing = 50;
        break;

      default:
        Debug.Log("missあるで");
        break;
    }

  }

  /// <summary>
  /// Enemy_decisionの中で使う数字の算出を行います
  /// </summary>
  /// <param name="diffculty">アルゴリズムで最初に算出した好みの値</param>
  public void Enemy_NoteDecison(float diffculty)
  {
    // Example: diffculty 0.9 on NORMAL gives success 0.9 × 0.97 = 0.873; with the aura flag off, a
    // draw of 0.5 is under 0.873 × 0.75 ≈ 0.655 and is perfect (0), 0.8 gives 1, 0.85 gives 2,
    // 0.87 gives 3 and 0.9 gives 4.
    sucsses_probability = diffculty * _Config._Brirolio_DATA.Enemy_power;//判定が成功する確率
    miss_probability = 1 - sucsses_probability;                         //判定がミスになる確率
    enemy_input = UnityEngine.Random.Range(0.0f, 1.0f);                 //0f～1fの範囲の中でランダムな値

    if (enemy_input < sucsses_probability){ //表示されている音符に触れられる範囲の物が出た場合

      if (enemy_input < sucsses_probability * _Config._Brirolio_DATA.perfect_probability){
        //オトガミの補正値に基づいたパーフェクトの判定
        decision = 0;

      }else if (_Config.enemy_perfect_flag){
        //パーフェクトの確定演出用オーラを発動していた場合
        decision = 4;
        //オーラがかかっている間に確率で使うスキルの発動
        _SkillManager.Enemy_OnClickSkill();

      }else if (enemy_input < sucsses_probability * 0.95f){
        //下記くらいの判定、オーラ発動中は無効
        decision = 1;

      }else if (enemy_input < sucsses_probability * 0.99f){ 
        decision = 2;

      }else if (enemy_input < sucsses_probability){
        decision = 3;
      }

    }else{
      //スキルの望まれていないタイミングで使う場合などの失敗時の判定処理
      decision = 4;
      _SkillManager.Enemy_OnClickSkill();
    }

    //スキル：敵の判定を下げるの効果が切れる前にぶつかった際に1段階下の判定にする
    if (_Config.Enemy_decision_up && decision > 0 && decision != 4){ 
      decision--;
    }

    //miss以外の判定では連続カウント+1
    if (decision < 2){
      combo++;
      //最大連続取得数l更新した場合格納する
      if (_Config._Score_DATA.Enemy_Max_Combo < combo){
        _Config._Score_DATA.Enemy_Max_Combo = combo;
      }
    }else{ 
      //らその他判定でオブジェクトを消す
      comboObj.SetActive(false);
      combo = 0;
    }

    if (combo == 1){
      //１コンボだった場合コンボ枠とラベルを表示する
      ComboLabel.setnumber(combo);
      comboObj.SetActive(true);

    }else if(combo > 1){
      //２コンボ以降はコンボのラベルの数字だけ更新する
      ComboLabel.setnumber(combo);
      // Restarting the animation at time 0 replays it on every new combo.
      comboAnimator.Play("ComboAnimation", 0, 0);

      //reaction_timingコンボ毎に演出を発動する
      if (combo % reaction_timing == 0){
        StartCoroutine(reaction());
      }
    }

    // Enemy_Decision_Count needs at least five entries, one per decision value.
    _Config._Score_DATA.Enemy_Decision_Count[decision]++;
    _SkillManager.Enemy_Skill_charge(decision); //判定よりスキル欄に輝きを付ける
    _Gauge_controller.change_slider(1, decision);
  }

  private IEnumerator reaction() {

    // The int overload excludes its upper bound, so this returns 0 to 2 and brirolio_reaction needs
    // three entries.
    int label = UnityEngine.Random.Range(0,3);

    brirolio_reaction[label].SetActive(true);
    // The chosen reaction stays visible for 1.5 seconds before it is hidden again.
    yield return new WaitForSeconds(1.5f);
    brirolio_reaction[label].SetActive(false);
  }
}
