using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x02000151 RID: 337
public class SurvivalEventVote_post : MonoBehaviour
{
	// Token: 0x06000AF8 RID: 2808 RVA: 0x00063502 File Offset: 0x00061702
	public void call_post(bool revote)
	{
		this.ReVote_flag = revote;
		this.post_make();
	}

	// Token: 0x06000AF9 RID: 2809 RVA: 0x00063514 File Offset: 0x00061714
	public void post_make()
	{
		WWWForm wwwform = new WWWForm();
		this._SelectPost.last_post = 47;
		string url = "https://vote-api.example/vote/vote_list/index";
		wwwform.AddField("event_id", this._MUSIC_DATA.event_id);
		// The vote target is the id last opened on the detail screen, so that screen must be set
		// before this request is sent.
		wwwform.AddField("your_id", this._SurvivalEventShowDetail_post.your_id);
		byte[] rawData = wwwform.data;
		base.StartCoroutine(this.StartPost(rawData, url));
	}

	// Token: 0x06000AFA RID: 2810 RVA: 0x00063579 File Offset: 0x00061779
	private IEnumerator StartPost(byte[] rawData, string url)
	{
		this.nowLoading.SetActive(true);
		IEnumerator enumerator = this.post.Post(rawData, url);
		Coroutine coroutine = base.StartCoroutine(enumerator);
		yield return coroutine;
		JsonData jsondata;
		try
		{
			jsondata = JsonMapper.ToObject((string)enumerator.Current);
		}
		catch
		{
			this.nowLoading.SetActive(false);
			yield break;
		}

		
		// A short pause before the loading overlay is hidden and the popups are switched.
		yield return new WaitForSeconds(0.3f);
		
		this.nowLoading.SetActive(false);
		this.set_parametor(jsondata);
		yield break;
	}

	// Token: 0x06000AFB RID: 2811 RVA: 0x000635A1 File Offset: 0x000617A1
	public void set_parametor(JsonData jsondata)
	{
		// The keys are copied into a new list because the loop assigns dictionary values.
		// Assigning values while enumerating the live Keys collection throws
		// InvalidOperationException on .NET Framework.
		foreach (string key in new List<string>(this._SurvivalEventVoteList_post.vote_flag.Keys))
		{
			// 現在投票しているユーザ対象のみ、vote_flagのvalueを1に設定
			// それ以外は現在のユーザが投票している可能性があるため、0に設定
			if (key == this._SurvivalEventShowDetail_post.your_id)
			{
				this._SurvivalEventVoteList_post.vote_flag[key] = "1";
			}
			else
			{
				this._SurvivalEventVoteList_post.vote_flag[key] = "0";
			}
		}
		this._UserDetailPopup.Close();
		// ReVote_flag is set only by call_post. Calling post_make directly reuses the value from
		// the previous call.
		if (this.ReVote_flag)
		{
			this.ConfirmText.text = "変更を確定しました。";
			this._ReVotelPopup.Close();
		}
		else
		{
			this.ConfirmText.text = "投票が完了しました。";
			this._VotePopups.Close();
		}
		this._ConfirmPopup.OtherOpen();
	}

	// Token: 0x04000E4F RID: 3663
	[SerializeField]
	private MUSIC_DATA _MUSIC_DATA;

	// Token: 0x04000E50 RID: 3664
	[SerializeField]
	private PATH_DATA _PATH_DATA;

	// Token: 0x04000E51 RID: 3665
	[SerializeField]
	private SurvivalEventVoteList_post _SurvivalEventVoteList_post;

	// Token: 0x04000E52 RID: 3666
	[SerializeField]
	private SurvivalEventShowDetail_post _SurvivalEventShowDetail_post;

	// Token: 0x04000E53 RID: 3667
	[SerializeField]
	private GameObject nowLoading;

	// Token: 0x04000E54 RID: 3668
	[SerializeField]
	private Postrequests post;

	// Token: 0x04000E55 RID: 3669
	[SerializeField]
	private SelectPost _SelectPost;

	// Token: 0x04000E56 RID: 3670
	[SerializeField]
	private Text ConfirmText;

	// Token: 0x04000E57 RID: 3671
	[SerializeField]
	private Popups _UserDetailPopup;

	// Token: 0x04000E58 RID: 3672
	[SerializeField]
	private Popups _VotePopups;

	// Token: 0x04000E59 RID: 3673
	[SerializeField]
	private Popups _ReVotelPopup;

	// Token: 0x04000E5A RID: 3674
	[SerializeField]
	private Popups _ConfirmPopup;

	// Token: 0x04000E5B RID: 3675
	private bool ReVote_flag;
}
