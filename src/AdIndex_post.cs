/*
 * Sends the user's id to a fixed endpoint after a rewarded ad. If the reply is JSON, it starts a
 * cooldown and opens a confirm popup. post_make builds the form and starts StartPost. StartPost
 * shows the loading overlay while Postrequests.Post runs and hides it whether parsing succeeds or
 * fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AdIndex_post : MonoBehaviour
{
  [SerializeField] User_DATA _User_DATA;
  [SerializeField] GameObject nowLoading;
  [SerializeField] Postrequests post;
  [SerializeField] SelectPost _SelectPost;
  [SerializeField] Popups ItemGetConfirm;
  public void post_make()
  {
    WWWForm form = new WWWForm();

    _SelectPost.last_post = 43;

    form.AddField("user_id", _User_DATA.user_id);


    //URL
    string url = "https://game.example/user/ad/index";//システムURL

    //送信
    byte[] rawData = form.data;
    StartCoroutine(StartPost(rawData, url));


  }

  IEnumerator StartPost(byte[] rawData, string url)
  {
    nowLoading.SetActive(true);
    // The reply is read from the last value this enumerator yielded, so the enumerator is kept in
    // a variable rather than created inline in StartCoroutine.
    var Post_Corutine = post.Post(rawData, url);
    yield return StartCoroutine(Post_Corutine);

    JsonData update;

    try
    {
      // If the reply is not valid JSON, the coroutine stops here, the loading overlay is hidden
      // and no cooldown is set.
      update = JsonMapper.ToObject((string)Post_Corutine.Current);
    }
    catch
    {
      nowLoading.SetActive(false);
      yield break;
    }

    Debug.Log((string)Post_Corutine.Current);
    nowLoading.SetActive(false);
    // AdtimeText in ItemStock reads this value as seconds, so 21600 is shown as 06:00:00.
    _User_DATA.leamingTime = 21600;
    ItemGetConfirm.Open();
  }

}
