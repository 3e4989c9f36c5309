/*
 * Fills a skill panel for the unit held by _set_skill_data._DetailManager. It reads the skill's id
 * and level, both kept as strings, from skill_list, and the name, text, duration, maximum level
 * and level-up cost from _Skill_DATA. OnClick shows the current level in slot 0. Below the maximum
 * it also shows the next level in slots 1 and 2 with its cost, and enables the upgrade button only
 * when the unit's skill points cover that cost. OnClickSkill fills only slot 2 with the current
 * level and opens the confirm view.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
public class set_skill_detail : MonoBehaviour
{

	public PATH_DATA _PATH_DATA;
	public Skill_DATA _Skill_DATA;
	public Image[] Skill_icon;

	public Text[] Skill_level;
	public Image[] Skill_level_icon;
	public Text[] Skill_content;
	public Text[] Slill_time;
	public Text Skill_name;
	public Text confirm;
	public Text Skill_Cost;

	public Button Skill_Upgrade_Button;
	public Sprite[] Skill_level_sprite;

	/// <summary>
	/// Index into skill_list that OnClick last showed.
	/// </summary>
	public int select_skill_number;
	public set_skill_data _set_skill_data;

	public GameObject set_skill_Confirm_view;

	public void OnClick(int skill_number)
	{
		select_skill_number = skill_number;
		Skill_name.text = _Skill_DATA.skill_name[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id];
		// The maximum check compares the level string with level_max as text, so both must be
		// written the same way.
		if (_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level == _Skill_DATA.level_max[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id])
		{
			for (int i = 0; i < Skill_icon.Length;i++){
				Skill_icon[i].sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + _set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id);
			}
			Skill_level[0].text = "Lv " + _set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level;
			// Skill_level_sprite is indexed by the level number, so it needs an entry for every
			// level up to the maximum.
			Skill_level_icon[0].sprite = Skill_level_sprite[(int)int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level)];
			Skill_content[0].text = _Skill_DATA.content[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id];
			// Duration is skill_time / 100 × (level − 1)² + 4 seconds, floored first at the
			// maximum level. Example: skill_time 50 at level 3 gives 0.5 × 4 + 4 = 6, printed as
			// 6.0 with the seconds suffix.
			Slill_time[0].text = Mathf.Floor((float)(_Skill_DATA.skill_time[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id] / 100f) * Mathf.Pow((float)int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) - 1, 2) + 4).ToString("f1") + "秒";
			Skill_level[1].text = string.Empty;
			Skill_level_icon[1].enabled = false;
			Skill_content[1].text = string.Empty;
			Skill_Cost.text = "-";
			Skill_Upgrade_Button.interactable = false;
			confirm.text = "スキルレベルが最大になりました。";
		}
		else {
			for (int i = 0; i < Skill_icon.Length; i++)
			{
				Skill_icon[i].sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + _set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id);
			}
			Skill_level[0].text = "Lv " + _set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level;
			Skill_level_icon[0].sprite = Skill_level_sprite[(int)int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level)];
			Skill_content[0].text = _Skill_DATA.content[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id];
			Slill_time[0].text = ((float)(_Skill_DATA.skill_time[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id] / 100f) * Mathf.Pow((float)(int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) - 1), 2) + 4).ToString("f1") + "秒";
			Skill_level_icon[1].enabled = true;
			// Slots 1 and 2 both preview the next level, whose duration uses level² in place of
			// (level − 1)².
			Skill_level[1].text = "Lv " + (int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) + 1);
			Skill_level_icon[1].sprite = Skill_level_sprite[(int)int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) + 1];
			Skill_content[1].text = _Skill_DATA.content[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id];
			// When the next level is the maximum, its duration is floored and printed without the
			// one-decimal format. Example: skill_time 50 at level 3 with a maximum of 4 gives
			// floor(0.5 × 9 + 4) = 8, shown as 8 rather than 8.5.
			if (string.Empty + (int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) + 1) == _Skill_DATA.level_max[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id])
				Slill_time[1].text = Mathf.Floor((float)(_Skill_DATA.skill_time[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id] / 100f) * Mathf.Pow((float)(int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level)), 2) + 4) + "秒";
			else
				Slill_time[1].text = ((float)(_Skill_DATA.skill_time[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id] / 100f) * Mathf.Pow((float)(int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level)), 2) + 4).ToString("f1") + "秒";
			
			Skill_level[2].text = "Lv " + (int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) + 1);
			Skill_level_icon[2].sprite = Skill_level_sprite[(int)int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) + 1];
			Skill_content[2].text = _Skill_DATA.content[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id];
			if (string.Empty + (int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) + 1) == _Skill_DATA.level_max[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id])
				Slill_time[2].text = Mathf.Floor((float)(_Skill_DATA.skill_time[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id] / 100f) * Mathf.Pow((float)(int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level)), 2) + 4) + "秒";
			else
				Slill_time[2].text = ((float)(_Skill_DATA.skill_time[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id] / 100f) * Mathf.Pow((float)(int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level)), 2) + 4).ToString("f1") + "秒";
			// The cost of going up from a level sits at index level − 1 of skill_level_up_table,
			// so level 1 uses the first entry.
			Skill_Cost.text = "-" + _Skill_DATA.skill_level_up_table[int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) - 1];
			Skill_Upgrade_Button.interactable = true;
			confirm.text = "オトガミのSPを消費して、スキルを強化しますか？";
		}
		// This check runs in both branches, so the table also needs an entry for the maximum
		// level. Too few skill points disable the button even when the level allows an upgrade.
		if (int.Parse(_set_skill_data._DetailManager._API_Detail.brirolio_info.skill_point) < _Skill_DATA.skill_level_up_table[int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) - 1])
		{
			Skill_Upgrade_Button.interactable = false;
		}
	}
	public void OnClickSkill(int skill_number)
	{
		try
		{
			// Any failure here, such as an index outside skill_list or a level that cannot be
			// parsed, is swallowed, and the confirm view stays closed because it is opened last.
			Skill_icon[2].sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + _set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id);
			Skill_level[2].text = "Lv " + int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level);
			Skill_level_icon[2].sprite = Skill_level_sprite[(int)int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level)];
			Skill_content[2].text = _Skill_DATA.content[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id];
			// Uses the same duration rule as OnClick for the current level: floored and printed
			// without one decimal at the maximum.
			if (_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level == _Skill_DATA.level_max[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id])
				Slill_time[2].text = Mathf.Floor((float)(_Skill_DATA.skill_time[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id] / 100f) * Mathf.Pow((float)(int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) - 1), 2) + 4) + "秒";
			else
				Slill_time[2].text = ((float)(_Skill_DATA.skill_time[_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_id] / 100f) * Mathf.Pow((float)(int.Parse(_set_skill_data._DetailManager._API_Detail.skill_list[skill_number].skill_level) - 1), 2) + 4).ToString("f1") + "秒";
			set_skill_Confirm_view.SetActive(true);
		}
		catch{}
	}
}
