/*
 * Registers the player for a survival event. post_make sends event_id to the register endpoint.
 * StartPost shows the loading overlay while the request coroutine runs and parses its final value
 * as JSON. set_parametor then plays the survival animation. Apart from checking that it parses,
 * the response content is not used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

//サバイバルイベント参加登録をする
public class SurvivalEventRegister_post : MonoBehaviour {
	[SerializeField] MUSIC_DATA _MUSIC_DATA;
	[SerializeField] GameObject nowLoading;
	[SerializeField] Postrequests post;
	[SerializeField] SelectPost _SelectPost;
	[SerializeField] Music_role_select_anime _Music_role_select_anime;
	[SerializeField] Popups Confirm;
	[SerializeField] Text CinfirmMassage;

	public void post_make(){
		WWWForm form=new WWWForm();
		_SelectPost.last_post=44;
		string url="https://game-server.example/survival/register/index";
		form.AddField("event_id",_MUSIC_DATA.event_id);
		byte[] rawData=form.data;
		StartCoroutine(StartPost(rawData,url));
	}

	IEnumerator StartPost(byte[] rawData,string url){
		nowLoading.SetActive(true);
		IEnumerator Post_Corutine=post.Post(rawData,url);
		// The request runs as its own coroutine. Its final Current value is taken as the response
		// text.
		Coroutine coroutine=StartCoroutine(Post_Corutine);
		yield return coroutine;
		JsonData jsondata;
		// On a parse failure the coroutine stops with the loading overlay hidden and no
		// animation plays.
		try{
			jsondata=LitJson.JsonMapper.ToObject((string)Post_Corutine.Current);
		}catch{
			nowLoading.SetActive(false);
			yield break;
		}

		// The overlay stays up 0.3 seconds longer before the animation starts.
		yield return new WaitForSeconds(0.3f);
		nowLoading.SetActive(false);

		set_parametor(jsondata);
	}

	void set_parametor(JsonData jsondata){
		_Music_role_select_anime.Play_survivalAnimation();
	}
}
