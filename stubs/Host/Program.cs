// The host's console: one command a line on standard input; after each, the screen on standard output.
using System;
using System.IO;

namespace TalroNor.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var stdout = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
            var backend = Environment.GetEnvironmentVariable("TALRONOR_BACKEND") ?? "http://127.0.0.1:5080";
            var host = HostApp.Start(backend);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (string.IsNullOrWhiteSpace(line)) continue;
                if (line.Trim() == "quit") break;
                stdout.Write(host.Run(line));
            }
            host.Stop();
            return 0;
        }
    }
}
