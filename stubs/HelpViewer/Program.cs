// Stand-in for the help viewer, a program this machine lacks: it shows nothing, records the
// location it was given, after its process id, in IAStorHelp.log in its working directory, and
// stays up until closed.
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace HelpViewer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            File.AppendAllText("IAStorHelp.log", Process.GetCurrentProcess().Id + " " + (args.Length > 0 ? args[0] : string.Empty) + "\n");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
