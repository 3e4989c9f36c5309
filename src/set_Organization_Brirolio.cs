/*
 * Loads the team saved for the current user and unpacks it into parallel lists with one entry per
 * slot for exactly five slots, so index i of every list describes slot i. Start reads the save
 * file, fills the lists in slot order, and only then sets load_flag. Other code can check that
 * flag to know the lists are complete. Every value is kept as the string it was saved as.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Reads the saved team (five slots) into per-slot lists for the start of a song. An empty slot
/// has the id "null" and placeholder values (rank 3, zero stats, no skills).
/// </summary>
public class set_Organization_Brirolio : MonoBehaviour
{
    public User_DATA _User_DATA;

    public int org_id;          //連れて行くスロット
    public bool load_flag;      //読み込み完了

    /// <summary>
    /// Every pass of the loop in Start adds exactly one entry to each of these lists, including the
    /// two skill lists, so all of them end with five entries.
    /// </summary>
    public List<string> brirolio_id = new List<string>();
    public List<string> brirolio_number = new List<string>();
    public List<string> brirolio_name = new List<string>();
    public List<string> brirolio_rank = new List<string>();
    public List<string> brirolio_hp = new List<string>();
    public List<string> brirolio_attak = new List<string>();
    public List<string> brirolio_defense = new List<string>();
    public List<string> brirolio_cur_lv = new List<string>();
    public List<string> brirolio_cur_exp = new List<string>();
    public List<string> brirolio_next_exp = new List<string>();
    public List<List<string>> brirolio_skill_id = new List<List<string>>();
    public List<List<string>> brirolio_skill_level = new List<List<string>>();

    void Start()
    {
        string json = Save_Json.FileLoad("Brirolio_organization_" + _User_DATA.user_id);
        // Only exactly empty text skips parsing and gives a fresh Organization. Any other text is
        // mapped by LitJson onto Organization.
        Organization data = json == "" ? new Organization() : JsonMapper.ToObject<Organization>(json);

        for (int i = 0; i < 5; i++)
        {
            // Slots past the end of the saved list count as empty. For example, with three saved
            // ids, slots 3 and 4 get placeholders. Ids after the fifth are never read.
            string id = i < data.brirolio_list.Count ? data.brirolio_list[i] : null;
            List<string> skill_id = new List<string>();
            List<string> skill_level = new List<string>();
            if (id == null)
            {
                brirolio_id.Add("null");
                brirolio_number.Add("0");
                brirolio_name.Add("");
                brirolio_rank.Add("3");
                brirolio_hp.Add("0");
                brirolio_attak.Add("0");
                brirolio_defense.Add("0");
                brirolio_cur_lv.Add("0");
                brirolio_cur_exp.Add("0");
                brirolio_next_exp.Add("0");
            }
            else
            {
                // The slot's id is the key into data.organization, which holds that creature's
                // detail and skills.
                API_Detail_info info = data.organization[id].brirolio_info;
                brirolio_id.Add(id);
                brirolio_number.Add(info.monster_number);
                brirolio_name.Add(info.monster_name);
                brirolio_rank.Add(info.rank);
                brirolio_hp.Add(info.hp);
                brirolio_attak.Add(info.attack);
                brirolio_defense.Add(info.defense);
                brirolio_cur_lv.Add(info.curLv);
                brirolio_cur_exp.Add(info.curExp);
                brirolio_next_exp.Add(info.nextExp);
                // A missing skill list leaves this slot's skill lists empty, the same as for an
                // empty slot.
                if (data.organization[id].skill_list != null)
                {
                    foreach (Skill_info skill in data.organization[id].skill_list)
                    {
                        skill_id.Add(skill.skill_id);
                        skill_level.Add(skill.skill_level);
                    }
                }
            }
            // Empty slots also get an empty inner list, so brirolio_skill_id[i] and
            // brirolio_skill_level[i] exist for every slot from 0 to 4.
            brirolio_skill_id.Add(skill_id);
            brirolio_skill_level.Add(skill_level);
        }
        load_flag = true;
    }
}
