/*
 * Orders the child rows under a parent object by a key picked in a dropdown, and shows that key's
 * value on each row. setParent supplies the parent, the dropdown and the id-to-info dictionary,
 * and it must run before DoSortObject. SortBrirolio turns the dropdown index into an ordered id
 * list. DoSortObject then fills each row's Value text and moves the rows into that order. Both the
 * direction (sort_order) and the dropdown index are kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BrirolioSort : MonoBehaviour {

	//育成画面の親，menu画面の親，ドロップダウン
	[SerializeField]private GameObject parent;
	public Dropdown m_dropdown;

	//brirolio情報
	public Dictionary<string, API_MyList_info> info_dict;

	//true : 降順
	private bool sort_order;

	public Text Menu_Sort_order_text;
	public Image Menu_ButtonImage;
	public Sprite[] Sort_images;

	public Text Upgrade_Sort_order_text;
	public Image Upgrade_ButtonImage;

	/// <summary>
	/// A stored 1 means ascending; anything else, including the default 0, means descending. Both
	/// the menu and upgrade buttons get the matching label and sprite.
	/// </summary>
	public void Start()
	{
		if(PlayerPrefs.GetInt("Sort_Mybrirolio_order",0) == 1)
		{
			Menu_Sort_order_text.text = "昇順";
			Menu_ButtonImage.sprite = Sort_images[1];
			Upgrade_Sort_order_text.text = "昇順";
			Upgrade_ButtonImage.sprite = Sort_images[1];

			sort_order = false;
		}
		else
		{			
			Menu_Sort_order_text.text = "降順";
			Menu_ButtonImage.sprite = Sort_images[0];
			Upgrade_Sort_order_text.text = "降順";
			Upgrade_ButtonImage.sprite = Sort_images[0];

			sort_order = true;
		}
	}

	/// <summary>
	/// Assigning a Dropdown the value it already holds raises no change event, so the sort is run
	/// directly in that case; otherwise the assignment below fires any listener on the dropdown.
	/// </summary>
	public void setParent(GameObject rt,Dropdown dd, Dictionary<string, API_MyList_info> info)
	{
		parent = rt;
		m_dropdown = dd;
		info_dict = info;

		int value = PlayerPrefs.GetInt("MyBrirolio",0);
		if(m_dropdown.value == value)
		{
			DoSortObject();
		}
		m_dropdown.value = value;
	}
		
	/// <summary>
	/// Flips the direction, saves it as 1 for ascending or 0 for descending, updates both buttons
	/// and re-sorts at once.
	/// </summary>
	public void OnOrder()
	{
		if(sort_order == true)
		{
			Menu_Sort_order_text.text = "昇順";
			Menu_ButtonImage.sprite = Sort_images[1];
			Upgrade_Sort_order_text.text = "昇順";
			Upgrade_ButtonImage.sprite = Sort_images[1];

			PlayerPrefs.SetInt("Sort_Mybrirolio_order",1);
			sort_order = false;
		}
		else
		{
			Menu_Sort_order_text.text = "降順";
			Menu_ButtonImage.sprite = Sort_images[0];
			Upgrade_Sort_order_text.text = "降順";
			Upgrade_ButtonImage.sprite = Sort_images[0];

			PlayerPrefs.SetInt("Sort_Mybrirolio_order",0);
			sort_order = true;
		}

		DoSortObject();
	}

	public void DoSortObject()
	{
		if(m_dropdown.value != PlayerPrefs.GetInt("MyBrirolio", (int)SortType.NONE))
		{
			PlayerPrefs.SetInt("MyBrirolio", m_dropdown.value);
		}

		List<string> id_list = SortBrirolio();

		Dictionary<string,Transform> obj_dict = new Dictionary<string, Transform> ();

		// Each child row's name must be a key of info_dict, and names must be unique, or the
		// lookup or the Add throws.
		foreach(Transform child in parent.GetComponentInChildren<Transform> ())
		{
			obj_dict.Add(child.name,child);
			Text value = child.FindChild("Value").gameObject.GetComponent<Text>();
			set_value_text(value,info_dict[child.name]);
		}

		// Moving ids to index 0, 1, 2 and so on in list order reorders the rows: for id_list [b,
		// a], b becomes first and a second.
		for (int i = 0; i < id_list.Count; i++) 
		{
			obj_dict[id_list[i]].SetSiblingIndex(i);
		}
	}

	private void set_value_text(Text value, API_MyList_info info){
		// Indexes 1 to 4 show level, attack, defense and hp; 0, 5 and 6 leave the text empty, and
		// any other index leaves it unchanged.
		switch(m_dropdown.value){
			case 0:
				value.text = string.Empty;
				break;
			case 1:
				value.text = info.level;
				break;
			case 2:
				value.text = info.attack;
				break;
			case 3:
				value.text = info.defense;
				break;
			case 4:
				value.text = info.hp;
				break;
			case 5:
				value.text = string.Empty;
				break;
			case 6:
				value.text = string.Empty;
				break;
		}
	}

	public List<string> SortBrirolio()
	{
		int sort = m_dropdown.value;

		Dictionary<string,string> sortValueStr  = new Dictionary<string, string>();
		Dictionary<string,int> sortValueInt = new Dictionary<string, int>();

		switch(sort)
		{
			case (int)SortType.NONE:
				foreach(string key in info_dict.Keys)
				{
					sortValueStr.Add(key,info_dict[key].regdate);
				}

				return SortDictionary.SortDictStr(sortValueStr,sort_order);
				//レベル
			case (int)SortType.LEVEL:
				// Stat texts must be integers, since int.Parse throws otherwise.
				foreach(string key in info_dict.Keys)
				{
					sortValueInt.Add(key,int.Parse(info_dict[key].level));
				}

				return SortDictionary.SortDictInt(sortValueInt,sort_order);
				//攻撃力
			case (int)SortType.ATTACK:
				foreach(string key in info_dict.Keys)
				{
					sortValueInt.Add(key,int.Parse(info_dict[key].attack));
				}

				return SortDictionary.SortDictInt(sortValueInt,sort_order);
				//防御力
			case (int)SortType.DEFENSE:
				foreach(string key in info_dict.Keys)
				{
					sortValueInt.Add(key,int.Parse(info_dict[key].defense));
				}

				return SortDictionary.SortDictInt(sortValueInt,sort_order);
				//体力
			case (int)SortType.HP:
				foreach(string key in info_dict.Keys)
				{
					sortValueInt.Add(key,int.Parse(info_dict[key].hp));
				}

				return SortDictionary.SortDictInt(sortValueInt,sort_order);
				//レア度
			case (int)SortType.RARITY:
				foreach(string key in info_dict.Keys)
				{
					sortValueInt.Add(key,int.Parse(info_dict[key].monster_number));
				}

				return SortDictionary.SortDictInt(sortValueInt,sort_order);
				//パート
			case (int)SortType.PART:
				List<string> id_list = new List<string>();

				foreach(string key in info_dict.Keys)
				{
					sortValueInt.Add(key,int.Parse(info_dict[key].monster_type));
				}
				// Groups ids by monster_type, then sorts each group by monster_number; walking the
				// type-sorted ids, a type change flushes the current group. Descending example:
				// a(type 1, no. 5), c(type 1, no. 9), b(type 0, no. 2). Because ss starts as "0",
				// a triggers an empty flush and starts a group, c joins it, b flushes [c, a], and
				// the end flushes [b], giving c, a, b.
				string ss = "0";
				Dictionary<string,int> sortValue = new Dictionary<string, int>();

				foreach(string key in SortDictionary.SortDictInt(sortValueInt,sort_order))
				{
					if(ss == info_dict[key].monster_type)
					{
						sortValue.Add(key,int.Parse(info_dict[key].monster_number));
					}
					else
					{
						id_list.AddRange(SortDictionary.SortDictInt(sortValue,sort_order));
						sortValue =new Dictionary<string, int> ();
						sortValue.Add(key,int.Parse(info_dict[key].monster_number));
						ss = info_dict[key].monster_type;
					}
				}

				id_list.AddRange(SortDictionary.SortDictInt(sortValue,sort_order));
				return id_list;
			default:
				return null;
		}
	}
}
