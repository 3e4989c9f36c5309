/*
 * Every 7 seconds, slides the first two banners left with an easing motion, then rotates the
 * banner array by one so each banner snaps to the starting position of the slot before it. Slot
 * positions are captured once in Start. The array needs at least two banners.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class AutoScrolle : MonoBehaviour
{
    [SerializeField]
    private int wide;
    [SerializeField]
    private GameObject[] Bunneres;
    private Vector3[] BunneresPos;
    int distance;
    void Start()
    {
        // Slots are recorded once; after each rotation, banner i is placed back at slot i.
        BunneresPos = new Vector3[Bunneres.Length];
        for (int i = 0; i < Bunneres.Length; i++)
        {

            BunneresPos[i] = Bunneres[i].transform.localPosition;
        }

        // The interval subscription ends when this object is destroyed.
        Observable.Interval(System.TimeSpan.FromSeconds(7))
            .Subscribe(_ =>
            {
                // Exceptions from starting the coroutine are dropped, so the interval keeps
                // firing.
                try
                {
                    StartCoroutine(scrolle());
                }
                catch
                {

                }
            }).AddTo(this);

    }
    IEnumerator scrolle()
    {
        distance = wide - 1;
        Vector3 Anchor0 = Bunneres[0].transform.localPosition;
        Vector3 Anchor1 = Bunneres[1].transform.localPosition;
        // The remaining distance shrinks each frame by a factor of 1.2^(-wide/distance). For wide
        // = 100: 99 becomes 82, then 65, and the steps grow smaller until the floor reaches 0. If
        // wide is 1 or less, the loop is skipped and only the rotation happens.
        while (distance > 0)
        {
            Bunneres[0].transform.localPosition = Anchor0 - new Vector3((wide - distance), 0, 0);
            Bunneres[1].transform.localPosition = Anchor1 - new Vector3((wide - distance), 0, 0);
            distance = Mathf.FloorToInt(distance * Mathf.Pow(1.2f, -(float)wide / distance));
            yield return 0;
        }

        // Rotates left by one: [A, B, C] becomes [B, C, A].
        GameObject esc = Bunneres[0];
        for (int i = 1; i < Bunneres.Length; i++)
        {
            Bunneres[i - 1] = Bunneres[i];
        }

        Bunneres[Bunneres.Length - 1] = esc;
        for (int i = 0; i < Bunneres.Length; i++)
        {
            Bunneres[i].transform.localPosition = BunneresPos[i];
        }
        yield return 0;
    }




}
