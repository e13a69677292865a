/*
 * Checks that Labels asks for the labels when it is made, and keeps each broadcast label by its
 * number.
 */
namespace it100.Tests
{
    using it100.commands.read;
    using it100.commands.write;
    using it100.observe;

    public class LabelsTests
    {
        [Fact]
        public void AsksForTheLabelsAndKeepsThem()
        {
            PublishSubject<ReadCommand> readObservable = new PublishSubject<ReadCommand>();
            PublishSubject<WriteCommand> writeObservable = new PublishSubject<WriteCommand>();
            Collector<WriteCommand> sent = new Collector<WriteCommand>();
            // Subscribed before Labels is made, so the collector catches the 002 that its
            // constructor sends.
            writeObservable.Subscribe(sent);

            Labels labels = new Labels(readObservable, writeObservable);
            Assert.Equal("002", sent.Next().ToString());

            ReadCommandFactory factory = new ReadCommandFactory();
            readObservable.OnNext(factory.ParseCommand("570009Smoke Detector Upstairs         29"));
            // Label 102 is read back by GetPartitionLabel(2) as 100 + 2. Trailing spaces are
            // trimmed away.
            readObservable.OnNext(factory.ParseCommand("570102Detached Garage Area            C1"));
            Assert.Equal("Smoke Detector Upstairs", labels.GetZoneLabel(9));
            Assert.Equal("Detached Garage Area", labels.GetPartitionLabel(2));
            // No label came for zone 10, so its label is empty.
            Assert.Equal("", labels.GetZoneLabel(10));
        }
    }
}
