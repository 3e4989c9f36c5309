/*
 * Requests the shop item list for the current user when the object starts, and keeps the parsed
 * result in the public jsondata field. The loading view is shown during the request. On success
 * the view is hidden and the loading animation fades out; a response that fails to parse only
 * hides the view.
 */
using System.Collections;
using LitJson;
using UnityEngine;

public class Store_getItemList_Post : MonoBehaviour
{
    [SerializeField]
    private User_DATA _User_DATA;
    [SerializeField]
    private GameObject nowLoading;
    [SerializeField]
    private LoadingAnimation _LoadingAnimation;
    [SerializeField]
    private Postrequests post;
    [SerializeField]
    private SelectPost _SelectPost;
    public Item_list jsondata;

    // Use this for initialization
    private void Start()
    {
        //アイテム入荷処理
        post_make();
    }

    public void post_make()
    {
        WWWForm form = new WWWForm();
        _SelectPost.last_post = 38;
        string url = "https://game-api.example/shop/item_list/index";
        form.AddField("user_id", _User_DATA.user_id);
        var rawData = form.data;
        StartCoroutine(StartPost(rawData, url));
    }

    private IEnumerator StartPost(byte[] rawData, string url)
    {
        nowLoading.SetActive(true);

        var Post_Corutine = post.Post(rawData, url);
        yield return StartCoroutine(Post_Corutine);

        try
        {
            // A failed parse leaves jsondata holding its previous value for any code that reads
            // it.
            jsondata = JsonMapper.ToObject<Item_list>((string)Post_Corutine.Current);
        }
        catch
        {
            nowLoading.SetActive(false);
            yield break;
        }
        nowLoading.SetActive(false);
        _LoadingAnimation.FadeOut();
    }
}
