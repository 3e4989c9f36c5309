using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x0200014A RID: 330
public class SurvivalEventShowDetail_post : MonoBehaviour
{
	// Token: 0x06000ADD RID: 2781 RVA: 0x00061616 File Offset: 0x0005F816
	private void Start()
	{
		// Loads every frame sprite once. The lookups below pick one by the name "sprite_frame_"
		// plus the partner's rarity, so "3" selects "sprite_frame_3". If no sprite has that
		// name, the frame's sprite becomes null.
		this.Icon_Frame = Resources.LoadAll<Sprite>(this._PATH_DATA.Tex_Frame_Rearity);
	}

	// Token: 0x06000ADE RID: 2782 RVA: 0x0006162E File Offset: 0x0005F82E
	public void call_post(string key)
	{
		// The id must already be a key in the list screen's dictionaries, because set_parametor
		// indexes them directly and a missing key throws KeyNotFoundException.
		this.your_id = key;
		this.post_make();
	}

	// Token: 0x06000ADF RID: 2783 RVA: 0x00061640 File Offset: 0x0005F840
	public void post_make()
	{
		WWWForm wwwform = new WWWForm();
		// Records the last request sent on the shared SelectPost. This screen uses 46, the list
		// uses 45 and the vote uses 47.
		this._SelectPost.last_post = 46;
		string url = "https://vote-api.example/vote/vote_list/detail";
		wwwform.AddField("event_id", this._MUSIC_DATA.event_id);
		wwwform.AddField("your_id", this.your_id);
		byte[] rawData = wwwform.data;
		base.StartCoroutine(this.StartPost(rawData, url));
	}

	// Token: 0x06000AE0 RID: 2784 RVA: 0x000616A0 File Offset: 0x0005F8A0
	private IEnumerator StartPost(byte[] rawData, string url)
	{
		this.nowLoading.SetActive(true);
		// Post runs as its own coroutine. Once it finishes, enumerator.Current holds the response
		// text that is parsed below.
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
			// If the response does not parse as JSON, the coroutine ends here with the loading
			// overlay hidden, before any field is filled.
			this.nowLoading.SetActive(false);
			yield break;
		}
		UnityEngine.Debug.Log((string)enumerator.Current);
		this.nowLoading.SetActive(false);
		this.set_parametor(jsondata);
		yield break;
	}

	// Token: 0x06000AE1 RID: 2785 RVA: 0x000616C8 File Offset: 0x0005F8C8
	private void set_parametor(JsonData jsondata)
	{
		// ユーザ詳細情報にある画像の差し替え
		AssetBundleCachingLoad.CallLoadSprite(this.UserIcon, this._PATH_DATA.Tex_Brirolio_Thum + this._SurvivalEventVoteList_post.monster_number[this.your_id], string.Empty + this._SurvivalEventVoteList_post.monster_number[this.your_id], 0, this);
		
		// レアリティでユーザ詳細のフレーム画像変更
		this.UserIconFrame.sprite = Array.Find<Sprite>(this.Icon_Frame, (Sprite sprite) => sprite.name.Equals("sprite_frame_" + this._SurvivalEventVoteList_post.monster_rank[this.your_id]));
		
		// ユーザ名
		this.UserName.text = this._SurvivalEventVoteList_post.user_name[this.your_id];

		// スライダーに現在のオッズ値を代入
		this.RatioSlider.value = (float.Parse(this._SurvivalEventVoteList_post.odds[this.your_id]) / 100f);
		// オッズ値（パーセント）
		this.RatioText.text = this._SurvivalEventVoteList_post.odds[this.your_id] + "%";
		// 獲得見込み
		this.ObtainAmountText.text = this._SurvivalEventVoteList_post.stock[this.your_id] + "G";

		// The response must hold at least two user_info entries, each with a music_id present in
		// Music_Title. If an entry is missing or an id is unknown, this throws and the detail
		// popup is not opened.
		this.FirstMusicTitle.text = this._MUSIC_DATA.Music_Title[(string)jsondata["user_info"][0]["music_id"]];
		this.FirstScore.text = (string)jsondata["user_info"][0]["score"];
		this.SecondMusicTitle.text = this._MUSIC_DATA.Music_Title[(string)jsondata["user_info"][1]["music_id"]];
		this.SecondScore.text = (string)jsondata["user_info"][1]["score"];

		// All three buttons start hidden. Button 0 casts a vote for this candidate, button 1 marks
		// the current vote, and button 2 moves the vote here.
		this.VoteButtons[0].gameObject.SetActive(false);
		this.VoteButtons[1].gameObject.SetActive(false);
		this.VoteButtons[2].gameObject.SetActive(false);
		// The loop stops at the first key flagged "1". Any unflagged key met before it turns
		// button 0 on, and the flagged key hides it again. If no key is flagged, button 0 stays
		// visible. If vote_flag is empty, no button is shown.
		foreach (string key in this._SurvivalEventVoteList_post.vote_flag.Keys)
		{
			if (this._SurvivalEventVoteList_post.vote_flag[key] == "1")
			{
				this.VoteButtons[0].gameObject.SetActive(false);
				if (key == this.your_id)
				{
					this.VoteButtons[1].gameObject.SetActive(true);
					break;
				}
				else
				{
					this.VoteButtons[2].gameObject.SetActive(true);
					this.set_RevotePopup(key);
					break;
				}
			}
			else
			{
				this.VoteButtons[0].gameObject.SetActive(true);
			}
		}
		// my_rank is parsed as an integer, so text that is not numeric throws here. With finalist
		// at 5, a rank of "5" or higher, or round "3", leaves buttons 0 and 2 visible but not
		// clickable. Button 1 is not affected.
		if (int.Parse(this._MUSIC_DATA.my_rank) >= this.finalist || this._MUSIC_DATA.round == "3")
		{
			this.VoteButtons[0].interactable = false;
			this.VoteButtons[2].interactable = false;
		}
		// The vote popup is filled before the detail popup opens, using the same your_id.
		this.set_votePopup();
		this._UserDetailPopup.OtherOpen();
	}

	// Token: 0x06000AE2 RID: 2786 RVA: 0x00061B28 File Offset: 0x0005FD28
	private void set_votePopup()
	{
		AssetBundleCachingLoad.CallLoadSprite(this.VoteUserIcon, this._PATH_DATA.Tex_Brirolio_Thum + this._SurvivalEventVoteList_post.monster_number[this.your_id], string.Empty + this._SurvivalEventVoteList_post.monster_number[this.your_id], 0, this);
		this.VoteUserIconFrame.sprite = Array.Find<Sprite>(this.Icon_Frame, (Sprite sprite) => sprite.name.Equals("sprite_frame_" + this._SurvivalEventVoteList_post.monster_rank[this.your_id]));
		this.VoteUserName.text = this._SurvivalEventVoteList_post.user_name[this.your_id];
		// Odds arrive as percent text and the slider expects a value from 0 to 1, so "37.5"
		// becomes 0.375.
		this.VoteRatioSlider.value = (float.Parse(this._SurvivalEventVoteList_post.odds[this.your_id]) / 100f);
		this.VoteRatioText.text = this._SurvivalEventVoteList_post.odds[this.your_id] + "%";
		this.VoteObtainAmountText.text = this._SurvivalEventVoteList_post.stock[this.your_id] + "G";
	}

	// Token: 0x06000AE3 RID: 2787 RVA: 0x00061C7C File Offset: 0x0005FE7C
	private void set_RevotePopup(string key)
	{
		// key is the candidate who currently holds the vote. The "Next" fields below show your_id,
		// the candidate the vote would move to.
		AssetBundleCachingLoad.CallLoadSprite(this.ReVoteUserIcon, this._PATH_DATA.Tex_Brirolio_Thum + this._SurvivalEventVoteList_post.monster_number[key], string.Empty + this._SurvivalEventVoteList_post.monster_number[key], 0, this);
		this.ReVoteUserIconFrame.sprite = Array.Find<Sprite>(this.Icon_Frame, (Sprite sprite) => sprite.name.Equals("sprite_frame_" + this._SurvivalEventVoteList_post.monster_rank[key]));
		this.ReVoteUserName.text = this._SurvivalEventVoteList_post.user_name[key];
		this.ReVoteObtainAmountText.text = this._SurvivalEventVoteList_post.stock[key] + "G";
		AssetBundleCachingLoad.CallLoadSprite(this.ReVoteNextUserIcon, this._PATH_DATA.Tex_Brirolio_Thum + this._SurvivalEventVoteList_post.monster_number[this.your_id], string.Empty + this._SurvivalEventVoteList_post.monster_number[this.your_id], 0, this);
		this.ReVoteNextUserIconFrame.sprite = Array.Find<Sprite>(this.Icon_Frame, (Sprite sprite) => sprite.name.Equals("sprite_frame_" + this._SurvivalEventVoteList_post.monster_rank[this.your_id]));
		this.ReVoteNextUserName.text = this._SurvivalEventVoteList_post.user_name[this.your_id];
		this.ReVoteNextObtainAmountText.text = this._SurvivalEventVoteList_post.stock[this.your_id] + "G";
	}

	// Token: 0x04000E08 RID: 3592
	[SerializeField]
	private MUSIC_DATA _MUSIC_DATA;

	// Token: 0x04000E09 RID: 3593
	[SerializeField]
	private PATH_DATA _PATH_DATA;

	// Token: 0x04000E0A RID: 3594
	[SerializeField]
	private SurvivalEventVoteList_post _SurvivalEventVoteList_post;

	// Token: 0x04000E0B RID: 3595
	[SerializeField]
	private Image UserIcon;

	// Token: 0x04000E0C RID: 3596
	[SerializeField]
	private Image UserIconFrame;

	// Token: 0x04000E0D RID: 3597
	[SerializeField]
	private Text UserName;

	// Token: 0x04000E0E RID: 3598
	[SerializeField]
	private Slider RatioSlider;

	// Token: 0x04000E0F RID: 3599
	[SerializeField]
	private Text RatioText;

	// Token: 0x04000E10 RID: 3600
	[SerializeField]
	private Text ObtainAmountText;

	// Token: 0x04000E11 RID: 3601
	[SerializeField]
	private Button[] VoteButtons;

	// Token: 0x04000E12 RID: 3602
	[SerializeField]
	private Popups _UserDetailPopup;

	// Token: 0x04000E13 RID: 3603
	[SerializeField]
	private GameObject nowLoading;

	// Token: 0x04000E14 RID: 3604
	[SerializeField]
	private Postrequests post;

	// Token: 0x04000E15 RID: 3605
	[SerializeField]
	private SelectPost _SelectPost;

	// Token: 0x04000E16 RID: 3606
	[SerializeField]
	private Image VoteUserIcon;

	// Token: 0x04000E17 RID: 3607
	[SerializeField]
	private Image VoteUserIconFrame;

	// Token: 0x04000E18 RID: 3608
	[SerializeField]
	private Text VoteUserName;

	// Token: 0x04000E19 RID: 3609
	[SerializeField]
	private Slider VoteRatioSlider;

	// Token: 0x04000E1A RID: 3610
	[SerializeField]
	private Text VoteRatioText;

	// Token: 0x04000E1B RID: 3611
	[SerializeField]
	private Text VoteObtainAmountText;

	// Token: 0x04000E1C RID: 3612
	[SerializeField]
	private Text FirstMusicTitle;

	// Token: 0x04000E1D RID: 3613
	[SerializeField]
	private Text FirstScore;

	// Token: 0x04000E1E RID: 3614
	[SerializeField]
	private Text SecondMusicTitle;

	// Token: 0x04000E1F RID: 3615
	[SerializeField]
	private Text SecondScore;

	// Token: 0x04000E20 RID: 3616
	[SerializeField]
	private Image ReVoteUserIcon;

	// Token: 0x04000E21 RID: 3617
	[SerializeField]
	private Image ReVoteUserIconFrame;

	// Token: 0x04000E22 RID: 3618
	[SerializeField]
	private Text ReVoteUserName;

	// Token: 0x04000E23 RID: 3619
	[SerializeField]
	private Text ReVoteObtainAmountText;

	// Token: 0x04000E24 RID: 3620
	[SerializeField]
	private Image ReVoteNextUserIcon;

	// Token: 0x04000E25 RID: 3621
	[SerializeField]
	private Image ReVoteNextUserIconFrame;

	// Token: 0x04000E26 RID: 3622
	[SerializeField]
	private Text ReVoteNextUserName;

	// Token: 0x04000E27 RID: 3623
	[SerializeField]
	private Text ReVoteNextObtainAmountText;

	// Token: 0x04000E28 RID: 3624
	[NonSerialized]
	public string your_id;

	// Token: 0x04000E29 RID: 3625
	private Sprite[] Icon_Frame;

	// Token: 0x04000E2A RID: 3626
	private int finalist = 5;
}
