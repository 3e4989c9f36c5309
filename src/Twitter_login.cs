/*
 * Starts an account link with Twitter. An existing session is used at once; otherwise the SDK
 * login runs. On success the token pair goes to profile_link_Post with type "2" and is sent.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Fabric.Twitter;

/// <summary>
/// ツイッターログイン
/// </summary>
public class Twitter_login : MonoBehaviour
{

    public profile_link_Post _profile_link_Post;

    public void OnTwitter()
    {
        var session = Twitter.Session;
        // A held session skips the login screen and goes straight to the success handler.
        if (session != null)
        {
            OnTwitterLoginSuccess(session);
        }
        else
        {
            Twitter.LogIn(OnTwitterLoginSuccess, OnTwitterLoginFailure);
        }

    }

    /// <summary>
    /// ツイッターからセッション情報を受け取れたら発火するメソッド
    /// </summary>
    /// <param name="session"></param>
    private void OnTwitterLoginSuccess(TwitterSession session)
    {
        // ツイッターアプリのキーを受け渡す
        _profile_link_Post.access_token = session.authToken.token;
        _profile_link_Post.access_secret = session.authToken.secret;
        // "2" is the type stored in the save data and in lastlogin; any value other than "1" shows
        // snsIcons[0].
        _profile_link_Post.account_type = "2";
        _profile_link_Post.post_make();
    }

    /// <summary>
    /// Twitterのセッション情報取得に失敗したら発火するメソッド
    /// </summary>
    /// <param name="error"></param>
    private void OnTwitterLoginFailure(ApiError error)
    {
        // On failure the error is only logged and nothing is sent.
        Debug.Log("ng");
        Debug.Log(error.message);
    }
}
