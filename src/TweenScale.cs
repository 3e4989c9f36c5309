/*
 * Setup must run before Play: it keeps the target and a MonoBehaviour on it, which runs the
 * coroutine. Each Play moves localScale linearly; with the defaults, 0.1 s into 0.2 s gives a
 * scale of 0.5. The tween then sets the scale to exactly to and signals scaleEndAsObservable.
 */
using System;
using System.Collections;
using UnityEngine;
using UniRx;

/// <summary>
/// Scales a popup from one size to another over a duration and tells when it has finished.
/// </summary>
[Serializable]
public class TweenScale
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.one;
    public float duration = 0.2f;

    private GameObject target;
    private MonoBehaviour runner;
    private Subject<Unit> scaleEnd = new Subject<Unit>();

    public IObservable<Unit> scaleEndAsObservable
    {
        get { return scaleEnd; }
    }

    public void Setup(GameObject target)
    {
        this.target = target;
        runner = target.GetComponent<MonoBehaviour>();
    }

    public void Play()
    {
        runner.StartCoroutine(Tween());
    }

    private IEnumerator Tween()
    {
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            target.transform.localScale = from + (to - from) * (t / duration);
            yield return null;
        }
        // A duration of zero or less skips the loop and ends at once.
        target.transform.localScale = to;
        scaleEnd.OnNext(Unit.Default);
    }
}
