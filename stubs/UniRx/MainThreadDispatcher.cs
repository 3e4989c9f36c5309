// Stand-in for UniRx's MainThreadDispatcher: a hidden object in the current scene whose coroutines run UniRx's timers and polls.
using System.Collections;
using UnityEngine;

namespace UniRx
{
    internal sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        // Dies with the scene (or Engine.Reset); the next call makes a new one.
        internal static void Run(IEnumerator routine)
        {
            if (instance == null) instance = new GameObject("MainThreadDispatcher").AddComponent<MainThreadDispatcher>();
            instance.StartCoroutine(routine);
        }
    }
}
