/*
 * Keeps a Text showing the user's stone count, polling the value every frame through UniRx and
 * rewriting the text whenever it changes.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Store_UserotodamaNum : MonoBehaviour
{
    [SerializeField]
    private Text OtodamaNum;
    [SerializeField]
    private User_DATA _User_DATA;

    private void Start()
    {
        this.ObserveEveryValueChanged(_ => _User_DATA.stone)
        .Subscribe(_ =>
        {
            OtodamaNum.text = string.Empty + _User_DATA.stone;
        });
    }
}
