/*
 * Fetches the event's vote list from the server and stores each entry's fields in seven public
 * dictionaries keyed by user_id. post_make sends the event id through StartPost, which shows the
 * loading overlay, waits for the shared request coroutine, parses its final string as JSON and
 * hands it to set_parametor. The detail view reads these dictionaries to fill its popups, and the
 * vote sender rewrites vote_flag after a vote. Entries are only added here, never cleared.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// Token: 0x02000150 RID: 336
public class SurvivalEventVoteList_post : MonoBehaviour
{
	// Token: 0x06000AF4 RID: 2804 RVA: 0x000630B5 File Offset: 0x000612B5
	public void post_make()
	{
		WWWForm wwwform = new WWWForm();
		// Writes 45 to the shared SelectPost field; the detail and vote requests write 46 and 47
		// to the same field.
		this._SelectPost.last_post = 45;
		string url = "https://vote-api.example/vote/vote_list/list";
		wwwform.AddField("event_id", this._MUSIC_DATA.event_id);
		byte[] rawData = wwwform.data;
		base.StartCoroutine(this.StartPost(rawData, url));
	}

	// Token: 0x06000AF5 RID: 2805 RVA: 0x000630F4 File Offset: 0x000612F4
	private IEnumerator StartPost(byte[] rawData, string url)
	{
		this.nowLoading.SetActive(true);
		IEnumerator enumerator = this.post.Post(rawData, url);
		Coroutine coroutine = base.StartCoroutine(enumerator);
		// Waits until the Post coroutine finishes, so its Current holds the response read as a
		// string below.
		yield return coroutine;
		JsonData jsondata;
		try
		{
			jsondata = JsonMapper.ToObject((string)enumerator.Current);
		}
		catch
		{
			// On a parse failure the dictionaries keep their earlier content and node_make is not
			// called.
			this.nowLoading.SetActive(false);
			yield break;
		}
		UnityEngine.Debug.Log((string)enumerator.Current);
		this.nowLoading.SetActive(false);
		this.set_parametor(jsondata);
		yield break;
	}

	// Token: 0x06000AF6 RID: 2806 RVA: 0x0006311C File Offset: 0x0006131C
	private void set_parametor(JsonData jsondata)
	{
		// One pass per vote_list entry; an empty list adds nothing, but node_make still runs.
		for (int i = 0; i < jsondata["vote_list"].Count; i++)
		{
			// 参照オブジェクトへの参照（main関数でいうポインタ）をgetするイディオム
			Dictionary<string, string> dictionary = this.user_name;

			// もしuser_nameにkeyがなければ、
			// keyとvalueをuser_nameに追加する
			dictionary.AddIfNotExists((string)jsondata["vote_list"][i]["user_id"], (string)jsondata["vote_list"][i]["user_name"]);
			dictionary = this.rank;
			dictionary.AddIfNotExists((string)jsondata["vote_list"][i]["user_id"], (string)jsondata["vote_list"][i]["rank"]);
			dictionary = this.odds;
			dictionary.AddIfNotExists((string)jsondata["vote_list"][i]["user_id"], (string)jsondata["vote_list"][i]["odds"]);
			dictionary = this.vote_flag;
			dictionary.AddIfNotExists((string)jsondata["vote_list"][i]["user_id"], (string)jsondata["vote_list"][i]["vote_flg"]);
			dictionary = this.stock;
			// stock and the monster fields come from the nested reward and partner_info objects;
			// monster_rank is the partner's rank, which picks the frame sprite, while rank is the
			// user's own.
			dictionary.AddIfNotExists((string)jsondata["vote_list"][i]["user_id"], (string)jsondata["vote_list"][i]["reward"]["stock"]);
			dictionary = this.monster_number;
			dictionary.AddIfNotExists((string)jsondata["vote_list"][i]["user_id"], (string)jsondata["vote_list"][i]["partner_info"]["monster_number"]);
			dictionary = this.monster_rank;
			dictionary.AddIfNotExists((string)jsondata["vote_list"][i]["user_id"], (string)jsondata["vote_list"][i]["partner_info"]["rank"]);
		}
		// Runs only after every entry is stored, so node building sees the full dictionaries.
		this._SurvivalEventNodeMake.node_make();
	}

	// Token: 0x04000E43 RID: 3651
	[SerializeField]
	private MUSIC_DATA _MUSIC_DATA;

	// Token: 0x04000E44 RID: 3652
	[SerializeField]
	private SurvivalEventNodeMake _SurvivalEventNodeMake;

	// Token: 0x04000E45 RID: 3653
	[SerializeField]
	private GameObject nowLoading;

	// Token: 0x04000E46 RID: 3654
	[SerializeField]
	private Postrequests post;

	// Token: 0x04000E47 RID: 3655
	[SerializeField]
	private SelectPost _SelectPost;

	// Token: 0x04000E48 RID: 3656
	public Dictionary<string, string> user_name = new Dictionary<string, string>();

	// Token: 0x04000E49 RID: 3657
	public Dictionary<string, string> rank = new Dictionary<string, string>();

	// Token: 0x04000E4A RID: 3658
	public Dictionary<string, string> odds = new Dictionary<string, string>();

	// Token: 0x04000E4B RID: 3659
	public Dictionary<string, string> vote_flag = new Dictionary<string, string>();

	// Token: 0x04000E4C RID: 3660
	public Dictionary<string, string> stock = new Dictionary<string, string>();

	// Token: 0x04000E4D RID: 3661
	public Dictionary<string, string> monster_number = new Dictionary<string, string>();

	// Token: 0x04000E4E RID: 3662
	public Dictionary<string, string> monster_rank = new Dictionary<string, string>();
}
