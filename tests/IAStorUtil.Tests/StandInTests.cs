using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using IAStorEnclosurePlugin;
using IAStorUtil.DebugLogs;
using Microsoft.Win32;
using Xunit;

namespace IAStorUtil.Tests
{
    /// <summary>
    /// Jobs that reach hosts this machine lacks, through the stand-ins in stubs/. The debug log
    /// goes to the console (App.config), which these tests read.
    /// </summary>
    public class StandInTests
    {
        public StandInTests()
        {
            // The method body is empty; calling it forces TestData's static constructor to run,
            // which moves the process into a fresh temp directory before any log or settings file
            // is written.
            TestData.UseOwnWorkingDirectory();
            DebugLog.Init();
        }

        private static string CaptureConsole(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter captured = new StringWriter();
            Console.SetOut(captured);
            try
            {
                action();
            }
            finally
            {
                // Restoring in finally keeps a throwing action from leaving Console.Out pointed at
                // the StringWriter for later tests.
                Console.SetOut(console);
            }
            return captured.ToString();
        }

        /// <summary>
        /// The registry key LedEnclosure reads, taken from its own code.
        /// </summary>
        private static string LedKey()
        {
            MethodInfo method = typeof(LedEnclosure).GetMethod("GetPluginPath", BindingFlags.NonPublic | BindingFlags.Static);
            byte[] il = method.GetMethodBody().GetILAsByteArray();
            // The bound i + 4 < il.Length keeps all four token bytes in range. The method returns
            // the first string literal loaded in GetPluginPath.
            for (int i = 0; i + 4 < il.Length; i++)
            {
                // 0x72 is ldstr, followed by the string's token.
                if (il[i] == 0x72 && il[i + 4] == 0x70)
                    return method.Module.ResolveString(BitConverter.ToInt32(il, i + 1));
            }
            // Reached only when GetPluginPath loads no string literal.
            throw new InvalidOperationException("no key");
        }

        private static string WaitForText(string file, string text)
        {
            // Polls at most 50 times, 100 ms apart, so it waits about 5 s in all.
            for (int i = 0; i < 50 && !(File.Exists(file) && File.ReadAllText(file).Contains(text)); i++)
                Thread.Sleep(100);
            // Returns whatever the file holds even when the text never arrived, so the caller's
            // assertion reports the actual content.
            return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
        }

        private static bool Exited(string pid)
        {
            try
            {
                // WaitForExit returns false if the process is still running after 5 s.
                return Process.GetProcessById(int.Parse(pid)).WaitForExit(5000);
            }
            catch (ArgumentException)
            {
                // GetProcessById throws ArgumentException when no process has that id, which means
                // it has already exited.
                return true;
            }
        }

        [Fact]
        public void DebugLogWritesToTheConsole()
        {
            Assert.Equal(DebugLogType.Console, DebugLog.LogType);
            Assert.Equal("x" + Environment.NewLine, CaptureConsole(() => DebugLog.LogEvent("x")));
        }

        [Fact]
        public void LedLocateIsTurnedOffAfterTheTimeout()
        {
            string folder = Path.GetFullPath("plugin");
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EnclosurePlugin.dll"), Path.Combine(folder, "EnclosurePlugin.dll"), true);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(LedKey()))
            {
                key.SetValue("EnclosurePluginPath", folder);
                // The value is written as a string, which is how LedEnclosure is expected to read
                // it.
                key.SetValue("LedLocateTimeout", "1");
            }

            LedEnclosure enclosure = null;
            try
            {
                Assert.True(LedEnclosure.Exists());
                string log = CaptureConsole(() => enclosure = new LedEnclosure(new FormattedLog()));
                Assert.Contains("Info: Loaded plugin: Stand-in enclosure", log);
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(LedKey(), true))
                {
                    key.DeleteValue("EnclosurePluginPath");
                    key.DeleteValue("LedLocateTimeout");
                }
            }

            Assembly plugin = AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "EnclosurePlugin");
            string blinks = Path.Combine(Path.GetDirectoryName(plugin.Location), "EnclosurePlugin.log");
            File.Delete(blinks);
            Assert.True(enclosure.Blink(BlinkState.Failure, 4, 5, 6));
            Assert.True(enclosure.Blink(BlinkState.Locate, 1, 2, 3));
            // The third line shows that the locate request was switched off for the same disk once
            // the timeout ran out. This is also why the wait is for that line.
            Assert.Equal("Failure 4 5 6\nLocate 1 2 3\nLocateOff 1 2 3\n", WaitForText(blinks, "LocateOff 1 2 3"));

            Assert.False(LedEnclosure.Exists());
            Assert.False(new LedEnclosure(new FormattedLog()).Blink(BlinkState.Locate, 1, 2, 3));
        }

        [Fact]
        public void HelpViewerIsOpenedAndClosed()
        {
            File.Delete("IAStorHelp.log");
            Assert.True(HelpMediator.Launch("topic"));
            Assert.EndsWith(" topic\n", WaitForText("IAStorHelp.log", "topic"));
            Assert.True(HelpMediator.Launch("second"));
            // The log holds one "pid topic" line per launch. Splitting on newline and space gives
            // [pid1, topic, pid2, second, ...], so index 0 is the first viewer and index 2 is the
            // second.
            string[] viewers = WaitForText("IAStorHelp.log", "second").Split('\n', ' ');
            // The first viewer must already be gone before CloseRunningInstance is called, so a
            // second launch replaces the first viewer.
            Assert.True(Exited(viewers[0]));
            HelpMediator.CloseRunningInstance();
            Assert.True(Exited(viewers[2]));
            // Help opens again after it was closed.
            Assert.True(HelpMediator.Launch("third"));

            string viewer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IAStorHelp.exe");
            // With the viewer moved away, Launch must fail, return false and raise ErrorOccured.
            File.Move(viewer, viewer + ".away");
            try
            {
                bool raised = false;
                EventHandler error = (s, e) => raised = true;
                HelpMediator.ErrorOccured += error;
                Assert.False(HelpMediator.Launch("topic"));
                // The handler is removed because the event is static and would otherwise outlive
                // this test.
                HelpMediator.ErrorOccured -= error;
                Assert.True(raised);
            }
            finally
            {
                File.Move(viewer + ".away", viewer);
            }

            // Nor after a launch that failed.
            Assert.True(HelpMediator.Launch("fourth"));
            // The log now holds several launches, so the line ending in " fourth" is picked out.
            string fourth = WaitForText("IAStorHelp.log", "fourth").Split('\n').Single(line => line.EndsWith(" fourth"));
            HelpMediator.CloseRunningInstance();
            Assert.True(Exited(fourth.Split(' ')[0]));
        }

        [Fact]
        public void RebootCommandIsRun()
        {
            string stubs = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder until it reaches the directory that holds
            // stubs/shutdown.exe.
            while (!File.Exists(Path.Combine(stubs, "stubs", "shutdown.exe")))
                stubs = Path.GetDirectoryName(stubs);
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs") + Path.PathSeparator + path);
            try
            {
                File.Delete("shutdown.log");
                new SystemHelper().PerformReboot();
                Assert.Equal("-r -t 0\n", WaitForText("shutdown.log", "-r -t 0"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
