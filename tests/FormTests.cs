using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CefSharp.WinForms;
using Xunit;

namespace RensaRel.Tests
{
    /// <summary>
    /// The real main window, shown, its buttons clicked, each unit read back with snmpget.
    /// </summary>
    public class FormTests
    {
        private const string Asi = ".1.3.6.1.4.1.5835.5.2.800.1.1.0";
        private const string Data = ".1.3.6.1.4.1.5835.5.2.600.1.1.0";
        /// <summary>
        /// The order fixes the result format: modulator 1's values come before the "|" and
        /// modulator 2's after it.
        /// </summary>
        private static readonly string[] Units = { "127.0.0.1", "127.0.0.2" };

        /// <summary>
        /// GetField returns null for an unknown name, and the GetValue call then throws
        /// NullReferenceException. The names must therefore match frmMain's private fields exactly.
        /// </summary>
        private static T Field<T>(frmMain form, string name) =>
            (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        private static frmMain Show()
        {
            var form = new frmMain();
            form.Show();
            // Handles pending window messages so that work queued by showing the form is done
            // before the test reads controls or clicks.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Marks both OIDs on both units with 9, clicks the button and gives back each unit's ASI
        /// and data values, e.g. "0 1|9 9".
        /// </summary>
        private static string Click(frmMain form, string button)
        {
            foreach (string unit in Units)
                Snmp.Set(unit, 9, Asi, Data);
            Field<Button>(form, button).PerformClick();
            return string.Join("|", Units.Select(unit => Snmp.Get(unit, Asi) + " " + Snmp.Get(unit, Data)));
        }

        [Fact]
        public void StartShowsEachModulatorsAddressInItsHeaderAndBrowser()
        {
            using (frmMain form = Show())
            {
                Assert.Equal("127.0.0.1", Field<Label>(form, "lblMod1IP").Text);
                Assert.Equal("127.0.0.2", Field<Label>(form, "lblMod2IP").Text);
                // In this build, ChromiumWebBrowser.Load only sets Text to the address, so Text
                // shows what each browser was told to load.
                Assert.Equal("127.0.0.1", Field<ChromiumWebBrowser>(form, "chromiumWebBrowser1").Text);
                Assert.Equal("127.0.0.2", Field<ChromiumWebBrowser>(form, "chromiumWebBrowser2").Text);
            }
        }

        [Fact]
        public void EachModulatorsButtonsSetOnlyItsOwnUnit()
        {
            using (frmMain form = Show())
            {
                // Each result reads "mod1ASI mod1Data|mod2ASI mod2Data", and 9 means the click
                // left that value untouched.
                Assert.Equal("1 9|9 9", Click(form, "btnSelectASIInput1"));
                Assert.Equal("0 9|9 9", Click(form, "btnSelectASIInput0"));
                Assert.Equal("9 1|9 9", Click(form, "btnEnableData"));
                Assert.Equal("9 0|9 9", Click(form, "btnDisableData"));
                Assert.Equal("9 9|1 9", Click(form, "btnMod2SelectASIInput1"));
                Assert.Equal("9 9|0 9", Click(form, "btnMod2SelectASIInput0"));
                Assert.Equal("9 9|9 1", Click(form, "btnMod2EnableData"));
                Assert.Equal("9 9|9 0", Click(form, "btnMod2DisableData"));
                // None of the eight clicks writes anything to the console.
                Assert.Equal("", Field<TextBox>(form, "txtConsole").Text);
            }
        }

        [Fact]
        public void SwitchButtonsSetBothUnits()
        {
            using (frmMain form = Show())
            {
                // Istanbul sets ASI 0 and data 1 on both units, and Ankara sets the reverse.
                Assert.Equal("0 1|0 1", Click(form, "btnSwitchToIstanbul"));
                Assert.Equal("1 0|1 0", Click(form, "btnSwitchToAnkara"));
            }
        }

        [Fact]
        public void SwitchWithModulator2SilentSetsModulator1AndReportsTheFailure()
        {
            string ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ini");
            string shipped = File.ReadAllText(ini);
            File.WriteAllText(ini, "[MODULATORS]\nModulator1IP=127.0.0.1\nModulator2IP=127.0.0.3\n");
            try
            {
                using (frmMain form = Show())
                {
                    // Modulator 1 is still switched while modulator 2 keeps its 9s, and the
                    // timeout is reported in the console.
                    Assert.Equal("0 1|9 9", Click(form, "btnSwitchToIstanbul"));
                    Assert.Contains("TimeoutException", Field<TextBox>(form, "txtConsole").Text);
                }
            }
            finally
            {
                File.WriteAllText(ini, shipped);
            }
        }
    }
}
