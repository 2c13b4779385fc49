using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace RensaRel.Tests
{
    /// <summary>
    /// The drivers against modulator 1's stand-in, and the DriverBase and RV helpers they rest on.
    /// </summary>
    public class DriverTests
    {
        /// <summary>
        /// The write and read OIDs differ only in the column before the index (10 to write, 3 to
        /// read), so a test can tell which one a driver used.
        /// </summary>
        private const string TsInputWrite = ".1.3.6.1.4.1.5835.5.2.7200.1.1.1.1.10.9.80.114.111.116.101.99.116.45.49";
        private const string TsInputRead = ".1.3.6.1.4.1.5835.5.2.7200.1.1.1.1.3.9.80.114.111.116.101.99.116.45.49";

        // The frequency is formatted in the current culture; these tests expect a decimal point.
        public DriverTests() => Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        /// <summary>
        /// Sets status 1, level -105, frequency 1450125000, alarm 0 and modulation 3 on the given
        /// OIDs with the driver's own set command and reads them back through the driver; then
        /// modulation 2, which has no name and stays raw.
        /// </summary>
        private static void AssertReadsMainParameters(Func<string, int, RV> set, Func<RV> read, Func<object[]> shown, params string[] oids)
        {
            // values[i] goes to oids[i], so callers must pass the OIDs in this order: status,
            // level, frequency, alarm, modulation. The assert below shows the scaling: -105 comes
            // back as "-10.5 dBm" and -10.5m, so the level is in tenths of a dBm; 1450125000 comes
            // back as "1450.13 MHz", which is hertz divided by 1e6 and given to two places.
            int[] values = { 1, -105, 1450125000, 0, 3 };
            for (int i = 0; i < oids.Length; i++)
                Assert.False(set(oids[i], values[i]).Error);
            RV rv = read();
            Assert.False(rv.Error, rv.ErrorMessage);
            // A successful read still fills WarningMessage, with text that must end in " ms".
            Assert.EndsWith(" ms", rv.WarningMessage);
            Assert.Equal(new object[] { "1", "-10.5 dBm", "1450.13 MHz", "0", "testclkdiv4", -10.5m }, shown());
            set(oids[4], 2);
            read();
            Assert.Equal("2", shown()[4]);
        }

        [Fact]
        public void M6100ReadsMainParameters()
        {
            var driver = new NewtecM6100Driver("127.0.0.1", 0, 0);
            // Only the alarm OID (the fourth one) is the same for both drivers; the other four
            // differ by model.
            AssertReadsMainParameters(driver.SendSNMPSetCommand, driver.ReadMainParameters,
                () => new object[] { driver.TransmitStatus, driver.OutputLevel, driver.OutputFrequency, driver.CurrentAlarmState, driver.CarrierModulation, driver.OutputLevelDecimal },
                ".1.3.6.1.4.1.5835.5.2.1000.1.3.0", ".1.3.6.1.4.1.5835.5.2.1000.1.11.0", ".1.3.6.1.4.1.5835.5.2.1000.1.6.0",
                ".1.3.6.1.4.1.5835.5.2.100.1.10.3.0", ".1.3.6.1.4.1.5835.5.2.1000.1.13.0");
        }

        [Fact]
        public void MCX7000ReadsMainParameters()
        {
            var driver = new NewtecMCX7000DriverSNMP("127.0.0.1", 0, 0);
            AssertReadsMainParameters(driver.SendSNMPSetCommand, driver.ReadMainParameters,
                () => new object[] { driver.TransmitStatus, driver.OutputLevel, driver.OutputFrequency, driver.CurrentAlarmState, driver.CarrierModulation, driver.OutputLevelDecimal },
                ".1.3.6.1.4.1.5835.5.2.6000.1.1.1.1.4.0", ".1.3.6.1.4.1.5835.5.2.6000.1.1.1.1.10.0", ".1.3.6.1.4.1.5835.5.2.6000.1.1.1.1.5.0",
                ".1.3.6.1.4.1.5835.5.2.100.1.10.3.0", ".1.3.6.1.4.1.5835.5.2.6000.1.1.1.1.11.0");
        }

        [Fact]
        public void ReadsWithNoAnswerReportTheError()
        {
            var m6100 = new NewtecM6100Driver("127.0.0.3", 0, 0);
            var mcx7000 = new NewtecMCX7000DriverSNMP("127.0.0.3", 0, 0);
            foreach (RV rv in new[] { m6100.ReadMainParameters(), mcx7000.ReadMainParameters() })
            {
                Assert.True(rv.Error);
                Assert.Contains("TimeoutException", rv.ErrorMessage);
                Assert.Equal("ReadMainParameters", rv.SourceMethodName);
            }
        }

        [Fact]
        public void MCX7000SetsAndReadsTheTsInput()
        {
            var driver = new NewtecMCX7000DriverSNMP("127.0.0.1", 0, 0);
            Assert.False(driver.SetInputA().Error);
            // Input A is written as 0 and input B as 1 on the write OID.
            Assert.Equal("0", Snmp.Get("127.0.0.1", TsInputWrite));
            Assert.False(driver.SetInputB().Error);
            Assert.Equal("1", Snmp.Get("127.0.0.1", TsInputWrite));
            // Writing 9 to the read column, a value neither setter uses, proves that ReadTSInput
            // reads column 3 and not the column it writes.
            Snmp.Set("127.0.0.1", 9, TsInputRead);
            Assert.False(driver.ReadTSInput().Error);
            Assert.Equal("9", driver.TsInput);
        }

        [Fact]
        public void SetsTheAgentRejectsReportTheError()
        {
            // sysDescr is read-only on the stand-in's snmpd, so it answers a SET with notWritable (17).
            var m6100 = new NewtecM6100Driver("127.0.0.1", 0, 0);
            var mcx7000 = new NewtecMCX7000DriverSNMP("127.0.0.1", 0, 0);
            // An agent error comes back as a failed RV with the status and index of the rejected
            // binding; here index 1 is the only binding.
            foreach (RV rv in new[] { m6100.SendSNMPSetCommand(".1.3.6.1.2.1.1.1.0", 1), mcx7000.SendSNMPSetCommand(".1.3.6.1.2.1.1.1.0", 1) })
            {
                Assert.True(rv.Error);
                Assert.Equal("Error in SNMP reply. Error 17 index 1", rv.ErrorMessage);
            }
        }

        [Fact]
        public void GetBitCountsFromTheLeastSignificantBit()
        {
            var driver = new DriverBase("127.0.0.1", 0, 0);
            // 0x05 is binary 101, so bit 2 is set and bit 1 is clear, counting from bit 0 at the
            // least significant end.
            Assert.True(driver.GetBit((byte)0x05, 2));
            Assert.False(driver.GetBit((byte)0x05, 1));
        }

        [Fact]
        public void SaveLogAppendsEachLineToTheDesktopLog()
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            Directory.CreateDirectory(desktop);
            // Unique GUID lines cannot match text left by earlier runs. Only the last two lines
            // are compared, because SaveLog appends to a file that keeps its old contents.
            string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            var driver = new DriverBase("127.0.0.1", 0, 0);
            driver.SaveLog(first);
            driver.SaveLog(second);
            string[] lines = File.ReadAllLines(Path.Combine(desktop, "NMSLogs.txt"));
            Assert.Equal(new[] { first, second }, lines.Skip(lines.Length - 2));
        }

        [Fact]
        public void DataIsTheAsciiTextOfTheExtractedData()
        {
            // 0x4F and 0x4B give "OK", and 0xC7, which lies outside ASCII, gives "?". A null
            // ExtractedData yields a message in place of text.
            Assert.Equal("OK?", new RV { ExtractedData = new byte[] { 0x4F, 0x4B, 0xC7 } }.Data);
            Assert.Equal("ExtractedData is null in RV.", new RV().Data);
        }
    }
}
