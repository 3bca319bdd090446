namespace DpackCollector.Helper.Interface
{
    /// <summary>
    /// Command pattern interface
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Handles one argument. The bool result is returned to the caller.
        /// </summary>
        bool RunCommand(string arg);
    }

    /// <summary>
    /// Command pattern interface for switches w/ params
    /// </summary>
    public interface IPrefixCommand : ICommand
    {
        /// <summary>
        /// For switches that take a value.
        /// </summary>
        void DoCommand(string arg);
    }

    /// <summary>
    /// Command pattern interface for switches w.o params
    /// </summary>
    public interface ISwitchCommand : ICommand
    {
        /// <summary>
        /// For switches that take no value.
        /// </summary>
        void DoCommand();
    }
}
