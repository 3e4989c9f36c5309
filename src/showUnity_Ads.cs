/*
 * Shows a rewarded video ad tagged with the user id. It sends the reward request through
 * AdIndex_post only when the ad finishes and leamingTime is 0; otherwise a finished ad opens the
 * NonGetItems popup.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class showUnity_Ads : MonoBehaviour
{
  [SerializeField] AdIndex_post _AdIndex_post;
  [SerializeField] User_DATA _User_DATA;
  [SerializeField] Popups NonGetItems;

  public void ShowRewardedAd()
  {
    // If the placement is not ready, the call does nothing and no callback runs.
    if (Advertisement.IsReady("rewardedVideo"))
    {
      var options = new ShowOptions { resultCallback = HandleShowResult, gamerSid = _User_DATA.user_id };
      Advertisement.Show("rewardedVideo", options);
    }
  }


  void HandleShowResult(ShowResult result)
  {
    switch (result)
    {
      case ShowResult.Finished:
        Debug.Log("The ad was successfully shown.");
        Debug.Log(_User_DATA.leamingTime);
        // A successful post sets leamingTime to 21600, so another finished ad right afterwards
        // opens the popup instead.
        if (_User_DATA.leamingTime == 0)
        {
          _AdIndex_post.post_make();
        }
        else
        {
          NonGetItems.Open();
        }
        break;
      // Skipped and failed views only log; no reward request is sent.
      case ShowResult.Skipped:
        Debug.Log("The ad was skipped before reaching the end.");
        Debug.Log(_User_DATA.leamingTime);
        break;
      case ShowResult.Failed:
        Debug.LogError("The ad failed to be shown.");
        Debug.Log(_User_DATA.leamingTime);
        break;
    }
  }
}
