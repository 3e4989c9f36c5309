/*
 * Runs a coroutine on a newly created host object that destroys itself when the coroutine ends, so
 * the work does not depend on the caller staying active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlobalCoroutine : MonoBehaviour
{
  public static void Go(IEnumerator coroutine)
  {
    var go = new GameObject();
    go.name = "GlobalCoroutine";
    var mb = go.AddComponent<GlobalCoroutine>();
    if (mb != null)
    {
      mb.StartCoroutine(mb.Do(coroutine));
    }
  }


  IEnumerator Do(IEnumerator src)
  {
    while (src.MoveNext())
      yield return src.Current;
    Destroy(gameObject);
  }

}
