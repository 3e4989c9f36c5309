/*
 * Posts a form containing user_id to a URL, with identity headers read from PlayerPrefs, while
 * nowLoading is shown. It prints progress every frame and prints any error, and the response body
 * is neither read nor stored before disposal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Facebook.Unity;
using UnityEngine.UI;

public class Download_PostReqest : MonoBehaviour {

    public GameObject nowLoading;

    public IEnumerator flie_downloader(string url , string save_directory){
        nowLoading.SetActive(true);
        WWWForm form = new WWWForm();

        Dictionary<string, string> headers = new Dictionary<string, string>();

        // Missing PlayerPrefs keys fall back to the defaults given, such as "1" for user_id.
        headers.Add("user_id", PlayerPrefs.GetString("user_id", "1"));
        headers.Add("device_token", PlayerPrefs.GetString("device_token", ""));
        headers.Add("app_version", PlayerPrefs.GetString("app_version", "1.0.0"));
        headers.Add("data_version", PlayerPrefs.GetString("data_version", "1.0.0"));
        headers.Add("common_key", PlayerPrefs.GetString("common_key", ""));
		form.AddField("user_id", PlayerPrefs.GetString("user_id", "1"));
  
        byte[] rawData = form.data;
        WWW www = new WWW(url, rawData, headers);

        while (!www.isDone){
            // Progress is printed as a whole percent, rounded up: 0.421 prints 43.
            print(Mathf.CeilToInt(www.progress * 100));
            yield return null;
        }
        if (!string.IsNullOrEmpty(www.error)){
            print(www.error);
        }
        www.Dispose();
        nowLoading.SetActive(false);
    }
}
