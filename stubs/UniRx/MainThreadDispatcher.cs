// Stand-in for UniRx's MainThreadDispatcher: a hidden object kept across scenes whose coroutines run UniRx's timers and polls.
using System.Collections;
using UnityEngine;

namespace UniRx
{
    internal sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        // Kept across scene loads as UniRx's is; Engine.Reset destroys it and the next call makes a new one.
        internal static void Run(IEnumerator routine)
        {
            if (instance == null)
            {
                instance = new GameObject("MainThreadDispatcher").AddComponent<MainThreadDispatcher>();
                DontDestroyOnLoad(instance.gameObject);
            }
            instance.StartCoroutine(routine);
        }
    }
}
