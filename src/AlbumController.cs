using UnityEngine;

/// <summary>
/// Album scene's request for the player's collection; the retry hub sends it again (retry 21).
/// </summary>
public class AlbumController : MonoBehaviour
{
	public SelectPost _SelectPost;
	public User_DATA _User_DATA;
	public Postrequests post;

	public void prePost()
	{
		_SelectPost.last_post = 21;
		WWWForm form = new WWWForm();
		string url = "https://game-api.example/mybrirolio/album/index";
		form.AddField("user_id", _User_DATA.user_id);
		byte[] rawData = form.data;
		StartCoroutine(post.Post(rawData, url));
	}
}
