/*
 * On Start, posts the user id and replaces Skill_DATA.skill_level_up_table with the reply's
 * sp_table array. StartPost runs Postrequests.Post as a nested coroutine and takes its last
 * yielded value as the JSON text.
 */
using System.Collections;
using UnityEngine;
using LitJson;

/// <summary>
/// Fetches the SP cost of each skill level into Skill_DATA.skill_level_up_table ([level - 1]).
/// </summary>
public class sp_table_post : MonoBehaviour
{
	public SelectPost _SelectPost;
	public User_DATA _User_DATA;
	public Skill_DATA _Skill_DATA;
	public Postrequests post;

	private void Start()
	{
		post_make();
	}

	public void post_make()
	{
		_SelectPost.last_post = 34;
		WWWForm form = new WWWForm();
		string url = "https://game-api.example/mybrirolio/skill/sp_table";
		form.AddField("user_id", _User_DATA.user_id);
		byte[] rawData = form.data;
		StartCoroutine(StartPost(rawData, url));
	}

	IEnumerator StartPost(byte[] rawData, string url)
	{
		IEnumerator Post_Corutine = post.Post(rawData, url);
		yield return StartCoroutine(Post_Corutine);
		JsonData jsondata;
		try
		{
			jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
		}
		catch
		{
			// The table is cleared only after a successful parse, so a bad reply keeps the
			// previous table.
			yield break;
		}
		_Skill_DATA.skill_level_up_table.Clear();
		for (int i = 0; i < jsondata["sp_table"].Count; i++)
		{
			// Entries are read as JSON strings and parsed to int, so ["10","25"] becomes [10, 25],
			// with index 0 holding the cost of level 1.
			_Skill_DATA.skill_level_up_table.Add(int.Parse((string)jsondata["sp_table"][i]));
		}
	}
}
