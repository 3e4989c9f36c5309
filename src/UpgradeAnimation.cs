using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Upgrade effect overlay: shows the consumed materials and the status before, then after, the
/// upgrade, and closes itself.
/// </summary>
public class UpgradeAnimation : MonoBehaviour {

	[SerializeField]private PATH_DATA m_path_data;
	[SerializeField]private GameObject animation_view;
	[SerializeField]private Image[] material_images;
	[SerializeField]private Text t_Level;
	[SerializeField]private Text t_ATK;
	[SerializeField]private Text t_DEF;
	[SerializeField]private Text t_HP;
	[SerializeField]private Text t_SP;
	[SerializeField]private float wait_time = 1f;

	private API_Detail_info cur_status;
	private API_Detail_info next_status;

	public void currntStatusSet(API_Detail_info before)
	{
		cur_status = before;
	}

	public void nextStatusSet(API_Upgrade_Estimation after)
	{
		next_status = after.brirolio_status;
	}

	public void set_material_images(List<string> numbers)
	{
		for (int i = 0; i < material_images.Length; i++)
		{
			material_images[i].enabled = i < numbers.Count;
			if (i < numbers.Count)
			{
				AssetBundleCachingLoad.CallLoadSprite(material_images[i], m_path_data.Tex_Brirolio_Icon + numbers[i], numbers[i], 0, this);
			}
		}
	}

	/// <summary>
	/// The "after" status becomes the "before" of the next upgrade, as the detail is not reloaded.
	/// </summary>
	public void StartAnimation()
	{
		StartCoroutine(Animation(cur_status, next_status));
		cur_status = next_status;
	}

	private IEnumerator Animation(API_Detail_info before, API_Detail_info after)
	{
		animation_view.SetActive(true);
		set_status(before);
		yield return new WaitForSeconds(wait_time);
		set_status(after);
		yield return new WaitForSeconds(wait_time);
		animation_view.SetActive(false);
	}

	private void set_status(API_Detail_info info)
	{
		t_Level.text = "Lv " + info.curLv;
		t_ATK.text = info.attack;
		t_DEF.text = info.defense;
		t_HP.text = info.hp;
		t_SP.text = info.skill_point;
	}
}
