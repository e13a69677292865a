namespace it100
{
    using System;
    using System.Collections.Generic;
    using it100.commands.read;
    using it100.commands.write;
    using it100.observe;

    /// <summary>
    /// Keeps the labels that the panel broadcasts (570), and asks for them (002) when it is made.
    /// Label numbers 001-064 are zones 1-64 and 101-108 partitions 1-8.
    /// </summary>
    public class Labels : IObserver<ReadCommand>
    {
        private readonly Dictionary<int, string> labels = new Dictionary<int, string>();

        public Labels(PublishSubject<ReadCommand> readObservable, PublishSubject<WriteCommand> writeObservable)
        {
            readObservable.Subscribe(this);
            writeObservable.OnNext(new WriteCommand("002"));
        }

        /// <summary>
        /// The label of zone 1-64, or an empty string when none has come.
        /// </summary>
        public string GetZoneLabel(int zone)
        {
            return this.GetLabel(zone);
        }

        /// <summary>
        /// The label of partition 1-8, or an empty string when none has come.
        /// </summary>
        public string GetPartitionLabel(int partition)
        {
            return this.GetLabel(100 + partition);
        }

        private string GetLabel(int labelCode)
        {
            return this.labels.TryGetValue(labelCode, out string label) ? label : "";
        }

        void IObserver<ReadCommand>.OnNext(ReadCommand value)
        {
            if (value is BroadcastLabelsCommand broadcast)
                this.labels[broadcast.LabelCode] = broadcast.Label;
        }

        void IObserver<ReadCommand>.OnError(Exception error)
        {
        }

        void IObserver<ReadCommand>.OnCompleted()
        {
        }
    }
}
