namespace it100.observe
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Passes each value, error or completion to the observers subscribed at that moment, in the
    /// order they subscribed. OnNext may come from the serial thread while others subscribe, so
    /// each call works on a snapshot of the observers.
    /// </summary>
    public class PublishSubject<T> : IObservable<T>, IObserver<T>
    {
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        /// <summary>
        /// Disposing the result removes the observer.
        /// </summary>
        public IDisposable Subscribe(IObserver<T> observer)
        {
            lock (this.observers)
                this.observers.Add(observer);
            return new Subscription(this, observer);
        }

        public void OnNext(T value)
        {
            foreach (IObserver<T> observer in this.Snapshot())
                observer.OnNext(value);
        }

        public void OnError(Exception error)
        {
            foreach (IObserver<T> observer in this.Snapshot())
                observer.OnError(error);
        }

        public void OnCompleted()
        {
            foreach (IObserver<T> observer in this.Snapshot())
                observer.OnCompleted();
        }

        private IObserver<T>[] Snapshot()
        {
            lock (this.observers)
                return this.observers.ToArray();
        }

        private class Subscription : IDisposable
        {
            private readonly PublishSubject<T> subject;
            private readonly IObserver<T> observer;

            public Subscription(PublishSubject<T> subject, IObserver<T> observer)
            {
                this.subject = subject;
                this.observer = observer;
            }

            public void Dispose()
            {
                lock (this.subject.observers)
                    this.subject.observers.Remove(this.observer);
            }
        }
    }
}
