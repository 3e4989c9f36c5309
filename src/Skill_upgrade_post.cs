/*
 * post_make fixes the skill index and sends the monster id, the skill id and the cost. StartPost
 * waits for the reply, and set_parametor writes the returned level and SP into _DetailManager's
 * data and views, refreshes the skill detail and saves. skill_number keeps the index between the
 * two steps, so the reply updates the skill that was sent.
 */
using System.Collections;
using UnityEngine;
using LitJson;

/// <summary>
/// Raises the skill chosen in set_skill_detail by one level for the SP of the cost table, then
/// shows the new level and SP and copies them into the saved team.
/// </summary>
public class Skill_upgrade_post : MonoBehaviour
{
	public SelectPost _SelectPost;
	public GameObject nowLoading;
	public Postrequests post;
	public DetailManager _DetailManager;
	public set_skill_detail _set_skill_detail;
	public Skill_DATA _Skill_DATA;

	private int skill_number;

	public void post_make()
	{
		_SelectPost.last_post = 35;
		skill_number = _set_skill_detail.select_skill_number;
		Skill_info skill = _DetailManager._API_Detail.skill_list[skill_number];
		WWWForm form = new WWWForm();
		string url = "https://game-api.example/mybrirolio/skill/upgrade";
		form.AddField("monster_id", _DetailManager.brirolio_id);
		form.AddField("skill_id", skill.skill_id);
		// The cost comes from the current level: level 3 reads skill_level_up_table[2].
		form.AddField("cost", _Skill_DATA.skill_level_up_table[int.Parse(skill.skill_level) - 1]);
		byte[] rawData = form.data;
		StartCoroutine(StartPost(rawData, url));
	}

	IEnumerator StartPost(byte[] rawData, string url)
	{
		nowLoading.SetActive(true);
		IEnumerator Post_Corutine = post.Post(rawData, url);
		yield return StartCoroutine(Post_Corutine);
		JsonData jsondata;
		try
		{
			jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
		}
		catch
		{
			// A reply that does not parse as JSON only hides the loading view, and no level or SP
			// changes.
			nowLoading.SetActive(false);
			yield break;
		}
		set_parametor(jsondata);
		nowLoading.SetActive(false);
	}

	void set_parametor(JsonData jsondata)
	{
		Skill_info skill = _DetailManager._API_Detail.skill_list[skill_number];
		skill.skill_level = (string)jsondata["skill_level"];
		_DetailManager._API_Detail.brirolio_info.skill_point = (string)jsondata["skill_point"];
		_DetailManager.t_SP.text = _DetailManager._API_Detail.brirolio_info.skill_point;
		// Skill_level_sprite is indexed by the new level itself, so it needs an entry at every
		// reachable level.
		_DetailManager.Skill_level[skill_number].sprite = _DetailManager.Skill_level_sprite[int.Parse(skill.skill_level)];
		_set_skill_detail.OnClick(skill_number);
		_DetailManager.save();
	}
}
