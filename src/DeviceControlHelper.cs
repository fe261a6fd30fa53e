using System.Collections.Generic;
using System.Windows.Forms;

namespace CLMDevice
{
    /// <summary>
    /// Helps the devices with their view: the column texts of the data table for the CSV header,
    /// and the save rate choices of the settings dialog.
    /// </summary>
    public class DeviceControlHelper
    {
        private readonly DeviceUCtrl _deviceControl;

        /// <summary>
        /// The save rate choices, each a text shown and an interval in milliseconds.
        /// </summary>
        private static readonly TimeInterval[] TimeIntervals =
            {
                new TimeInterval("1 s", 1000), new TimeInterval("2 s", 2000), new TimeInterval("5 s", 5000),
                new TimeInterval("10 s", 10000), new TimeInterval("30 s", 30000), new TimeInterval("1 min", 60000),
                new TimeInterval("5 min", 300000), new TimeInterval("10 min", 600000), new TimeInterval("30 min", 1800000),
                new TimeInterval("60 min", 3600000)
            };

        public DeviceControlHelper(DeviceUCtrl deviceControl)
        {
            _deviceControl = deviceControl;
        }

        /// <summary>
        /// The column texts of the data table joined with ";", as the header of the CSV log.
        /// </summary>
        public string GetColumnNames()
        {
            var names = new List<string>();
            foreach (ColumnHeader column in _deviceControl.DataListView.Columns)
            {
                names.Add(column.Text);
            }
            return string.Join(";", names.ToArray());
        }

        public int GetColumnCount()
        {
            return _deviceControl.DataListView.Columns.Count;
        }

        /// <summary>
        /// The save rate choices for a combo box, with DisplayMember "Time" and ValueMember "Value".
        /// </summary>
        public static List<TimeInterval> GetTimeIntervalCollection()
        {
            return new List<TimeInterval>(TimeIntervals);
        }

        /// <summary>
        /// The index of the save rate choice with the given interval, or 0 when there is none.
        /// </summary>
        public static int GetTimeIndex(int interval)
        {
            for (int index = 0; index < TimeIntervals.Length; index++)
            {
                if (TimeIntervals[index].Value == interval)
                    return index;
            }
            return 0;
        }

        /// <summary>
        /// One save rate choice.
        /// </summary>
        public class TimeInterval
        {
            public TimeInterval(string time, int value)
            {
                Time = time;
                Value = value;
            }

            public string Time { get; private set; }
            public int Value { get; private set; }
        }
    }
}
