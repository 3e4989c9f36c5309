/*
 * Animates the Items carousel toward MUSIC_DATA.counter. A separate index steps 0.1 toward the
 * counter, and every change of index repositions and rescales each item from three animation
 * curves.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using TouchScript.Gestures;
using System.Linq;
using UnityEngine.UI;

public class ItemScroll : MonoBehaviour {

	[SerializeField]
	private MUSIC_DATA _MUSIC_DATA;

	[SerializeField]
	private GameObject[] Items;
	[SerializeField]
	private AnimationCurve _ScaleCurve;
	[SerializeField]
	private AnimationCurve _PositionXCurve;
	[SerializeField]
	private AnimationCurve _PositionYCurve;

	private float index;
	private float scaring_index;
	private int musicID;
	private float[] index_list = {0,1,2,3,4,5};
	private float[] index_posY = {150,200,200,150};
	// Use this for initialization
	void Start () {
		this.ObserveEveryValueChanged(_ => _MUSIC_DATA.counter)
		.Subscribe(_ => {
			SetMusic();
		});

		// Each step changes the watched difference, so the observer fires again the next frame.
		// This moves index 0.1 per frame until it is within about 0.1 of counter.
		this.ObserveEveryValueChanged(_ => Mathf.Abs(_MUSIC_DATA.counter-index))
		.Where(_ => Mathf.Abs(_MUSIC_DATA.counter-index) > 0.1f)
		.Subscribe(_ => {
			if(_MUSIC_DATA.counter > index){
				index += 0.1f;
			}else{
				index -= 0.1f;
			}
		});

		this.ObserveEveryValueChanged(_ => index)
		.Subscribe(_ =>{
			ItemScaleAndPos();

		});
		
	}

	private void SetMusic(){
			musicID = _MUSIC_DATA.counter % 10;
		for(var i = -2;i < 3;i++){
			if(_MUSIC_DATA.counter + i < 0){
				continue;
			}
		}
	}
	private void ItemScaleAndPos(){
		// Item i samples the curves at index/5 + i/4. With index 2, item 1 samples 0.65, giving x
		// = 300*curveX and y = 350 - 800*curveY.
		scaring_index = index / 5;
		for(var i = 0;i < Items.Length;i++){
			Items[i].transform.localPosition = 
				new Vector3(300f*_PositionXCurve.Evaluate(scaring_index+i*((float)1f/4f)),350f-800f*_PositionYCurve.Evaluate(scaring_index+i*((float)1/4F)));
			Items[i].transform.localScale = 
				new Vector3(_ScaleCurve.Evaluate(scaring_index+i*((float)1/4F)) , _ScaleCurve.Evaluate(scaring_index+i*((float)1/4F)));
		}
	}

}
