/*
 * Signs the player out: clears the stored user id, last-login type and common key, deletes the
 * local save file, then ends any active Twitter or Facebook session.
 */
using UnityEngine;
using Facebook.Unity;
using Fabric.Twitter;
using System.IO;

// ログアウト時に初期化
public class Config_LogOut : MonoBehaviour
{
    public User_DATA _User_DATA;
    public void Onclick()
    {
        _User_DATA.user_id = string.Empty;
        _User_DATA.lastlogin = string.Empty;
        _User_DATA.user_common_key = string.Empty;
        System.IO.File.Delete(Application.persistentDataPath + "/Database/savedata.json");
        if (Twitter.Session != null)
        { 
            Twitter.LogOut();
        }
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }
    }
}
