// Stand-in for UniRx: reactive properties, Subject, engine-time Observable.Timer and the operators the game uses.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx
{
    public struct Unit
    {
    }

    class Observer<T> : IObserver<T>
    {
        readonly Action<T> next;
        readonly Action done;

        public Observer(Action<T> next, Action done)
        {
            this.next = next;
            this.done = done;
        }

        public void OnNext(T value)
        {
            next(value);
        }

        public void OnCompleted()
        {
            if (done != null)
            {
                done();
            }
        }

        public void OnError(Exception e)
        {
            // Errors are wrapped in a new Exception and thrown, whereas UniRx's Subscribe without
            // an onError rethrows the original error.
            throw new Exception("observable failed", e);
        }
    }

    class Disposer : IDisposable
    {
        Action action;

        public Disposer(Action action)
        {
            this.action = action;
        }

        public void Dispose()
        {
            Action a = action;
            action = null;
            if (a != null)
            {
                a();
            }
        }
    }

    class AnonObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subscribe(observer);
        }
    }

    public class Subject<T> : IObservable<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public void OnNext(T value)
        {
            foreach (IObserver<T> o in observers.ToArray())
            {
                if (observers.Contains(o))
                {
                    o.OnNext(value);
                }
            }
        }

        public void OnCompleted()
        {
            IObserver<T>[] all = observers.ToArray();
            // Completion only empties the list, so later Subscribe and OnNext calls still work;
            // UniRx's Subject, once completed, ignores OnNext and completes each new subscriber at
            // once.
            observers.Clear();
            foreach (IObserver<T> o in all)
            {
                o.OnCompleted();
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new Disposer(() => observers.Remove(observer));
        }
    }

    [Serializable]
    public class ReactiveProperty<T> : IObservable<T>
    {
        [SerializeField]
        T value;
        [NonSerialized]
        Subject<T> changed;

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                if (changed != null)
                {
                    changed.OnNext(value);
                }
            }
        }

        // A new subscriber gets the current value at once.
        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (changed == null)
            {
                changed = new Subject<T>();
            }
            IDisposable d = changed.Subscribe(observer);
            observer.OnNext(value);
            return d;
        }

        public override string ToString()
        {
            return value == null ? "" : value.ToString();
        }
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class LongReactiveProperty : ReactiveProperty<long>
    {
        public LongReactiveProperty() { }
        public LongReactiveProperty(long initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    public static class Observable
    {
        static readonly List<Action> timers = new List<Action>();

        static Observable()
        {
            EngineLoop.frameUpdate += () =>
            {
                foreach (Action tick in timers.ToArray())
                {
                    if (timers.Contains(tick))
                    {
                        tick();
                    }
                }
            };
            EngineLoop.resetting += timers.Clear;
        }

        // Emits 0 after due, then completes.
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return timer(dueTime, null);
        }

        // Emits 0 after due, then 1, 2, ... every period.
        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period)
        {
            return timer(dueTime, period);
        }

        // Counts engine time (Time.deltaTime per frame); at most one emission per frame.
        static IObservable<long> timer(TimeSpan dueTime, TimeSpan? period)
        {
            return new AnonObservable<long>(o =>
            {
                double left = dueTime.TotalSeconds;
                long n = 0;
                Action tick = null;
                tick = () =>
                {
                    left -= Time.deltaTime;
                    if (left > 1e-5)
                    {
                        return;
                    }
                    if (period == null)
                    {
                        timers.Remove(tick);
                        o.OnNext(n);
                        o.OnCompleted();
                        return;
                    }
                    left += period.Value.TotalSeconds;
                    o.OnNext(n++);
                };
                timers.Add(tick);
                return new Disposer(() => timers.Remove(tick));
            });
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new Observer<T>(onNext, null));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return source.Subscribe(new Observer<T>(onNext, onCompleted));
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new AnonObservable<T>(o => source.Subscribe(new Observer<T>(x =>
            {
                if (predicate(x))
                {
                    o.OnNext(x);
                }
            }, o.OnCompleted)));
        }

        // Passes values while the predicate holds; the first failing value completes and unsubscribes.
        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new AnonObservable<T>(o =>
            {
                bool stopped = false;
                IDisposable up = null;
                up = source.Subscribe(new Observer<T>(x =>
                {
                    if (stopped)
                    {
                        return;
                    }
                    if (predicate(x))
                    {
                        o.OnNext(x);
                        return;
                    }
                    stopped = true;
                    if (up != null)
                    {
                        up.Dispose();
                    }
                    o.OnCompleted();
                }, () =>
                {
                    if (!stopped)
                    {
                        stopped = true;
                        o.OnCompleted();
                    }
                }));
                if (stopped)
                {
                    up.Dispose();
                }
                return new Disposer(() =>
                {
                    stopped = true;
                    up.Dispose();
                });
            });
        }

        // Passes a value, then drops the following ones until dueTime of engine time (Time.time) has passed.
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return new AnonObservable<T>(o =>
            {
                float reopen = float.NegativeInfinity;
                return source.Subscribe(new Observer<T>(x =>
                {
                    if (Time.time < reopen - 1e-5f)
                    {
                        return;
                    }
                    reopen = Time.time + (float)dueTime.TotalSeconds;
                    o.OnNext(x);
                }, o.OnCompleted));
            });
        }

        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            Subject<Unit> clicks = new Subject<Unit>();
            // One listener is added per call and is never removed, even when a subscription is
            // disposed; UniRx's version adds a listener for each subscription and removes it on
            // dispose.
            button.onClick.AddListener(() => clicks.OnNext(default(Unit)));
            return clicks;
        }
    }
}
