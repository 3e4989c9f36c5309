/*
 * Handles purchase callbacks from Unity IAP and confirms them with the server. A successful
 * purchase stores the product and starts a coroutine that Base64-encodes the receipt and posts it.
 * When the response parses as JSON, the amount set earlier through setNum is added to the user's
 * stones and a notice is shown. setNum must therefore be called before the purchase completes,
 * because purchase_num is read only at that point.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreController : MonoBehaviour
{
    public UnityEngine.UI.Text info;
    public GameObject infoView;

    private int purchase_num;

    [SerializeField]
    private Postrequests m_PostRequests;
    [SerializeField]
    private User_DATA user_data;
    [SerializeField]
    private SelectPost m_selectPost;

    /// <summary>
    /// Holds the last successful product for prePostPurchase.
    /// </summary>
    private Product temp;
    private string url = "https://game-api.example/user/purchase/verify_receipt";


    public void PurchaseSuccesss(Product product)
    {
        Debug.Log("definition:" + product.definition.storeSpecificId);
        Debug.Log("availableToPurchase:" + product.availableToPurchase);
        Debug.Log("receipt:" + product.receipt);
        Debug.Log("transactionID:" + product.transactionID);
        Debug.Log("localizedPrice:" + product.metadata.localizedPrice);
        Debug.Log("isoCurrencyCode:" + product.metadata.isoCurrencyCode);
        Debug.Log("localizedDescription:" + product.metadata.localizedDescription);
        Debug.Log("localizedPriceString:" + product.metadata.localizedPriceString);
        Debug.Log("localizedTitle:" + product.metadata.localizedTitle);
        temp = product;
        prePostPurchase();
    }

    public void PurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log(reason);
    }

    IEnumerator RequestUpdate_otodama(Product product)
    {
        string receipt = product.receipt;
        Debug.Log("生レシート :\n" + receipt);
        byte[] bytesToEncode = System.Text.Encoding.UTF8.GetBytes(receipt);
        Debug.Log("Encoding.UTF8.GetBytes :\n" + bytesToEncode);
        // The UTF-8 bytes of the receipt become Base64 text; for example, "ab" becomes "YWI=".
        string encodedRecept = Convert.ToBase64String(bytesToEncode);//byte64エンコード
        Debug.Log("encodedRecept = Convert.ToBase64String :\n" + encodedRecept);
        WWWForm form = new WWWForm();
        form.AddField("receipt", encodedRecept);
        var rawData = form.data;
        var post_coroutine = m_PostRequests.Post(rawData, url);
        yield return StartCoroutine(post_coroutine);

        try
        {
            // A response that does not parse leaves the stones unchanged and shows nothing.
            var json = JsonMapper.ToObject((string)post_coroutine.Current);
            user_data.stone += purchase_num;
            info.text = "オトダマを購入しました";
            infoView.SetActive(true);
        }
        catch
        {
        }
    }
    public void prePostPurchase()
    {
        m_selectPost.last_post = 14;
        StartCoroutine(RequestUpdate_otodama(temp));
    }

    /// <summary>
    /// Sets the number of stones credited by the next confirmed purchase.
    /// </summary>
    public void setNum(int num)
    {
        purchase_num = num;
    }
}
