/*
 * Loads the current user's saved team and draws each slot's frame, thumbnail and level, then lets
 * the player change the unit in a slot. Onclick records the slot and passes the slot's current id
 * to get_brirolio_list_post, which lists the candidates, and the NodeID on the chosen candidate
 * calls set_organization. Choosing the slot's own unit empties that slot. Any other unit is
 * fetched from the server and written in only after its detail parses. save writes data back under
 * the same per-user file name that Start reads.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Select_organization : MonoBehaviour {
	public PATH_DATA _PATH_DATA;
	public User_DATA _User_DATA;
	private Sprite[] Icon_Frame;
	public GameObject OrganizationView;
	public GameObject OrganizationListView;
	public Image[] Avater;
	public Image[] Frame;
	public Text[] Level;
	public SelectPost _SelectPost;
	public GameObject nowLoading;
	public Postrequests post;
	public get_brirolio_list_post _get_brirolio_list_post;
	public Organization data;
	/// <summary>
	/// Index into data.brirolio_list of the slot being edited; Onclick sets it, and
	/// set_organization, set_parametor and the list screen read it.
	/// </summary>
	public int org_id;
	public string now_monster_id;
	private void Start()
	{
		string jsonString = Save_Json.FileLoad("Brirolio_organization_" + _User_DATA.user_id);
		data = JsonMapper.ToObject<Organization>(jsonString);
		set_data();
	}

	private void set_data()
	{
		Icon_Frame = Resources.LoadAll<Sprite>(_PATH_DATA.Tex_Frame_Rearity);
		int i = 0;
		// A slot's position in brirolio_list matches the index in Frame, Avater and Level, so these
		// arrays must be at least as long as the list.
		foreach (string brirolio_id in data.brirolio_list)
		{
			var str = brirolio_id;
			if (str != null)
			{
				Frame[i].sprite = System.Array.Find(Icon_Frame, sprite => sprite.name.Equals("sprite_frame_" + data.organization[str].brirolio_info.rank));
				AssetBundleCachingLoad.CallLoadSprite(Avater[i], _PATH_DATA.Tex_Brirolio_Thum + data.organization[str].brirolio_info.monster_number, data.organization[str].brirolio_info.monster_number, 0, this);

				Level[i].text = data.organization[str].brirolio_info.curLv;
			}
			else
			{
				// Empty slots use the frame sprite named with 3 and a shared placeholder image.
				Frame[i].sprite = System.Array.Find(Icon_Frame, sprite => sprite.name.Equals("sprite_frame_" + 3));
				Avater[i].sprite = Resources.Load<Sprite>("Texture/image/AllSceane/null");
				Level[i].text = "-";
			}
			i++;
		}
	}

	public void Onclick(int id)
	{
		org_id = id;
		OrganizationView.SetActive(false);
		OrganizationListView.SetActive(true);
		_get_brirolio_list_post.set_parametor(data.brirolio_list[org_id]);
	}
	public void set_organization(string monster_id)
	{
		now_monster_id = monster_id;
		// Choosing the unit already in the slot counts as removal, and the slot is cleared only
		// while another slot stays filled, so this path never empties the last filled slot.
		if (data.brirolio_list[org_id] == monster_id)
		{
			if (data.brirolio_list.FindAll(a => a != null).Count > 1)
			{
				data.brirolio_list[org_id] = null;
				data.organization.Remove(monster_id);
			}
			set_data();
			OrganizationView.SetActive(true);
			OrganizationListView.SetActive(false);
		}
		else
		{
			post_make();
		}
	}
	public void post_make()
	{
		_SelectPost.last_post = 36;
		WWWForm form = new WWWForm();
		string url = "https://game-api.example/myunits/detail/index";
		form.AddField("monster_id", now_monster_id);
		byte[] rawData = form.data;
		StartCoroutine(StartPost(rawData, url));
	}
	private IEnumerator StartPost(byte[] rawData, string url)
	{
		nowLoading.SetActive(true);
		System.Collections.IEnumerator Post_Corutine = post.Post(rawData, url);
		// Waits for the request to finish, then reads the response text from the enumerator's
		// Current, which is the last value Post yielded.
		yield return StartCoroutine(Post_Corutine);
		API_Detail jsondata;
		try
		{
			jsondata = JsonMapper.ToObject<API_Detail>(Post_Corutine.Current as string);
		}
		catch
		{
			// On a parse failure the loading overlay is hidden and the slot keeps its old unit.
			nowLoading.SetActive(false);
			yield break;
		}
		set_parametor(jsondata);
		nowLoading.SetActive(false);
	}
	private void set_parametor(API_Detail jsondata)
	{
		OrganizationView.SetActive(true);
		OrganizationListView.SetActive(false);
		// The slot is written only after the detail arrives, so organization always has an entry
		// for every id in brirolio_list.
		data.brirolio_list[org_id] = now_monster_id;
		data.organization[now_monster_id] = jsondata;
		set_data();

	}

	public void save()
	{
		Debug.Log(JsonMapper.ToJson(data));
		Save_Json.FileWrite("Brirolio_organization_" + _User_DATA.user_id, JsonMapper.ToJson(data));
	}
}
