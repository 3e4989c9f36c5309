/*
 * Maintains User_DATA.stamina and its refill timer: stamina is restored from a saved JSON file,
 * saved again on every change, and grows by one point per 300 seconds while below max_stamina.
 * After Menu first becomes active, it posts the user_id as active and starts a one-second
 * countdown. Pause, resume and quit post the user_id too, and a reply's timestamp is treated as
 * seconds elapsed while away.
 */
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using UniRx;
using System;
using System.Linq;

public class StaminaManager : MonoBehaviour {
	// スタミナ回復時間。5分 = 300秒
	int staminaRecoverTime = 300;
	[SerializeField]
	private User_DATA _User_DATA;
	[SerializeField]
	Postrequests post;

	// Use this for initialization
	void Start () {
		if(Save_Json.FileLoad("stamina") != string.Empty){
			var json = JsonMapper.ToObject(Save_Json.FileLoad("stamina"));
			_User_DATA.stamina = int.Parse((string)json["stamina"]);
			// When no separate exp file exists, exp is copied from the stamina file into a new
			// one; a missing or unparsable exp entry leaves experience unchanged.
			if(Save_Json.FileLoad("exp") == string.Empty){
				try{
					_User_DATA.experience = int.Parse((string)json["exp"]);
				}catch{}
				Dictionary<string,string> header;
				string header_json;

				Dictionary<string,string> temp = new Dictionary<string, string>{
					{"exp",string.Empty + _User_DATA.experience}
				};
				header = temp;
				header_json = JsonMapper.ToJson(header);
				Save_Json.FileWrite("exp",header_json);
			}
		}
		_User_DATA.restStaminaTime = PlayerPrefs.GetInt("restStaminaTime",staminaRecoverTime);

		this.ObserveEveryValueChanged(_ => _User_DATA.stamina)
		.Subscribe(_ => { savestamina(); });

		// Take(1) limits this to the first time Menu is the active scene, so the countdown starts
		// only once.
		this.ObserveEveryValueChanged(_ => SceneManager.GetActiveScene().name)
		.Where(_ => SceneManager.GetActiveScene().name == "Menu")
		.Take(1)
		.Subscribe( 
			_ => { 
				OnApplicationPause(false); 
				Observable.Interval(TimeSpan.FromSeconds(1))
				.Subscribe(x => {
					countDown();
				}).AddTo(this);
			} 
			);

	}

	void countDown(){
		// At or above max, the timer is held at 300 and not written to PlayerPrefs.
		if(_User_DATA.stamina>=_User_DATA.max_stamina){
			_User_DATA.restStaminaTime = staminaRecoverTime;
			return ;
		}
		
		_User_DATA.restStaminaTime--;
		// The timer runs from 300 down to 0, so a point is granted every 300 ticks.
		if(_User_DATA.restStaminaTime <= 0){
			_User_DATA.restStaminaTime = staminaRecoverTime;
			_User_DATA.stamina++;
		}
		PlayerPrefs.SetInt("restStaminaTime",_User_DATA.restStaminaTime);
	}

	private void savestamina(){
		Dictionary<string,string> header;
		string header_json;

		Dictionary<string,string> temp = new Dictionary<string, string>{
			{"stamina",string.Empty + _User_DATA.stamina},
			{"exp",string.Empty + _User_DATA.experience}

		};
 
		header = temp;
		header_json = JsonMapper.ToJson(header);
		Save_Json.FileWrite("stamina",header_json);
	}
	void OnApplicationPause(bool pauseStatus){
		if(_User_DATA.user_id == string.Empty){
			return;
		}

		WWWForm form = new WWWForm();
		string url;
		if(pauseStatus == true){
			url = "https://game-server.example/user/time/inactive";
		}else{
			url = "https://game-server.example/user/time/active";
		}

		form.AddField("user_id",_User_DATA.user_id);
		byte[] rawData = form.data;

		StartCoroutine(StartPost(rawData,url));
	}

	void OnApplicationQuit(){
		if(_User_DATA.user_id == string.Empty){
			return;
		}

		WWWForm form = new WWWForm();
		string url = "https://game-server.example/user/time/inactive";

		form.AddField("user_id",_User_DATA.user_id);
		byte[] rawData = form.data;

		StartCoroutine(StartPost(rawData,url));
	}

	private IEnumerator StartPost (byte[] rawData, string url) {
		var Post_Corutine = post.Post(rawData,url);
		Coroutine coroutine = StartCoroutine(Post_Corutine);
		yield return coroutine;
		LitJson.JsonData jsondata;
		try{
			// Current is the last value yielded by post.Post, read as the response text; a parse
			// failure ends the coroutine with no change.
			jsondata = LitJson.JsonMapper.ToObject ((string)Post_Corutine.Current);
		}catch{
			yield break;
		}
		
		set_parametor(jsondata);
	}

	private void set_parametor(LitJson.JsonData jsondata){
		try{
			// A missing or non-int timestamp is ignored.
			setLastAccess((int)jsondata["timestamp"]);
		}catch{}
	}

	private void setLastAccess(int intervalTime){
		if(_User_DATA.stamina >= _User_DATA.max_stamina){
			_User_DATA.restStaminaTime = staminaRecoverTime;
			return ;
		}

		// Example: with 120 seconds left and 1000 elapsed, the first point uses 120, leaving 880;
		// 880/300 adds 2 more, capped at max_stamina; the timer becomes 300 - 880%300 = 20.
		if(PlayerPrefs.GetInt("restStaminaTime",staminaRecoverTime) <= intervalTime){
			intervalTime -= PlayerPrefs.GetInt("restStaminaTime",staminaRecoverTime);
			_User_DATA.restStaminaTime = staminaRecoverTime;
			PlayerPrefs.SetInt("restStaminaTime",_User_DATA.restStaminaTime);
			_User_DATA.stamina++;
		}

		if(intervalTime / staminaRecoverTime != 0){
			if(_User_DATA.max_stamina <= _User_DATA.stamina + intervalTime / staminaRecoverTime){
				_User_DATA.stamina = _User_DATA.max_stamina;
			}else{
				_User_DATA.stamina += intervalTime / staminaRecoverTime;
			}
		}
		// This value is not written to PlayerPrefs here. With 50 elapsed and 120 left, both
		// branches above are skipped and this gives 70.
		_User_DATA.restStaminaTime = PlayerPrefs.GetInt("restStaminaTime",staminaRecoverTime) - intervalTime % staminaRecoverTime;
	}
}
