/*
 * Checks the text each write command renders and the inputs its constructors refuse. Each expected
 * string reads as a three-digit command code followed by that command's data. Bad input is
 * expected to throw ArgumentException when the command is built.
 */
namespace it100.Tests
{
    using System;
    using it100.commands.util;
    using it100.commands.write;

    public class WriteCommandTests
    {
        [Fact]
        public void CommandsCarryTheirCodeAndData()
        {
            Assert.Equal("0302", new WriteCommand("0302").ToString());
            Assert.Equal("001", new StatusRequestCommand().ToString());
            // Code 010, then 1435 for hour and minute, then 121426 for month, day and two-digit
            // year.
            Assert.Equal("0101435121426", new SetDateAndTimeCommand(new DateTime(2026, 12, 14, 14, 35, 0)).ToString());
            Assert.Equal("0302", new PartitionArmAwayCommand(2).ToString());
            Assert.Equal("0311", new PartitionArmStayCommand(1).ToString());
            Assert.Equal("0321", new PartitionArmNoEntryDelayCommand(1).ToString());
            // Code 033, then partition 1, then the four-digit code padded with 00 to six digits.
            Assert.Equal("0331123400", new PartitionArmWithCodeCommand(1, "1234").ToString());
            Assert.Equal("0408123456", new PartitionDisarmCommand(8, "123456").ToString());
            Assert.Equal("0601", new TriggerPanicAlarmCommand(TriggerPanicAlarmCommand.PanicAlarmType.FIRE).ToString());
            Assert.Equal("0602", new TriggerPanicAlarmCommand(TriggerPanicAlarmCommand.PanicAlarmType.AMBULANCE).ToString());
            Assert.Equal("0603", new TriggerPanicAlarmCommand(TriggerPanicAlarmCommand.PanicAlarmType.PANIC).ToString());
            // BREAK renders as a caret after 070.
            Assert.Equal("070^", new KeyPressCommand(Key.BREAK).ToString());
            Assert.Equal("070*", new KeyPressCommand(Key.fromAsciiChar('*')).ToString());
            // The window sends 0 when its partition box does not parse; the code still goes out.
            Assert.Equal("200123400", new CodeSendCommand(0, "1234").ToString());
        }

        [Fact]
        public void RejectsWhatCannotBeSent()
        {
            // Partition 9 is refused, while partition 8 is accepted above.
            Assert.Throws<ArgumentException>(() => new PartitionArmStayCommand(9));
            Assert.Throws<ArgumentException>(() => new PartitionDisarmCommand(1, "12345"));
            Assert.Throws<ArgumentException>(() => new WriteCommand("ab"));
            Assert.Throws<ArgumentException>(() => new WriteCommand("a001"));
            // An unmapped character yields null rather than throwing.
            Assert.Null(Key.fromAsciiChar('x'));
        }
    }
}
