/*
 * Fills the profile panel once at start from User_DATA. It shows the user code prefixed with "ID "
 * and the name. For a linked account it shows an icon in place of the two link buttons.
 */
using UnityEngine;
using UnityEngine.UI;

// プロフィールを表示(コード名前)
public class Config_Profile_set : MonoBehaviour
{
    public User_DATA _User_DATA;
    public Text user_code;
    public Text name;

    public GameObject Twitter_Button;
    public GameObject Facebook_Button;
    public GameObject Account_Icon;
    public Text explain;

    public Sprite[] snsIcons;

    // Start is called before the first frame update
    void Start()
    {
        user_code.text = "ID " + _User_DATA.user_code;
        name.text = _User_DATA.user_name;
        // A lastlogin of "0" leaves the link buttons up. "1" picks snsIcons[1], and any other
        // value, such as the "2" a Twitter link stores, picks snsIcons[0].
        if(_User_DATA.lastlogin != "0")
        {
            Twitter_Button.SetActive(false);
            Facebook_Button.SetActive(false);
            Account_Icon.SetActive(true);
            explain.text = "ログインアカウント";
            if (_User_DATA.lastlogin == "1")
            {
                Account_Icon.GetComponent<Image>().sprite = snsIcons[1];
            }
            else
            {
                Account_Icon.GetComponent<Image>().sprite = snsIcons[0];
            }
        }
    }

}
