/*
 * Fills and confirms an item-use popup for stamina items, then spends one item through a server
 * request. SetIcon adds up the stock for the chosen item, works out the stamina gain, chooses the
 * buttons and opens the popup. It also stores itemID and Staminapuls, so it must run before
 * post_make. After a response that parses, set_parametor adds the stored gain to stamina, calls
 * the item index post and reopens the popup as a confirmation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

//Staminaを回復するアイテムを使用する
public class StaminaRecover_post : MonoBehaviour {
	[SerializeField] User_DATA _User_DATA;
	[SerializeField] ITEM_DATA _ITEM_DATA;
	[SerializeField] GameObject nowLoading;
	[SerializeField] Postrequests post;
	[SerializeField] SelectPost _SelectPost;
	[SerializeField] User_itemIndex_post _User_itemIndex_post;
	[SerializeField] Popups ItemUsePopUP;
	[SerializeField] Text TitleLabel;
	[SerializeField] Image Item_Icon;
	[SerializeField] Text Item_num;
	[SerializeField] Text Item_num_after;
	[SerializeField] Text Stamina;
	[SerializeField] Text Stamina_after;
	[SerializeField] Text Stamina_puls;
	[SerializeField] Button ApplyButton;
	[SerializeField] Button CanselButton;
	[SerializeField] Button ConfirmButton;
	[SerializeField] Sprite[] ItemSprite;
	/// <summary>
	/// The gain worked out by SetIcon and later added by set_parametor. It is forced to zero when
	/// stamina is already at max.
	/// </summary>
	int Staminapuls=0;
	string itemID;

	public void SetIcon(string id){
		int count=0;
		itemID=id;
		// The count adds up every index entry whose id matches. For example, entries of 3 and 2
		// show 5 now and 4 after use.
		foreach(int i in _ITEM_DATA.index){
			if(id==_ITEM_DATA.item_id[i])
				count+=_ITEM_DATA.stock[i];
		}
		TitleLabel.text="アイテムを使用しますか？";
		Item_num.text=""+count;
		Item_num_after.text=""+(count-1);

		// Any id other than "11", "12" or "13" leaves the gain and icon from the previous call.
		switch(id){
			case "11":
				// This gives half of max stamina, rounded up: a max of 25 gives 12.5, which
				// becomes 13.
				Staminapuls=(int)Mathf.Ceil(_User_DATA.max_stamina/2.0f);
				Item_Icon.sprite=ItemSprite[0];
				Stamina_puls.text="(+"+Staminapuls+")";
				break;
			case "12":
				Staminapuls=_User_DATA.max_stamina;
				Item_Icon.sprite=ItemSprite[1];
				Stamina_puls.text="(+"+Staminapuls+")";
				break;
			case "13":
				Staminapuls=_User_DATA.max_stamina;
				Item_Icon.sprite=ItemSprite[2];
				Stamina_puls.text="(+"+Staminapuls+")";
				break;
		}

		// Apply and Cancel show only while stamina is below max. At or above max, only Confirm
		// shows, and the item count after use stays unchanged.
		if(_User_DATA.max_stamina>_User_DATA.stamina){
			ApplyButton.gameObject.SetActive(true);
			CanselButton.gameObject.SetActive(true);
			ConfirmButton.gameObject.SetActive(false);
		}else{
			Staminapuls=0;
			Stamina_puls.text="(+"+Staminapuls+")";
			Item_num_after.text=""+count;
			ApplyButton.gameObject.SetActive(false);
			CanselButton.gameObject.SetActive(false);
			ConfirmButton.gameObject.SetActive(true);
			TitleLabel.text="これ以上Lifeを回復できません。";
		}

		SetStamina();

		ItemUsePopUP.Open();
	}
		
	void SetStamina(){
		Stamina.text=""+_User_DATA.stamina;
		Stamina_after.text=""+(_User_DATA.stamina+Staminapuls);
	}

	public void post_make(){
		WWWForm form=new WWWForm();
		_SelectPost.last_post=41;
		string url="https://game-server.example/user/item/used";
		form.AddField("item_id",itemID);
		form.AddField("number",1);
		byte[] rawData=form.data;
		StartCoroutine(StartPost(rawData,url));
	}

	IEnumerator StartPost(byte[] rawData,string url){
		nowLoading.SetActive(true);
		// The request runs as its own coroutine. Its final Current value is read below as the
		// response text.
		IEnumerator Post_Corutine=post.Post(rawData,url);
		Coroutine coroutine=StartCoroutine(Post_Corutine);
		yield return coroutine;
		JsonData jsondata;
		try{
			// An unparsable response ends the coroutine with the loading overlay hidden and no
			// stamina added.
			jsondata= JsonMapper.ToObject((string)Post_Corutine.Current);
		}catch{
			nowLoading.SetActive(false);
			yield break;
		}

		// The loading overlay stays up for 0.3 seconds more before it is hidden.
		yield return new WaitForSeconds(0.3f);
		nowLoading.SetActive(false);

		set_parametor(jsondata);
	}

	void set_parametor(JsonData jsondata){
		_User_itemIndex_post.post_make();
		// This adds the gain stored by the most recent SetIcon call.
		_User_DATA.stamina+=Staminapuls;

		ApplyButton.gameObject.SetActive(false);
		CanselButton.gameObject.SetActive(false);
		ConfirmButton.gameObject.SetActive(true);
		TitleLabel.text="アイテムを使用しました。";
		ItemUsePopUP.Open();
	}
}
