/*
 * Shows the player's own name, icon and frame, and builds one ranking row for each entry in
 * Ranking_ID, using the dictionaries keyed by user ID. Ranking_PostReqest fills these collections
 * and then calls make_nodes. make_nodes clears the old rows and creates a prefab row for each user
 * in list order, so list order is the displayed rank.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class RankingNode : MonoBehaviour {

    public World_Config _World_Config;

    public GameObject User_Ranking_prefab;
    public GameObject Content;

    public List<string> Ranking_ID = new List<string>();
    public Dictionary<string, string> user_name = new Dictionary<string, string>();
    public Dictionary<string, string> score = new Dictionary<string, string>();
    public Dictionary<string, string> lank = new Dictionary<string, string>();
    public Dictionary<string, string> brirolio_number = new Dictionary<string, string>();
    public Dictionary<string, string> brirolio_rarity = new Dictionary<string, string>();



    /// <summary>
    /// Badges exist only for the first four places; make_nodes falls back to the last one for later
    /// places.
    /// </summary>
    List<string> Ranking_icon = new List<string>() { "ranking_badge_0", "ranking_badge_1", "ranking_badge_2", "ranking_badge_3" };
    List<string> splite_frame_name = new List<string>() { "sprite_frame_0", "sprite_frame_1", "sprite_frame_2", "sprite_frame_3" };
    public Text UserName;
    public  Image User_Icon;
    public Image User_Icon_Frame;




    // Use this for initialization
    void Start () {
        //リソースにある製本するフレーム画像をロードする。
        Sprite[] sprites_frame = Resources.LoadAll<Sprite>(_World_Config._PATH_DATA.Tex_Frame_Rearity);

        UserName.text = _World_Config._User_DATA.user_name;
        
        // The literal string "null" marks a player with no icon set, and the icon image is then
        // left unchanged.
        if(_World_Config._User_DATA.User_Icon_Brirolio_Number != "null")
        {
            AssetBundleCachingLoad.CallLoadSprite(
                User_Icon,
                _World_Config._PATH_DATA.Tex_Brirolio_Thum + _World_Config._User_DATA.User_Icon_Brirolio_Number,
                "" + _World_Config._User_DATA.User_Icon_Brirolio_Number,
                0,
                this
                );
        }

        // Array.Find returns null when no sprite has that name, which leaves the frame without a
        // sprite.
        User_Icon_Frame.sprite = System.Array.Find<Sprite>(sprites_frame, sprite => sprite.name.Equals(_World_Config._User_DATA.User_Icon_Frame_name));
    }
	
    public void make_nodes()
    {
        reset_content();

        //リソースにある製本するフレーム画像をロードする。
        Sprite[] sprites_frame = Resources.LoadAll<Sprite>(_World_Config._PATH_DATA.Tex_Frame_Rearity);
        Sprite[] sprites_rankingbadge = Resources.LoadAll<Sprite>("Texture/image/World/songselect/ranking_badge");

        int ranking_num = 1;

        foreach (string User_ID in Ranking_ID)
        {

            // The child paths below are fixed names in the row prefab. FindChild returns null for
            // a missing child, and the GetComponent call on it then throws.
            GameObject go = Instantiate(User_Ranking_prefab, this.transform.position, Quaternion.identity) as GameObject;

            Image Frame = go.transform.FindChild("Frame").GetComponent<Image>();
            Text ranking = go.transform.FindChild("Frame/ranking").GetComponent<Text>();
            Text scorez = go.transform.FindChild("Score").GetComponent<Text>();
            Text username = go.transform.FindChild("Name").GetComponent<Text>();
            Image User_Icon = go.transform.FindChild("UserIcon/Avatar").GetComponent<Image>();
            Image User_Icon_Frame = go.transform.FindChild("UserIcon/frame").GetComponent<Image>();

            // Example: the fifth row asks for Ranking_icon[4], the list throws, and the catch
            // shows ranking_badge_3 instead. Rows 1 to 4 use badges 0 to 3.
            try
            {
                Frame.sprite = System.Array.Find<Sprite>(sprites_rankingbadge, sprite => sprite.name.Equals(Ranking_icon[ranking_num - 1]));
            }catch
            {
                Frame.sprite = System.Array.Find<Sprite>(sprites_rankingbadge, sprite => sprite.name.Equals(Ranking_icon[3]));
            }

            ranking.text = "" + ranking_num;
            scorez.text = score[User_ID];
            username.text = user_name[User_ID];

            AssetBundleCachingLoad.CallLoadSprite(
                User_Icon,
                _World_Config._PATH_DATA.Tex_Brirolio_Thum + brirolio_number[User_ID],
                "" + brirolio_number[User_ID],
                0,
                this
                );

            // Rarity must parse to 0–3 to index splite_frame_name; this lookup has no fallback.
            User_Icon_Frame.sprite = System.Array.Find<Sprite>(sprites_frame, sprite => sprite.name.Equals(splite_frame_name[int.Parse(brirolio_rarity[User_ID])]));

            // Passing false turns the values the row was created with into local values under
            // Content, instead of keeping its world placement.
            go.transform.SetParent(Content.transform, false);

            ranking_num++;
        }
    }

    public void reset_content()
    {
        // Destroy is deferred to the end of the frame, so destroying children while iterating does
        // not disturb the loop. The old rows still exist during this frame.
        foreach (Transform n in Content.transform)
        {
            GameObject.Destroy(n.gameObject);
        }
    }
}
