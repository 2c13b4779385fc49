using System.Diagnostics;
using System.Linq;
using Xunit;

// The tests share the modulator stand-ins and Settings.ini, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RensaRel.Tests
{
    /// <summary>
    /// Reads and writes the modulator stand-ins with Debian's snmpget and snmpset.
    /// </summary>
    internal static class Snmp
    {
        public static string Get(string ip, string oid) => Run("snmpget", "-c public " + ip + " " + oid);

        public static void Set(string ip, int value, params string[] oids) =>
            Run("snmpset", "-c private " + ip + " " + string.Join(" ", oids.Select(oid => oid + " i " + value)));

        private static string Run(string command, string arguments)
        {
            var start = new ProcessStartInfo(command, "-v2c -Ovq " + arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }
    }
}
