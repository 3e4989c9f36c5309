/*
 * Slides this object horizontally or vertically between its starting local position and an offset
 * one over duration seconds, shaping progress with animCurve. Each public method starts one
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class SlideInMenu : MonoBehaviour {
  
    private Vector3 inPosition;
    private Vector3 outPosition;
    private Vector3 inPositionVertical;
    private Vector3 outPositionVertical;

    //アニメーションカーブ
    public AnimationCurve animCurve = AnimationCurve.Linear(0, 0, 1, 1);
 
    //スライド完了まで何秒かけるか
    public float duration = 1.0f;

    private float width = 2208;
    private float hight = 1242;

    /// <summary>
    /// Positions are captured here, so slides started before Start runs use zero vectors. The
    /// horizontal in position is 2208 units left and the vertical one is 1242 units up.
    /// </summary>
    void Start() {
        outPosition = transform.localPosition;
        inPosition = outPosition + new Vector3(-width, 0, 0);
        outPositionVertical = transform.localPosition;
        inPositionVertical = outPosition + new Vector3(0, hight, 0);
    }
 
    public void SlideIn() {   // スライドイン 
        StartCoroutine(StartSlideHorizontal(true));
    }
 
    public void SlideOut() {   // スライドアウト
        StartCoroutine(StartSlideHorizontal(false));
    }

    public void SlideInVertical() {
        StartCoroutine(StartSlideVertical(true));
    }

    public void SlideOutVertical() {
        StartCoroutine(StartSlideVertical(false));
    }
 
    IEnumerator StartSlideHorizontal(bool isSlideIn) {  
        float startTime = Time.time;
 
        if(isSlideIn) { 
            while(Time.time - startTime < duration) {
                // The slide always starts from the stored out position, not the current one. With
                // the default linear curve and duration 1, the object is 1104 units left after
                // half a second.
                transform.localPosition = outPosition - new Vector3(width, 0, 0) * animCurve.Evaluate(( Time.time - startTime ) / duration);
                yield return 0;
            }
            // The loop exits before progress reaches 1, so the end position is set exactly here;
            // with a duration of zero or less the object jumps straight there.
            transform.localPosition = outPosition - new Vector3(width, 0, 0);
        } else {
            while(Time.time - startTime < duration) {
                transform.localPosition = inPosition + new Vector3(width, 0, 0) * animCurve.Evaluate(( Time.time - startTime ) / duration);
                yield return 0;
            }
            transform.localPosition = inPosition + new Vector3(width, 0, 0);
        }
    }

    IEnumerator StartSlideVertical(bool isSlideIn) {  
        float startTime = Time.time;
 
        if(isSlideIn) { 
            while(Time.time - startTime < duration) {
                transform.localPosition = outPositionVertical + new Vector3(0, hight, 0) * animCurve.Evaluate(( Time.time - startTime ) / duration);
                yield return 0;
            }
            transform.localPosition = outPositionVertical + new Vector3(0, hight, 0);
        } else {
            while(Time.time - startTime < duration) {
                // Moves from the raised position back down by hight, ending at the start position.
                transform.localPosition = inPositionVertical - new Vector3(0, hight, 0) * animCurve.Evaluate(( Time.time - startTime ) / duration);
                yield return 0;
            }
            transform.localPosition = inPositionVertical - new Vector3(0, hight, 0);
        }
    }
}
