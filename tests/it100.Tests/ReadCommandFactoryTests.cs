/*
 * Feeds whole lines, checksum included, to the factory. Checks which command type each code yields
 * and what each one takes from its data.
 */
namespace it100.Tests
{
    using System;
    using it100.commands.read;
    using it100.commands.util;

    public class ReadCommandFactoryTests
    {
        private readonly ReadCommandFactory factory = new ReadCommandFactory();

        [Fact]
        public void ParsesWhatTheWindowShows()
        {
            LCDUpdateCommand lcd = (LCDUpdateCommand)this.factory.ParseCommand("90100032ARMED STAY      Zone 12 Open    6A\r\n");
            Assert.Equal("ARMED STAY      \nZone 12 Open    ", lcd.LCDData);

            BroadcastLabelsCommand label = (BroadcastLabelsCommand)this.factory.ParseCommand("570009Smoke Detector Upstairs         29");
            Assert.Equal(9, label.LabelCode);
            Assert.Equal("Smoke Detector Upstairs", label.Label);

            // 601 carries partition and zone, 609 the zone alone.
            Assert.Equal(5, ((BaseZoneCommand)this.factory.ParseCommand("60110055D")).Zone);
            Assert.Equal(12, ((BaseZoneCommand)this.factory.ParseCommand("60901232")).Zone);

            // 652 adds the arm mode after the partition.
            Assert.Equal(2, ((BasePartitionCommand)this.factory.ParseCommand("65220FF")).Partition);

            // Data "22" is LED 2, ARMED, with status 2, FLASHING. The characters of "90322" sum to
            // 256, whose low 8 bits give checksum 00.
            LEDStatusCommand led = (LEDStatusCommand)this.factory.ParseCommand("9032200");
            Assert.Same(LED.ARMED, led.Led);
            Assert.Equal(LEDStatusCommand.LEDStatus.FLASHING, led.LedStatus);

            // 500 has no case of its own, so it comes back as a plain ReadCommand. "500001" sums
            // to 294, and its low byte 0x26 is the checksum.
            ReadCommand ack = this.factory.ParseCommand("50000126");
            Assert.Equal(typeof(ReadCommand), ack.GetType());
            Assert.Equal("500", ack.CommandCode);
            Assert.Equal("500001", ack.ToString());
        }

        [Fact]
        public void RejectsWrongChecksumAndShortLines()
        {
            // One more than the right checksum 26 is rejected, and "5009" is shorter than 5
            // characters.
            Assert.ThrowsAny<FormatException>(() => this.factory.ParseCommand("50000127"));
            Assert.ThrowsAny<FormatException>(() => this.factory.ParseCommand("5009"));
        }
    }
}
