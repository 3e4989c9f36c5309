/*
 * Sends a POST with identity headers from User_DATA and yields the response text only when the
 * request finished within the timeout, had no error and returned JSON whose result is 0. On
 * timeout, HTTP error, an unparsable body or a nonzero result, it sets the Retry popup's message
 * and buttons, opens it and ends without yielding a value. Callers reading Current therefore see
 * no string. getResponseCode and parseResponseCode pull the numeric status out of the STATUS
 * header.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Facebook.Unity;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Postrequests : MonoBehaviour
{
	public Popups Retry;
    private byte[] last_rawData;
    private string last_url;
    public User_DATA m_user_data;
    /// <summary>
    /// Seconds of real time before an unfinished request counts as timed out.
    /// </summary>
    private float timeOut = 15f;

    public IEnumerator Post(byte[] rawData , string URL){

		Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add ("user_id", m_user_data.user_id);
        headers.Add ("device_token", m_user_data.deviceToken);
        headers.Add ("app_version", m_user_data.app_version);
        headers.Add ("data_version", m_user_data.data_version);
        headers.Add ("common_key", m_user_data.user_common_key);
        headers.Add ("ua", m_user_data.ua);
        using (WWW www = new WWW(URL, rawData,headers)){
            // realtimeSinceStartup keeps the timeout running even when the game is paused with
            // timeScale 0.
            float endTime = Time.realtimeSinceStartup + timeOut;
            while (!www.isDone && Time.realtimeSinceStartup <endTime){
                yield return 0;
            }
            if (!www.isDone){
                // timeOutの時の処理。接続がタイムアウトした時の通知や再接続処理
                try{
                    Text Message = Retry.transform.FindChild("Background/message").GetComponent<Text>();
                    Message.text = "通信がタイムアウトしました。";
                    Retry.OtherOpen();
                }
                catch{
                }
                yield break;
            }

            if (!string.IsNullOrEmpty(www.error))
			{
                try{
                    Text Message = Retry.transform.FindChild("Background/message").GetComponent<Text>();
                    // 503 shows maintenance, 600 asks for an app update and swaps the return and
                    // retry buttons for the store button, and 601 announces new data. Any other
                    // code keeps the popup's current text.
                    switch (getResponseCode(www)){
                        case 503:
                            Message.text = "サーバーメンテナンス中です。";
                            break;
                        case 600:
                            //アプリ更新
                            Message.text = "アプリの更新があります。\nアプリをアップデートしてください。";
							GameObject _return = Retry.transform.FindChild ("Background/return").gameObject;
							GameObject _retry = Retry.transform.FindChild ("Background/Retry").gameObject;
							GameObject AppGoogleStore = Retry.transform.FindChild ("Background/Store").gameObject;
							_return.SetActive (false);
							_retry.SetActive (false);
							AppGoogleStore.SetActive (true);
                            break;
                        case 601:
                            Message.text = "更新データがあります。タイトルへ移動します。";
                            break;
                    }
                    Retry.OtherOpen();
                }
                catch{
                }
                yield break;
			}
            JsonData jsondata;
            int result;
            try{
                jsondata = JsonMapper.ToObject(www.text);
                result = (int)jsondata["result"];
            }
            catch{
                // A body that is not JSON or has no result shows the popup with its current text.
                Retry.OtherOpen();
                yield break;
            }
            if (result != 0){
                // Result 600 in the body gets the same update popup as HTTP status 600.
                if(result == 600){
                    Text Message = Retry.transform.FindChild("Background/message").GetComponent<Text>();
                    Message.text = "アプリの更新があります。\nアプリをアップデートしてください。";
					GameObject _return = Retry.transform.FindChild ("Background/return").gameObject;
					GameObject _retry = Retry.transform.FindChild ("Background/Retry").gameObject;
					GameObject AppGoogleStore = Retry.transform.FindChild ("Background/Store").gameObject;
					_return.SetActive (false);
					_retry.SetActive (false);
					AppGoogleStore.SetActive (true);
					Retry.OtherOpen ();
                    yield break;
                }
                try{
                    Text Message = Retry.transform.FindChild("Background/message").GetComponent<Text>();
                    // Any other nonzero result shows the message text sent by the server.
                    Message.text = (string)jsondata["message"];
                    Retry.OtherOpen();
                }
                catch{
                }
                yield break;
            }
            // This final yield is the value callers read from Current.
            yield return www.text;
		}
	}

    // WWWのエラーからResponseCodeを取得する
    public static int getResponseCode(WWW request)
    {
        // Returns 0 when there are no headers or no STATUS entry.
        var responseCode = 0;
        if (request.responseHeaders == null) { return responseCode; }
        if (!request.responseHeaders.ContainsKey("STATUS")) { return responseCode; }
        responseCode = parseResponseCode(request.responseHeaders["STATUS"]);
        return responseCode;
    }

    public static int parseResponseCode(string statusLine)
    {
        // A status line split on spaces into protocol, code and reason yields the code, for
        // example 503. Fewer than three parts gives 0, and a non-numeric code leaves TryParse's 0.
        var components = statusLine.Split(' ');
        int responseCode = 0;
        if (components.Length < 3) return responseCode;
        int.TryParse(components[1], out responseCode);
        return responseCode;
    }
}
