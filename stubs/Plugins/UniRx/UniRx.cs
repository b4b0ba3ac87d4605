// Stand-in for the UniRx library (Reactive Extensions for Unity), with only the members the SDK calls:
// observables, Subject, Defer, Start on a scheduler, AsObservable and Subscribe. Scheduler.MainThread runs
// its work on the engine stand-in's next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public interface IScheduler
    {
        void Schedule(Action action);
    }

    public static class Scheduler
    {
        private sealed class MainThreadScheduler : IScheduler
        {
            public void Schedule(Action action) { FrameRunner.Post(action); }
        }

        public static readonly IScheduler MainThread = new MainThreadScheduler();
    }

    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        private readonly List<IObserver<T>> observers_ = new List<IObserver<T>>();
        private bool stopped_;

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // A late subscriber to a stopped subject is neither added nor told of the end in this
            // stub, unlike UniRx, which sends it the stored OnError or OnCompleted at once.
            if (!stopped_) observers_.Add(observer);
            return new Disposer(() => observers_.Remove(observer));
        }

        public void OnNext(T value) { foreach (var o in observers_.ToArray()) o.OnNext(value); }
        public void OnError(Exception error) { stop().ForEach(o => o.OnError(error)); }
        public void OnCompleted() { stop().ForEach(o => o.OnCompleted()); }

        private List<IObserver<T>> stop()
        {
            stopped_ = true;
            var all = new List<IObserver<T>>(observers_);
            observers_.Clear();
            return all;
        }
    }

    internal sealed class Disposer : IDisposable
    {
        private Action dispose_;
        public Disposer(Action dispose) { dispose_ = dispose; }
        public void Dispose() { dispose_?.Invoke(); dispose_ = null; }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe_;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { subscribe_ = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) { return subscribe_(observer); }
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> onNext_;
        private readonly Action<Exception> onError_;
        private readonly Action onCompleted_;
        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted) { onNext_ = onNext; onError_ = onError; onCompleted_ = onCompleted; }
        public void OnNext(T value) { onNext_(value); }
        public void OnError(Exception error) { onError_(error); }
        public void OnCompleted() { onCompleted_(); }
    }

    public static class Observable
    {
        /// <summary>Each subscription gets a fresh observable from the factory.</summary>
        public static IObservable<T> Defer<T>(Func<IObservable<T>> factory)
        {
            // An exception from the factory is thrown to the caller of Subscribe here, while UniRx
            // passes it to the observer's OnError.
            return new AnonymousObservable<T>(o => factory().Subscribe(o));
        }

        /// <summary>Runs the action on the scheduler once subscribed, then gives Unit and completes.</summary>
        public static IObservable<Unit> Start(Action action, IScheduler scheduler)
        {
            return new AnonymousObservable<Unit>(o =>
            {
                scheduler.Schedule(() =>
                {
                    try { action(); }
                    catch (Exception e) { o.OnError(e); return; }
                    o.OnNext(Unit.Default);
                    o.OnCompleted();
                });
                return new Disposer(null);
            });
        }

        public static IObservable<T> AsObservable<T>(this IObservable<T> source)
        {
            return new AnonymousObservable<T>(source.Subscribe);
        }

        /// <summary>Without an error handler an error is thrown, as in UniRx.</summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext = null, Action<Exception> onError = null, Action onCompleted = null)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext ?? (x => { }), onError ?? (e => throw e), onCompleted ?? (() => { })));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return source.Subscribe(onNext, null, onCompleted);
        }
    }
}
