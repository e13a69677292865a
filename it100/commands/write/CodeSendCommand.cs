namespace it100.commands.write
{
    /// <summary>
    /// Code Send (200), the answer to Code Required (900). The IT-100 takes no partition here, so
    /// the partition is not checked and not sent.
    /// </summary>
    public class CodeSendCommand : WriteCommand
    {
        public CodeSendCommand(int partition, string code)
            : base("200" + Code(code))
        {
        }
    }
}
