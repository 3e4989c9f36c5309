/*
 * Displays one shop item's name, owned count, price and effect, and forwards its click to the
 * purchase popup. The public string fields are filled from outside. Start sets up UniRx observers
 * that poll values every frame and rewrite the matching Text when a value changes, so the labels
 * follow later assignments without explicit refresh calls.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ItemParametor : MonoBehaviour
{
    [NonSerialized]
    public string item_id;
    [NonSerialized]
    public string item_name;
    [NonSerialized]
    public string type;
    [NonSerialized]
    public string item_num;
    [NonSerialized]
    public string cost;
    [NonSerialized]
    public string effect;
    [SerializeField]
    private ITEM_DATA _ITEM_DATA;
    [SerializeField]
    private Text ItemName;
    [SerializeField]
    private Text ItemNum;
    [SerializeField]
    private Text Price;
    [SerializeField]
    private Text ItenEffect;
    [SerializeField]
    private ItemBuyConfirmPopup_post _ItemBuyConfirmPopup_post;
    public void Start()
    {
        // The name is shown only once both item_name and item_num are set.
        this.ObserveEveryValueChanged(_ => item_name).Where(_ => item_num != null && item_name != null)
        .Subscribe(_ =>
        {
            ItemName.text = item_name;
        });

        // Fires when stock changes, but the count is recomputed only for items listed in
        // InboxItems.
        this.ObserveEveryValueChanged(_ => _ITEM_DATA.stock)
        .Where(_ => _ITEM_DATA.InboxItems.Contains(item_id))
        .Subscribe(_ =>
        {
            displayItemnum(item_id);
        });

        this.ObserveEveryValueChanged(_ => cost)
        .Subscribe(_ =>
        {
            Price.text = "×" + cost;
        });

        this.ObserveEveryValueChanged(_ => effect)
        .Subscribe(_ =>
        {
            ItenEffect.text = effect;
        });
    }

    /// <summary>
    /// Sums stock over all entries whose item_id matches, so entries holding 3 and 2 show a total
    /// of 5.
    /// </summary>
    private void displayItemnum(string item_id)
    {
        int total = 0;
        foreach (var i in _ITEM_DATA.index)
        {
            if (_ITEM_DATA.item_id[i] == item_id)
            {
                total += _ITEM_DATA.stock[i];
            }
        }
        ItemNum.text = "所持数：　" + total;
    }

    public void Onclick()
    {
        _ItemBuyConfirmPopup_post.Onclick(item_id, item_name, cost, item_num);
    }
}
