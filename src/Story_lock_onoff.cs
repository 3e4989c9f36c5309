/*
 * Unlocks story acts by user rank at start and records the progress in the saved Achievement JSON,
 * which must already exist and contain an Open_Story entry.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Story_lock_onoff : MonoBehaviour
{
	public GameObject[] lock_icons;
	public Button[] act_Buttons;
	public Image[] avaters;
	/// <summary>
	/// Ascending rank thresholds, one per act; the arrays below need at least 13 entries.
	/// </summary>
	List<int> open_rank = new List<int> { 1, 6, 11, 16, 21, 26, 31, 36, 41, 46, 51, 56, 62 };
	public User_DATA _User_DATA;
	// Use this for initialization
	void Start()
	{
		//実績のjsonファイルにアクセスしてランクを変更する
		string jsonstr = Save_Json.FileLoad("Achievement");
		JsonData jsondata = JsonMapper.ToObject(jsonstr);

		//ランクによって鍵外し
		for (int i = 0; i < 13; i++)
		{
			// Because the thresholds ascend, the stored value ends up as the number of unlocked
			// acts: rank 12 passes 1, 6 and 11 and stores "3".
			if (_User_DATA.rank >= open_rank[i])
			{
				lock_icons[i].SetActive(false);
				act_Buttons[i].enabled = true;
				avaters[i].color = new Color(1, 1, 1);
				//ロードと同時にjsonファイルの値を更新
				jsondata["Open_Story"][0]["value"] = string.Empty + (i + 1);
			}
		}
		// The file is written back even when nothing was unlocked.
		Save_Json.FileWrite("Achievement", JsonMapper.ToJson(jsondata));
	}
}
