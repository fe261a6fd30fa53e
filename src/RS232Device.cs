/*
 * Reads measurement records from a serial port and feeds them to a device control. The control
 * holds a reading list, an overview of actual, minimum and maximum values with threshold colours,
 * and a ZedGraph chart; records are also appended to a CSV file. OpenConnection fixes the
 * transmission mode, and SerialPort_DataReceived then runs on the port's event thread and reads a
 * line (UnBlock), a form-feed framed text block (Block) or a run of labelled lines (CLT313). Each
 * record is passed through TextDisplay or CreateCLT313ValueData, which plot the checked
 * quantities, log the record and call the list fillers, moving to the UI thread with Invoke or
 * BeginInvoke when needed. Overview list events choose up to ten plotted quantities and set
 * per-quantity thresholds, kept in GraphValueList and _dcOfValues and read when later records
 * arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

using CLMDevice.Enums;
using CLMDevice.Interfaces;

using ZedGraph;

namespace CLMDevice
{
    /// <summary>
    /// One instance serves one serial device. The constructor builds its control and the fixed
    /// CLT313 quantity table; the port is configured and opened later by OpenConnection.
    /// </summary>
    [Serializable]
    public class RS232Device : Device
    {
        #region Declaration
        /// <summary>
        /// Port name pushed to the SerialPort by the Comport setter and again by OpenConnection,
        /// which skips it when it is null or empty.
        /// </summary>
        private string _comPort;
        /// <summary>
        /// Receive buffer. In Block mode it keeps the unfinished tail of the stream between
        /// DataReceived calls and is also reused to build the comma list of each parsed frame; in
        /// UnBlock mode it only carries one line to OnGetData.
        /// </summary>
        private string _readString;
        public delegate void DataReceiveDelegate(string data);
        /// <summary>
        /// These delegate types wrap the lambdas and methods that are marshalled onto the UI thread
        /// of the list views.
        /// </summary>
        public delegate void DataListDelegate(List<string> list);
        public delegate void OverviewListDelegate(string[] dataArray);
        public delegate void DataDelegate();


        /// <summary>
        /// Set by OpenConnection; both SerialPort_DataReceived and TextDisplay switch on it, so it
        /// decides how every incoming byte is cut and parsed.
        /// </summary>
        private DataTransmissionMode _dataTransmissionMode;
        /// <summary>
        /// CSV log path, kept equal to FileName by its setter; when it is null or empty no path
        /// writes a log.
        /// </summary>
        private string _strCSVFileName;
        /// <summary>
        /// Text of the frame currently being cut into fields in Block mode.
        /// </summary>
        private string _strCLM221Data;

        private int _baudRate;
        private static CultureInfo objCI = new CultureInfo("DE-De");
        /// <summary>
        /// Fields of the latest record split by TextDisplay; ShowData and the overview fillers work
        /// on arrays passed to them instead.
        /// </summary>
        private string[] strDataArray;
        private readonly ConfigReader _conReader;
        /// <summary>
        /// Doubles for one graph point, in GraphValueList order; it is cleared before or after each
        /// use so values of two readings do not mix.
        /// </summary>
        private readonly ArrayList _dataArrayList;
        /// <summary>
        /// Keeps the port object out of serialization of the device.
        /// </summary>
        [NonSerialized]
        private readonly SerialPort _serialPort;
        /// <summary>
        /// True until a header line has been written; the Block and CLT313 paths write the header
        /// only while it is set and the file is absent.
        /// </summary>
        private bool _writeHeader;
        /// <summary>
        /// True while a CLT313 frame is being collected, from its start line up to the line
        /// containing "AA".
        /// </summary>
        private bool bstart;
        /// <summary>
        /// True until the first record has seeded the overview; shared by FillOverViewList and
        /// FillCLT313OverViewList.
        /// </summary>
        private bool _firstCheck;
        /// <summary>
        /// Names of the quantities checked in the overview, at most ten and never "DateTime"; their
        /// order is the series order given to the graph.
        /// </summary>
        private readonly List<string> GraphValueList;
        /// <summary>
        /// Lines of the CLT313 frame being collected by CLT313Data.
        /// </summary>
        private readonly List<string> _dataList;
        /// <summary>
        /// Fixed CLT313 table from quantity name to its field position in a frame's value list and
        /// its unit text.
        /// </summary>
        private readonly Dictionary<string, DataStorage> _dcCLT313;
        /// <summary>
        /// Per-quantity thresholds and colours set through the threshold dialog, keyed by the
        /// overview row's name.
        /// </summary>
        private readonly Dictionary<string, ThresholdValue> _dcOfValues;
        /// <summary>
        /// Supplies the column names written as the CSV header line.
        /// </summary>
        private readonly DeviceControlHelper _deviceControlHelper;
        #endregion

        /// <summary>
        /// Construtor for RS232 Device
        /// </summary>
        /// <param name="deviceName"></param>
        /// <param name="port"></param>
        /// <param name="baudRate"></param>
        /// <param name="deviceRealName"></param>
        /// <param name="fileName"></param>
        /// <param name="conReader"></param>
        /// <param name="deviceType"></param>
        public RS232Device(string deviceName, string port, int baudRate,
                           string deviceRealName, string fileName, ConfigReader conReader, DeviceType deviceType,ILanguageChangeSource languageChangeSource)
        {
            //Initialization of variables 
            _firstCheck = true;
            _comPort = port;
            _conReader = conReader;
            DeviceType = deviceType;
            _writeHeader = true;
            // The control is created first because the graph, the list events and MakeDeviceData
            // all reach into it.
            _deviceControl = new DeviceUCtrl();
            languageChangeSource.LanguageChangedEvent += _deviceControl.LanguageChangedHandler;
            GraphValueList = new List<string>();
            _dcCLT313 = new Dictionary<string, DataStorage>();
            // Must run before MakeDeviceData, which reads _dcCLT313 to build the CLT313 rows and
            // columns.
            FillCLT313();

            _deviceControl.OverviewList.ItemChecked += OverViewList_ItemChecked;
            _deviceControl.OverviewList.ColumnClick += OverViewList_ColumnClick;


            _baudRate = baudRate;
            DeviceName = deviceName;
            // Goes through the overridden setter, which copies the stored base value into
            // _strCSVFileName once more.
            FileName = _strCSVFileName = fileName;
            Graph = new GraphGenerator();
            _dcOfValues = new Dictionary<string, ThresholdValue>();
            _dataList = new List<string>();

            // The graph draws into the chart control of this device's own control.
            Graph.ZedGraphCtrl = _deviceControl.ZedGraphControl;
            DeviceRealName = deviceRealName;
            // Created without a name or speed; OpenConnection applies them just before opening.
            _serialPort = new SerialPort();
            _dataArrayList = new ArrayList();
            _serialPort.DataReceived += SerialPort_DataReceived;
            _serialPort.ErrorReceived += _serialPort_ErrorReceived;
            _deviceControlHelper = new DeviceControlHelper(_deviceControl);
            // Needs DeviceRealName, _conReader and the CLT313 table, so it stays the last step.
            MakeDeviceData();
        }

        void _serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
        }

        /// <summary>
        /// Overriding the FileName property(from base class)
        /// </summary>
        public override string FileName
        {
            get
            {
                return base.FileName;
            }
            set
            {
                base.FileName = value;
                // Every change of FileName is mirrored here, because the logging code reads only
                // _strCSVFileName.
                _strCSVFileName = FileName;
            }
        }

        #region Private Events to Add Limit Values

        /// <summary>
        /// Here dc_of_Values dictionary is updated according to Column Click
        /// if the value column is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        private void OverViewList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Only a click on the actual-value column header while a row is selected opens the
            // dialog; the first selected row's name keys the thresholds.
            if (e.Column == (int) IndexesEnum.ActualValue && _deviceControl.OverviewList.SelectedItems.Count != 0)
            {
                ThresholdForm thresholdForm = new ThresholdForm();
                if (_dcOfValues.ContainsKey(_deviceControl.OverviewList.SelectedItems[0].SubItems[(int) IndexesEnum.ValueName].Text))
                {

                    // An existing entry prefills the dialog so earlier limits and colours can be
                    // edited.
                    thresholdForm.FillPreviousValues(_dcOfValues[_deviceControl.OverviewList.SelectedItems[0].SubItems[(int) IndexesEnum.ValueName].Text]);
                    thresholdForm.Text = _deviceControl.OverviewList.SelectedItems[0].SubItems[(int) IndexesEnum.ValueName].Text;
                }
                thresholdForm.Text = _deviceControl.OverviewList.SelectedItems[0].SubItems[(int) IndexesEnum.ValueName].Text;
                // Modal: the handler waits here until the dialog closes, then reads its fields.
                thresholdForm.ShowDialog();
                double minValue;
                // Dots become commas before parsing with the UI thread's culture, so "12.5" reads
                // as 12.5 under a comma-decimal culture; text that does not parse gives 0.
                if (!double.TryParse(thresholdForm.TxtMinValue.Text.Replace('.', ','), out minValue))
                {
                    minValue = 0;
                }
                double maxValue;
                if (!double.TryParse(thresholdForm.TxtMaxValue.Text.Replace('.', ','), out maxValue))
                {
                    maxValue = 0;
                }
                // Remove then Add replaces any earlier entry. The new entry is stored however the
                // dialog was closed, and it colours that row from the next record on.
                _dcOfValues.Remove(_deviceControl.OverviewList.SelectedItems[0].SubItems[(int) IndexesEnum.ValueName].Text);
                _dcOfValues.Add(_deviceControl.OverviewList.SelectedItems[0].SubItems[(int) IndexesEnum.ValueName].Text, new ThresholdValue(thresholdForm.MaxColor,
                                                                                                             thresholdForm.MinColor,
                                                                                                             thresholdForm.BtwColor,
                                                                                                             minValue, maxValue, thresholdForm.IsShow));
            }
        }

        /// <summary>
        /// Here Item check cycle for filling List View and 
        /// Zed Graph is geting data 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OverViewList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item.Checked)
            {
                // The guard keeps a name from being listed twice if the check event repeats.
                if (!GraphValueList.Contains(e.Item.SubItems[(int) IndexesEnum.ValueName].Text))
                {
                    GraphValueList.Add(e.Item.SubItems[(int) IndexesEnum.ValueName].Text);
                }
            }
            else
            {
                if (GraphValueList.Contains(e.Item.SubItems[(int) IndexesEnum.ValueName].Text))
                {
                    GraphValueList.Remove(e.Item.SubItems[(int) IndexesEnum.ValueName].Text);
                }
            }
            //Clipping graph values to first ten
            if (GraphValueList.Contains("DateTime"))
            {
                // DateTime is a time stamp, not a series, so it is never plotted.
                GraphValueList.Remove("DateTime");
            }
            // Names are appended, so trimming the end drops the newest: with ten listed, checking
            // an eleventh adds it and removes it again, leaving the same ten.
            while (GraphValueList.Count > 10)
            {
                GraphValueList.RemoveAt(GraphValueList.Count - 1);
            }
            // The graph's series are rebuilt in list order; TextDisplay and CreateCLT313ValueData
            // add point values in that same order.
            Graph.ResetGraph(GraphValueList.ToArray( ));
        }
        #endregion

        /// <summary>
        /// Fill CLT313 Values Like voltage etc...
        /// </summary>
        private void FillCLT313()
        {            
            // The number is read back as BlockIndex and used as the position within a frame's
            // value list, running from P1 at 0 to AA at 58. Dictionary.Add throws on a repeated
            // name, so names must stay unique.
            _dcCLT313.Add("P1", new DataStorage("P1", 0, "W"));
            _dcCLT313.Add("P2", new DataStorage("P2", 1, "W"));
            _dcCLT313.Add("P3", new DataStorage("P3", 2, "W"));
            _dcCLT313.Add("P", new DataStorage("P", 3, "W"));
            _dcCLT313.Add("S1", new DataStorage("S1", 4, "VA"));
            _dcCLT313.Add("S2", new DataStorage("S2", 5, "VA"));
            _dcCLT313.Add("S3", new DataStorage("S3", 6, "VA"));
            _dcCLT313.Add("S", new DataStorage("S", 7, "VA"));
            _dcCLT313.Add("Q1", new DataStorage("Q1", 8, "var"));
            _dcCLT313.Add("Q2", new DataStorage("Q2", 9, "var"));
            _dcCLT313.Add("Q3", new DataStorage("Q3", 10, "var"));
            _dcCLT313.Add("Q", new DataStorage("Q", 11, "var"));
            _dcCLT313.Add("WP1", new DataStorage("WP1", 12, "Wh"));
            _dcCLT313.Add("WP2", new DataStorage("WP2", 13, "Wh"));
            _dcCLT313.Add("WP3", new DataStorage("WP3", 14, "Wh"));
            _dcCLT313.Add("WP", new DataStorage("WP", 15, "Wh"));
            _dcCLT313.Add("WS1", new DataStorage("WS1", 16, "VAh"));
            _dcCLT313.Add("WS2", new DataStorage("WS2", 17, "VAh"));
            _dcCLT313.Add("WS3", new DataStorage("WS3", 18, "VAh"));
            _dcCLT313.Add("WS", new DataStorage("WS", 19, "VAh"));
            _dcCLT313.Add("WQ1", new DataStorage("WQ1", 20, "varh"));
            _dcCLT313.Add("WQ2", new DataStorage("WQ2", 21, "varh"));
            _dcCLT313.Add("WQ3", new DataStorage("WQ3", 22, "varh"));
            _dcCLT313.Add("WQ", new DataStorage("WQ", 23, "varh"));
            _dcCLT313.Add("WP+", new DataStorage("WP+", 24, "Wh"));
            _dcCLT313.Add("WP-", new DataStorage("WP-", 25, "Wh"));
            _dcCLT313.Add("WQ+", new DataStorage("WQ+", 26, "varh"));
            _dcCLT313.Add("WQ-", new DataStorage("WQ-", 27, "varh"));
            _dcCLT313.Add("U1", new DataStorage("U1", 28, "V"));
            _dcCLT313.Add("U2", new DataStorage("U2", 29, "V"));
            _dcCLT313.Add("U3", new DataStorage("U3", 30, "V"));
            _dcCLT313.Add("UPN", new DataStorage("UPN", 31, "V"));
            _dcCLT313.Add("U12", new DataStorage("U12", 32, "V"));
            _dcCLT313.Add("U23", new DataStorage("U23", 33, "V"));
            _dcCLT313.Add("U31", new DataStorage("U31", 34, "V"));
            _dcCLT313.Add("UPP", new DataStorage("UPP", 35, "V"));


            _dcCLT313.Add("I1", new DataStorage("I1", 36, "A"));
            _dcCLT313.Add("I2", new DataStorage("I2", 37, "A"));
            _dcCLT313.Add("I3", new DataStorage("I3", 38, "A"));
            _dcCLT313.Add("I", new DataStorage("I", 39, "A"));
            _dcCLT313.Add("PF1", new DataStorage("PF1", 40, ""));
            _dcCLT313.Add("PF2", new DataStorage("PF2", 41, ""));
            _dcCLT313.Add("PF3", new DataStorage("PF3", 42, ""));
            _dcCLT313.Add("PF", new DataStorage("PF", 43, ""));
            _dcCLT313.Add("t1", new DataStorage("t1", 44, "h"));
            _dcCLT313.Add("t2", new DataStorage("t2", 45, "h"));
            _dcCLT313.Add("t3", new DataStorage("t3", 46, "h"));
            _dcCLT313.Add("t", new DataStorage("t", 47, "h"));

            _dcCLT313.Add("f1", new DataStorage("f1", 48, "Hz"));
            _dcCLT313.Add("f2", new DataStorage("f2", 49, "Hz"));
            _dcCLT313.Add("f3", new DataStorage("f3", 50, "Hz"));
            _dcCLT313.Add("f", new DataStorage("f", 51, "Hz"));

            _dcCLT313.Add("QD1", new DataStorage("QD1", 52, ""));
            _dcCLT313.Add("QD2", new DataStorage("QD2", 53, ""));
            _dcCLT313.Add("QD3", new DataStorage("QD3", 54, ""));
            _dcCLT313.Add("QD", new DataStorage("QD", 55, ""));

            _dcCLT313.Add("ROT", new DataStorage("ROT", 56, ""));
            _dcCLT313.Add("SIM", new DataStorage("SIM", 57, ""));
            _dcCLT313.Add("AA", new DataStorage("AA", 58, "V"));
        }


        private void CreateDataColumns()
        {
            // Columns are rebuilt from the configured quantities, DateTime included. DisplayIndex
            // follows the block index, while ShowData finds each field through the column's text.
            _deviceControl.DataListView.Columns.Clear();
            ArrayList columnHeaders = new ArrayList();
            foreach (DataStorage dt in _conReader.GetDeviceInfo(DeviceRealName).ListOfValues)
            {
                columnHeaders.Add(new ColumnHeader
                {
                    DisplayIndex = _conReader.GetBlockIndex(DeviceRealName, dt.DataName),
                    Text = dt.DataName
                });
            }
            _deviceControl.DataListView.Columns.AddRange((ColumnHeader[]) columnHeaders.ToArray(typeof (ColumnHeader)));
        }

        public string Comport
        {
            get { return _comPort; }
            set
            {
                _comPort = value;
                // SerialPort refuses a new PortName while it is open, so a change of port must
                // come between Stop and OpenConnection.
                _serialPort.PortName = _comPort;
            }
        }

        public int BaudRate
        {
            get { return _baudRate; }
            set
            {
                _baudRate = value;
                // Applied to the port at once; OpenConnection applies the stored value again
                // before opening.
                _serialPort.BaudRate = _baudRate;
            }
        }

        /// <summary>
        /// Here Closing Connection
        /// </summary>
        public override void Stop()
        {
            // An unopened port is left alone; unlike Delete, Stop keeps the graph's points.
            if (_serialPort.IsOpen)
            {
                _serialPort.Close();
            }
        }

        /// <summary>
        /// Here clear the ZedGraph 
        /// </summary>
        public void ClearGraph()
        {
            // Null point lists are skipped; the others are emptied before the graph is reset and
            // redrawn.
            foreach (PointPairList pointPairList in Graph.GraphPointList())
            {
                if (pointPairList != null)
                {
                    pointPairList.Clear();
                }
            }
            Graph.ResetGraph(new[] {""});
            Graph.Refresh();
        }

        /// <summary>
        /// Here Device Deleting -> Device is deleted(Close Connection).
        /// Clear Graph
        /// </summary>
		public override void Delete()
		{
			// The graph is cleared only when the port was open; for a closed port Delete does
			// nothing.
			if (_serialPort.IsOpen)
			{
				_serialPort.Close();
				foreach (PointPairList pointPairList in Graph.GraphPointList( ))
				{
					if (pointPairList != null)
					{
						pointPairList.Clear( );
					}
				}
				Graph.ResetGraph(new[] { "" });
				Graph.Refresh( );
			}
		}

        /// <summary>
        /// Here Establish Connection with the device
        /// </summary>
        public override void OpenConnection(DataTransmissionMode dataTransmissionMode)
        {
            // Stored before opening, so the mode is set even when Open fails.
            _dataTransmissionMode = dataTransmissionMode;
            try
            {
                // An empty name leaves whatever PortName the port already has.
                if (!string.IsNullOrEmpty(_comPort))
                {
                    _serialPort.PortName = _comPort;
                }
                _serialPort.BaudRate = _baudRate;
                // DTR is raised when the port opens.
                _serialPort.DtrEnable = true;
                _serialPort.Open();
            }
            catch (InvalidOperationException invalidOperationException)
            {
                // Open failures are only traced: the caller gets no exception, IsOpen stays false,
                // and the receive handler ignores the port.
                Trace.WriteLine(invalidOperationException.Message);
            }
            catch (ArgumentOutOfRangeException argumentOutOfRangeException)
            {
                Trace.WriteLine(
                    "One Or More Of The Properties For This Instance Are Invalid For Example The ParityDataBits Or HandshakeProperties Are Not Valid Values The BaudRate Is Less Than Or Equal To Zero The ReadTimeout Or WriteTimeout Property IsLess Than Zero AndIs NotInfiniteTimeout" + argumentOutOfRangeException.Message);
            }
            catch (System.IO.IOException ioException)
            {
                Trace.WriteLine(ioException.Message);
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                Trace.WriteLine(unauthorizedAccessException.Message);
            }
        }

        /// <summary>
        /// Entry point for UnBlock and Block records from the receive handler, so it runs on the
        /// serial port's event thread.
        /// </summary>
        public void OnGetData(string value)
        {
            TextDisplay(value);
        }

        /// <summary>
        /// Here Added Received data in Invoke handler and add data in List and List View.
        /// 
        /// </summary>
        /// <param name="data"></param>
        private void ShowData(string data)
        {
            // The split fields also feed the overview at the end, not only the reading list.
            string[] dataArray;

            var newListValue = new List<string>();
            // Unblock records are re-split so that fields end up semicolon-separated with comma
            // decimals; field 0, the date, keeps its dots. Each column then takes the field at its
            // configured block index, so a record shorter than the largest index throws.
            if (_dataTransmissionMode == DataTransmissionMode.UnBlock)
            {
                data = data.Replace(',', ';');
                // Empty fields are dropped, so two separators in a row move every later field one
                // index to the left.
                dataArray = data.Split(new string[] {";"}, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 1; i < dataArray.Length; i++)
                {
                    dataArray[i] = dataArray[i].Replace('.', ',');
                }
                for (int i = 0; i < _deviceControl.DataListView.Columns.Count; i++)
                {
                    newListValue.Add(dataArray[_conReader.GetBlockIndex(DeviceRealName, _deviceControl.DataListView.Columns[i].Text.Trim())]);
                }
            }
            else
            {
                // Block data arrives from TextDisplay already semicolon-separated with comma
                // decimals.
                dataArray = data.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                // With too few fields the row stays empty, yet an empty row is still added and the
                // fields still go to the overview.
                if (dataArray.Length >= _deviceControl.DataListView.Columns.Count - 1)
                {
                    for (int i = 0; i < _deviceControl.DataListView.Columns.Count; i++)
                    {
                        newListValue.Add(dataArray[_conReader.GetBlockIndex(DeviceRealName,
                                                                            _deviceControl.DataListView.Columns [ i ].
                                                                                Text.Trim( )) ]);
                    }
                }
            }
            // Called on the serial thread, so the row usually goes through BeginInvoke, which
            // queues the update and returns at once; each call owns its own newListValue list.
            if (_deviceControl.DataListView.InvokeRequired)
            {
                try
                {
                    DataListDelegate uiSetDelegate = vallist =>
                                                             {
                                                                 _deviceControl.DataListView.Items.Add(new ListViewItem(vallist.ToArray( )));
                                                                 if (_deviceControl.DataListView.Items.Count > 500)
                                                                 {
                                                                     _deviceControl.DataListView.Items.Clear();
                                                                 }
                                                             };
                    _deviceControl.DataListView.BeginInvoke(uiSetDelegate, new object[] {newListValue});
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.Message);
                }
            }
            else
            {
                _deviceControl.DataListView.Items.Add(new ListViewItem(newListValue.ToArray( )));
                // Only this branch scrolls the newest row into view.
                _deviceControl.DataListView.TopItem = _deviceControl.DataListView.Items [
                    _deviceControl.DataListView.Items.Count - 1 ];
                // Once more than 500 rows exist, the whole list is cleared rather than trimmed,
                // here and in the delegate above, on the list's own thread.
                if (_deviceControl.DataListView.Items.Count > 500)
                {
                    _deviceControl.DataListView.Items.Clear();
                }
            }

            // The whole field array is passed because FillOverViewList picks each row's field by
            // block index.
            if (_deviceControl.OverviewList.InvokeRequired)
            {
                try
                {
                    _deviceControl.OverviewList.BeginInvoke(new OverviewListDelegate(FillOverViewList), new object[] {dataArray});
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.Message);
                }
            }
            else
            {
                FillOverViewList(dataArray);
            }
        }
        /// <summary>
        /// Fill Over View List for CLT313
        /// </summary>
        /// <param name="strDataArray"></param>
        private void FillCLT313OverViewList(string[] strDataArray)
        {
            double overMinValue, overMaxValue, value, minValue, maxValue;
            // The first record seeds actual, minimum and maximum with the same value; later
            // records widen the minimum and maximum.
            if (_firstCheck)
            {
                foreach (ListViewItem lviItem in _deviceControl.OverviewList.Items)
                {
                    lviItem.UseItemStyleForSubItems = false;
                    // GetCLT313BlockIndex maps the row name to its field in the value array built
                    // by CreateCLT313ValueData.
                    lviItem.SubItems[(int) IndexesEnum.ActualValue].Text = strDataArray[GetCLT313BlockIndex(lviItem.SubItems[(int) IndexesEnum.ValueName].Text)];
                    lviItem.SubItems[(int) IndexesEnum.Min].Text = lviItem.SubItems[(int) IndexesEnum.ActualValue].Text;
                    lviItem.SubItems[(int) IndexesEnum.Max].Text = lviItem.SubItems[(int) IndexesEnum.ActualValue].Text;
                    _firstCheck = false;
                }
            }
            else
            {
                foreach (ListViewItem lviItem in _deviceControl.OverviewList.Items)
                {
                    lviItem.UseItemStyleForSubItems = false;
                    lviItem.SubItems[(int) IndexesEnum.ActualValue].Text = strDataArray[GetCLT313BlockIndex(lviItem.SubItems[(int) IndexesEnum.ValueName].Text)];
                    // Minimum, maximum and actual are parsed back from the list text with the
                    // running thread's culture.
                    overMinValue = Convert.ToDouble(lviItem.SubItems[(int) IndexesEnum.Min].Text);
                    overMaxValue = Convert.ToDouble(lviItem.SubItems[(int) IndexesEnum.Max].Text);
                    value = Convert.ToDouble(lviItem.SubItems[(int) IndexesEnum.ActualValue].Text);
                    if (value < overMinValue)
                    {
                        // New extremes are written with dots turned into commas, matching the
                        // format parsed on the next record.
                        lviItem.SubItems[(int) IndexesEnum.Min].Text = value.ToString().Replace('.', ',');
                    }
                    if (value > overMaxValue)
                    {
                        lviItem.SubItems[(int) IndexesEnum.Max].Text = value.ToString().Replace('.', ',');
                    }
                    try
                    {
                        if (_dcOfValues.ContainsKey(lviItem.SubItems[(int) IndexesEnum.ValueName].Text))
                        {
                            // The value has a comma decimal, like min and max above.
                            value = Convert.ToDouble(lviItem.SubItems[(int) IndexesEnum.ActualValue].Text);
                            minValue = _dcOfValues[lviItem.SubItems[(int) IndexesEnum.ValueName].Text].MinValue;
                            maxValue = _dcOfValues[lviItem.SubItems[(int) IndexesEnum.ValueName].Text].MaxValue;
                            // Colour rule: with MinValue 200 and MaxValue 250, 190 gets MinColor,
                            // 260 MaxColor and both 200 and 250 BtwColor, since the bounds count
                            // as inside.
                            if (value < minValue)
                            {
                                lviItem.SubItems[(int) IndexesEnum.ActualValue].BackColor = _dcOfValues[lviItem.SubItems[(int) IndexesEnum.ValueName].Text].MinColor;
                            }
                            else
                            {
                                lviItem.SubItems[(int) IndexesEnum.ActualValue].BackColor = value > maxValue
                                                                    ? _dcOfValues[lviItem.SubItems[(int) IndexesEnum.ValueName].Text].MaxColor
                                                                    : _dcOfValues[lviItem.SubItems[(int) IndexesEnum.ValueName].Text].BtwColor;
                            }
                        }
                    }
                    catch (NullReferenceException nullReferenceException)
                    {
                        Trace.WriteLine(nullReferenceException.Message);
                    }
                }
            }
        }

        private void FillOverViewList(string[] strDataArray)
        {

            // The check runs on whichever thread executes the filler, the UI thread when it was
            // reached through BeginInvoke.
            if (strDataArray == null)
            {
                throw new ArgumentNullException("strDataArray");
            }
            double overMinValue, overMaxValue, value, minValue, maxValue;
            if (_firstCheck)
            {
                foreach (ListViewItem lviItem in _deviceControl.OverviewList.Items)
                {
                    // Sub-items take their own BackColor only when the item style is not applied
                    // to them.
                    lviItem.UseItemStyleForSubItems = false;
                    if (!lviItem.SubItems[(int) IndexesEnum.ValueName].Text.Equals("DateTime"))
                    {
                        lviItem.SubItems[(int) IndexesEnum.ActualValue].Text = strDataArray[_conReader.GetBlockIndex(DeviceRealName, lviItem.SubItems[(int) IndexesEnum.ValueName].Text)];
                        lviItem.SubItems[(int) IndexesEnum.Min].Text = lviItem.SubItems[(int) IndexesEnum.ActualValue].Text;
                        lviItem.SubItems[(int) IndexesEnum.Max].Text = lviItem.SubItems[(int) IndexesEnum.ActualValue].Text;
                        // Cleared on the first non-DateTime row, so an overview holding no such
                        // row stays in the seeding branch.
                        _firstCheck = false;
                    }
                }
            }
            else
            {
                foreach (ListViewItem lviItem in _deviceControl.OverviewList.Items)
                {
                    lviItem.UseItemStyleForSubItems = false;
                    if (!lviItem.SubItems[(int) IndexesEnum.ValueName].Text.Equals("DateTime"))
                    {
                        // Each row reads its field through the configured block index of its name.
                        lviItem.SubItems[(int) IndexesEnum.ActualValue].Text = strDataArray[_conReader.GetBlockIndex(DeviceRealName, lviItem.SubItems[(int) IndexesEnum.ValueName].Text)];
                        overMinValue = Convert.ToDouble(lviItem.SubItems[(int) IndexesEnum.Min].Text);
                        overMaxValue = Convert.ToDouble(lviItem.SubItems[(int) IndexesEnum.Max].Text);
                        value = Convert.ToDouble(lviItem.SubItems[(int) IndexesEnum.ActualValue].Text);

                        if (value < overMinValue)
                        {
                            // Written with value.ToString() in the running thread's culture,
                            // without the comma replacement used for CLT313.
                            lviItem.SubItems[(int) IndexesEnum.Min].Text = value.ToString();
                        }
                        if (value > overMaxValue)
                        {
                            lviItem.SubItems[(int) IndexesEnum.Max].Text = value.ToString();
                        }

                        try
                        {
                            if (_dcOfValues.ContainsKey(lviItem.SubItems[(int) IndexesEnum.ValueName].Text))
                            {
                                value = Convert.ToDouble(lviItem.SubItems[(int) IndexesEnum.ActualValue].Text);
                                minValue = _dcOfValues[lviItem.SubItems[(int) IndexesEnum.ValueName].Text].MinValue;
                                maxValue = _dcOfValues[lviItem.SubItems[(int) IndexesEnum.ValueName].Text].MaxValue;

                                // Same colour rule as for CLT313: below MinValue gets MinColor,
                                // above MaxValue gets MaxColor, anything between or on a bound
                                // gets BtwColor.
                                if (value < minValue)
                                {
                                    lviItem.SubItems[(int) IndexesEnum.ActualValue].BackColor = _dcOfValues[lviItem.SubItems[(int) IndexesEnum.ValueName].Text].MinColor;
                                }
                                else
                                {
                                    lviItem.SubItems[(int) IndexesEnum.ActualValue].BackColor = value > maxValue
                                                                        ? _dcOfValues[lviItem.SubItems[(int) IndexesEnum.ValueName].Text].MaxColor
                                                                        : _dcOfValues[lviItem.SubItems[(int) IndexesEnum.ValueName].Text].BtwColor;
                                }
                            }
                        }
                        catch (NullReferenceException nullReferenceException)
                        {
                            Trace.WriteLine(nullReferenceException.Message);
                        }
					}
				}
			}
		}

        public void TextDisplay(string data)
        {
            Thread.CurrentThread.CurrentCulture = objCI;
            Thread.CurrentThread.CurrentUICulture = objCI;
            try
            {
                switch (_dataTransmissionMode)
                {
                    case DataTransmissionMode.UnBlock:
                        // UnBlock logs the raw line before any parsing, so a line that later fails
                        // to parse is still written to the CSV.
                        if (!string.IsNullOrEmpty(_strCSVFileName))
                        {
                            // A new file gets the header line first.
                            if (!File.Exists(_strCSVFileName))
                            {
                                File.AppendAllText(_strCSVFileName ?? "",
                                                   String.Format("{0}{1}", _deviceControlHelper.GetColumnNames()
                                                                 , Environment.NewLine));
                                // UnBlock decides on the header by file existence alone; the flag
                                // is cleared all the same.
                                _writeHeader = false;
                            }
                            File.AppendAllText(_strCSVFileName ?? "", String.Format("{0}{1}", data, Environment.NewLine));
                        }

                        // The date separator is a dot unless the date part contains a slash.
                        char serDelemiter = '.';
                        strDataArray = data.Split(';');
                        // A line with fewer than two fields is logged but neither plotted nor
                        // listed.
                        if (strDataArray.Length < 2)
                        {
                            return;
                        }
                        // Field 0 holds date and time separated by a space; the date splits as
                        // day, month, year and the time as hour, minute, second, and XDate takes
                        // them as year, month, day. A field with no space throws and is caught
                        // below.
                        string[] dateAndTime = strDataArray[0].Split(' ');
                        if (dateAndTime[0].Contains("/"))
                        {
                            serDelemiter = '/';
                        }
                        string[] dateParts = dateAndTime[0].Split(serDelemiter);
                        string[] timeParts = dateAndTime[1].Split(':');
                        var date = new XDate(Convert.ToInt32(dateParts[2]), Convert.ToInt32(dateParts[1]),
                                             Convert.ToInt32(dateParts[0]), Convert.ToInt32(timeParts[0]),
                                             Convert.ToInt32(timeParts[1]), Convert.ToInt32(timeParts[2]));

                        foreach (string s in GraphValueList.ToArray())
                        {
                            // One value per checked quantity, in GraphValueList order, which is
                            // the series order passed to the graph. The record has dot decimals.
                            _dataArrayList.Add(Convert.ToDouble(strDataArray[_conReader.GetBlockIndex(DeviceRealName, s)], CultureInfo.InvariantCulture));
                        }

                        if (_dataArrayList.Count > 0)
                        {
                            // UnBlock points are plotted against the record's own time stamp.
                            Graph.CreateGraph((double[]) _dataArrayList.ToArray(typeof (double)), date);
                        }
                        _dataArrayList.Clear();
                        // The list and overview get the original line; ShowData does its own
                        // splitting.
                        ShowData(data);
                        break;

                    case DataTransmissionMode.Block:
                        // Block records are comma-separated with dot decimals, as built by
                        // SerialPort_DataReceived. They are converted to semicolon fields with
                        // comma decimals for the graph, the lists and the CSV. For example
                        // "1.5,230.1," becomes "1,5;230,1;".
                        data = data.Replace(',', ';');
                        data = data.Replace('.', ',');
                        strDataArray = data.Split(';');
                        foreach (string s in GraphValueList.ToArray())
                        {
                            // Each checked quantity's field position comes from the configuration
                            // for this device.
                            int pos = _conReader.GetBlockIndex(DeviceRealName, s);
                            // If any checked quantity lies beyond the received fields, the whole
                            // reading is dropped, with the values taken so far. It is then not
                            // plotted, shown or logged.
                            if (pos <= strDataArray.Length - 1)
                            {
                                // Under the German culture set above, "1,5" reads as 1.5.
                                _dataArrayList.Add(Convert.ToDouble(strDataArray[pos]));
                            }
                            else
                            {
                                _dataArrayList.Clear();
                                return;
                            }
                        }

                        if (_dataArrayList.Count > 0)
                        {
                            // Block points carry no time stamp of their own.
                            Graph.CreateGraph((double[]) _dataArrayList.ToArray(typeof (double)));
                        }
                        _dataArrayList.Clear();
                        // ShowData receives the converted semicolon line, not the raw comma one.
                        ShowData(data);
                        if (!string.IsNullOrEmpty(_strCSVFileName))
                        {
                            // The first logged reading of a session writes the header line
                            // before the reading, unless the file exists already.
                            if (_writeHeader && !File.Exists(_strCSVFileName))
                            {
                                File.AppendAllText(_strCSVFileName ?? "",
                                                   String.Format("{0}{1}", _deviceControlHelper.GetColumnNames()
                                                                 , Environment.NewLine));
                                _writeHeader = false;
                            }
                            // The log line is the converted one and is written after the display
                            // update.
                            File.AppendAllText(_strCSVFileName ?? "", String.Format("{0}{1}", data, Environment.NewLine));
                        }
                        break;

                    case DataTransmissionMode.CLT313:
                        // The CLT313 receive path calls CLT313Data instead, so nothing is done
                        // here.
                        break;
                }
            }
            catch (Exception exception)
            {
                // Any parse or file error ends the handling of this record only; later records are
                // handled normally.
                Console.WriteLine(exception.Message);
                // Values taken before the fault must not carry into the next point.
                _dataArrayList.Clear();
            }
        }

        /// <summary>
        /// Get Data From Device one by one of CLT313 Device
        /// </summary>
        /// <param name="data"></param>
        private void CLT313Data(string data)
        {
            // A frame starts at a line with "P1" but not "WP1". That line is added here and,
            // because bstart is now set, again by the last branch below, so it sits twice at the
            // head of the list.
            if (data.Contains("P1") && !data.Contains("WP1"))
            {
                _dataList.Add(data);
                bstart = true;
            }
            // The line containing "AA" ends the frame; removing the first entry drops the
            // duplicated start line, leaving one line per quantity in frame order.
            if (data.Contains("AA") && bstart)
            {
                _dataList.Add(data);
                _dataList.RemoveAt(0);
                // The list passed is _dataList itself; CreateCLT313ValueData clears it only after
                // it has finished reading it.
                CreateCLT313ValueData(_dataList);
                _dataList.Clear();
                bstart = false;
            }
            else if (bstart)
            {
                _dataList.Add(data);
            }
        }

        /// <summary>
        /// Converts a value given in kilo units to the plain unit
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private static string GetValueWithoutKilo(string val)
        {
            // Shifts the decimal point three places right by deleting it and padding zeros:
            // "1.234" becomes "1234", "12.34" becomes "12340", "123.4" becomes "123400", and "12"
            // becomes "12000". A dot at any other position stays in place.
            if (val.Contains("."))
            {
                if (val.IndexOf('.') == 1)
                {
                    val = val.Remove(1, 1);
                }
                if (val.IndexOf('.') == 2)
                {
                    val = val.Remove(2, 1);
                    val = val + "0";
                }
                if (val.IndexOf('.') == 3)
                {
                    val = val.Remove(3, 1);
                    val = val + "00";
                }
            }
            else
            {
                val = val + "000";
            }
            // Leading zeros are stripped, so "0.000" becomes "0000" and then empty, which returns
            // "0".
            while (val.StartsWith("0"))
            {
                val = val.Remove(0, 1);
            }
            if (String.IsNullOrEmpty(val))
            {
                return "0";
            }
            return val;
        }
        /// <summary>
        /// Take CLT313 device raw data and goes for formatting and CSV file writing
        /// </summary>
        /// <param name="dataList"></param>
        private void CreateCLT313ValueData(IEnumerable<string> dataList)
        {
            if (dataList == null)
            {
                throw new ArgumentNullException("dataList");
            }
            string val;
            int pos;
            _dataArrayList.Clear();
            var valList = new List<string>();
            var strAllData = String.Empty;
            foreach (string s in dataList)
            {
                // The value starts two characters after "=", and five characters are taken: in "U1
                // = 230.1 V" the "=" is at 3, so the value is "230.1".
                pos = s.IndexOf("=");
                pos = pos + 2;
                val = s.Substring(pos, 5);
                // Any "k" on the line, anywhere, marks a kilo value; it is expanded to plain units
                // without a decimal point, while other values get comma decimals.
                if (s.Contains("k"))
                {
                    valList.Add(GetValueWithoutKilo(val));
                }
                else
                {
                    valList.Add(val.Replace('.', ','));
                }
            }
            // Safe to clear here because the loop over the passed list has ended.
            _dataList.Clear();
            foreach (string st in valList)
            {
                // Builds the CSV line with a trailing separator, such as "230,1;1234;".
                strAllData += String.Format("{0};", st);
            }
            if (!string.IsNullOrEmpty(_strCSVFileName))
            {
                // The header is written before the first reading of a session, unless the file
                // already exists.
                if (_writeHeader && !File.Exists(_strCSVFileName))
                {
                    File.AppendAllText(_strCSVFileName ?? "",
                                       String.Format("{0}{1}", _deviceControlHelper.GetColumnNames()
                                                     , Environment.NewLine));
                    _writeHeader = false;
                }
                File.AppendAllText(_strCSVFileName ?? "", String.Format("{0}{1}", strAllData, Environment.NewLine));
            }
            // Names come from the checked overview rows, which were built from _dcCLT313, so each
            // has a block index; parsing uses the running thread's culture.
            if (GraphValueList.Count > 0)
            {
                foreach (string s in GraphValueList.ToArray())
                {
                    int blockindex = GetCLT313BlockIndex(s);
                    _dataArrayList.Add(Convert.ToDouble(valList[blockindex]));
                }
            }
            if (_dataArrayList.Count > 0)
            {
                Graph.CreateGraph((double[]) _dataArrayList.ToArray(typeof (double)));
            }

            // Invoke waits for the UI thread, unlike ShowData's BeginInvoke, so the overview is
            // updated before the row is added.
            if (_deviceControl.OverviewList.InvokeRequired)
            {
                OverviewListDelegate uiSetDelegate = strDataArray =>
                                                         {
                                                             if (strDataArray == null)
                                                             {
                                                                 throw new ArgumentNullException("strDataArray");
                                                             }
                                                             FillCLT313OverViewList(strDataArray);
                                                         };
                _deviceControl.OverviewList.Invoke(uiSetDelegate, (Object) valList.ToArray());
            }
            else
            {
                FillCLT313OverViewList(valList.ToArray());
            }
            if (_deviceControl.DataListView.InvokeRequired)
            {
                // The delegate ignores its argument and adds the captured valList.
                DataListDelegate uiSetDelegate = a =>
                                                     {
                                                         _deviceControl.DataListView.Items.Add(
                                                             new ListViewItem( valList.ToArray( ) ) );
					};
				_deviceControl.DataListView.Invoke( uiSetDelegate, new object[] { valList } );
			}
			else
			{
				_deviceControl.DataListView.Items.Add( new ListViewItem( valList.ToArray() ) );
			}
			// Here only the oldest row is removed past 500, so the list keeps a rolling window; it is
			// removed on the list's own thread.
			if (_deviceControl.DataListView.Items.Count > 500)
			{
				if (_deviceControl.DataListView.InvokeRequired)
				{
					_deviceControl.DataListView.Invoke(new DataDelegate(() => _deviceControl.DataListView.Items.RemoveAt(0)));
				}
				else
				{
					_deviceControl.DataListView.Items.RemoveAt(0);
				}
			}
		}

        private int GetCLT313BlockIndex(string strVal)
        {
            // Returns -1 for a name that is not in the table; callers use the result directly as
            // an index.
            if (_dcCLT313.ContainsKey(strVal))
            {
                return _dcCLT313[strVal].BlockIndex;
            }
            return -1;
        }

        private void MakeDeviceData()
        {
            string[] items;
            // CLT313 is matched by the exact DeviceRealName. Its rows and columns come from
            // _dcCLT313 in dictionary order; every other device takes them from ConfigReader.
            if (DeviceRealName.Equals("CLT313"))
            {
                MakeColumnsForCLT313();
                foreach (string s in _dcCLT313.Keys)
                {
                    // Name, three zero placeholders shown until the first record arrives, unit and
                    // "No".
                    items = new[] {_dcCLT313[s].DataName, "0", "0", "0", _dcCLT313[s].Unit,"No"};
                    _deviceControl.OverviewList.Items.Add(new ListViewItem(items));
                }
                // Acts only when called from another thread; otherwise the columns from
                // MakeColumnsForCLT313 stay.
                CreateDataColumnsCLT313();
            }
            else
            {
                foreach (DataStorage item in _conReader.GetDeviceInfo(DeviceRealName).ListOfValues)
                {
                    // DateTime gets no overview row; it stays a column of the reading list.
                    if (!item.DataName.Equals("DateTime"))
                    {
                        items = new[] { item.DataName, "0", "0", "0", item.Unit,"No" };
                        _deviceControl.OverviewList.Items.Add(new ListViewItem(items));
                    }
                }
                CreateDataColumns();
            }
        }

        private void CreateDataColumnsCLT313()
        {
            // On the control's own thread this method does nothing.
            if (_deviceControl.DataListView.InvokeRequired)
            {
                DataDelegate uiSetDelegate = () =>
                {
                    _deviceControl.DataListView.Columns.Clear();
                    var columnHeaders = new List<ColumnHeader>();
                    foreach (string s1 in _dcCLT313.Keys)
                    {
                        columnHeaders.Add(new ColumnHeader()
                                                {
                                                    DisplayIndex = _dcCLT313[s1].BlockIndex,
                                                    Text = _dcCLT313[s1].DataName
                                                });
                    }
                    _deviceControl.DataListView.Columns.AddRange(columnHeaders.ToArray());
                };
                _deviceControl.DataListView.Invoke(uiSetDelegate);
            }
        }

        private void MakeColumnsForCLT313()
        {
            var columnHeaders = new List<ColumnHeader>();

            foreach (string s1 in _dcCLT313.Keys)
            {
                // Column text is the quantity name; CreateCLT313ValueData adds rows by position,
                // so the values fall under the columns in key order.
                columnHeaders.Add(new ColumnHeader { Text = s1 });
            }
            _deviceControl.DataListView.Columns.AddRange(columnHeaders.ToArray());
        }
        /// <summary>
        /// Here device give serial port event that indicate arrived data from device
        /// This event filled possible for every type data 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Raised on a secondary thread by SerialPort, so every UI update further down must be
            // marshalled.
            char[] readChar = null;
            string serData = "";
            // Events that arrive after Close are ignored.
            if (_serialPort.IsOpen)
            {
                switch (_dataTransmissionMode)
                {
                    case DataTransmissionMode.UnBlock:
                        try
                        {
                            // ReadLine blocks until the NewLine sequence, a line feed, arrives and
                            // returns the line without it; the carriage return before it is cut.
                            serData = _serialPort.ReadLine();
                            if (serData.Contains("\r"))
                            {
                                serData = serData.Substring(0, serData.Length - 1);
                            }
                        }
                        catch (Exception exception)
                        {
                            Trace.WriteLine(exception.Message);
                        }
                        // When ReadLine fails, serData stays empty and an empty record is still
                        // passed on; TextDisplay logs a blank line and stops at its field-count
                        // check.
                        _readString += serData;

                        OnGetData(_readString);
                        _readString = String.Empty;
                        break;
                    case DataTransmissionMode.Block:
                        try
                        {
                            // Reads whatever is buffered; frames are put together across several
                            // events in _readString.
                            readChar = new char[_serialPort.BytesToRead];
                            _serialPort.Read(readChar, 0, _serialPort.BytesToRead);
                        }
                        catch (Exception exception)
                        {
                            Trace.WriteLine(exception.Message);
                        }
                        // If reading failed, readChar is null and new string(null) adds nothing.
                        _readString += new string(readChar);

                        // "\r\n\f" ends a frame. For example, "A\r\nB\r\n\fA2" splits into
                        // "A\r\nB\r\n" and "A2"; the first is parsed and "A2" is kept as the start
                        // of the next frame.
                        if (_readString.Contains("\r\n\f"))
                        {
                            string[] multiData = _readString.Split('\f');
                            _readString = String.Empty;

                            // The loop stops one short, so the piece after the last form feed is
                            // only examined as multiData[i + 1].
                            for (int i = 0; i < multiData.Length - 1; i++)
                            {
                                if (i == 0)
                                {
                                    _strCLM221Data = multiData[0];
                                    string[] strData = _strCLM221Data.Split('\n');
                                    // The piece after the last newline is skipped. Each other line
                                    // gives its seven characters from position 6 plus a comma, and
                                    // a "---" line gives "0,", since 0.0 prints as "0". A line too
                                    // short for Substring is traced and yields no field, which
                                    // moves later fields.
                                    for (int j = 0; j < strData.Length - 1; j++)
                                    {
                                        if (strData[j].Contains("---"))
                                        {
                                            _readString += 0.0 + ",";
                                        }
                                        else
                                        {
                                            try
                                            {
                                                _readString += strData[j].Substring(6, 7) + ",";
                                            }
                                            catch (Exception exception)
                                            {
                                                Trace.WriteLine(exception.Message);
                                            }
                                        }
                                    }
                                    OnGetData(_readString);
                                }
                                // A following piece as long as the first frame is taken as a
                                // complete frame; any other length becomes the new buffer start.
                                if (multiData[i + 1].Length == multiData[0].Length)
                                {
                                    _strCLM221Data = multiData[i + 1];
                                    string[] strData = _strCLM221Data.Split('\n');
                                    _readString = "";
                                    for (int j = 0; j < strData.Length - 1; j++)
                                    {
                                        if (strData[j].Contains("---"))
                                        {
                                            _readString += 0.0 + ",";
                                        }
                                        else
                                        {
                                            try
                                            {
                                                _readString += strData[j].Substring(6, 7) + ",";
                                            }
                                            catch (Exception exception)
                                            {
                                                Trace.WriteLine(exception.Message);
                                            }
                                        }
                                    }
                                    OnGetData(_readString);
                                }
                                else
                                {
                                    // This piece replaces the buffer and carries into the next
                                    // DataReceived call.
                                    _readString = multiData[i + 1];
                                }
                            }
                        }
                        break;

                    case DataTransmissionMode.CLT313:
                        try
                        {
                            // One line is read per event and fed to the frame collector; read
                            // errors are traced and the line is lost.
                            CLT313Data(_serialPort.ReadLine());
                        }
                        catch (Exception exception)
                        {
                            Trace.WriteLine(exception.Message);
                        }
                        break;
                }
            }
        }
    }
}
