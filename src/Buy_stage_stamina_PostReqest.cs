/*
 * Drives the stage-unlock purchase dialog. massage_button_onoff sets the message text and shows
 * the matching buttons for a numbered dialog type. Buy_post_make checks the stone balance and
 * posts the chosen stage id, and StartPost waits for the reply before set_parametor applies the
 * unlock locally. The flag field is an in-flight guard shared by these steps: it is cleared when a
 * purchase starts and set again on a low balance, an unparseable reply, or after the unlock is
 * applied. crrent_stage is only filled by dialog type 1, so that type must be shown before a
 * purchase is posted.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;


public class Buy_stage_stamina_PostReqest : MonoBehaviour {
	public World_Config _Config;
	public User_DATA _User_DATA;
	public GameObject nowLoading;
	public Postrequests post;
	public FixedScrollRect _FixedScrollRect;
	public Popups _Popup;
	public Download_PostReqest _Download_PostReqest;
	public StaminaController _StaminaController;
	public Text buy_massage;
	public SelectPost _SelectPost;
	public GameObject buy_button;
	public GameObject store_button;
	public GameObject yes_button;
	public GameObject return_button;
	public GameObject ok_button;
	public SwchStartText _SwchStartText;
	public Attach_Music _Attach_Music;
	/// <summary>
	/// Stage id captured by dialog type 1 and sent as stage_id; it stays null until type 1 has been
	/// shown.
	/// </summary>
	private string crrent_stage;
	private bool staminaflag;
	/// <summary>
	/// True when no purchase is in flight; Buy_post_make returns at once while it is false.
	/// </summary>
	private bool flag = true;


	/// <summary>
	/// type picks one of nine dialogs: the first switch sets the text and the second the visible
	/// buttons, and any other value leaves both unchanged.
	/// </summary>
	public void massage_button_onoff(int type){
		switch(type){
		case 1:
			buy_massage.text = "オトダマを50個消費して\n"+_Config._MUSIC_DATA.stage_name[_Config._MUSIC_DATA.Music_in_Stage_list[_FixedScrollRect.crrent_world]]+"を開放しますか？";
			crrent_stage = _Config._MUSIC_DATA.Music_in_Stage_list[_FixedScrollRect.crrent_world];
			break;
		case 2:
			buy_massage.text = "オトダマを1個消費してスタミナを全回復させますか？";
			break;
		case 3:
			buy_massage.text = _Config._MUSIC_DATA.stage_name[_Config._MUSIC_DATA.Music_in_Stage_list[_FixedScrollRect.crrent_world]]+"を開放しました。";
			break;
		case 4:
			buy_massage.text = "オトダマがありませんストアへ移動しますか？";
			break;
		case 5:
			buy_massage.text = "スタミナを全回復しました。";
			break;
		case 6:
			buy_massage.text = "これ以上スタミナを回復することはできません。";
			break;
		case 7:
			buy_massage.text = "スタミナがありません。オトダマを1個消費してスタミナを全回復させますか？";
			break;
		case 8:
			// The title key is the selected music number minus one, as a string: now_select_Music
			// "12" looks up "11". int.Parse throws on a non-numeric value.
			buy_massage.text = _Config._MUSIC_DATA.Music_Title[""+(int.Parse(_Config._MUSIC_DATA.now_select_Music)-1)] +"をクリアしてください。";
			break;
		case 9:
			buy_massage.text = "イベント報酬を獲得しました。プレゼントボックスを確認してください。";
			break;
		}

		switch(type){
		case 1:
			buy_button.SetActive (true);
			store_button.SetActive (false);
			yes_button.SetActive (false);
			return_button.SetActive(true);
			ok_button.SetActive(false);
			break;
		case 2:
			buy_button.SetActive (false);
			store_button.SetActive (false);
			yes_button.SetActive (true);
			return_button.SetActive(true);
			ok_button.SetActive(false);
			break;
		case 3:
			buy_button.SetActive (false);
			store_button.SetActive (false);
			yes_button.SetActive (false);
			return_button.SetActive (false);
			ok_button.SetActive(true);
			break;
		case 4:
			buy_button.SetActive (false);
			store_button.SetActive (true);
			yes_button.SetActive (false);
			return_button.SetActive (true);
			ok_button.SetActive(false);
			break;
		case 5:
			buy_button.SetActive (false);
			store_button.SetActive (false);
			yes_button.SetActive (false);
			return_button.SetActive (false);
			ok_button.SetActive(true);
			break;
		case 6:
			buy_button.SetActive (false);
			store_button.SetActive (false);
			yes_button.SetActive (false);
			return_button.SetActive (false);
			ok_button.SetActive(true);
			break;
		case 7:
			buy_button.SetActive (false);
			store_button.SetActive (false);
			yes_button.SetActive (true);
			return_button.SetActive (true);
			ok_button.SetActive(false);
			break;
		case 8:
			buy_button.SetActive (false);
			store_button.SetActive (false);
			yes_button.SetActive (false);
			return_button.SetActive (false);
			ok_button.SetActive(true);
			break;
		case 9:
			buy_button.SetActive (false);
			store_button.SetActive (false);
			yes_button.SetActive (false);
			return_button.SetActive (false);
			ok_button.SetActive(true);
			break;
		}
	}

	public void Buy_post_make(){
		if (!flag) {
			return;
		}
		flag = false;
		// With fewer than 50 stones the store prompt opens instead, and the guard is released so
		// the player can try again.
		if (_Config._User_DATA.stone < 50) {
			massage_button_onoff(4);
			_Popup.OtherOpen();
			flag = true;
			return;
		}

		_SelectPost.last_post = 2;

		staminaflag = false;

		WWWForm post_send_information = new WWWForm();

		string url = "https://game-server.example/user/purchase/stage";
		Debug.Log (crrent_stage);
		post_send_information.AddField ("stage_id",crrent_stage);

		byte[] rawData = post_send_information.data;

		StartCoroutine(StartPost(rawData,url));
	}


	private IEnumerator StartPost(byte[] rawData, string url){
		nowLoading.SetActive (true);
		IEnumerator Post_Corutine = post.Post (rawData,url);
		Coroutine corutine = StartCoroutine( Post_Corutine );
		// Waiting on the started Coroutine leaves Post_Corutine.Current holding the last value it
		// yielded, which is read as the response text.
		yield return corutine;
		JsonData jsondata;
		try{
			jsondata = JsonMapper.ToObject ((string)Post_Corutine.Current);
		}catch{
			flag = true;
			nowLoading.SetActive (false);
			yield break;
		}
		set_parametor (jsondata);
		nowLoading.SetActive (false);
	}

	private void set_parametor(JsonData jsondata){
		// flag is still false here while a purchase is under way. This branch marks the stage as
		// purchased, subtracts 50 stones and allows purchases again. It also resets the start
		// button's colour, text, mode and sprite to their first variants.
		if (!flag) {
			massage_button_onoff (3);
			_Popup.OtherOpen ();
			_Config._MUSIC_DATA.Stage_purchase [crrent_stage] = 1;
			_User_DATA.stone -= 50;
			flag = true;
			_SwchStartText.Start_Button_Text.color = new Color (5.0f / 255.0f, 156.0f / 255.0f, 229.0f / 255.0f);
			_SwchStartText.Start_Button_Text.text = "決定";
			_SwchStartText.mode = 0;
			_Attach_Music.Start_image.sprite = _Attach_Music.Start_sprites [0];
		}
	}




}
