namespace ZendaTix
{
    using System;
    using System.Linq;

    /// <summary>
    /// The switches the program was started with. The first argument (the program) is skipped,
    /// and switches match without regard to case, since the relaunch lowercases them.
    /// </summary>
    public class CommandLineArgsParser
    {
        private readonly string[] args;

        public CommandLineArgsParser(string[] args)
        {
            this.args = args.Skip(1).ToArray();
        }

        public bool Contains(string argument)
        {
            return this.args.Any(arg => string.Equals(arg, argument, StringComparison.OrdinalIgnoreCase));
        }
    }
}
