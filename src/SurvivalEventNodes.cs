/*
 * Shows or hides the row's voted marker from vote_flag for user_ID, and on click asks
 * _SurvivalEventShowDetail_post for that user's details.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

//ノード
public class SurvivalEventNodes : MonoBehaviour {
	[SerializeField] MUSIC_DATA _MUSIC_DATA;
	[SerializeField] SurvivalEventVoteList_post _SurvivalEventVoteList_post;
	[SerializeField] SurvivalEventShowDetail_post _SurvivalEventShowDetail_post;
	[SerializeField] Button UserStatusButton;
	[SerializeField] Button AlredayVote;
	public string user_ID;

	void Start(){
		// For a dictionary, the watch compares by reference. It fires once at start and then when
		// vote_flag is replaced, not when one of its entries changes.
		this.ObserveEveryValueChanged(_=>_SurvivalEventVoteList_post.vote_flag)
			.Where(_=>_SurvivalEventVoteList_post.vote_flag[user_ID]=="1")
			.Subscribe(_=>{AlredayVote.gameObject.SetActive(true);});
		this.ObserveEveryValueChanged(_=>_SurvivalEventVoteList_post.vote_flag)
			.Where(_=>_SurvivalEventVoteList_post.vote_flag[user_ID]!="1")
			.Subscribe(_=>{AlredayVote.gameObject.SetActive(false);});
	}

	public void OnClick(){
		_SurvivalEventShowDetail_post.call_post(user_ID);
	}
}
