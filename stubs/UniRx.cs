// Stand-in for UniRx (not served by any registry): the operators the game calls, run on the
// engine stand-in's frame loop. ObserveOnMainThread delivers on the next frame, DelayFrame counts
// frames and DelaySubscription counts game time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UniRx
{
    public struct Unit
    {
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = Create(() => { });

        public static IDisposable Create(Action dispose) => new AnonymousDisposable(dispose);

        private sealed class AnonymousDisposable : IDisposable
        {
            private Action _dispose;
            public AnonymousDisposable(Action dispose) => _dispose = dispose;

            public void Dispose()
            {
                _dispose?.Invoke();
                _dispose = null;
            }
        }
    }

    /// <summary>The main-thread queue: work for a later frame, run by the frame loop.</summary>
    internal static class MainThread
    {
        private static readonly List<(int frame, float time, Action action)> Queue = new List<(int, float, Action)>();
        private static List<Action> _due = new List<Action>();

        internal static void Post(Action action, int frames = 1, float seconds = 0) =>
            Queue.Add((Time.frameCount + frames, Time.time + seconds, action));

        internal static void BeginFrame()
        {
            bool Due((int frame, float time, Action action) q) => q.frame <= Time.frameCount && q.time <= Time.time + 1e-4f;
            _due = Queue.Where(Due).Select(q => q.action).ToList();
            Queue.RemoveAll(Due);
        }

        internal static void Run()
        {
            foreach (var action in _due) action();
            _due.Clear();
        }

        internal static void Clear()
        {
            Queue.Clear();
            _due.Clear();
        }
    }

    public static class Observable
    {
        private sealed class AnonymousObservable<T> : IObservable<T>
        {
            private readonly Func<IObserver<T>, IDisposable> _subscribe;
            public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) => _subscribe = subscribe;

            /// <summary>As in Rx, OnCompleted or OnError ends the sequence: the subscription is
            /// disposed and later notifications are dropped.</summary>
            public IDisposable Subscribe(IObserver<T> observer)
            {
                var stopped = false;
                IDisposable subscription = null;
                void Stop(Action notify)
                {
                    if (stopped) return;
                    stopped = true;
                    try
                    {
                        notify();
                    }
                    finally
                    {
                        subscription?.Dispose();
                    }
                }

                var inner = _subscribe(new AnonymousObserver<T>(
                    v => { if (!stopped) observer.OnNext(v); },
                    e => Stop(() => observer.OnError(e)),
                    () => Stop(observer.OnCompleted)));
                subscription = Disposable.Create(() =>
                {
                    stopped = true;
                    inner.Dispose();
                });
                if (stopped) subscription.Dispose();
                return subscription;
            }
        }

        internal sealed class AnonymousObserver<T> : IObserver<T>
        {
            private readonly Action<T> _onNext;
            private readonly Action<Exception> _onError;
            private readonly Action _onCompleted;

            public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
            {
                _onNext = onNext;
                _onError = onError;
                _onCompleted = onCompleted;
            }

            public void OnNext(T value) => _onNext(value);
            public void OnError(Exception error) => _onError(error);
            public void OnCompleted() => _onCompleted();
        }

        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => new AnonymousObservable<T>(subscribe);

        public static IObservable<T> Return<T>(T value) => Create<T>(o =>
        {
            o.OnNext(value);
            o.OnCompleted();
            return Disposable.Empty;
        });

        public static IObservable<T> Empty<T>() => Create<T>(o =>
        {
            o.OnCompleted();
            return Disposable.Empty;
        });

        /// <summary>Each notification is passed on after the given frames and game seconds;
        /// Create drops those that come due after the subscription is disposed.</summary>
        private static IObservable<T> Later<T>(IObservable<T> source, int frames, float seconds = 0) => Create<T>(o =>
            source.Subscribe(new AnonymousObserver<T>(
                v => MainThread.Post(() => o.OnNext(v), frames, seconds),
                e => MainThread.Post(() => o.OnError(e), frames, seconds),
                () => MainThread.Post(o.OnCompleted, frames, seconds))));

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) => Later(source, 1);

        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount) => Later(source, frameCount);

        /// <summary>Subscribes to the source once dueTime of game time has passed.</summary>
        public static IObservable<T> DelaySubscription<T>(this IObservable<T> source, TimeSpan dueTime) => Create<T>(o =>
        {
            IDisposable subscription = null;
            var live = true;
            MainThread.Post(() => { if (live) subscription = source.Subscribe(o); }, 1, (float)dueTime.TotalSeconds);
            return Disposable.Create(() =>
            {
                live = false;
                subscription?.Dispose();
            });
        });

        /// <summary>The one value of the source; an error if it has none or more than one.</summary>
        public static IObservable<T> Single<T>(this IObservable<T> source) => Create<T>(o =>
        {
            var seen = false;
            var value = default(T);
            return source.Subscribe(new AnonymousObserver<T>(
                v =>
                {
                    if (seen) o.OnError(new InvalidOperationException("Sequence contains more than one element"));
                    seen = true;
                    value = v;
                },
                o.OnError,
                () =>
                {
                    if (!seen)
                    {
                        o.OnError(new InvalidOperationException("Sequence contains no elements"));
                        return;
                    }

                    o.OnNext(value);
                    o.OnCompleted();
                }));
        });
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(onNext, e => throw e, () => { });

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
            source.Subscribe(onNext, onError, () => { });

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
            source.Subscribe(new Observable.AnonymousObserver<T>(onNext, onError, onCompleted));
    }
}
