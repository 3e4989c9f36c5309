/*
 * Turns each mouse press and release left of x = 1104 pixels into a click or a left, right, up or
 * down swipe, and steps MUSIC_DATA.counter on vertical swipes.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.InternalUtil;
using UniRx.Operators;
using UnityEngine.UI;
using UniRx.Triggers;
using TouchScript.Gestures;
using TouchScript.Gestures.TransformGestures;
using GameCanvasNamespace;

public class FrickEvent : MonoBehaviour {

	[SerializeField]
	private MUSIC_DATA _MUSIC_DATA;

	// Use this for initialization
	void Start() {
		IObservable<Vector3> begin =
		this.UpdateAsObservable()
			.Where(_ => Input.GetMouseButtonDown(0))
			.Where(_ => Input.mousePosition.x < 1104)
			.Select(_ => Input.mousePosition);

		// This stream is subscribed afresh for each press, so only the first release within one
		// second of that press counts.
		IObservable<Vector3> end =  
		this.UpdateAsObservable()
			.TakeUntil(Observable.Timer(TimeSpan.FromSeconds(1)))
			.Where(_ => Input.GetMouseButtonUp(0))
			.Where(_ => Input.mousePosition.x < 1104)
			.Select(_ => Input.mousePosition)
			.Take(1);

		// The vector is start minus end, so positive x means the pointer moved left and positive y
		// means it moved down; anything under 50 pixels is a click.
		begin.SelectMany(startPos => end.Select(endPos => startPos - endPos))
		.Subscribe(v => {
			if(v.magnitude < 50)
				Debug.Log("Click");
			else if(Math.Abs(v.x) > Mathf.Abs(v.y)){
				if(v.x > 0)
					Debug.Log("Left");
				else
					Debug.Log("Right");
			}else{
				if(v.y > 0){
					Debug.Log("Down");
					_MUSIC_DATA.counter--;
				}else{
					Debug.Log("Up");
					_MUSIC_DATA.counter++;
				}
			}
		});
	}
}
