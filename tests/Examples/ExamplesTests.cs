using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests.Examples
{
    /// <summary>
    /// Example1 and Example2 run as a user runs them: built programs, started from their output folder
    /// in a terminal (util-linux's `script` gives them one), keys typed on that terminal.
    /// </summary>
    public class ExamplesTests
    {
        private const string Plc = "Application.PLC_PRG.sym1 UDINT 1000\nApplication.PLC_PRG.sym2 UDINT 1000\n" +
            "Application.PLC_PRG.sym3 UDINT 1000\n%MW0 1000\n";

        /// <summary>
        /// Starts part/bin/Debug/net48/exe, waits for each pattern (in turn) before ESC, then for the
        /// disconnect line, and for the exit after one more key.
        /// </summary>
        private static void Run(string part, string exe, params string[] polling)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory, root = dir;
            while (!File.Exists(Path.Combine(root, "TelleTra.slnx"))) root = Path.GetDirectoryName(root);
            string plc = Path.Combine(dir, "ExamplesPlc.txt");
            File.WriteAllText(plc, Plc);
            var psi = new ProcessStartInfo("script", "-qfec \"mono " + exe + "\" /dev/null")
            {
                WorkingDirectory = Path.Combine(root, part, "bin", "Debug", "net48"),
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            };
            psi.EnvironmentVariables["SELNOVIA_PLC"] = plc;
            // A terminal of a known kind (with TERM=dumb, Mono's Console.ReadKey never returns).
            psi.EnvironmentVariables["TERM"] = "xterm";
            var output = new StringBuilder();
            var p = Process.Start(psi);
            Action<string> type = keys => { lock (output) { p.StandardInput.Write(keys); p.StandardInput.Flush(); } };
            Action<string> waitFor = pattern =>
            {
                var end = DateTime.Now.AddSeconds(15);
                Func<bool> found = () => { lock (output) return Regex.IsMatch(output.ToString(), pattern, RegexOptions.Singleline); };
                while (!found() && DateTime.Now < end) Thread.Sleep(20);
                lock (output) Assert.True(found(), "\"" + pattern + "\" not in:\n" + output);
            };
            // Mono's Console asks the terminal for the cursor position (ESC [6n) before the first key
            // and takes a key typed within a second as the answer: answer as a terminal does.
            new Thread(() =>
            {
                for (int c; (c = p.StandardOutput.Read()) >= 0;)
                    lock (output)
                        if (output.Append((char)c).Length >= 4 && output.ToString(output.Length - 4, 4) == "\x1b[6n") type("\x1b[1;1R");
            }) { IsBackground = true }.Start();
            try
            {
                waitFor(@"\x1b\[6n");
                foreach (string pattern in polling) waitFor(pattern);
                type("\x1b");
                // The terminal's echo of ESC may swallow the next character.
                waitFor("isconnect from Connect1 result = 0");
                type("x");
                Assert.True(p.WaitForExit(15000), "no exit:\n" + output);
                Assert.Equal(0, p.ExitCode);
            }
            finally
            {
                if (!p.HasExited) p.Kill();
            }
        }

        [Fact]
        public void Example1_PollsWritesBackAndStopsOnEsc()
        {
            Run("Example1", "Example1.exe", "Connection Connect1: .*Symbol sector SymSec.*Memory sector MemSec",
                "Connect to Connect1 result = 0", "Write symdata result = 0", "Write memdata result = 0");
        }

        [Fact]
        public void Example2_PollsSymSecAndStopsOnEsc()
        {
            Run("ADCSym", "Example2.exe", "Connect to Connect1 result = 0",
                "Read SymSec result = 0.*Read SymSec result = 0");
        }
    }
}
