/*
 * Runs the upgrade screen for one brirolio, which consumes other owned brirolios as resources.
 * init keeps the current status and an estimate, draws both columns and the resource slots, and
 * hands the id to the list controller; set_est_result later takes a new estimate and the chosen
 * resource ids. Upgrade starts RequestUpgrade, which posts the target, resources, cost and
 * experience, then plays the animation and removes the consumed brirolios. It also charges money,
 * re-runs init with the returned status, and copies the new stats into the detail screen and the
 * resource manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class UpgradeController : MonoBehaviour {
	[SerializeField]private PATH_DATA m_path_data;

	private string url_upgrade = "https://api.example/mybrirolio/synthesis/index";
	/// <summary>
	/// cur holds the status before upgrading; est holds the latest estimate, whose money and exp
	/// strings are what RequestUpgrade posts and charges.
	/// </summary>
	private API_Upgrade_Estimation brirolio_info_cur;
	private API_Upgrade_Estimation brirolio_info_est;

	[SerializeField]private MyBrirolioController m_o_controller;

	/// <summary>
	/// Ids of the chosen resource brirolios, used as keys into resource.my_brirolio_list; slot i
	/// shows entry i.
	/// </summary>
	public List<string> r_brirolio_list;

	[SerializeField]private ResourceManager resource;
	[SerializeField]private UpgradeListController _upgradeListController;

	[SerializeField]private Button button_resource;
	[SerializeField]private Button button_confirm;
	[SerializeField]private Text nextLv;
	[SerializeField]private Text curATK;
	[SerializeField]private Text nextATK;
	[SerializeField]private Text curDEF;
	[SerializeField]private Text nextDEF;
	[SerializeField]private Text curHP;
	[SerializeField]private Text nextHP;
	[SerializeField]private Text curSP;
	[SerializeField]private Text nextSP;
	[SerializeField]private Text curEXP;
	[SerializeField]private Text maxEXP;
	[SerializeField]private Text getExp;
	[SerializeField]private Text brirolio_type;
	[SerializeField]private Text My_text_money;
	[SerializeField]private Text text_money;
	[SerializeField]private Text text_name;
	[SerializeField]private Text text_confirm;

	[SerializeField]private Slider slideEXP;

	[SerializeField]private RectTransform node_content;
	[SerializeField]private Canvas menuCanvas;
	[SerializeField]private Canvas o_detailCanvas;
	[SerializeField]private Canvas upgradeCanvas;
	[SerializeField]private Canvas upgradeListCanvas;
	[SerializeField]private List<RectTransform> node_list;

	[SerializeField]private Image brirolio_img;
	[SerializeField]private GameObject confirm_view;
	private string brirolio_id;

	[SerializeField]private string confirm_normal;
	[SerializeField]private string confirm_rea;

	[SerializeField]private Sprite temp;

	[SerializeField]private BrirolioSort _BrirolioSort;
	[SerializeField]private SelectPost m_selectPost;

	[SerializeField]private User_DATA _User_DATA;

	[SerializeField]private DetailManager _DetailManager;

	[SerializeField]private UpgradeAnimation _UpgradeAnimation;

	/// <summary>
	/// Hides the inherited Object.name, so name in this class means the monster name kept across
	/// re-init.
	/// </summary>
	private string name;
	public void init(API_Detail_info info, string o_id)
	{
		// Both start from the same status, so the estimated column shows current values until
		// set_est_result replaces est.
		brirolio_info_cur = new API_Upgrade_Estimation ();
		brirolio_info_est = new API_Upgrade_Estimation ();
		brirolio_info_cur.brirolio_status = info;
		brirolio_info_est.brirolio_status = info;
		brirolio_id = o_id;
		// Confirm stays off until an estimate arrives that has at least one resource and an
		// affordable cost.
		button_confirm.interactable = false;
		text_name.text = info.monster_name;
		name = info.monster_name;
		AssetBundleCachingLoad.CallLoadSprite (brirolio_img, m_path_data.Tex_Brirolio_Icon + info.monster_number, "" + info.monster_number, 0, this);
		r_brirolio_list = new List<string> ();
	
		view_UpgradeDetail_cur();
		view_UpgradeDetail_est();
		view_ResourceList();
		_upgradeListController.init(brirolio_id);
	}

	private void view_UpgradeDetail_cur()
	{
		API_Detail_info info = brirolio_info_cur.brirolio_status;
		maxEXP.text = info.curLv + "/" +	info.nextExp;
		nextLv.text = info.curLv + "/" + info.maxLv;
		curATK.text = info.attack;
		curDEF.text = info.defense;
		curHP.text = info.hp;
		curEXP.text = info.curExp;
		curSP.text = info.skill_point;

		// Types 0 to 4 get a label and a color; 5 clears the label but keeps the last color; other
		// values change nothing.
		switch (info.monster_type) {
		case "0":
			brirolio_type.color = new Color(0.011764706f,0.5647059f,0.8980392f);
			brirolio_type.text = "TENOR";
			break;

		case "1":
			brirolio_type.color = new Color(0.9490196f,0.5764706f,0.07058824f);
			brirolio_type.text = "ALTO";
			break;

		case "2":
			brirolio_type.color = new Color(1f,0.2509804f,0.5058824f);
			brirolio_type.text = "SOPRANO";
			break;

		case "3":
			brirolio_type.color = new Color(0f,0.7843137f,0.3254902f);
			brirolio_type.text = "BASS";
			break;

		case "4":
			brirolio_type.color = new Color(0f,0f,0f);
			brirolio_type.text = "BOSS";
			break;
		case "5":
			brirolio_type.text = string.Empty;
			break;
		}
		// Percent of the way to the next level: curExp 30 and nextExp 120 give 25. Non-numeric
		// text makes float.Parse throw.
		slideEXP.value = (float.Parse (info.curExp) / (float.Parse (info.nextExp))) * 100;
	}

	private void view_UpgradeDetail_est()
	{
		API_Detail_info info =  brirolio_info_est.brirolio_status;
		nextLv.text = info.curLv + "/" + info.maxLv;
		nextATK.text = info.attack;
		nextDEF.text = info.defense;
		nextHP.text = info.hp;
		nextSP.text = info.skill_point;
		curEXP.text = info.curExp;
		maxEXP.text = info.nextExp;
		My_text_money.text = "" + _User_DATA.money;
		text_money.text = "-" + brirolio_info_est.money;
		getExp.text = brirolio_info_est.exp;
		slideEXP.value = (float.Parse (info.curExp) / (float.Parse (info.nextExp))) * 100;
	}

	public void set_est_result(API_Upgrade_Estimation info, List<string> r_list)
	{
		brirolio_info_est = info;
		r_brirolio_list = r_list;
		view_ResourceList();
		view_UpgradeDetail_est();
		// Cost is checked first: with money 500 and cost 600 the button is off even with resources
		// chosen; when affordable, it is on only if the list is not empty.
		if(_User_DATA.money<int.Parse(info.money))
		{
			button_confirm.interactable = false;
		}
		else if(r_list.Count!=0)
		{
			button_confirm.interactable = true;
		}else
		{
			button_confirm.interactable = false;
		}
	}

	private void view_ResourceList()
	{
		// At maximum level (compared as strings), the button that picks resources is turned off.
		if(brirolio_info_cur.brirolio_status.curLv == brirolio_info_cur.brirolio_status.maxLv)
		{
			button_resource.enabled = false;
		}
		else 
		{
			button_resource.enabled = true;
		}
		// Slots past the number of chosen resources show the placeholder sprite temp.
		for(int i=0; i<node_list.Count;i++)
		{
			Image Image = node_list [i].FindChild ("Brirolio_Image").GetComponentInChildren<Image> ();
			if (i < r_brirolio_list.Count) {
				string number = resource.my_brirolio_list [r_brirolio_list [i]].monster_number;
				Image.sprite = Resources.Load<Sprite>(m_path_data.Tex_Brirolio_Icon + number);
				AssetBundleCachingLoad.CallLoadSprite (Image, m_path_data.Tex_Brirolio_Icon + number, "" + number, 0, this);

			} else {
				Image.sprite = temp;
			}
		}
	}

	public void to_UpgradeList()
	{
		m_o_controller.nowLoading.SetActive(true);
		_upgradeListController.view(r_brirolio_list);
		upgradeCanvas.enabled = false;
		upgradeListCanvas.enabled =true;
		m_o_controller.nowLoading.SetActive(false);
	}

	public void ret_to_o_detail()
	{
		m_o_controller.setSortParent();
		upgradeCanvas.enabled = false;
		menuCanvas.enabled = true;
		o_detailCanvas.enabled = true;
	}

	public void upgrade_confirm_view()
	{
		text_confirm.text = confirm_normal;
		// Any chosen resource whose rank is not 0 switches to the second confirmation text; the
		// first match is enough.
		foreach(string r_id in r_brirolio_list)
		{
			string rank = resource.my_brirolio_list[r_id].rank;
			if(rank != "0"){
				text_confirm.text = confirm_rea;
				break;
			}
		}
		confirm_view.SetActive (true);
	}

	public void Upgrade()
	{
		prePostUpgrade();
	}

	private IEnumerator RequestUpgrade()
	{
		m_o_controller.nowLoading.SetActive (true);
		WWWForm form = new WWWForm ();
		form.AddField ("target_id", brirolio_id);
		// Resource ids are sent comma-joined, so [a, b] becomes a,b.
		form.AddField ("resource_id", string.Join (",", r_brirolio_list.ToArray ()));
		form.AddField ("money", brirolio_info_est.money);
		form.AddField ("experience", brirolio_info_est.exp);
		byte[] rawData = form.data;
		// The post runs as a nested coroutine; once it ends, its last yielded value is read as the
		// response text.
		IEnumerator post_coroutine= m_o_controller.m_postrequests.Post (rawData, url_upgrade);
		Coroutine coroutine = StartCoroutine (post_coroutine);
		yield return coroutine;
		API_Upgrade_Estimation result;
		// Any parse or cast failure just hides the loading indicator and stops, leaving the
		// selection, money and confirm view as they were.
		try
		{
			result = JsonMapper.ToObject<API_Upgrade_Estimation> ((string)post_coroutine.Current);
		}
		catch
		{
			m_o_controller.nowLoading.SetActive (false);
			yield break; 
		}

		// The animation reads each resource's monster number, so it must run before the resources
		// are removed and the list reset.
		upgrade_anime(result);

		coroutine = StartCoroutine (m_o_controller.RemoveBrirolio (r_brirolio_list));
		yield return coroutine;
		r_brirolio_list = new List<string> ();
		// Money is charged locally by the estimated cost, not by a value from the response: 1000
		// minus 300 leaves 700.
		_User_DATA.money -= int.Parse (brirolio_info_est.money);
		// The response status gets the name from the earlier init so the title stays the same.
		// init then resets both columns, the slots and the confirm button.
		result.brirolio_status.monster_name = name;
		init (result.brirolio_status, brirolio_id);
		confirm_view.SetActive (false);
		m_o_controller.nowLoading.SetActive (false);
		// New attack, defense, hp, experience, skill points and level are copied into the detail
		// data and the manager's entry, and the detail labels are redrawn, so those screens show
		// the upgrade without reloading.
		_DetailManager._API_Detail.brirolio_info.attack = result.brirolio_status.attack;
		m_o_controller.m_resourceManager.my_brirolio_list[brirolio_id].attack = result.brirolio_status.attack;

		_DetailManager._API_Detail.brirolio_info.defense = result.brirolio_status.defense;
		m_o_controller.m_resourceManager.my_brirolio_list[brirolio_id].defense = result.brirolio_status.defense;

		_DetailManager._API_Detail.brirolio_info.hp = result.brirolio_status.hp;
		m_o_controller.m_resourceManager.my_brirolio_list[brirolio_id].hp = result.brirolio_status.hp;

		_DetailManager._API_Detail.brirolio_info.curExp = result.brirolio_status.curExp;
		_DetailManager._API_Detail.brirolio_info.nextExp = result.brirolio_status.nextExp;
		_DetailManager._API_Detail.brirolio_info.skill_point = result.brirolio_status.skill_point;
		_DetailManager._API_Detail.brirolio_info.curLv = result.brirolio_status.curLv;
		m_o_controller.m_resourceManager.my_brirolio_list[brirolio_id].level = result.brirolio_status.curLv;
		_DetailManager.t_Level.text = _DetailManager._API_Detail.brirolio_info.curLv+ " / " +_DetailManager._API_Detail.brirolio_info.maxLv;
		_DetailManager.t_HP.text = _DetailManager._API_Detail.brirolio_info.hp;
		_DetailManager.t_ATK.text = _DetailManager._API_Detail.brirolio_info.attack;
		_DetailManager.t_DEF.text = _DetailManager._API_Detail.brirolio_info.defense;
		_DetailManager.t_SP.text = _DetailManager._API_Detail.brirolio_info.skill_point;
		// The same 0 to 100 percentage the detail view computes.
		_DetailManager.gauge_exp.value = float.Parse(_DetailManager._API_Detail.brirolio_info.curExp)/(float.Parse(_DetailManager._API_Detail.brirolio_info.curExp)+float.Parse(_DetailManager._API_Detail.brirolio_info.nextExp))*100;
	}

	private void upgrade_anime(API_Upgrade_Estimation result)
	{
		// Material images follow the order of r_brirolio_list; the images and next status are set
		// before the animation starts.
		List<string> materials = new List<string> ();
		for (int i =0;i<r_brirolio_list.Count; i++) {
			materials.Add (resource.my_brirolio_list [r_brirolio_list [i]].monster_number);
		}
		_UpgradeAnimation.set_material_images (materials);
		_UpgradeAnimation.nextStatusSet (result);
		_UpgradeAnimation.StartAnimation ();
	
	}

	public void Cancel_Upgrade()
	{
		// Closes the confirmation only; the chosen resources and the estimate stay.
		confirm_view.SetActive(false);
	}

	public void prePostUpgrade()
	{
		m_selectPost.last_post = 12;
		StartCoroutine(RequestUpgrade());
	}
}
