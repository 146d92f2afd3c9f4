// Stand-in for UniRx (neuecc), not the real library: its own IObservable/IObserver (as old UniRx had),
// Subject, Unit, Subscribe, and the operators the game calls. Time-based ones (Interval, Timeout) run on
// the engine's scaled clock and ObserveOnMainThread delivers in the next update, both through
// MainThreadDispatcher; Observable.Start runs its function at once and keeps the result for subscribers.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace UniRx
{
    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public interface IObserver<T>
    {
        void OnCompleted();
        void OnError(Exception error);
        void OnNext(T value);
    }

    public struct Unit
    {
        public static Unit Default => default(Unit);
    }

    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool stopped;

        public bool HasObservers => observers.Count > 0;

        public void OnNext(T value)
        {
            if (stopped) return;
            foreach (var observer in observers.ToArray()) observer.OnNext(value);
        }

        public void OnError(Exception error)
        {
            if (stopped) return;
            stopped = true;
            foreach (var observer in observers.ToArray()) observer.OnError(error);
            observers.Clear();
        }

        public void OnCompleted()
        {
            if (stopped) return;
            stopped = true;
            foreach (var observer in observers.ToArray()) observer.OnCompleted();
            observers.Clear();
        }

        /// <summary>
        /// A Subject that has already completed or failed still adds the observer here and never
        /// calls it, so a late subscriber hears nothing; UniRx's Subject sends OnCompleted or the
        /// stored error at once. This Subject also has no Dispose, which UniRx's has.
        /// </summary>
        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new Disposable(() => observers.Remove(observer));
        }
    }

    public static class ObservableExtensions
    {
        // Without onError an error is thrown, as in UniRx (the dispatcher logs it when it runs there).
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError = null, Action onCompleted = null)
            => source.Subscribe(new Observer<T>(onNext, onError ?? (e => ExceptionDispatchInfo.Capture(e).Throw()), onCompleted ?? (() => { })));
    }

    public static class Observable
    {
        public static IObservable<long> Interval(TimeSpan period) => Create<long>(observer =>
        {
            long count = 0;
            return MainThreadDispatcher.Schedule(period, true, () => observer.OnNext(count++));
        });

        public static IObservable<Unit> Start(Action action) => Start(() =>
        {
            action();
            return Unit.Default;
        });

        /// <summary>
        /// The function runs on the calling thread, before Start returns. UniRx runs it on a
        /// scheduler, which is the thread pool by default, so any work or exceptions that would be
        /// asynchronous there are synchronous here.
        /// </summary>
        public static IObservable<T> Start<T>(Func<T> function)
        {
            T value = default(T);
            Exception error = null;
            try { value = function(); }
            catch (Exception e) { error = e; }
            return Create<T>(observer =>
            {
                if (error != null) observer.OnError(error);
                else
                {
                    observer.OnNext(value);
                    observer.OnCompleted();
                }
                return new Disposable();
            });
        }

        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Create<T>(source.Subscribe);

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) => Create<T>(observer =>
        {
            IDisposable subscription = null;
            var cancel = new Disposable(() => subscription?.Dispose());
            void Post(Action action) => MainThreadDispatcher.Post(_ =>
            {
                if (!cancel.IsDisposed) action();
            }, null);
            subscription = source.Subscribe(new Observer<T>(x => Post(() => observer.OnNext(x)), e => Post(() => observer.OnError(e)), () => Post(observer.OnCompleted)));
            return cancel;
        });

        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction) where TException : Exception
            => Create<T>(observer => source.Subscribe(new Observer<T>(observer.OnNext, e =>
            {
                if (e is TException caught)
                {
                    errorAction(caught);
                    observer.OnCompleted();
                }
                else observer.OnError(e);
            }, observer.OnCompleted)));

        // An error (TimeoutException) when no value comes within dueTime of the subscription or the last value.
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) => Create<T>(observer =>
        {
            bool done = false;
            IDisposable subscription = null;
            var timer = MainThreadDispatcher.Schedule(dueTime, false, () =>
            {
                done = true;
                subscription?.Dispose();
                observer.OnError(new TimeoutException());
            });
            subscription = source.Subscribe(new Observer<T>(x =>
            {
                if (done) return;
                timer.elapsed = 0;
                observer.OnNext(x);
            }, e =>
            {
                if (done) return;
                done = true;
                timer.Dispose();
                observer.OnError(e);
            }, () =>
            {
                if (done) return;
                done = true;
                timer.Dispose();
                observer.OnCompleted();
            }));
            return new Disposable(() =>
            {
                done = true;
                timer.Dispose();
                subscription.Dispose();
            });
        });

        internal static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => new AnonymousObservable<T>(subscribe);

        class AnonymousObservable<T> : IObservable<T>
        {
            readonly Func<IObserver<T>, IDisposable> subscribe;
            public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) => this.subscribe = subscribe;
            public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
        }
    }

    class Observer<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;

        public Observer(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value) => onNext(value);
        public void OnError(Exception error) => onError(error);
        public void OnCompleted() => onCompleted();
    }

    class Disposable : IDisposable
    {
        readonly Action action;
        public bool IsDisposed { get; private set; }

        public Disposable(Action action = null) => this.action = action;

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            action?.Invoke();
        }
    }
}
