// Stand-in for UniRx's ObserveEveryValueChanged: the first value at once, then each frame when it changed; ends when the source object is destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class ObserveExtensions
    {
        /// <summary>
        /// Ignores frameCountType and fastDestroyCheck: always polls each frame, while UniRx can
        /// poll at FixedUpdate or end of frame, and completes on OnDestroy with fastDestroyCheck.
        /// </summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector, FrameCountType frameCountType = FrameCountType.Update, bool fastDestroyCheck = false) where TSource : class
        {
            return Rx.Create<TProperty>(o =>
            {
                var cancel = new BooleanDisposable();
                if (Gone(source)) { o.OnCompleted(); return cancel; }
                var first = propertySelector(source);
                o.OnNext(first);
                MainThreadDispatcher.Run(Poll(source, propertySelector, first, o, cancel));
                return cancel;
            });
        }

        static bool Gone(object source)
        {
            var unityObject = source as UnityEngine.Object;
            return (object)unityObject != null && unityObject == null;
        }

        static IEnumerator Poll<TSource, TProperty>(TSource source, Func<TSource, TProperty> selector, TProperty prev, IObserver<TProperty> o, BooleanDisposable cancel)
        {
            while (true)
            {
                yield return null;
                if (cancel.IsDisposed) yield break;
                if (Gone(source)) { o.OnCompleted(); yield break; }
                var value = selector(source);
                if (EqualityComparer<TProperty>.Default.Equals(value, prev)) continue;
                prev = value;
                o.OnNext(value);
            }
        }
    }
}
