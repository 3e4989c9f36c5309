// Stand-in for UniRx's Subject<T>: hands on to System.Reactive's Subject.
using System;

namespace UniRx
{
    /// <summary>
    /// Lacks UniRx's HasObservers and Dispose.
    /// </summary>
    public sealed class Subject<T> : IObserver<T>, IObservable<T>
    {
        readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) { inner.OnNext(value); }
        public void OnError(Exception error) { inner.OnError(error); }
        public void OnCompleted() { inner.OnCompleted(); }
        public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
    }
}
