/*
 * Passes every argument to FluentConformance.Run when the first is its flag; otherwise prints
 * usage to standard error and returns 2.
 */
using System;

namespace CanaryLauncherUpdate
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length > 0 && args[0] == FluentConformance.Argument) return FluentConformance.Run(args);
            Console.Error.WriteLine("usage: " + FluentConformance.Argument + " <locales/custom_hero folder> <report file>");
            return 2;
        }
    }
}
