/*
 * Applies battle skills for two sides, My and Enemy. skill_management turns a skill id and level
 * into scaled values and a duration, plays cast particles, and starts one timed coroutine per
 * effect. Most coroutines change shared fields on _Brirolio_DATA, _Game_Config or _Score_DATA, or
 * switch on a camera image effect, then wait the duration and undo the change by the same captured
 * amount. Owner "0" means the My side cast the skill and "1" the Enemy side. Raises land on the
 * caster, while cuts and screen effects land on the other side, which is why the owner test
 * differs between methods. sagishi feeds a copied skill back into skill_management, and
 * debag_skill steps through ids one call at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;

/// <summary>
/// Scene references are assigned in the inspector. Each timed effect remembers what to undo only
/// inside its running coroutine, so stopping this component's coroutines early leaves stats, flags
/// and camera effects in their changed state.
/// </summary>
public class Skills : MonoBehaviour
{

    /// <summary>
    /// Sprite whose color Skill_Dark, Skill_Flashing, raishin and sagishi change; most of them set
    /// it back to white (1,1,1,1) when they end.
    /// </summary>
    public SpriteRenderer BackGround;
    /// <summary>
    /// Hidden for the length of Skill_Dark and shown again afterwards.
    /// </summary>
    public GameObject LaneDecision;
    /// <summary>
    /// Camera that must carry every image effect component these coroutines fetch with
    /// GetComponent; a missing component makes the matching skill throw on its first line that uses
    /// it.
    /// </summary>
    public Camera MainCamera;
    //ゲームコントローラー
    public Game_Config _Game_Config;

    //音授DATA
    public Brirolio_DATA _Brirolio_DATA;

    //スコアデータ
    public Score_DATA _Score_DATA;

    //スキルデータ
    public Skill_DATA _Skill_DATA;

    //パスデータ
    public PATH_DATA _PATH_DATA;

    //スキルマネージャー
    public SkillManager _SkillManager;

    /// <summary>
    /// Index 0 is shown while an owner "1" skill cut runs and index 1 for any other owner.
    /// </summary>
    public GameObject[] skill_cut_image;

    private int My_deflut_attack, My_deflut_defense;
    private int Enemy_deflut_attack, Enemy_deflut_defense;

    public AudioSource _AudioSource;
    /// <summary>
    /// Played once per flash in raishin.
    /// </summary>
    public AudioClip raisin_skill;

    /// <summary>
    /// Index 0 plays when the My side casts, index 1 when the Enemy side casts.
    /// </summary>
    public ParticleSystem[] Skill_particles;

    /// <summary>
    /// Indexed by the slot id given to skill_management, so this array and Enemy_skill_effects need
    /// one entry per skill slot.
    /// </summary>
    public ParticleSystem[] My_skill_effects;
    public ParticleSystem[] Enemy_skill_effects;

    /// <summary>
    /// Index 0 shows a stat raise and index 1 a stat cut; Enemy_buff_effects uses the same layout.
    /// </summary>
    public ParticleSystem[] My_buff_effects;
    public ParticleSystem[] Enemy_buff_effects;

    //あらしがみ
    public GameObject arasigami;

    //未ケット
    public Animator[] SNS_massage;
    /// <summary>
    /// Text for the two bubbles in SNS_massage: index 0 holds the newest line and index 1 the line
    /// shown just before it.
    /// </summary>
    public Text[] miketto_massage;

    /// <summary>
    /// Lines picked at random by miketto, each shown after the enemy's name and a colon.
    /// </summary>
    private List<string> serif_list = new List<string>()
    {
        "いまなにしてるのー？",
        "あそぼーよー！",
        "暇なんだけど～",
        "ねぇ聞いてる？"
    };

    /// <summary>
    /// Skill_drain and Skill_icon index 1 are used when the Enemy side copies a My skill in
    /// sagishi, and index 0 when the My side copies an Enemy skill.
    /// </summary>
    public Animator[] Skill_drain;
    public Image[] Skill_icon;

    //あらごと
    public Animator[] Skill_maples;

    //トレンド
    public GameObject[] Skill_notes;

    /// <summary>
    /// Entry point for casting: owner must be "0" or "1", skill_level must parse as an integer, and
    /// id is the caster's slot index used for the slot particle and, in sagishi, for the icon to
    /// replace. The method returns at once after starting coroutines, so effects run in parallel
    /// and can overlap with earlier casts of the same skill.
    /// </summary>
    public void skill_management(string owner, string skill_id, string skill_level, int id)
    {
        // Ids missing from value_1 are dropped silently. An id present here must also be in
        // value_2, value_3, value_4 and skill_time, or the lookups below throw.
        if (!_Skill_DATA.value_1.ContainsKey(skill_id))
        {
            return;
        }

        // Table values are percentages; for example a stored 20 becomes 0.2, a 20% change.
        float value_1 = _Skill_DATA.value_1[skill_id] / 100f;
        float value_2 = _Skill_DATA.value_2[skill_id] / 100f;
        float value_3 = _Skill_DATA.value_3[skill_id] / 100f;
        float value_4 = _Skill_DATA.value_4[skill_id] / 100f;
        // Duration grows with the square of level minus one and never falls below 4 seconds. For
        // example, skill_time 50 at level 3 gives 0.5 × (3−1)² + 4 = 6 seconds; at level 1 every
        // skill lasts exactly 4.
        float time = _Skill_DATA.skill_time[skill_id] / 100f * (Mathf.Pow(int.Parse(skill_level) - 1, 2)) + 4;

        // Any owner other than "0" is treated as the Enemy side here, though the coroutines below
        // test for "1" or "0" on their own.
        if (owner == "0")
        {
            Skill_particles[0].Play();
            StartCoroutine(My_effect(id, time));
        }
        else
        {
            Skill_particles[1].Play();
            StartCoroutine(Enemy_effect(id, time));
        }

        // Ids found in the data but not listed in the switch still play the cast particles and the
        // slot effect, with no other change.
        switch (skill_id)
        {
            case "1":
            case "2":
            case "3":
                StartCoroutine(Skill_ATK_UP(value_1, time, owner));
                break;

            case "4":
            case "5":
            case "6":
                StartCoroutine(Skill_ATK_Down(value_1, time, owner));
                break;

            case "7":
            case "8":
            case "9":
                StartCoroutine(Skill_DEF_UP(value_1, time, owner));
                break;

            case "10":
            case "11":
            case "12":
                StartCoroutine(Skill_DEF_Down(value_1, time, owner));
                break;

            case "15":
            case "16":
            case "17":
                StartCoroutine(decision_enhancement(value_1, time, owner));
                break;

            case "18":
                StartCoroutine(decision_enhancement_down(value_1, time, owner));
                break;

            case "19":
            case "20":
            case "21":
                StartCoroutine(Skill_Cut(time, owner));
                break;

            case "24":
                // Life recovery and combo cut happen instantly, so level multiplies the value
                // directly instead of stretching a duration; value_1 0.1 at level 3 gives 0.3.
                recover_life(value_1 * int.Parse(skill_level), owner);
                break;
            case "25":
                combo_destruction(value_1 * int.Parse(skill_level), owner);
                break;
            case "26":
            case "27":
            case "28":
                // Screen-effect skills share one argument pattern: value_1 sets the ramp size,
                // value_3 the cut to perfect_probability and value_4 the cut to Enemy_power.
                StartCoroutine(Skill_Bloom_And_Flares(value_1, value_3, value_4, time, owner));
                break;
            case "29":
            case "30":
            case "31":
                StartCoroutine(Skill_Nois_And_Scratches(value_1, value_3, value_4, time, owner));
                break;
            case "32":
            case "33":
            case "34":
                StartCoroutine(Skill_Blur(value_1, value_3, value_4, time, owner));
                break;
            case "35":
            case "36":
            case "37":
                // Twirl also takes value_2 as the horizontal twirl radius.
                StartCoroutine(Skill_Twirl(value_1, value_2, value_3, value_4, time, owner));
                break;
            case "38":
            case "39":
            case "40":
                StartCoroutine(Skill_Dark(value_1, value_3, value_4, time, owner));
                break;
            case "41":
            case "42":
            case "43":
                StartCoroutine(Skill_Motion_Blur(value_1, value_3, value_4, time, owner));
                break;
            case "44":
            case "45":
            case "46":
                StartCoroutine(Skill_Flashing(value_1, value_3, value_4, time, owner));
                break;
            case "47":
            case "48":
            case "49":
                StartCoroutine(Skill_Vignette_And_Chromatic_Aberration(value_1, value_3, value_4, time, owner));
                break;
            case "50":
            case "51":
            case "52":
                StartCoroutine(Skill_Grayscale(value_3, value_4, time, owner));
                break;
            case "53":
            case "54":
            case "55":
                StartCoroutine(Skill_SepiaTone(value_3, value_4, time, owner));
                break;
            case "56":
            case "57":
            case "58":
                StartCoroutine(Skill_Tonemapping(value_1, value_3, value_4, time, owner));
                break;
            case "59":
            case "60":
            case "61":
                StartCoroutine(Skill_Fisheye(value_1, value_3, value_4, time, owner));
                break;
            case "62":
                StartCoroutine(arashigami(value_1, value_3, value_4, time, owner));
                break;
            case "63":
                StartCoroutine(raishin(value_1, value_3, value_4, time, owner));
                break;
            case "64":
                StartCoroutine(miketto(value_1, value_3, value_4, time, owner));
                break;
            case "65":
                // Only the slot id is passed; duration and values come later from the copied
                // skill.
                StartCoroutine(sagishi(owner, id));
                break;
            case "66":
                // value_2 is the camera shake amplitude here.
                StartCoroutine(aragoto(value_1, value_2, value_3, value_4, time, owner));
                break;
            case "67":
                StartCoroutine(tren(value_1, value_3, value_4, time, owner));
                break;
            case "68":
                StartCoroutine(perfect(time, owner));
                break;

        }
    }

    /// <summary>
    /// Raises the caster's attack by a fraction of its value at cast time. The amount is computed
    /// once and the same integer is subtracted at the end, so overlapping raises and cuts each undo
    /// only their own share. Example: attack 1005 with times 0.15 gives (int)150.75 = 150, added
    /// now and removed after the wait.
    /// </summary>
    IEnumerator Skill_ATK_UP(float times, float time, string owner)
    {
        if (owner == "0")
        {
            int ATK = _Brirolio_DATA.My_Attack;
            _Brirolio_DATA.My_Attack += (int)(ATK * times);
            My_buff_effects[0].Play();

            yield return new WaitForSeconds(time);

            My_buff_effects[0].Stop();
            _Brirolio_DATA.My_Attack -= (int)(ATK * times);
        }
        else
        {
            int ATK = _Brirolio_DATA.Enemy_Attack;
            _Brirolio_DATA.Enemy_Attack += (int)(ATK * times);
            Enemy_buff_effects[0].Play();

            yield return new WaitForSeconds(time);

            Enemy_buff_effects[0].Stop();
            _Brirolio_DATA.Enemy_Attack -= (int)(ATK * times);
        }
    }

    /// <summary>
    /// A cut lands on the opponent of the caster, so owner "1" lowers My_Attack and any other owner
    /// lowers Enemy_Attack; the captured amount is added back after the wait.
    /// </summary>
    IEnumerator Skill_ATK_Down(float times, float time, string owner)
    {
        if (owner == "1")
        {
            int ATK = _Brirolio_DATA.My_Attack;
            _Brirolio_DATA.My_Attack -= (int)(ATK * times);
            My_buff_effects[1].Play();

            yield return new WaitForSeconds(time);

            My_buff_effects[1].Stop();
            _Brirolio_DATA.My_Attack += (int)(ATK * times);
        }
        else
        {
            int ATK = _Brirolio_DATA.Enemy_Attack;
            _Brirolio_DATA.Enemy_Attack -= (int)(ATK * times);
            Enemy_buff_effects[1].Play();

            yield return new WaitForSeconds(time);

            Enemy_buff_effects[1].Stop();
            _Brirolio_DATA.Enemy_Attack += (int)(ATK * times);
        }
    }

    /// <summary>
    /// Same pattern as Skill_ATK_UP applied to defence, using buff effect index 0.
    /// </summary>
    IEnumerator Skill_DEF_UP(float times, float time, string owner)
    {
        if (owner == "0")
        {
            int DEF = _Brirolio_DATA.My_Defence;
            _Brirolio_DATA.My_Defence += (int)(DEF * times);
            My_buff_effects[0].Play();

            yield return new WaitForSeconds(time);

            My_buff_effects[0].Stop();
            _Brirolio_DATA.My_Defence -= (int)(DEF * times);
        }
        else
        {
            int DEF = _Brirolio_DATA.Enemy_Defence;
            _Brirolio_DATA.Enemy_Defence += (int)(DEF * times);
            Enemy_buff_effects[0].Play();

            yield return new WaitForSeconds(time);

            Enemy_buff_effects[0].Stop();
            _Brirolio_DATA.Enemy_Defence -= (int)(DEF * times);
        }
    }

    /// <summary>
    /// Same pattern as Skill_ATK_Down applied to defence: owner "1" lowers My_Defence, and the
    /// exact captured amount is restored after the wait.
    /// </summary>
    IEnumerator Skill_DEF_Down(float times, float time, string owner)
    {
        if (owner == "1")
        {
            int DEF = _Brirolio_DATA.My_Defence;
            _Brirolio_DATA.My_Defence -= (int)(DEF * times);
            My_buff_effects[1].Play();

            yield return new WaitForSeconds(time);

            My_buff_effects[1].Stop();
            _Brirolio_DATA.My_Defence += (int)(DEF * times);
        }
        else
        {
            int DEF = _Brirolio_DATA.Enemy_Defence;
            _Brirolio_DATA.Enemy_Defence -= (int)(DEF * times);
            Enemy_buff_effects[1].Play();

            yield return new WaitForSeconds(time);

            Enemy_buff_effects[1].Stop();
            _Brirolio_DATA.Enemy_Defence += (int)(DEF * times);
        }
    }

    /// <summary>
    /// Holds the caster's decision flag on _Game_Config for the duration; the flag is a plain bool,
    /// so when two casts overlap the first to end clears it for both.
    /// </summary>
    IEnumerator decision_enhancement(float dicition_time, float time, string owner)
    {
        if (owner == "0")
        {
            _Game_Config.My_decision_up = true;
            My_buff_effects[0].Play();
            yield return new WaitForSeconds(time);
            My_buff_effects[0].Stop();
            _Game_Config.My_decision_up = false;
        }
        else
        {
            _Game_Config.Enemy_decision_up = true;
            Enemy_buff_effects[0].Play();
            yield return new WaitForSeconds(time);
            Enemy_buff_effects[0].Stop();
            _Game_Config.Enemy_decision_up = false;
        }
    }

    /// <summary>
    /// When owner is "1", every entry of _Game_Config.decision is shifted by value_1 and shifted
    /// back afterwards; the loops use the array length at each moment, so the array must keep its
    /// length while this runs.
    /// </summary>
    IEnumerator decision_enhancement_down(float dicition_time, float time, string owner)
    {
        if (owner == "1")
        {
            for (int i = 0; i < _Game_Config.decision.Length; i++)
            {
                _Game_Config.decision[i] += dicition_time;
            }
            My_buff_effects[1].Play();
            yield return new WaitForSeconds(time);
            My_buff_effects[1].Stop();
            for (int i = 0; i < _Game_Config.decision.Length; i++)
            {
                _Game_Config.decision[i] -= dicition_time;
            }
        }
        else
        {
            // The other branch lowers Enemy_power by 15% of perfect_probability read at cast time
            // and adds the same amount back.
            float power = _Brirolio_DATA.perfect_probability;

            _Brirolio_DATA.Enemy_power -= power * 0.15f;
            Enemy_buff_effects[1].Play();
            yield return new WaitForSeconds(time);
            Enemy_buff_effects[1].Stop();
            _Brirolio_DATA.Enemy_power += power * 0.15f;
        }
    }

    /// <summary>
    /// Sets the skill-cut flag of the side being cut and shows the matching overlay for the
    /// duration; owner "1" sets skill_cut, any other owner sets Enemy_skill_cut.
    /// </summary>
    IEnumerator Skill_Cut(float time, string owner)
    {
        if (owner == "1")
        {
            _Game_Config.skill_cut = true;

            skill_cut_image[0].SetActive(true);
            yield return new WaitForSeconds(time);
            skill_cut_image[0].SetActive(false);

            _Game_Config.skill_cut = false;
        }
        else
        {
            _Game_Config.Enemy_skill_cut = true;

            skill_cut_image[1].SetActive(true);
            yield return new WaitForSeconds(time);
            skill_cut_image[1].SetActive(false);

            _Game_Config.Enemy_skill_cut = false;
        }
    }

    /// <summary>
    /// Heals only a side that is behind and never lets it pass the other score. The gain is the
    /// caster's stamina times life; for example My 800, Enemy 1000, stamina 500, life 0.3 gives
    /// 950, while stamina 1000 would give 1100, which is clamped to 1000. The gauge is refreshed
    /// even when nothing changed.
    /// </summary>
    public void recover_life(float life, string owner)
    {
        if (owner == "0")
        {
            if (_Score_DATA.battle_My_Score < _Score_DATA.battle_Enemy_Score)
            {
                _Score_DATA.battle_My_Score += (_Brirolio_DATA.My_Stamina * life);

                if (_Score_DATA.battle_My_Score > _Score_DATA.battle_Enemy_Score)
                {
                    _Score_DATA.battle_My_Score = _Score_DATA.battle_Enemy_Score;
                }
            }
        }
        else
        {
            if (_Score_DATA.battle_My_Score > _Score_DATA.battle_Enemy_Score)
            {
                _Score_DATA.battle_Enemy_Score += (_Brirolio_DATA.Enemy_Stamina * life);

                if (_Score_DATA.battle_My_Score < _Score_DATA.battle_Enemy_Score)
                {
                    _Score_DATA.battle_Enemy_Score = _Score_DATA.battle_My_Score;
                }
            }
        }
        _Game_Config._Gauge_controller.gauge();
    }

    /// <summary>
    /// Lowers the opponent's combo bonus by times and floors it at 1, so a bonus of 1.5 cut by 0.8
    /// becomes 1, not 0.7.
    /// </summary>
    private void combo_destruction(float times, string owner)
    {
        if (owner == "0")
        {
            _Score_DATA.Enemy_Combo_Bounus -= times;
            if (_Score_DATA.Enemy_Combo_Bounus < 1)
            {
                _Score_DATA.Enemy_Combo_Bounus = 1;
            }
        }
        else
        {
            _Score_DATA.My_Combo_Bounus -= times;
            if (_Score_DATA.My_Combo_Bounus < 1)
            {
                _Score_DATA.My_Combo_Bounus = 1;
            }
        }
    }

    /// <summary>
    /// Owner "1" casts onto the My screen. The ramp loop takes about times × 100 steps of 1/(times
    /// × 100) seconds each, which is close to one second in total, and the later wait of time − 1
    /// keeps the whole effect near time. Each WaitForSeconds lasts at least one frame, so at low
    /// frame rates the ramp runs longer. Example: times 0.5 gives 50 steps of 0.02 s, lowering
    /// bloomThreshold by 0.5.
    /// </summary>
    IEnumerator Skill_Bloom_And_Flares(float times, float perfect_probability ,float enemy_times ,float time, string owner)
    {
        if (owner == "1")
        {
            BloomAndFlares _BloomAndFlares = MainCamera.GetComponent<BloomAndFlares>();
            _BloomAndFlares.enabled = true;

            for (int i = 0; i < times * 100; i++)
            {
                _BloomAndFlares.bloomThreshold -= 0.01f;
                yield return new WaitForSeconds(1 / (times * 100));
            }

            yield return new WaitForSeconds(time - 1);
            // Threshold goes back to 1, not to the value read at the start.
            _BloomAndFlares.bloomThreshold = 1;
            _BloomAndFlares.enabled = false;
        }
        else
        {
            // Any other owner weakens the Enemy side by fractions of its power and
            // perfect_probability read now; the same captured amounts are added back after time,
            // so overlapping casts each undo only their own cut. Example: power 100 with
            // enemy_times 0.1 drops to 90 and later gains 10.
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Same ramp timing as Skill_Bloom_And_Flares; each step raises grain by 0.1 and scratch by
    /// 0.2, so times 0.3 ends at grain 3 and scratch 6 above their start.
    /// </summary>
    IEnumerator Skill_Nois_And_Scratches(float times, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            NoiseAndScratches _NoiseAndScratches = MainCamera.GetComponent<NoiseAndScratches>();
            _NoiseAndScratches.enabled = true;

            for (int i = 0; i < times * 100; i++)
            {
                _NoiseAndScratches.grainIntensityMax += 0.1f;
                _NoiseAndScratches.grainIntensityMin += 0.1f;
                _NoiseAndScratches.scratchIntensityMax += 0.2f;
                _NoiseAndScratches.scratchIntensityMin += 0.2f;
                yield return new WaitForSeconds(1 / (times * 100));
            }

            yield return new WaitForSeconds(time - 1);

            // All four intensities are zeroed rather than restored to their earlier values.
            _NoiseAndScratches.grainIntensityMax = 0;
            _NoiseAndScratches.grainIntensityMin = 0;
            _NoiseAndScratches.scratchIntensityMax = 0;
            _NoiseAndScratches.scratchIntensityMin = 0;
            _NoiseAndScratches.enabled = false;
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Same ramp timing; each step adds one blur iteration, so times 0.1 gives 10 iterations, and
    /// iterations is reset to 0 at the end.
    /// </summary>
    IEnumerator Skill_Blur(float times, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            Blur _Blur = MainCamera.GetComponent<Blur>();
            _Blur.enabled = true;

            for (int i = 0; i < times * 100; i++)
            {
                _Blur.iterations++;
                yield return new WaitForSeconds(1 / (times * 100));
            }

            yield return new WaitForSeconds(time - 1);
            _Blur.iterations = 0;
            _Blur.enabled = false;
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Sets the radius to (r, 0.3) and then adds one degree of angle per ramp step; angle goes back
    /// to 0 at the end.
    /// </summary>
    IEnumerator Skill_Twirl(float times, float r, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            Twirl _Twirl = MainCamera.GetComponent<Twirl>();
            _Twirl.enabled = true;
            _Twirl.radius = new Vector2(r, 0.3f);

            for (int i = 0; i < times * 100; i++)
            {
                _Twirl.angle++;
                yield return new WaitForSeconds(1 / (times * 100));
            }
            yield return new WaitForSeconds(time - 1);
            _Twirl.angle = 0;
            _Twirl.enabled = false;
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Darkens the background by 0.1 per channel each ramp step, so 10 steps reach black. Unlike
    /// the camera effects, it then waits the full time with the lane decision object hidden, so the
    /// effect lasts about time plus the ramp.
    /// </summary>
    IEnumerator Skill_Dark(float times, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            Material Sprites_Default = BackGround.material;

            for (int i = 0; i < times * 100; i++)
            {
                BackGround.color -= new Color(0.1f, 0.1f, 0.1f, 0.0f);
                yield return new WaitForSeconds(1 / (times * 100));
            }
            LaneDecision.SetActive(false);
            yield return new WaitForSeconds(time);
            BackGround.color = new Color(1, 1, 1, 1);
            LaneDecision.SetActive(true);
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    IEnumerator Skill_Motion_Blur(float times, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            MotionBlur _MotionBlur = MainCamera.GetComponent<MotionBlur>();
            _MotionBlur.enabled = true;

            for (int i = 0; i < times * 100; i++)
            {
                _MotionBlur.blurAmount += 0.01f;
                yield return new WaitForSeconds(1 / (times * 100));
            }

            yield return new WaitForSeconds(time - 1);
            _MotionBlur.blurAmount = 0;
            _MotionBlur.enabled = false;
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Pulses the background for at least time seconds. times becomes times × 100, and each half of
    /// a pulse takes 10 waits of 0.05/times seconds, each lasting at least a frame, darkening by
    /// 1.0 and then brightening by 1.0 back to the start color. Elapsed time is checked only after
    /// each full pulse, so the last pulse can run past time.
    /// </summary>
    IEnumerator Skill_Flashing(float times, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            float start = Time.time;
            float delta = 0;
            times = times * 100;

            while (delta < time)
            {
                for (int i = 0; i < 10; i++)
                {
                    BackGround.color -= new Color(0.1f, 0.1f, 0.1f, 0.0f);
                    yield return new WaitForSeconds(0.05f / times);
                }

                for (int i = 0; i < 10; i++)
                {
                    BackGround.color += new Color(0.1f, 0.1f, 0.1f, 0.0f);
                    yield return new WaitForSeconds(0.05f / times);
                }
                delta = Time.time - start;
            }
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Same ramp timing; intensity rises by 0.01 per step and is set to 0 at the end.
    /// </summary>
    IEnumerator Skill_Vignette_And_Chromatic_Aberration(float times, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            VignetteAndChromaticAberration _VignetteAndChromaticAberration = MainCamera.GetComponent<VignetteAndChromaticAberration>();
            _VignetteAndChromaticAberration.enabled = true;

            for (int i = 0; i < times * 100; i++)
            {
                _VignetteAndChromaticAberration.intensity += 0.01f;
                yield return new WaitForSeconds(1 / (times * 100));
            }

            yield return new WaitForSeconds(time - 1);
            _VignetteAndChromaticAberration.intensity = 0;
            _VignetteAndChromaticAberration.enabled = false;
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// No ramp: the grayscale effect is just on for time seconds.
    /// </summary>
    IEnumerator Skill_Grayscale(float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            Grayscale _Grayscale = MainCamera.GetComponent<Grayscale>();
            _Grayscale.enabled = true;

            yield return new WaitForSeconds(time);

            _Grayscale.enabled = false;
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// No ramp: the sepia effect is just on for time seconds.
    /// </summary>
    IEnumerator Skill_SepiaTone(float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            SepiaTone _SepiaTone = MainCamera.GetComponent<SepiaTone>();
            _SepiaTone.enabled = true;

            yield return new WaitForSeconds(time);

            _SepiaTone.enabled = false;
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Same ramp timing, lowering exposure by 0.1 per step; exposure is then set to 1.5, not to its
    /// earlier value.
    /// </summary>
    IEnumerator Skill_Tonemapping(float times, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            Tonemapping _Tonemapping = MainCamera.GetComponent<Tonemapping>();
            _Tonemapping.enabled = true;
            for (int i = 0; i < times * 100; i++)
            {
                _Tonemapping.exposureAdjustment -= 0.1f;
                yield return new WaitForSeconds(1 / (times * 100));
            }

            yield return new WaitForSeconds(time - 1);

            _Tonemapping.exposureAdjustment = 1.5f;
            _Tonemapping.enabled = false;
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Same ramp timing, adding 0.01 to strengthX per step and resetting it to 0.
    /// </summary>
    IEnumerator Skill_Fisheye(float times, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            Fisheye _Fisheye = MainCamera.GetComponent<Fisheye>();
            _Fisheye.enabled = true;

            for (int i = 0; i < times * 100; i++)
            {
                _Fisheye.strengthX += 0.01f;
                yield return new WaitForSeconds(1 / (times * 100));
            }

            yield return new WaitForSeconds(time - 1);

            _Fisheye.strengthX = 0;
            _Fisheye.enabled = false;

        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Keeps the object active in 2-second steps until the count reaches time, so the length rounds
    /// up to a multiple of 2; for example time 5 counts 2, 4, 6 and lasts 6 seconds.
    /// </summary>
    IEnumerator arashigami(float count, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            float i = 0;
            arasigami.SetActive(true);

            while (i < time)
            {
                i += 2;
                yield return new WaitForSeconds(2);
            }
            arasigami.SetActive(false);
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Each flash darkens the background for 0.1 s, restores white, plays the clip, then waits a
    /// random span from 0 to count. The counter adds that span plus 0.2 per flash. Example: time 4
    /// with spans near 1 gives about three flashes.
    /// </summary>
    IEnumerator raishin(float count, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            float i = 0;

            while (i < time)
            {
                BackGround.color = new Color(0.1f, 0.1f, 0.1f, 1);
                yield return new WaitForSeconds(0.1f);
                BackGround.color = new Color(1, 1, 1, 1);
                _AudioSource.PlayOneShot(raisin_skill);
                float ran_time = Random.Range(0, count);
                i += ran_time + 0.2f;
                yield return new WaitForSeconds(ran_time);
            }
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Shows chat bubbles with random lines: bubble 0 is restarted for each new line, and from the
    /// second line on, bubble 1 shows the line bubble 0 had before. The counter adds 1 plus a
    /// random wait from 1 to count per line, so the real time shown is shorter than time.
    /// </summary>
    IEnumerator miketto(float count, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            float i = 0;
            SNS_massage[0].gameObject.SetActive(true);

            int x = -1;
            int serif = 0;

            while (i < time)
            {
                i++;

                x++;

                // x is 0 on the first pass, so bubble 1 stays hidden until there is an earlier
                // line to show; serif still holds the earlier pick at that point.
                if(x > 0)
                {
                    SNS_massage[1].gameObject.SetActive(true);
                    miketto_massage[1].text = _Brirolio_DATA.Enemy_Brirolio_Name + ":" + serif_list[serif];
                }

                // Turning the object off and on restarts its animator before the animation is
                // played again.
                SNS_massage[0].gameObject.SetActive(false);
                SNS_massage[0].gameObject.SetActive(true);
                SNS_massage[0].Play("Skill_miketto");
                serif = Random.Range(0, serif_list.Count);

                miketto_massage[0].text = _Brirolio_DATA.Enemy_Brirolio_Name + ":" + serif_list[serif];

                float ran_time = Random.Range(1, count);
                i += ran_time;

                yield return new WaitForSeconds(ran_time);
            }

            SNS_massage[1].gameObject.SetActive(false);
            // Bubble 0 fades out while bubble 1 is hidden at once. Bubble 0 is hidden after the
            // fade delay.
            SNS_massage[0].CrossFade("fade_out", 0, 0, 0);

            yield return new WaitForSeconds(0.2f);
            SNS_massage[0].gameObject.SetActive(false);

        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Copies a random skill from the opponent's slots and casts it as the caster. The opponent's
    /// gauges and covers are all set to 1. At least one opponent slot must hold a skill other than
    /// "0" (empty) or "65" (this skill itself), or skills stays empty and the index throws. After
    /// about 2.6 s of animation, the caster's icon at slot id shows the copied skill, and
    /// skill_management runs with the copied id and level.
    /// </summary>
    IEnumerator sagishi(string owner, int id)
    {
        if (owner == "1")
        {

            int skill = 0;
            List<int> skills = new List<int>();

            for (int i = 0; i < _Brirolio_DATA.My_set_skil_list.Count; i++)
            {
                _SkillManager.My_skill_gauge[i] = 1;
                _SkillManager.My_Skill_Covers[i].fillAmount = _SkillManager.My_skill_gauge[i];
                if (_Brirolio_DATA.My_set_skil_list[i] != "0" && _Brirolio_DATA.My_set_skil_list[i] != "65")
                {
                    skills.Add(i);
                }
            }

            skill = skills[Random.Range(0, skills.Count)];

            Skill_drain[1].gameObject.SetActive(true);
            Skill_drain[1].Play("Skill_Enemy_sagisi");

            BackGround.color = new Color(0.5f, 0.5f, 0.5f, 1);
            yield return new WaitForSeconds(1);

            Skill_icon[1].gameObject.SetActive(true);
            // The sprite path is Tex_Skill followed by the skill id, so resource names must match
            // skill ids.
            Skill_icon[1].sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + _Brirolio_DATA.My_set_skil_list[skill]);

            yield return new WaitForSeconds(1.6f);
            BackGround.color = new Color(1, 1, 1, 1);
            Skill_drain[1].gameObject.SetActive(false);

            _SkillManager.Enemy_Skill_icons[id].sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + _Brirolio_DATA.My_set_skil_list[skill]);
            // Casts as "1" with the My side's id and level, so duration and strength follow the
            // copied slot's level, not sagishi's.
            skill_management("1", _Brirolio_DATA.My_set_skil_list[skill], _Brirolio_DATA.My_set_skil_level_list[skill], id);
            yield return 0;
        }
        else
        {

            // Mirror of the branch above: the My side copies from the Enemy slots and casts as
            // "0".
            int skill = 0;
            List<int> skills = new List<int>();

            for (int i = 0; i < _Brirolio_DATA.Enemy_set_skil_list.Count; i++)
            {
                _SkillManager.Enemy_skill_gauge[i] = 1;
                _SkillManager.Enemy_Skill_Covers[i].fillAmount = _SkillManager.Enemy_skill_gauge[i];
                if(_Brirolio_DATA.Enemy_set_skil_list[i] != "0" && _Brirolio_DATA.Enemy_set_skil_list[i] != "65")
                {
                    skills.Add(i);
                }
            }

            skill = skills[Random.Range(0, skills.Count)];

            Skill_drain[0].gameObject.SetActive(true);
            Skill_drain[0].Play("Skill_My_sagisi");

            BackGround.color = new Color(0.5f, 0.5f, 0.5f, 1);
            yield return new WaitForSeconds(1);

            Skill_icon[0].gameObject.SetActive(true);
            Skill_icon[0].sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + _Brirolio_DATA.Enemy_set_skil_list[skill]);

            yield return new WaitForSeconds(1.6f);
            BackGround.color = new Color(1, 1, 1, 1);
            Skill_drain[0].gameObject.SetActive(false);

            _SkillManager.My_Skill_icons[id].sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + _Brirolio_DATA.Enemy_set_skil_list[skill]);
            skill_management("0", _Brirolio_DATA.Enemy_set_skil_list[skill], _Brirolio_DATA.Enemy_set_skil_level_list[skill], id);
            yield return 0;
        }
    }

    /// <summary>
    /// Shakes the camera in bursts until time has passed, with the maple animators shown
    /// throughout. Each burst lasts a random span from 0 to count and picks the X axis or the Z
    /// axis, since the int Random.Range excludes 2. The offset A·e^(−t)·sin(10πt) is a decaying 5
    /// Hz wobble; t starts at 1, so the first swing is at most about 0.37·A.
    /// </summary>
    IEnumerator aragoto(float count, float A, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            float delta = 0;
            float start = Time.time;
            // The start position is captured once and the camera is put back there each frame and
            // at the end, so any other movement of the camera during the shake is overwritten.
            Vector3 StartPos = MainCamera.gameObject.transform.position;

            for (int i = 0; i < Skill_maples.Length; i++)
            {
                Skill_maples[i].gameObject.SetActive(true);
            }

            while (delta < time)
            {
                float t = 1;
                float quake_time = Random.Range(0, count);
                int move = Random.Range(0, 2);

                while (t < quake_time + 1)
                {
                    MainCamera.gameObject.transform.position = StartPos;
                    switch (move)
                    {
                        case 0:
                            MainCamera.gameObject.transform.position = StartPos + new Vector3(A, 0, 0) * Mathf.Exp(-t) * Mathf.Sin(Mathf.PI * t * 10);
                            break;
                        case 1:
                            MainCamera.gameObject.transform.position = StartPos + new Vector3(0, 0, A) * Mathf.Exp(-t) * Mathf.Sin(Mathf.PI * t * 10);
                            break;
                    }

                    float deltatime = Time.deltaTime;

                    t += deltatime;

                    // Waits roughly one frame, using the previous frame's delta as the step for t.
                    yield return new WaitForSeconds(deltatime);
                }
                delta = Time.time - start;
            }
            MainCamera.gameObject.transform.position = StartPos;

            for (int i = 0; i < Skill_maples.Length; i++)
            {
                Skill_maples[i].gameObject.SetActive(false);
            }
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Restarts a random note object by toggling it, then waits a random span from 0 to count,
    /// until the summed waits reach time. At the end it switches off the note picked last.
    /// </summary>
    IEnumerator tren(float count, float perfect_probability, float enemy_times, float time, string owner)
    {
        if (owner == "1")
        {
            float i = 0;
            int note_number = 0;

            while (i < time)
            {
                note_number = Random.Range(0, Skill_notes.Length);

                Skill_notes[note_number].SetActive(false);
                Skill_notes[note_number].SetActive(true);

                float ran_time = Random.Range(0, count);
                i += ran_time;
                yield return new WaitForSeconds(ran_time);
            }

            Skill_notes[note_number].SetActive(false);
        }
        else
        {
            float power = _Brirolio_DATA.Enemy_power;
            float perfect = _Brirolio_DATA.perfect_probability;
            _Brirolio_DATA.Enemy_power -= power * enemy_times;
            _Brirolio_DATA.perfect_probability -= perfect * perfect_probability;
            yield return new WaitForSeconds(time);
            _Brirolio_DATA.Enemy_power += power * enemy_times;
            _Brirolio_DATA.perfect_probability += perfect * perfect_probability;
        }
    }

    /// <summary>
    /// Sets perfect_flag for owner "1" and enemy_perfect_flag for any other owner, each for the
    /// duration. Overlapping casts share one bool, so the first to end clears it.
    /// </summary>
    IEnumerator perfect(float time, string owner)
    {
        if (owner == "1")
        {
            _Game_Config.perfect_flag = true;
            yield return new WaitForSeconds(time);
            _Game_Config.perfect_flag = false;
        }
        else
        {
            _Game_Config.enemy_perfect_flag = true;
            yield return new WaitForSeconds(time);
            _Game_Config.enemy_perfect_flag = false;
        }
    }

    /// <summary>
    /// Holds the caster's combo protection flag for time seconds, with owner "0" for the My side;
    /// it uses the same plain bool pattern as the flags above.
    /// </summary>
    IEnumerator Skill_combo_protection(float time, string owner)
    {
        if (owner == "0")
        {
            _Game_Config.My_combo_protection = true;
            yield return new WaitForSeconds(time);
            _Game_Config.My_combo_protection = false;
        }
        else
        {
            _Game_Config.Enemy_combo_protection = true;
            yield return new WaitForSeconds(time);
            _Game_Config.Enemy_combo_protection = false;
        }
    }

    /// <summary>
    /// Plays the caster's slot particle for the skill duration; id must be a valid index into
    /// My_skill_effects.
    /// </summary>
    IEnumerator My_effect(int id, float time)
    {
        My_skill_effects[id].Play();

        yield return new WaitForSeconds(time);

        My_skill_effects[id].Stop();
    }

    /// <summary>
    /// Enemy counterpart of My_effect, indexed into Enemy_skill_effects.
    /// </summary>
    IEnumerator Enemy_effect(int id, float time)
    {
        Enemy_skill_effects[id].Play();

        yield return new WaitForSeconds(time);

        Enemy_skill_effects[id].Stop();
    }

    /// <summary>
    /// Casts the skill whose id is the current debag counter at level 10, for a duration of
    /// skill_time/100 × 81 + 4 seconds, into slot 0, then advances the counter. Repeated calls
    /// therefore step through ids one at a time. Ids missing from the data are skipped by
    /// skill_management, but the counter still moves on.
    /// </summary>
    public void debag_skill()
    {
        // _Skill_DATA.enemy chooses whether the test cast comes from the My side ("0") or the
        // Enemy side ("1").
        if (!_Skill_DATA.enemy)
        {
            skill_management("0", string.Empty + _Skill_DATA.debag, 10 + string.Empty, 0);
            _Skill_DATA.debag++;
        }
        else
        {
            skill_management("1", string.Empty + _Skill_DATA.debag, 10 + string.Empty, 0);
            _Skill_DATA.debag++;
        }
    }
}
