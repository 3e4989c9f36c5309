/*
 * Builds the list of story entries for a chosen chapter. Start loads the story JSON from Resources
 * once. OnClick clears the list and creates one node per entry under the chapter key, stores the
 * entry's data in the node's bookdata, and wires the node's button to pass that data to
 * Story_text_set. Entries whose rank exceeds the user's rank are shown grayed out and locked.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Story_create_node : MonoBehaviour
{
	public User_DATA _User_DATA;
	public GameObject node_act;
	public GameObject parent;
	JsonData jsondata;
	public LoadingAnimation _LoadingAnimation;
	public Story_text_set _Story_text_set;
	public Text Title;
	// Use this for initialization
	void Start()
	{
		TextAsset file = Resources.Load("Database/Story/story") as TextAsset;
		jsondata = JsonMapper.ToObject(file.text);
		_LoadingAnimation.FadeOut();
	}

	/// <summary>
	/// key must parse as an integer, since it also becomes the chapter number.
	/// </summary>
	public void OnClick(string key)
	{
		reset_content();
		for (int i = 0; i < jsondata[key].Count; i++)
		{
			GameObject node_act_clone = Instantiate(node_act, transform.position, Quaternion.identity) as GameObject;
			Text text_act = node_act_clone.transform.FindChild("ActName").GetComponent<Text>() as Text;
			Button button_act = node_act_clone.transform.FindChild("Button").GetComponent<Button>() as Button;

			text_act.text = (string)jsondata[key][i]["name"] + "  " + (string)jsondata[key][i]["title"];
			bookdata _bookdata = node_act_clone.GetComponent<bookdata>();

			_bookdata.filepath = (string)jsondata[key][i]["filepath"];
			_bookdata.page = (int)jsondata[key][i]["page"];
			_bookdata.chapter = int.Parse(key);
			_bookdata.title = (string)jsondata[key][i]["title"];

			//ボタンにイベントを登録
			button_act.onClick.AddListener(() =>
			{
				// Reads from this node's own bookdata, which is declared inside the loop, so each
				// listener sees its own entry.
				set_book(_bookdata.filepath, _bookdata.page, _bookdata.chapter, _bookdata.title);
			});

			//ランクによって鍵掛けと鍵外し
			if (_User_DATA.rank < (int)jsondata[key][i]["rank"])
			{
				Image act_avater = node_act_clone.transform.FindChild("Image").GetComponent<Image>() as Image;
				Image rock_avater = node_act_clone.transform.FindChild("Lock").GetComponent<Image>() as Image;
				act_avater.color = new Color(118f / 255f, 118f / 255f, 118f / 255f);
				rock_avater.enabled = true;
				// Disabling the Button component blocks clicks while the node stays visible.
				button_act.enabled = false;
			}

			//親を設定することでデフォルトの大きさに。
			node_act_clone.transform.SetParent(parent.transform, false);
		}
	}

	void set_book(string filepath, int p, int chapter, string title)
	{
		Title.text = title;
		_Story_text_set.OnSelect(filepath, p, chapter);
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the old nodes are still children while the
	/// new ones are added.
	/// </summary>
	public void reset_content()
	{
		foreach (Transform n in parent.transform)
		{
			Destroy(n.gameObject);
		}
	}
}
