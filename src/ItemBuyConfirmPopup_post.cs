/*
 * Shows a purchase confirmation for a shop item and, once confirmed, posts the purchase and
 * updates local state. Onclick stores the item's id, count and cost, and chooses the buttons and
 * text by comparing the cost with the user's stones. post_make sends those stored values, and only
 * a response that parses as JSON leads to set_parametor, which deducts the cost locally and
 * re-requests the item index. Onclick must run before post_make, because the form is built from
 * its stored fields.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ItemBuyConfirmPopup_post : MonoBehaviour
{
    [SerializeField]
    private User_DATA _User_DATA;
    [SerializeField]
    private GameObject nowLoading;
    [SerializeField]
    private Postrequests post;
    [SerializeField]
    private SelectPost _SelectPost;
    [SerializeField]
    private Popups ItemBuyConfirm;
    [SerializeField]
    private Text ConfirmText;
    [SerializeField]
    private GameObject[] Buttons;
    [SerializeField]
    private User_itemIndex_post _User_itemIndex_post;

    private string item_id;
    private string item_num;
    private string item_cost;
    /// <summary>
    /// cost must parse as an integer. A cost equal to the stones held counts as affordable: with
    /// 100 stones, a cost of 100 shows the confirm buttons.
    /// </summary>
    public void Onclick(string id, string name, string cost, string num)
    {
        //所持オトダマと価格の比較
        if (int.Parse(cost) > _User_DATA.stone)
        {
            // Buttons[0] on its own serves the notice states; Buttons[1] and Buttons[2] together
            // serve the confirm state.
            Buttons[0].SetActive(true);
            Buttons[1].SetActive(false);
            Buttons[2].SetActive(false);
            ConfirmText.text = "オトダマが不足しています。\nショップでオトダマを購入してください。";
        }
        else
        {
            Buttons[0].SetActive(false);
            Buttons[1].SetActive(true);
            Buttons[2].SetActive(true);
            ConfirmText.text = "オトダマ" + cost + "個で\n" + name + "×" + num + "を購入します。";
        }

        item_id = id;
        item_num = num;
        item_cost = cost;
        //ポップアップ表示
        ItemBuyConfirm.Open();
    }

    public void post_make()
    {
        WWWForm form = new WWWForm();
        _SelectPost.last_post = 39;
        string url = "https://game-api.example/shop/purchase/index";
        form.AddField("item_id", item_id);
        form.AddField("item_num", item_num);
        form.AddField("cost", item_cost);
        Debug.LogFormat("{0}:{1}:{2}", item_id, item_num, item_cost);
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
            // The parsed value is discarded; parsing only decides whether the request counts as a
            // success.
            JsonData jsondata = JsonMapper.ToObject((string)Post_Corutine.Current);
        }
        catch
        {
            // On failure the popup is left as it is and no stones are deducted.
            nowLoading.SetActive(false);
            yield break;
        }
        yield return new WaitForSeconds(0.3f);
        nowLoading.SetActive(false);
        set_parametor();
    }

    private void set_parametor()
    {
        Buttons[0].SetActive(true);
        Buttons[1].SetActive(false);
        Buttons[2].SetActive(false);
        ConfirmText.text = "アイテムを購入しました。";
        ItemBuyConfirm.OtherOpen();
        // The local stone count is reduced by the stored cost rather than refreshed from the
        // response.
        _User_DATA.stone -= int.Parse(item_cost);
        _User_itemIndex_post.post_make();
    }
}
