using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Album scene: lists every creature the player has met, one node each with its thumbnail and name.
/// </summary>
public class AlbumController : MonoBehaviour
{
	public SelectPost _SelectPost;
	public User_DATA _User_DATA;
	public PATH_DATA _PATH_DATA;
	public LoadingAnimation _LoadingAnimation;
	public GameObject nowLoading;
	public Postrequests post;
	public RectTransform node_prefab;			// Image, child "Name" Text
	public RectTransform Content;

	private void Start()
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
		JsonData jsondata;
		try
		{
			jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
		}
		catch
		{
			yield break;
		}
		for (int i = 0; i < jsondata["album_list"].Count; i++)
		{
			string number = (string)jsondata["album_list"][i]["monster_number"];
			RectTransform node = Instantiate(node_prefab);
			node.SetParent(Content, false);
			node.name = number;
			AssetBundleCachingLoad.CallLoadSprite(node.GetComponent<Image>(), _PATH_DATA.Tex_Brirolio_Thum + number, number, 0, this);
			node.FindChild("Name").GetComponent<Text>().text = (string)jsondata["album_list"][i]["monster_name"];
		}
		nowLoading.SetActive(false);
		_LoadingAnimation.FadeOut();
	}
}
