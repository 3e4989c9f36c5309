/*
 * Shows a random speech line from a JSON resource in a balloon, picked from a list keyed by time
 * of day. A one-second counter drives the cycle. After about four seconds the balloon is cleared;
 * at 20 a new line appears and the counter restarts. Onclick does the same on demand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using UniRx;


public class RoomReaction : MonoBehaviour
{
    public Text Serif;
    public Image balloon;
    string key = "serif";
    JsonData json;
    float time;

    void Start()
    {
        TextAsset _textAsset =  Resources.Load("Database/roomserif") as TextAsset;
        json = JsonMapper.ToObject(_textAsset.text);

        // This runs before the hour filters subscribe, so the first line always comes from the
        // "serif" list.
        Onclick();

        Observable.Interval(TimeSpan.FromSeconds(1))
        .Subscribe(x => { time++;}).AddTo(this);

        this.ObserveEveryValueChanged(_ => time)
         .Where(_ => time >= 20)
         .Subscribe(x => { Onclick(); });

        Observable.Interval(TimeSpan.FromSeconds(1))
        .Where(_ => time > 3)
        .Subscribe(_ => { textOff();}).AddTo(this);

        // At hours 0, 6, 12, 17 and 20 no filter passes, so key keeps its previous value, which
        // stays "serif" until a later hour matches.
        this.ObserveEveryValueChanged(_ => DateTime.Now.Hour)
         .Where(_ => DateTime.Now.Hour > 6 && DateTime.Now.Hour < 12)
         .Subscribe(_ => { key = "morning"; });

         this.ObserveEveryValueChanged(_ => DateTime.Now.Hour)
         .Where(_ => DateTime.Now.Hour > 12 && DateTime.Now.Hour < 17)
         .Subscribe(_ => { key = "noontime"; });

         this.ObserveEveryValueChanged(_ => DateTime.Now.Hour)
         .Where(_ => DateTime.Now.Hour > 17 && DateTime.Now.Hour < 20)
         .Subscribe(_ => { key = "evening"; });

         this.ObserveEveryValueChanged(_ => DateTime.Now.Hour)
         .Where(_ => DateTime.Now.Hour > 20 && DateTime.Now.Hour < 24)
         .Subscribe(_ => { key = "night"; });

         this.ObserveEveryValueChanged(_ => DateTime.Now.Hour)
         .Where(_ => DateTime.Now.Hour > 0 && DateTime.Now.Hour < 6)
         .Subscribe(_ => { key = "midnight"; });
    }

    public void Onclick()
    {
        // Random.Range with int bounds excludes the upper bound, so every index of the list can be
        // picked.
        StartCoroutine(text((string)json[key][UnityEngine.Random.Range(0, json[key].Count)]));
        time=0;
    }

    IEnumerator text(string serif)
    {
        balloon.fillAmount = 0;
        Serif.text = string.Empty;

        // The balloon fills in ten steps of 0.1, one per frame, before the text is set.
        for (int i = 0; i < 10; i++)
        {
            balloon.fillAmount += 0.1f;
            yield return 0;
        }

        Serif.text = serif;
    }

    void textOff()
    {
        try
        {
            balloon.fillAmount = 0;
            Serif.text = string.Empty;
        }
        catch
        {

        }

    }

}
