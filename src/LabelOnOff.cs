/*
 * Shows the item label in Tune and Battle modes and hides it in Normal and Event modes, checking
 * now_selet_Mode each frame; any other mode leaves the label as it was.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using LitJson;
using System;

public class LabelOnOff : MonoBehaviour
{
    [SerializeField] MUSIC_DATA _MUSIC_DATA;

    [SerializeField] GameObject Item_Label;
    void Start()
    {
        this.ObserveEveryValueChanged(_ => _MUSIC_DATA.now_selet_Mode).Where(_ => _MUSIC_DATA.now_selet_Mode == "Tune" || _MUSIC_DATA.now_selet_Mode == "Battle").Subscribe(_ => { Item_Label.SetActive(true); } );
        this.ObserveEveryValueChanged(_ => _MUSIC_DATA.now_selet_Mode).Where(_ => _MUSIC_DATA.now_selet_Mode == "Normal" || _MUSIC_DATA.now_selet_Mode == "Event").Subscribe(_ => {  Item_Label.SetActive(false); } );
    }
}
