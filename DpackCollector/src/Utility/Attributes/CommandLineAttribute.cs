/*
 * Marks a class with a single command-line command string, set by the constructor and read-only
 * afterwards.
 */
using System;

namespace DpackCollector.Utility.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class CommandLineAttribute : Attribute
    {
        public CommandLineAttribute(string command)
        {
            Command = command;
        }
        public string Command { get; private set; }
    }
}
