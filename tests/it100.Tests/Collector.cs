namespace it100.Tests
{
    using System;
    using System.Collections.Concurrent;

    /// <summary>
    /// Keeps what an observable passes on, values and errors alike, in the order they come.
    /// </summary>
    class Collector<T> : IObserver<T>
    {
        private readonly BlockingCollection<object> items = new BlockingCollection<object>();

        public object Next()
        {
            Assert.True(this.items.TryTake(out object item, 5000), "nothing came");
            return item;
        }

        public void OnNext(T value) => this.items.Add(value);

        public void OnError(Exception error) => this.items.Add(error);

        public void OnCompleted()
        {
        }
    }
}
