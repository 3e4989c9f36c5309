/*
 * Lets the user pick a starting character from a scroll view and registers the choice through a
 * chain of server requests. Update compares the view's current index with org_id and calls
 * ChangeData on each change, which refreshes the texts, sprite, type label and the highlight of
 * four tab nodes. Submit saves the icon choice locally and starts the chain: the get request
 * returns a monster_id, the detail request stores that character's data in the saved organization
 * file, and the partner request starts the login bonus check on success. Each step starts the next
 * only when its response parses.
 */
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class SelectBrirolio : MonoBehaviour
{
	[SerializeField]
	private Sprite[] brirolio_sprite;
	[SerializeField]
	private string[] flavor_list;
	[SerializeField]
	private string[] name_list;
	[SerializeField]
	private Text flavor;
	[SerializeField]
	private Image brirolio_image;
	[SerializeField]
	private Text brirolio_name;
	[SerializeField]
	private ChangeScenes m_changeScene;
	[SerializeField]
	private Postrequests m_postRequests;
	[SerializeField]
	private GameObject m_nowloading;
	
	[SerializeField]
	private SelectPost m_selectPost;

	[SerializeField]
	private TitleController m_titleControlelr;

	public User_DATA _User_DATA;
	public PATH_DATA _PATH_DATA;
	string url_get = "https://game-api.example/myrecipe/tutorial/index";
	private string url_detail = "https://game-api.example/mybrirolio/detail/index";
	private string monster_id;
	public string m_brirolio_name;


	public FixedScrollRect _Brirolio_view_Mask;

	int brirolio_number;
	/// <summary>
	/// Starts at -1 so the first Update always applies the current index.
	/// </summary>
	public int org_id = -1;
	public GameObject[] OrgNode;
	public Text Brirolio_type;

	void Update()
	{
		if(org_id != _Brirolio_view_Mask.crrent_world){
			ChangeData(_Brirolio_view_Mask.crrent_world);
		}
	}

	void ChangeData(int curIndex)
	{
		org_id = curIndex;

		// curIndex indexes flavor_list, brirolio_sprite and name_list, so each array needs an
		// entry for every scroll position.
		flavor.text = flavor_list[curIndex];
		brirolio_image.sprite = brirolio_sprite[curIndex];
		brirolio_name.text = name_list[curIndex];
		m_brirolio_name = name_list[curIndex];
		// Index 0 maps to number 5 and index 4 to number 9.
		brirolio_number = curIndex + 5;//1~5はまだで来てない
		switch (curIndex)
		{
			case 3:
				Brirolio_type.color = new Color(3f / 255f, 144f / 255f, 229f / 255f);
				Brirolio_type.text = "TENOR";
				break;
			case 1:
				Brirolio_type.color = new Color(242f / 255f, 147f / 255f, 18f / 255f);
				Brirolio_type.text = "ALTO";
				break;
			case 0:
				Brirolio_type.color = new Color(255f / 255f, 64f / 255f, 129f / 255f);
				Brirolio_type.text = "SOPRANO";
				break;
			case 2:
				Brirolio_type.color = new Color(0f, 200f / 255f, 83f / 255f);
				Brirolio_type.text = "BASS";
				break;
			// Case 4 clears the label text but keeps the previous color.
			case 4:
				Brirolio_type.text = string.Empty;
				break;
		}

		//タブの編成員に反映
		for (int i = 0; i < 4; i++)
		{
			Image node_brirolio = OrgNode[i].transform.FindChild("Avater").GetComponent<Image>() as Image;
			Image node_frame = OrgNode[i].transform.FindChild("frame").GetComponent<Image>() as Image;
			// Only the selected node is scaled to 1.2 and drawn fully bright; with curIndex 4, all
			// four nodes are dimmed.
			if (i == org_id)
			{
				OrgNode[i].transform.localScale = new Vector3(1.2f, 1.2f, 1);
				node_brirolio.color = new Color(1, 1, 1, 1);
				node_frame.color = new Color(1, 1, 1, 1);
			}
			else
			{
				OrgNode[i].transform.localScale = new Vector3(1, 1, 1);
				node_brirolio.color = new Color(0.9f, 0.9f, 0.9f, 1);
				node_frame.color = new Color(204f / 255f, 204f / 255f, 204f / 255f, 1);
			}
		}
	}

	//遷移ボタン
	public void Submit()
	{
		prepostGetBrirolio();
	}

	public void prepostGetBrirolio()
	{
		m_selectPost.last_post = 24;
		// The coroutine keeps running while the icon data below is written at once, so the local
		// file changes even if the request later fails.
		StartCoroutine(RequestGetBrirolio());
		//User_Detaの値更新
		_User_DATA.User_Icon_Brirolio_Number = brirolio_number.ToString();
		_User_DATA.User_Icon_Frame_name = "sprite_frame_0";

		// The User_icon file must already exist and parse, since its fields are overwritten in
		// place.
		string jsonstr = Save_Json.FileLoad("User_icon");
		JsonData jsondata = JsonMapper.ToObject(jsonstr);
		jsondata["image"] = _User_DATA.User_Icon_Brirolio_Number;
		jsondata["icon"] = _User_DATA.User_Icon_Brirolio_Number;
		jsondata["frame"] = _User_DATA.User_Icon_Frame_name;
		Save_Json.FileWrite("User_icon", JsonMapper.ToJson(jsondata));
	}



	public void prepostGetDetail()
	{
		m_selectPost.last_post = 25;
		StartCoroutine(RequestGetDetail());
	}

	public void prepostpartoner()
	{
		m_selectPost.last_post = 31;
		WWWForm form = new WWWForm();
		string url = "https://game-api.example/mybrirolio/detail/partner";
		form.AddField("monster_id", monster_id);
		var rawData = form.data;
		StartCoroutine(StartPost(rawData, url));
	}

	private IEnumerator StartPost(byte[] rawData, string url)
	{
		var Post_Corutine = m_postRequests.Post(rawData, url);
		yield return StartCoroutine(Post_Corutine);

		try
		{
			// Parsing only checks for a valid response; a failure ends the chain without the login
			// bonus check.
			JsonData jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
		}
		catch
		{   //ここまで来たらエラー
			yield break;
		}

		//お知らせ通知
		StartCoroutine(m_titleControlelr.CheckLoginBonus());
	}

	IEnumerator RequestGetDetail()
	{
		WWWForm form = new WWWForm();
		form.AddField("monster_id", monster_id);
		var rawData = form.data;
		var post_coroutine = m_postRequests.Post(rawData, url_detail);
		yield return StartCoroutine(post_coroutine);
		API_Detail info;
		try
		{
			info = JsonMapper.ToObject<API_Detail>((string)post_coroutine.Current);
		}
		catch
		{
			yield break;
		}
		//並べて保存
		//保存済み編成情報の取得
		string jsontext = Save_Json.FileLoad("Brirolio_organization_" + _User_DATA.user_id);
		// The saved organization for this user must exist. Slot 0 of brirolio_list is replaced,
		// and the detail is added under monster_id.
		Organization data = JsonMapper.ToObject<Organization>(jsontext);
		//編成を上書き
		data.brirolio_list[0] = monster_id;
		data.organization.Add(monster_id, info);
		Save_Json.FileWrite("Brirolio_organization_" + _User_DATA.user_id, JsonMapper.ToJson(data));
		prepostpartoner();
	}

	IEnumerator RequestGetBrirolio()
	{
		m_nowloading.SetActive(true);

		WWWForm form = new WWWForm();
		form.AddField("monster_number", brirolio_number.ToString());
		var rawData = form.data;
		var post_coroutine = m_postRequests.Post(rawData, url_get);
		yield return StartCoroutine(post_coroutine);
		try
		{
			JsonData json = JsonMapper.ToObject((string)post_coroutine.Current);
			monster_id = (string)json["monster_id"];
			
		}
		catch
		{
			// On failure the loading view is hidden; on success it stays visible through the later
			// requests.
			m_nowloading.SetActive(false);
			yield break;
		}

		
		prepostGetDetail();
	}

	//アニメーション終了後にシーン遷移
	void ChangeScene()
	{
		//Loadingを消す
		m_nowloading.SetActive(false);
		//存在するシーンならば処理する
		m_changeScene.ChangeScene("Menu");
	}
}
