using System;
using System.IO;

namespace Example
{
    /// <summary>
    /// Starts the game on the engine stand-in and plays a script: the file given, else standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string script = args.Length > 0 ? File.ReadAllText(args[0]) : Console.In.ReadToEnd();
            Host host = new Host(Console.Out);
            host.Boot();
            host.RunScript(script);
            host.Shutdown();
            return 0;
        }
    }
}
