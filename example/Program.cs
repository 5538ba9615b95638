using System;
using System.Text;

namespace Example
{
    /// <summary>
    /// The start program: opens _StartMenu and reads one command a line from stdin until quit or
    /// the end of input. Options: --touch (the Android touch platform), --seed N.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            bool touch = Array.IndexOf(args, "--touch") >= 0;
            int seedAt = Array.IndexOf(args, "--seed");
            int? seed = seedAt >= 0 && seedAt + 1 < args.Length && int.TryParse(args[seedAt + 1], out int n) ? n : (int?)null;
            var driver = new Driver(touch, seed);
            string line;
            while (!driver.Quit && (line = Console.ReadLine()) != null)
            {
                string output = driver.Execute(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            if (!driver.Quit) driver.Execute("quit");
            return 0;
        }
    }
}
