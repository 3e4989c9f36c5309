/*
 * Rebuilds a list of user rows under Content from the dictionaries in _SurvivalEventVoteList_post,
 * with one template copy for each user_name key. Each row gets its key as user_ID, an icon loaded
 * through AssetBundleCachingLoad, a rarity frame, the name, the odds as a slider and percent text,
 * and the stock as an amount. The frame sprites are loaded in Start, so Start must run before
 * node_make.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

//ユーザーリストを作る
public class SurvivalEventNodeMake : MonoBehaviour {
	[SerializeField] PATH_DATA _PATH_DATA;
	[SerializeField] SurvivalEventVoteList_post _SurvivalEventVoteList_post;
	[SerializeField] GameObject temp_UserBace;
	[SerializeField] GameObject Content;
	Sprite[] Icon_Frame;

	void Start(){
		Icon_Frame=Resources.LoadAll<Sprite>(_PATH_DATA.Tex_Frame_Rearity);
	}

	public void node_make(){
		// Old rows are destroyed first, so repeated calls do not stack up duplicates.
		reset_content();

		// Every other dictionary is indexed with the same key, so each must hold every user_name
		// key.
		foreach(string key in _SurvivalEventVoteList_post.user_name.Keys){
			GameObject temp=(GameObject)GameObject.Instantiate(temp_UserBace,transform.position,Quaternion.identity);
			SurvivalEventNodes _SurvivalEventNodes=temp.GetComponent<SurvivalEventNodes>();
			Image UserIcon=temp.transform.FindChild("UserIcon").GetComponent<Image>();
			Image UserIconFrame=temp.transform.FindChild("UserIconFrame").GetComponent<Image>();
			Text UserName=temp.transform.FindChild("UsernameLabel/UserName").GetComponent<Text>();
			Slider RatioSlider=temp.transform.FindChild("RatioSlider").GetComponent<Slider>();
			Text RatioText=temp.transform.FindChild("RatioSlider/Background/RatioText").GetComponent<Text>();
			Text ObtainAmountText=temp.transform.FindChild("obtain_amount/ObtainAmountText").GetComponent<Text>();

			_SurvivalEventNodes.user_ID=key;
			AssetBundleCachingLoad.CallLoadSprite(UserIcon,_PATH_DATA.Tex_Brirolio_Thum+_SurvivalEventVoteList_post.monster_number[key],""
				+_SurvivalEventVoteList_post.monster_number[key],0,this);
				// The frame sprite is chosen by name from the partner's rarity.
				UserIconFrame.sprite=Array.Find(Icon_Frame, sprite => sprite.name.Equals("sprite_frame_"+_SurvivalEventVoteList_post.monster_rank[key]));

			UserName.text=_SurvivalEventVoteList_post.user_name[key];
			// Odds are a percentage string: "25" sets the slider to 0.25 and the text to "25%".
			RatioSlider.value=float.Parse(_SurvivalEventVoteList_post.odds[key])/100;
			RatioText.text=_SurvivalEventVoteList_post.odds[key]+"%";
			ObtainAmountText.text=_SurvivalEventVoteList_post.stock[key]+"G";

			// Passing false keeps the template's local layout values instead of its world
			// position.
			temp.transform.SetParent(Content.transform,false);
		}
	}

	void reset_content(){
		foreach(Transform child in Content.transform)
			GameObject.Destroy(child.gameObject);
	}
}
