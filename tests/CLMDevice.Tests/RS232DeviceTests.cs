/*
 * Drives RS232Device without reading from a serial port: each test builds a device from the shared
 * configuration, shows it in a window, pushes readings in through OnGetData or the private
 * CLT313Data method, and then checks the overview list, the data list, the graph curves and the
 * log file. xUnit builds a new instance for each test, so every test gets its own ConfigReader and
 * its own empty log folder from the two fields. The lists show commas as decimal separators
 * because ProgramFolder.Start sets a German culture before the configuration is read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace CLMDevice.Tests
{
    /// <summary>
    /// Serial readings are handed on as SerialPort_DataReceived hands them on, on the window's thread.
    /// </summary>
    public class RS232DeviceTests
    {
        /// <summary>
        /// Start copies CLMData and sets the culture, so it has to run before any device is built;
        /// as a field initialiser it runs once for each test.
        /// </summary>
        private readonly ConfigReader _configReader = ProgramFolder.Start();
        /// <summary>
        /// A new folder for each test means the log does not exist yet, so the header asserted
        /// below is the file's first line.
        /// </summary>
        private readonly string _logFileName = ProgramFolder.TempFile("serial.csv");

        /// <summary>
        /// The port name is never read from in these tests; readings are handed to the device
        /// directly instead.
        /// </summary>
        private RS232Device Connect(string model, DataTransmissionMode mode)
        {
            var device = new RS232Device("Serial", "no-such-port", 9600, model, _logFileName, _configReader, DeviceType.Local, new LanguageSource());
            device.OpenConnection(mode);
            return device;
        }

        /// <summary>
        /// Y values of one curve, in the order they were added; the curve index follows the order
        /// of the checked overview rows.
        /// </summary>
        private static double[] Plotted(Device device, int curve)
        {
            return device.Graph.GraphPointList()[curve].Select(point => point.Y).ToArray();
        }

        [Fact]
        public void BlockReadingsAreShownPlottedAndLogged()
        {
            // The mode is read from the configuration for CLM221, and the test relies on that mode
            // being block mode.
            var device = Connect("CLM221", _configReader.GetTransmissionMode("CLM221"));
            using (ProgramFolder.Show(device))
            {
                // Rows 0 (U1) and 3 (f) are checked before any reading arrives, so curve 0 then
                // holds U1 and curve 1 holds f.
                device.DeviceControl.OverviewList.Items[0].Checked = true;
                device.DeviceControl.OverviewList.Items[3].Checked = true;
                device.OnGetData("230.1,5.2,1200.0,50.0,");
                // Too short for f: dropped, U1 with it.
                device.OnGetData("231.0,5.3,");
                device.OnGetData("229.5,5.4,1190.0,50.1,");

                // Columns are name, current, minimum, maximum, unit and a last flag: after 230.1
                // and 229.5 the current and the minimum are 229,5 and the maximum is 230,1, and
                // the dropped 231.0 appears in none of them.
                Assert.Equal(new[] { "U1", "229,5", "229,5", "230,1", "V", "No" }, ProgramFolder.Row(device.DeviceControl.OverviewList, 0));
                Assert.Equal(new[] { "f", "50,1", "50,0", "50,1", "Hz", "No" }, ProgramFolder.Row(device.DeviceControl.OverviewList, 3));
                // Row 0 is the first accepted reading, and the trailing comma of each block adds
                // no empty column.
                Assert.Equal(new[] { "230,1", "5,2", "1200,0", "50,0" }, ProgramFolder.Row(device.DeviceControl.DataListView, 0));
                Assert.Equal(new[] { 230.1, 229.5 }, Plotted(device, 0));
                Assert.Equal(new[] { 50.0, 50.1 }, Plotted(device, 1));
            }
            // Read after the window is disposed: a header and one line per accepted reading, each
            // ending with a separator, and none for the dropped one.
            Assert.Equal(new[] { "U1;I1;P1;f", "230,1;5,2;1200,0;50,0;", "229,5;5,4;1190,0;50,1;" }, File.ReadAllLines(_logFileName));
        }

        [Fact]
        public void UnBlockReadingsKeepTheirDate()
        {
            // This model sends one date-stamped line with its values separated by semicolons.
            var device = Connect("UnBlockMeter", _configReader.GetTransmissionMode("UnBlockMeter"));
            using (ProgramFolder.Show(device))
            {
                device.DeviceControl.OverviewList.Items[0].Checked = true;
                device.OnGetData("05.03.2024 14:07:09;230.1;5.2;1200.0");

                // After a single reading, current, minimum and maximum all hold that reading.
                Assert.Equal(new[] { "U1", "230,1", "230,1", "230,1", "V", "No" }, ProgramFolder.Row(device.DeviceControl.OverviewList, 0));
                Assert.Equal(new[] { "05.03.2024 14:07:09", "230,1", "5,2", "1200,0" }, ProgramFolder.Row(device.DeviceControl.DataListView, 0));
                Assert.Equal(new[] { 230.1 }, Plotted(device, 0));
            }
            // The log line is expected exactly as received, dots included, unlike the block log
            // above.
            Assert.Equal(new[] { "DateTime;U1;I1;P1", "05.03.2024 14:07:09;230.1;5.2;1200.0" }, File.ReadAllLines(_logFileName));
        }

        [Fact]
        public void ReadingsFromTheSerialThreadGoOnPast500Rows()
        {
            var block = Connect("CLM221", DataTransmissionMode.Block);
            // Its own log file lets the two logs be counted separately at the end.
            var clt313 = new RS232Device("CLT313", "no-such-port", 9600, "CLT313", ProgramFolder.TempFile("clt313.csv"), _configReader, DeviceType.Local, new LanguageSource());
            clt313.OpenConnection(DataTransmissionMode.CLT313);
            using (ProgramFolder.Show(block))
            using (ProgramFolder.Show(clt313))
            {
                // Both feeds run on a worker thread with cross-thread checks on, so a list touched
                // directly from that thread throws and fails the task.
                ProgramFolder.OffTheWindowThread(() =>
                {
                    // 502 readings, of which only the last differs; the block list is then
                    // expected to hold one row, while CLT313 keeps 500 rows after 501 blocks.
                    for (int i = 0; i < 502; i++)
                    {
                        block.OnGetData(i < 501 ? "230.1,5.2,1200.0,50.0," : "229.5,5.4,1190.0,50.1,");
                        // The next reading comes after the window has shown this one.
                        block.DeviceControl.DataListView.Invoke(new System.Action(() => { }));
                    }
                    for (int i = 0; i < 501; i++)
                        HandOn(clt313, Clt313Block("230.1"));
                });
                // Pumps the window until the last, different reading reaches the overview.
                ProgramFolder.WaitFor(() => block.DeviceControl.OverviewList.Items[0].SubItems[1].Text == "229,5");
                Assert.Single(block.DeviceControl.DataListView.Items);
                Assert.Equal(500, clt313.DeviceControl.DataListView.Items.Count);
            }
            // Every reading is still logged: a header plus 502 lines for block mode, and a header
            // plus 501 lines for CLT313.
            Assert.Equal(503, File.ReadAllLines(_logFileName).Length);
            Assert.Equal(502, File.ReadAllLines(clt313.FileName).Length);
        }

        /// <summary>
        /// One CLT313 block: P1 to AA, a value of five characters each, kilo marked by k.
        /// </summary>
        internal static IEnumerable<string> Clt313Block(string u1)
        {
            // 59 names whose order fixes the overview rows: P1 at 0, WP at 15, U1 at 28 and AA at
            // 58.
            var names = "P1 P2 P3 P S1 S2 S3 S Q1 Q2 Q3 Q WP1 WP2 WP3 WP WS1 WS2 WS3 WS WQ1 WQ2 WQ3 WQ WP+ WP- WQ+ WQ- U1 U2 U3 UPN U12 U23 U31 UPP I1 I2 I3 I PF1 PF2 PF3 PF t1 t2 t3 t f1 f2 f3 f QD1 QD2 QD3 QD ROT SIM AA".Split(' ');
            // A line ahead of the first name, which must add no row, since the overview is
            // expected to hold exactly 59.
            yield return "garbage before the block";
            foreach (var name in names)
            {
                switch (name)
                {
                    // 1.234 kW is expected as 1234 W and 12.34 kWh as 12340 Wh, the k dropped from
                    // the unit.
                    case "P1": yield return "P1  = 1.234 kW"; break;
                    case "WP": yield return "WP  = 12.34 kWh"; break;
                    case "U1": yield return "U1  = " + u1 + " V"; break;
                    // Filler value for the other names, expected as 001,5 with its leading zeros
                    // kept.
                    default: yield return name + " = 001.5 x"; break;
                }
            }
        }

        internal static void HandOn(RS232Device device, IEnumerable<string> lines)
        {
            // Looked up by name as a non-public instance method; after a rename GetMethod returns
            // null and Invoke fails on every line.
            var clt313Data = typeof(RS232Device).GetMethod("CLT313Data", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var line in lines)
                clt313Data.Invoke(device, new object[] { line });
        }

        [Fact]
        public void Clt313BlockIsShownPlottedAndLogged()
        {
            var device = Connect("CLT313", DataTransmissionMode.CLT313);
            using (ProgramFolder.Show(device))
            {
                // Row 28 is U1, so curve 0 holds the U1 values.
                device.DeviceControl.OverviewList.Items[28].Checked = true;
                HandOn(device, Clt313Block("230.1"));

                var overview = device.DeviceControl.OverviewList;
                Assert.Equal(59, overview.Items.Count);
                Assert.Equal(new[] { "P1", "1234", "1234", "1234", "W", "No" }, ProgramFolder.Row(overview, 0));
                Assert.Equal(new[] { "WP", "12340", "12340", "12340", "Wh", "No" }, ProgramFolder.Row(overview, 15));
                Assert.Equal(new[] { "U1", "230,1", "230,1", "230,1", "V", "No" }, ProgramFolder.Row(overview, 28));
                Assert.Equal(new[] { "AA", "001,5" }, ProgramFolder.Row(overview, 58).Take(2));
                // One block becomes one data row with a column for each of the 59 names.
                Assert.Equal(59, ProgramFolder.Row(device.DeviceControl.DataListView, 0).Length);
                Assert.Equal(new[] { 230.1 }, Plotted(device, 0));
            }
            var lines = File.ReadAllLines(_logFileName);
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("P1;P2;P3;P;S1;", lines[0]);
            Assert.EndsWith(";ROT;SIM;AA", lines[0]);
            // P1 is logged in watts, and the filler values follow with commas.
            Assert.StartsWith("1234;001,5;001,5;001,5;", lines[1]);
            // The trailing separator is trimmed before the values are counted.
            Assert.Equal(59, lines[1].TrimEnd(';').Split(';').Length);
        }
    }
}
