/*
 * Builds the event ranking list and the player's own header row. Start fills the header from the
 * player's config data. make_nodes clears Content and creates one prefab row for each entry of
 * Rank. Event_Ranking_Post fills Rank and the four dictionaries before it calls make_nodes. Each
 * row reads its name, points, partner thumbnail and frame rarity from those dictionaries, keyed by
 * the rank string. Badge and frame sprites are picked by name from sprite sheets loaded through
 * Resources.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Event_Ranking_Node : MonoBehaviour
{
    public GameObject User_Ranking_prefab;
    public GameObject Content;
    /// <summary>
    /// Rank strings in display order; each one is also the key into the four dictionaries below, so
    /// every entry here needs a matching key in each of them.
    /// </summary>
    public List<string> Rank = new List<string>();
    public Dictionary<string, string> user_name = new Dictionary<string, string>();
    public Dictionary<string, string> point = new Dictionary<string, string>();
    public Dictionary<string, string> brirolio_number = new Dictionary<string, string>();
    public Dictionary<string, string> brirolio_rarity = new Dictionary<string, string>();
    public string user_rank;
    public string user_point;
    /// <summary>
    /// Badge sprite names indexed by rank minus one; the last one is also the fallback for every
    /// rank past 4 and for ranks that fail to parse.
    /// </summary>
    List<string> Ranking_icon = new List<string>()
    {
        "ranking_badge_0",
        "ranking_badge_1",
        "ranking_badge_2",
        "ranking_badge_3",
    };

    /// <summary>
    /// Frame sprite names indexed by the numeric rarity string, e.g. rarity "2" selects
    /// "sprite_frame_2".
    /// </summary>
    List<string> splite_frame_name = new List<string>()
    {
        "sprite_frame_0",
        "sprite_frame_1",
        "sprite_frame_2",
        "sprite_frame_3"
    };



    public World_Config _World_Config;

    public Text UserName;
    public Image User_Icon;
    public Image User_Icon_Frame;
    public Text User_point_text;
    private void Start()
    {
        Sprite[] Frame_Sprite;
        Frame_Sprite = Resources.LoadAll<Sprite>(_World_Config._PATH_DATA.Tex_Frame_Rearity);

        UserName.text = _World_Config._User_DATA.user_name;

        // The literal text "null" marks a player without a partner icon; the avatar then keeps
        // whatever sprite it already had.
        if (_World_Config._User_DATA.User_Icon_Brirolio_Number != "null")
        {
            AssetBundleCachingLoad.CallLoadSprite(User_Icon, _World_Config._PATH_DATA.Tex_Brirolio_Thum + _World_Config._User_DATA.User_Icon_Brirolio_Number, string.Empty + _World_Config._User_DATA.User_Icon_Brirolio_Number, 0, this);
        }
        // Array.Find returns null when no sprite in the sheet has the configured frame name, which
        // leaves the frame image empty.
        User_Icon_Frame.sprite = System.Array.Find<Sprite>(Frame_Sprite,
        (sprite) => sprite.name.Equals(_World_Config._User_DATA.User_Icon_Frame_name));
    }
    public void make_nodes()
    {
        // Removes rows from any earlier call so a refetch doesn't stack a second copy of the list.
        reset_content();
        Sprite[] Frame_Sprite;
        Sprite[] Ranking_Sprite;
        Frame_Sprite = Resources.LoadAll<Sprite>(_World_Config._PATH_DATA.Tex_Frame_Rearity);
        Ranking_Sprite = Resources.LoadAll<Sprite>("Texture/image/World/songselect/ranking_badge");

        int num = 1;
        foreach (var User_ID in Rank)
        {
            var User_node = (GameObject)Instantiate(User_Ranking_prefab, transform.position, Quaternion.identity);

            // This local shadows the badge-name field, which is why the lambdas below reach the
            // list through this.
            var Ranking_icon = User_node.transform.FindChild("Frame").GetComponent<Image>();
            var User_rank = User_node.transform.FindChild("Frame/ranking").GetComponent<Text>();
            var User_point = User_node.transform.FindChild("Score").GetComponent<Text>();
            var User_name = User_node.transform.FindChild("Name").GetComponent<Text>();
            var User_Icon = User_node.transform.FindChild("UserIcon/Avatar").GetComponent<Image>();
            var User_Icon_frame = User_node.transform.FindChild("UserIcon/frame").GetComponent<Image>();

            try
            {
                // Rank "1" gives index 0 and "ranking_badge_0". Rank "5" gives index 4, past the
                // four names, and a non-numeric rank fails to parse. Both throw and land in the
                // catch, which uses the last badge name.
                Ranking_icon.sprite = System.Array.Find<Sprite>(Ranking_Sprite,
                (sprite) => sprite.name.Equals(this.Ranking_icon[int.Parse(User_ID) - 1]));
            }
            catch
            { 
                Ranking_icon.sprite = System.Array.Find<Sprite>(Ranking_Sprite,
                 (sprite) => sprite.name.Equals(this.Ranking_icon[3]));
            }

            // An empty partner number marks an empty slot: it keeps its rank but gets dashes for
            // points and name, thumbnail "1" and frame 0.
            if (brirolio_number[User_ID] != string.Empty)
            {
                User_rank.text = string.Empty + User_ID;
                User_point.text = point[User_ID];
                User_name.text = user_name[User_ID];

                AssetBundleCachingLoad.CallLoadSprite(User_Icon, _World_Config._PATH_DATA.Tex_Brirolio_Thum + brirolio_number[User_ID], string.Empty + brirolio_number[User_ID], 0, this);
                // Rarity must be a numeric string from 0 to 3 to index the frame names.
                User_Icon_frame.sprite = System.Array.Find<Sprite>(Frame_Sprite,
                    (sprite) => sprite.name.Equals(splite_frame_name[int.Parse(brirolio_rarity[User_ID])]));
            }
            else
            {
                User_rank.text = string.Empty + User_ID;
                User_point.text = "-";
                User_name.text = "-";

                AssetBundleCachingLoad.CallLoadSprite(User_Icon, _World_Config._PATH_DATA.Tex_Brirolio_Thum + "1", "1", 0, this);
                User_Icon_frame.sprite = System.Array.Find<Sprite>(Frame_Sprite,
                    (sprite) => sprite.name.Equals(splite_frame_name[0]));
            }
            // Passing false keeps the prefab's local position and scale rather than its world
            // placement from Instantiate, so the Content layout places the row.
            User_node.transform.SetParent(Content.transform, false);
            num++;
        }
        // Only the player's point total is shown; user_rank is stored but not displayed here.
        User_point_text.text = user_point;
    }
    public void reset_content()
    {
        // Destroy takes effect at the end of the frame, so the old rows are still children while
        // make_nodes adds the new ones.
        foreach (Transform chiled_transform in Content.transform)
        {
            Destroy(chiled_transform.gameObject);
        }
    }
}
