/*
 * Counts User_DATA.leamingTime down by one each second while it is positive. When the app resumes,
 * it posts the user_id to the server and replaces leamingTime with the reply's interval_time,
 * converted from H:M:S to seconds.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using UniRx;

public class CountDownTimer : MonoBehaviour {
	[SerializeField]
	User_DATA _User_DATA;
	[SerializeField]
	Postrequests post;


	// Use this for initialization
	void Start () {
		// The interval keeps firing after the count reaches zero; the Where filter only stops the
		// decrement, and AddTo disposes the interval together with this component.
		Observable.Interval(TimeSpan.FromSeconds(1))
		.Where(_ => _User_DATA.leamingTime > 0)
		.Subscribe(_ => {
		countDown();
		}).AddTo(this);
	}

	void countDown(){
		_User_DATA.leamingTime--;
	}

	void OnApplicationPause(bool pauseStatus){
		WWWForm form = new WWWForm();
		string url = "https://game-server.example/user/ad/time";
		form.AddField("user_id",_User_DATA.user_id);
		byte[] rawData = form.data;

		if(_User_DATA.user_id == string.Empty){
			return;
		}

		if(pauseStatus == false){
			StartCoroutine(StartPost(rawData,url));
		}
	}

	private IEnumerator StartPost (byte[] rawData, string url) {
		var Post_Corutine = post.Post(rawData,url);
		Coroutine coroutine = StartCoroutine(Post_Corutine);
		yield return coroutine;
		LitJson.JsonData jsondata;
		try{
			// Current holds the last value yielded by post.Post, read as the response text; if
			// parsing fails, leamingTime is left unchanged.
			jsondata = LitJson.JsonMapper.ToObject ((string)Post_Corutine.Current);
		}catch{
			yield break;
		}
		
		set_parametor(jsondata);
	}

	private void set_parametor(LitJson.JsonData jsondata){
		var time  = (string) jsondata["interval_time"];

		// Example: "01:02:03" gives 1*3600 + 2*60 + 3 = 3723 seconds.
		_User_DATA.leamingTime = int.Parse(time.Split(':')[0])*3600 + int.Parse(time.Split(':')[1])*60 + int.Parse(time.Split(':')[2]);
	}
}
