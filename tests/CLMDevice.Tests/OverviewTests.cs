/*
 * Checks the overview list of a TCP device and of a CLT313 serial device, feeding data straight
 * into OnGetData or through RS232DeviceTests helpers instead of a live connection. One test ticks
 * rows and checks which curves the graph pane holds and their points. The other two set a
 * threshold through the real ThresholdForm and check that the value cell takes its band's colour.
 * The dialog is opened by calling the protected ListView.OnColumnClick through reflection, and a
 * timer fills in and closes the modal dialog from inside its message loop.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CLMDevice.Tests
{
    public class OverviewTests
    {
        private readonly ConfigReader _configReader = ProgramFolder.Start();

        /// <summary>
        /// A TCP device that is never connected; the tests hand it data lines themselves.
        /// </summary>
        private TcpDevice Meter()
        {
            return new TcpDevice("Meter", "127.0.0.1", 1000, "TcpMeter", "", _configReader, false, DeviceType.Remote, new LanguageSource(), 10001);
        }

        [Fact]
        public void TickedValuesArePlottedEachOnItsCurve()
        {
            var device = Meter();
            using (ProgramFolder.Show(device))
            {
                var overview = device.DeviceControl.OverviewList;
                overview.Items[0].Checked = true;
                overview.Items[2].Checked = true;
                // Each line holds a timestamp and then five semicolon-separated values with a
                // comma as the decimal mark, so "230,1" appears as 230.1 in the first curve.
                device.OnGetData("14.12.2026 10:00:00;230,1;231,4;229,8;5,0;12,5");
                device.OnGetData("14.12.2026 10:00:01;260,0;228,0;231,0;5,1;12,4");

                var curves = device.DeviceControl.ZedGraphControl.GraphPane.CurveList;
                // Only ticked rows get a curve, named after the row's value and kept in row order.
                Assert.Equal(new[] { "OUT1", "OUT3" }, curves.Select(curve => curve.Label.Text));
                Assert.Equal(new[] { 230.1, 260.0 }, Enumerable.Range(0, curves[0].Points.Count).Select(i => curves[0].Points[i].Y));
                // Curves drawn together are set apart by 0.1 each.
                Assert.Equal(new[] { 229.9, 231.1 }, Enumerable.Range(0, curves[1].Points.Count).Select(i => System.Math.Round(curves[1].Points[i].Y, 6)));

                overview.Items[0].Checked = false;
                // Unticking a row removes its curve and leaves the other in place.
                Assert.Equal(new[] { "OUT3" }, curves.Select(curve => curve.Label.Text));
            }
        }

        /// <summary>
        /// Clicks the ActualValue column header with the row selected and answers the threshold
        /// dialog; returns the limits it showed when it opened.
        /// </summary>
        private static string[] SetThreshold(ListView overview, int row, string min, string max)
        {
            // Stays null if the dialog never becomes visible before the call returns.
            string[] shown = null;
            // This Windows Forms timer ticks on the UI thread's message loop, which keeps running
            // while the modal dialog blocks the Invoke below. That loop is the only place the
            // dialog can be filled in.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var thresholdForm = Application.OpenForms.OfType<ThresholdForm>().FirstOrDefault();
                // Ticks before the dialog exists or is shown do nothing, and the timer tries again
                // 50 ms later.
                if (thresholdForm == null || !thresholdForm.Visible) return;
                // Stopped first so that no later tick fills the form a second time.
                timer.Stop();
                shown = new[] { thresholdForm.TxtMinValue.Text, thresholdForm.TxtMaxValue.Text };
                thresholdForm.TxtMinValue.Text = min;
                thresholdForm.TxtMaxValue.Text = max;
                thresholdForm.MinColor = Color.Blue;
                thresholdForm.MaxColor = Color.Red;
                thresholdForm.BtwColor = Color.Green;
                thresholdForm.Close();
            };
            timer.Start();
            // The row selected before the click decides which value the threshold belongs to.
            overview.Items[row].Selected = true;
            typeof(ListView).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(overview, new object[] { new ColumnClickEventArgs(1) });
            timer.Dispose();
            return shown;
        }

        [Fact]
        public void TheValueCellTakesTheColourOfItsBand()
        {
            var device = Meter();
            using (ProgramFolder.Show(device))
            {
                var overview = device.DeviceControl.OverviewList;
                device.OnGetData("14.12.2026 10:00:00;230,1;231,4;229,8;5,0;12,5");
                // The first opening shows empty limits. The band is then 200 to 250.5: blue below,
                // red above and green between.
                Assert.Equal(new[] { "", "" }, SetThreshold(overview, 0, "200", "250.5"));

                device.OnGetData("14.12.2026 10:00:01;230,1;231,4;229,8;5,0;12,5");
                // 230.1 lies within 200 to 250.5 and gives green; 260.0 below gives red and 190.0
                // gives blue.
                Assert.Equal(Color.Green, overview.Items[0].SubItems[1].BackColor);
                device.OnGetData("14.12.2026 10:00:02;260,0;231,4;229,8;5,0;12,5");
                Assert.Equal(Color.Red, overview.Items[0].SubItems[1].BackColor);
                device.OnGetData("14.12.2026 10:00:03;190,0;231,4;229,8;5,0;12,5");
                Assert.Equal(Color.Blue, overview.Items[0].SubItems[1].BackColor);
                // Row 1 has no threshold, so its cell does not take the colour.
                Assert.NotEqual(Color.Blue, overview.Items[1].SubItems[1].BackColor);

                // Reopening shows the stored limits: the 250.5 typed earlier comes back as
                // "250,5", written by the form's ToString.
                Assert.Equal(new[] { "200", "250,5" }, SetThreshold(overview, 0, "200", "250,5"));
            }
        }

        [Fact]
        public void TheClt313ValueCellTakesTheColourOfItsBand()
        {
            // The port name matches no real port, so the data arrives only through
            // RS232DeviceTests.HandOn after the connection is opened in CLT313 mode.
            var device = new RS232Device("Serial", "no-such-port", 9600, "CLT313", "", _configReader, DeviceType.Local, new LanguageSource());
            device.OpenConnection(DataTransmissionMode.CLT313);
            using (ProgramFolder.Show(device))
            {
                var overview = device.DeviceControl.OverviewList;
                RS232DeviceTests.HandOn(device, RS232DeviceTests.Clt313Block("230.1"));
                // Row 28 gets the same 200 to 250,5 band. The block value 230.1 then gives green
                // and 260.0 gives red.
                SetThreshold(overview, 28, "200", "250,5");

                RS232DeviceTests.HandOn(device, RS232DeviceTests.Clt313Block("230.1"));
                Assert.Equal(Color.Green, overview.Items[28].SubItems[1].BackColor);
                RS232DeviceTests.HandOn(device, RS232DeviceTests.Clt313Block("260.0"));
                Assert.Equal(Color.Red, overview.Items[28].SubItems[1].BackColor);
            }
        }
    }
}
