// Stand-in for UniRx's Observable and ObservableExtensions: game-time Interval/Timer; the operators hand on to System.Reactive.
using System;
using System.Collections;
using System.Reactive.Disposables;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Interval(TimeSpan period) { return Ticks(period, true); }
        public static IObservable<long> Timer(TimeSpan dueTime) { return Ticks(dueTime, false); }

        static IObservable<long> Ticks(TimeSpan span, bool repeat)
        {
            return Rx.Create<long>(o =>
            {
                var cancel = new BooleanDisposable();
                MainThreadDispatcher.Run(Tick(o, cancel, (float)span.TotalSeconds, repeat));
                return cancel;
            });
        }

        static IEnumerator Tick(IObserver<long> o, BooleanDisposable cancel, float seconds, bool repeat)
        {
            for (long i = 0; ; i++)
            {
                yield return new WaitForSeconds(seconds);
                if (cancel.IsDisposed) yield break;
                o.OnNext(i);
                if (!repeat) { o.OnCompleted(); yield break; }
            }
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.Where(source, predicate); }
        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector) { return Rx.Select(source, selector); }
        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector) { return Rx.SelectMany(source, selector); }
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) { return Rx.Take(source, count); }
        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) { return Rx.TakeUntil(source, other); }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) { return global::System.ObservableExtensions.Subscribe(source, onNext); }
    }
}
