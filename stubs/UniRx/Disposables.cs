// Stand-in for UniRx's DisposableExtensions.AddTo(Component): disposes the subscription when the component's object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null) { disposable.Dispose(); return disposable; }
            var trigger = gameObjectComponent.GetComponent<Triggers.ObservableDestroyTrigger>() ?? gameObjectComponent.gameObject.AddComponent<Triggers.ObservableDestroyTrigger>();
            trigger.disposables.Add(disposable);
            return disposable;
        }
    }
}

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly List<IDisposable> disposables = new List<IDisposable>();
        /// <summary>
        /// Disposables added after this ran stay undisposed here; UniRx's trigger disposes late
        /// additions at once.
        /// </summary>
        void OnDestroy() { foreach (IDisposable d in disposables) d.Dispose(); }
    }
}
