/*
 * Keeps item counts, expiry texts, button states and the ad countdown label in step with shared
 * data. UniRx checks ITEM_DATA.stock and User_DATA.leamingTime every frame; a change in stock
 * triggers a full recount, and a change in leamingTime reformats the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
public class ItemStock : MonoBehaviour
{
  [SerializeField] ITEM_DATA _ITEM_DATA;
  [SerializeField] User_DATA _User_DATA;
  [SerializeField] Text periodHarfItemNum;
  [SerializeField] Text periodHarfItemDedline;
  [SerializeField] Text periodAllItemNum;
  [SerializeField] Text periodAllItemDedline;
  [SerializeField] Text NonperiodAllItemNum;
  [SerializeField] Button periodHarfItemButton;
  [SerializeField] Button periodAllItemButton;
  [SerializeField] Button NonperiodAllItemButton;
  [SerializeField] Button ItemShopButton;
  [SerializeField] Button AdButton;
  [SerializeField] Text Adtime;

  void Start()
  {
    this.ObserveEveryValueChanged(_ => _ITEM_DATA.stock)
    .Subscribe(_ =>
    {

      Num_DedlineUpdate();
    });
    this.ObserveEveryValueChanged(_ => _User_DATA.leamingTime)
    .Subscribe(_ =>
    {
      AdtimeText(_User_DATA.leamingTime);
    });
  }
  void Num_DedlineUpdate()
  {
    string tmp = string.Empty;
    int tmpA = 0, tmpB = 0, tmpD = 0;
    // tmp holds the previous entry's id, so expiry text is written only when the id changes, from
    // the first entry of each run.
    foreach (int index in _ITEM_DATA.index)
    {
      if (tmp != _ITEM_DATA.item_id[index])
      {
        tmp = _ITEM_DATA.item_id[index];
        switch (tmp)
        {
          case "11":
            // Drops the first five characters of the stored expiry string and keeps the next
            // eleven.
            periodHarfItemDedline.text = _ITEM_DATA.expire_date[index].Substring(5, 11);
            break;
          case "12":
            periodAllItemDedline.text = _ITEM_DATA.expire_date[index].Substring(5, 11);
            break;
        }

      }
      switch (tmp)
      {
        case "11":
          tmpA += _ITEM_DATA.stock[index];
          break;
        case "12":
          tmpB += _ITEM_DATA.stock[index];
          break;
        case "13":
          tmpD += _ITEM_DATA.stock[index];
          break;

      }
    }
    // With an empty index all counts stay 0, both period buttons are disabled and the shop button
    // is shown, while the expiry texts keep their old values.
    periodHarfItemNum.text = string.Empty + tmpA;
    if (tmpA == 0)
    {
      periodHarfItemButton.interactable = false;
    }
    else
    {
      periodHarfItemButton.interactable = true;
    }
    periodAllItemNum.text = string.Empty + tmpB;
    if (tmpB == 0)
    {
      periodAllItemButton.interactable = false;
    }
    else
    {
      periodAllItemButton.interactable = true;
    }
    NonperiodAllItemNum.text = string.Empty + tmpD;
    if (tmpD == 0)
    {
      ItemShopButton.gameObject.SetActive(true);
    }
    else
    {
      ItemShopButton.gameObject.SetActive(false);
    }

  }

  void AdtimeText(int time)
  {
    int tmpA;
    int tmpB;
    int tmpC;

    // Splits seconds into parts: 3725 leaves 5 s, then 62 min leaves 2, then 1 h, so it is shown
    // as 01:02:05. Hours wrap at 24.
    tmpC = time % 60;
    time -= tmpC;
    time /= 60;
    tmpB = time % 60;
    time -= tmpB;
    time /= 60;
    tmpA = time % 24;

    Adtime.text = string.Format("{0:00}", tmpA) + ":" + string.Format("{0:00}", tmpB) + ":" + string.Format("{0:00}", tmpC);
      // time holds total hours before the wrap, so only an input of 0 shows dashes, while 86400
      // shows 00:00:00.
      if (time == 0 && tmpB == 0 && tmpC == 0)
      {
        Adtime.text = "--:--:--";
      }
  }
}
