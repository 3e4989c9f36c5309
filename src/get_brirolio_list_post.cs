/*
 * Fetches the user's unit list once, stores each field in a dictionary keyed by monster_id, and
 * rebuilds the candidate buttons for the slot that Select_organization is editing. Start restores
 * the sort direction and sort field from PlayerPrefs and sends the request. set_parametor runs
 * when a slot is opened, and again through Onclick when the order changes. It clears the buttons,
 * re-sorts the ids with sort_org and adds one button for each unit allowed in the slot.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class get_brirolio_list_post : MonoBehaviour
{
	public SelectPost _SelectPost;
	public User_DATA _User_DATA;
	public LoadingAnimation _LoadingAnimation;
	public GameObject nowLoading;
	public Postrequests post;
	public GameObject node_prefab;
	public PATH_DATA _PATH_DATA;
	public GameObject Content;
	public Select_organization _Select_organization;
	public Dropdown _Sort_Dropdown;
	Sprite[] Icon_Frame;
	JsonData jsondata;
	List<string> brirolio_id = new List<string>();

	Dictionary<string, string> brirolio_regdate_dic = new Dictionary<string, string>();
	Dictionary<string, int> brirolio_level_dic = new Dictionary<string, int>();
	Dictionary<string, int> brirolio_attack_dic = new Dictionary<string, int>();
	Dictionary<string, int> brirolio_defense_dic = new Dictionary<string, int>();
	Dictionary<string, int> brirolio_hp_dic = new Dictionary<string, int>();
	Dictionary<string, int> brirolio_number_dic = new Dictionary<string, int>();
	Dictionary<string, string> brirolio_type_dic = new Dictionary<string, string>();
	Dictionary<string, string> brirolio_rank_dic = new Dictionary<string, string>();
	/// <summary>
	/// Id last passed to set_parametor, so that OnOrder and Onclick can redraw the same slot; it
	/// holds "0" until a slot is opened.
	/// </summary>
	private string now_select = "0";

	/// <summary>
	/// Direction passed to SortDictionary; a stored preference of 1 maps to false and any other
	/// value maps to true, in Start and OnOrder alike.
	/// </summary>
	bool sort_order = false;
	public Text Sort_order_text;
	public Image _ButtonImage;
	public Sprite[] Sort_images;
	private void Start()
	{
		if (PlayerPrefs.GetInt("Sort_org_order", 0) == 1)
		{
			Sort_order_text.text = "昇順";
			_ButtonImage.sprite = Sort_images[1];
			sort_order = false;
		}
		else
		{
			Sort_order_text.text = "降順";
			_ButtonImage.sprite = Sort_images[0];
			sort_order = true;
		}
		post_make();
		_Sort_Dropdown.value = PlayerPrefs.GetInt("sort_org", 0);
	}
	public void post_make()
	{
		_SelectPost.last_post = 37;
		WWWForm form = new WWWForm();
		string url = "https://game-api.example/myunits/mylist/index";
		form.AddField("user_id", _User_DATA.user_id);
		byte[] rawData = form.data;
		StartCoroutine(StartPost(rawData, url));
	}
	private IEnumerator StartPost(byte[] rawData, string url)
	{
        nowLoading.SetActive(true);
		System.Collections.IEnumerator Post_Corutine = post.Post(rawData, url);
		yield return StartCoroutine(Post_Corutine);
		try
		{
			jsondata = JsonMapper.ToObject(Post_Corutine.Current as string);
		}
		catch
		{
			// If parsing fails, the loading overlay is hidden, the fade stays as it is and the list
			// stays empty.
			nowLoading.SetActive(false);
			yield break;
		}
        nowLoading.SetActive(false);
        _LoadingAnimation.FadeOut();
		// Each unit's fields are stored under its monster_id. A repeated id makes Dictionary.Add
		// throw, and a non-numeric level, attack, defense, hp or number makes int.Parse throw;
		// either one ends the coroutine and keeps the entries added before it.
		for (int i = 0; i < jsondata["mylist"].Count; i++)
		{
			brirolio_id.Add((string)jsondata["mylist"][i]["monster_id"]);
			brirolio_regdate_dic.Add((string)jsondata["mylist"][i]["monster_id"], (string)jsondata["mylist"][i]["regdate"]);
			brirolio_level_dic.Add((string)jsondata["mylist"][i]["monster_id"], int.Parse((string)jsondata["mylist"][i]["level"]));
			brirolio_attack_dic.Add((string)jsondata["mylist"][i]["monster_id"], int.Parse((string)jsondata["mylist"][i]["attack"]));
			brirolio_defense_dic.Add((string)jsondata["mylist"][i]["monster_id"], int.Parse((string)jsondata["mylist"][i]["defense"]));
			brirolio_hp_dic.Add((string)jsondata["mylist"][i]["monster_id"], int.Parse((string)jsondata["mylist"][i]["hp"]));
			brirolio_number_dic.Add((string)jsondata["mylist"][i]["monster_id"], int.Parse((string)jsondata["mylist"][i]["monster_number"]));
			brirolio_type_dic.Add((string)jsondata["mylist"][i]["monster_id"], (string)jsondata["mylist"][i]["monster_type"]);
			brirolio_rank_dic.Add((string)jsondata["mylist"][i]["monster_id"], (string)jsondata["mylist"][i]["rank"]);
		}
	}
	public void OnOrder()
	{
		if (sort_order)
		{
			Sort_order_text.text = "昇順";
			PlayerPrefs.SetInt("Sort_org_order", 1);
			_ButtonImage.sprite = Sort_images[1];
			sort_order = false;
		}
		else
		{
			Sort_order_text.text = "降順";
			PlayerPrefs.SetInt("Sort_org_order", 0);
			_ButtonImage.sprite = Sort_images[0];
			sort_order = true;
		}
		Onclick();
	}
	public void Onclick()
	{
		set_parametor(now_select);
	}
	public void sort_org()
	{
		if(_Sort_Dropdown.value != PlayerPrefs.GetInt("sort_org", 0))
		{
			PlayerPrefs.SetInt("sort_org", _Sort_Dropdown.value);
		}
		// brirolio_id is rebuilt from the dictionaries on every call, so a dropdown value outside
		// 0 to 6 leaves it empty and no candidates are drawn.
		brirolio_id = new List<string>();
		switch (_Sort_Dropdown.value)
		{
			case 0:
				brirolio_id = SortDictionary.SortDictStr(brirolio_regdate_dic, sort_order);
				break;
			case 1:
				brirolio_id = SortDictionary.SortDictInt(brirolio_level_dic, sort_order);
				break;
			case 2:
				brirolio_id = SortDictionary.SortDictInt(brirolio_attack_dic, sort_order);
				break;
			case 3:
				brirolio_id = SortDictionary.SortDictInt(brirolio_defense_dic, sort_order);
				break;
			case 4:
				brirolio_id = SortDictionary.SortDictInt(brirolio_hp_dic, sort_order);
				break;
			case 5:
				brirolio_id = SortDictionary.SortDictInt(brirolio_number_dic, sort_order);
				break;
			case 6:
				// Groups units by type and orders each group by monster number. Ids sorted by
				// parsed type are scanned, equal types collect in type_dic, and each run is added,
				// sorted by number, when the type changes. Example: the type order B(1), A(2),
				// C(2) flushes an empty run at B, then [B] at A, and adds A and C by number after
				// the loop.
				Dictionary<string, int> type_tf_dic = new Dictionary<string, int>();
				foreach (string key in brirolio_type_dic.Keys)
				{
					type_tf_dic.Add(key, int.Parse(brirolio_type_dic[key]));
				}
				string now_type = "0";
				Dictionary<string, int> type_dic = new Dictionary<string, int>();
				foreach (string key in SortDictionary.SortDictInt(type_tf_dic, sort_order))
				{
					if (now_type == brirolio_type_dic[key])
					{
						type_dic.Add(key, brirolio_number_dic[key]);
					}
					else
					{
						brirolio_id.AddRange(SortDictionary.SortDictInt(type_dic, sort_order));
						type_dic = new Dictionary<string, int>();
						type_dic.Add(key, brirolio_number_dic[key]);
						now_type = brirolio_type_dic[key];
					}

				}
				// Adds the final run, which no type change inside the loop flushes.
				brirolio_id.AddRange(SortDictionary.SortDictInt(type_dic, sort_order));
				break;
		}
	}

	public void set_parametor(string monster_id)
	{
		foreach (Transform child in Content.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		now_select = monster_id;
		Icon_Frame = Resources.LoadAll<Sprite>(_PATH_DATA.Tex_Frame_Rearity);
		sort_org();
		if (now_select != null)
		{
			// The current unit gets a checked button only while another slot is filled, and
			// clicking it sends the same id to set_organization, which clears the slot. With a
			// single filled slot the unit is not offered, so it cannot be removed.
			if (_Select_organization.data.brirolio_list.FindAll(a => a != null).Count > 1)
			{
				GameObject button = (GameObject)Instantiate(node_prefab, transform.position, Quaternion.identity);
				Image check_image = button.transform.FindChild("Checked_Image").GetComponent<Image>();
				NodeID nodeid = button.GetComponent<NodeID>();
				check_image.enabled = true;
				nodeid.Node_id = monster_id;
				button.transform.SetParent(Content.transform, false);
			}
				
		}
		foreach (string id in brirolio_id)
		{
			// IndexOf returns the first slot holding the id; when that slot is not the one being
			// edited, the unit is hidden.
			if (_Select_organization.data.brirolio_list.Contains(id) && _Select_organization.data.brirolio_list.IndexOf(id) != _Select_organization.org_id)
			{
				continue;
			}
			// The slot's current unit is skipped here because it either appears as the checked
			// button above or, as the only filled slot, is not offered at all.
			if (monster_id != id)
			{
				GameObject button = (GameObject)Instantiate(node_prefab, transform.position, Quaternion.identity);
				Image icone_image = button.transform.FindChild("Avater").GetComponent<Image>();
				Image check_image = button.transform.FindChild("Checked_Image").GetComponent<Image>();
				Text valuetext = (Text)button.transform.FindChild("value").GetComponent<Text>();
				Image image = button.GetComponent<Image>();
				NodeID nodeid = button.GetComponent<NodeID>();
				// The root Image gets the thumbnail, while the child named Avater gets the rank
				// frame.
				AssetBundleCachingLoad.CallLoadSprite(image, _PATH_DATA.Tex_Brirolio_Thum + brirolio_number_dic[id], "" + brirolio_number_dic[id], 0, this);
				check_image.enabled = false;
				nodeid.Node_id = id;
				set_value_text(valuetext, id);
				icone_image.sprite = System.Array.Find(Icon_Frame, sprite => sprite.name.Equals("sprite_frame_" + brirolio_rank_dic[id]));
				button.transform.SetParent(Content.transform, false);
			}

		}

	}
	private void set_value_text(Text value, string id)
	{
		// Only the level, attack, defense and hp sorts show a number on the button; the date,
		// number and type sorts leave it blank.
		switch (_Sort_Dropdown.value)
		{
			case 0:
				value.text = "";
				break;
			case 1:
				value.text = "" + brirolio_level_dic[id];
				break;
			case 2:
				value.text = "" + brirolio_attack_dic[id];
				break;
			case 3:
				value.text = "" + brirolio_defense_dic[id];
				break;
			case 4:
				value.text = "" + brirolio_hp_dic[id];
				break;
			case 5:
				value.text = "";
				break;
			case 6:
				value.text = "";
				break;
		}
	}
}
