/*
 * Requests the player's album on Start or on prePost and shows the loading object during the post.
 * It then rebuilds the Content list from the reply's album_list. Each entry becomes an
 * Album_prefab copy named by its monster number, with its name text filled in and its thumbnail
 * sprite loaded asynchronously from a bundle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;

/// <summary>
/// Album scene: requests the player's collection and shows one node per species; the retry hub sends it again (retry 21).
/// </summary>
public class AlbumController : MonoBehaviour
{
	public SelectPost _SelectPost;
	public User_DATA _User_DATA;
	public Postrequests post;
	public PATH_DATA _PATH_DATA;
	public GameObject nowLoading;
	public GameObject Content;
	public GameObject Album_prefab;

	void Start()
	{
		prePost();
	}

	public void prePost()
	{
		_SelectPost.last_post = 21;
		WWWForm form = new WWWForm();
		string url = "https://game-api.example/mybrirolio/album/index";
		form.AddField("user_id", _User_DATA.user_id);
		byte[] rawData = form.data;
		StartCoroutine(StartPost(rawData, url));
	}

	IEnumerator StartPost(byte[] rawData, string url)
	{
		nowLoading.SetActive(true);
		IEnumerator Post_Corutine = post.Post(rawData, url);
		yield return StartCoroutine(Post_Corutine);

		// If the reply is not JSON, the loading object is hidden and the existing nodes are kept.
		JsonData jsondata = new JsonData();
		try
		{
			jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
		}
		catch
		{
			nowLoading.SetActive(false);
			yield break;
		}
		make_nodes(jsondata["album_list"]);
		nowLoading.SetActive(false);
	}

	void make_nodes(JsonData album_list)
	{
		// Old nodes are destroyed first, so a resend replaces the list instead of adding to it.
		foreach (Transform chiled_transform in Content.transform)
		{
			Destroy(chiled_transform.gameObject);
		}
		for (int i = 0; i < album_list.Count; i++)
		{
			// The same number names the node, names the sprite asset inside the bundle and ends
			// the bundle's URL.
			string number = (string)album_list[i]["monster_number"];
			var node = (GameObject)Instantiate(Album_prefab, transform.position, Quaternion.identity);
			node.name = number;
			Image brirolio_img = node.transform.FindChild("Image").GetComponent<Image>();
			AssetBundleCachingLoad.CallLoadSprite(brirolio_img, _PATH_DATA.Tex_Brirolio_Thum + number, number, 0, this);
			node.transform.FindChild("Name").GetComponent<Text>().text = (string)album_list[i]["monster_name"];
			// Passing false keeps the prefab's local layout under Content.
			node.transform.SetParent(Content.transform, false);
		}
	}
}
