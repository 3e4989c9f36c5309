/*
 * Runs two parallel skill queues, one for the player and one for the enemy, each holding up to
 * three slots whose ids come from _Brirolio_DATA, where "0" marks an empty slot. The charge
 * methods lower a slot's gauge from 1 toward 0 and copy it into that slot's cover fillAmount, and
 * a skill_ready particle shows while the current slot is charged. Firing requires a gauge at or
 * below 0. It passes the skill to _Skills.skill_management with side "0" (player) or "1" (enemy),
 * plays a one-second cut-in, and advances the index, so slots are used strictly in order and never
 * reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillManager : MonoBehaviour
{
    public Game_Config _Config;
    public Skills _Skills;


    public Brirolio_DATA _Brirolio_DATA;
    /// <summary>
    /// Multiplier per decision grade: index 0 charges fully and index 4 adds nothing. With
    /// skill_charge 0.2 and decision 1, a gauge drops by 0.14, from 1 to 0.86.
    /// </summary>
    private List<float> DecissionTimes = new List<float>{1f,0.7f,0.5f,0.2f,0f};


    private bool OnClick_SkillBtton;
    public float skill_charge;
    private float[] My_skill_cost = { 10, 10, 10 };
    public Image[] My_Skill_icons;
    public Image[] My_Skill_Covers;
    public float[] My_skill_gauge = { 1f, 1f, 1f };
    public int MY_Skill_index;
    public Animator My_Skill_CutIN;
    private float[] Enemy_skill_cost = { 10, 10, 10 };
    public Image[] Enemy_Skill_icons;
    public Image[] Enemy_Skill_Covers;
    public float[] Enemy_skill_gauge = { 1f, 1f, 1f };
    public int Enemy_Skill_index;
    public Animator Enemy_Skill_CutIN;

    public ParticleSystem[] skill_ready;


    public AudioClip Skill_active;
    public AudioClip Skill_se;
    public AudioSource _AudioSource;


    private void Start()
    {

            // Slots marked "0" keep the icon sprite assigned in the scene.
            for (int i = 0; i < _Brirolio_DATA.My_set_skil_list.Count; i++)
            {
                if (_Brirolio_DATA.My_set_skil_list[i] != "0")
                {
                    My_Skill_icons[i].sprite = Resources.Load<Sprite>(_Config._PATH_DATA.Tex_Skill + _Brirolio_DATA.My_set_skil_list[i]);
                }
            }
                    
            for (int i = 0; i < _Brirolio_DATA.Enemy_set_skil_list.Count; i++)
            {
                if (_Brirolio_DATA.Enemy_set_skil_list[i] != "0")
                {
                Enemy_Skill_icons[i].sprite = Resources.Load<Sprite>(_Config._PATH_DATA.Tex_Skill + _Brirolio_DATA.Enemy_set_skil_list[i]);
                }
            }
  

        _AudioSource = GetComponent<AudioSource>();

        // The stored SE setting defaults to 5, giving a volume of 5 / 20 = 0.25.
        _AudioSource.volume = PlayerPrefs.GetInt("SE", 5) / 20f;
    }

    public void OnClickSkill()
    {



        // Once every configured slot has fired, the index runs past the list and clicks are
        // ignored.
        if (MY_Skill_index >= _Brirolio_DATA.My_set_skil_list.Count) { return; }

        if (_Brirolio_DATA.My_set_skil_list[MY_Skill_index] == "0") { return; }

        if (My_skill_gauge[MY_Skill_index] > 0) { return; }

        if (_Config.skill_cut) { return; }

        // Resets the fired slot's cover to full before the index moves on.
        My_Skill_Covers[MY_Skill_index].fillAmount = 1;

        Skill_cutin();
    }

    public void Skill_charge(int decision)
    {

        if (MY_Skill_index >= _Brirolio_DATA.My_set_skil_list.Count)
        {
            if (skill_ready[0].isPlaying)
            {
                skill_ready[0].Stop();
            }
            return;
        }

        if (_Brirolio_DATA.My_set_skil_list[MY_Skill_index] == "0") {
            if (skill_ready[0].isPlaying)
            {
                skill_ready[0].Stop();
            }
            return; }


        // Charges the first slot from the current index that still has gauge left. When the
        // current slot is already ready (gauge 0), the charge spills into the next slot, so later
        // skills can pre-charge.
        for (int i = MY_Skill_index; i < My_skill_gauge.Length; i++)
        {

            // A slot beyond the configured list ends the call without updating the ready effect.
            if (i >= _Brirolio_DATA.My_set_skil_list.Count) { return; }

            if (My_skill_gauge[i] > 0f)
            {
                My_skill_gauge[i] -= skill_charge * DecissionTimes[decision];

                My_Skill_Covers[i].fillAmount = My_skill_gauge[i];

                break;
            }

        }

        // Readiness depends only on the current slot, not on any slot pre-charged by the loop.
        if (My_skill_gauge[MY_Skill_index] <= 0f)
        {

            // Checking isPlaying keeps the ready sound from replaying on every charge while the
            // slot stays ready.
            if (!skill_ready[0].isPlaying)
            {
                skill_ready[0].Play();
                _AudioSource.PlayOneShot(Skill_se);
            }
        }
        else {
            if (skill_ready[0].isPlaying)
            {
                skill_ready[0].Stop();
            }
        }

    }

    void Skill_cutin()
    {
        _AudioSource.PlayOneShot(Skill_active);
        StartCoroutine(My_brirolio_cutIn());

        // Passes the skill id, its level and its slot number before the index is incremented, so
        // all three refer to the slot being fired.
        _Skills.skill_management("0", _Brirolio_DATA.My_set_skil_list[MY_Skill_index], _Brirolio_DATA.My_set_skil_level_list[MY_Skill_index], MY_Skill_index);

        _Config.Skill_count++;

        MY_Skill_index++;



    }

    /// <summary>
    /// Shows the cut-in object for one second. Overlapping calls each hide it when their own second
    /// ends.
    /// </summary>
    public IEnumerator My_brirolio_cutIn()
    {
        My_Skill_CutIN.gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);

        My_Skill_CutIN.gameObject.SetActive(false);
    }

    public void Enemy_OnClickSkill()
    {
       

        

        if (Enemy_Skill_index >= _Brirolio_DATA.Enemy_set_skil_list.Count) { return; }

        if (_Brirolio_DATA.Enemy_set_skil_list[Enemy_Skill_index] == "0") { return; }

        if (Enemy_skill_gauge[Enemy_Skill_index] > 0) { return; }

        if (_Config.Enemy_skill_cut) { return; }

        Enemy_Skill_Covers[Enemy_Skill_index].fillAmount = 1;

            Enemy_Skill_cutin();
    }

       

    /// <summary>
    /// Mirrors Skill_charge but skips the empty-slot check, plays no sound on readiness, and uses
    /// skill_ready[1].
    /// </summary>
    public void Enemy_Skill_charge(int decision)
    {

        if (Enemy_Skill_index >= _Brirolio_DATA.Enemy_set_skil_list.Count)
        {
            if (skill_ready[1].isPlaying)
            {
                skill_ready[1].Stop();
            }
            return;
        }

        for (int i = Enemy_Skill_index; i < Enemy_skill_gauge.Length; i++)
        {
            // Any exception inside the loop ends the call and leaves the ready effect unchanged.
            try
            {
                if (i >= _Brirolio_DATA.Enemy_set_skil_list.Count) { return; }

                if (Enemy_skill_gauge[i] > 0f)
                {
                    Enemy_skill_gauge[i] -= skill_charge * DecissionTimes[decision];

                    Enemy_Skill_Covers[i].fillAmount = Enemy_skill_gauge[i];
                    break;
                }
            }
            catch
            {
                return;
            }
        }

        if (Enemy_skill_gauge[Enemy_Skill_index] <= 0f)
        {

            if (!skill_ready[1].isPlaying)
            {
                skill_ready[1].Play();
            }
        }
        else
        {
            if (skill_ready[1].isPlaying)
            {
                skill_ready[1].Stop();
            }
        }
    }

    void Enemy_Skill_cutin()
    {
        _AudioSource.PlayOneShot(Skill_active);
        StartCoroutine(Enemy_brirolio_cutIn());

        // Side "1" marks the enemy, and the enemy's own index selects the id and level.
        _Skills.skill_management("1", _Brirolio_DATA.Enemy_set_skil_list[Enemy_Skill_index], _Brirolio_DATA.Enemy_set_skil_level_list[Enemy_Skill_index], Enemy_Skill_index);

        _Config.Skill_count++;

        Enemy_Skill_index++;
    }

    public IEnumerator Enemy_brirolio_cutIn()
    {
        Enemy_Skill_CutIN.gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);

        Enemy_Skill_CutIN.gameObject.SetActive(false);
    }
}
