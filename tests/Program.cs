using System;

namespace Tests
{
    /// <summary>Runs a program's window in a process of its own, for the tests that end the process.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
