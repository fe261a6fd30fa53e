/*
 * Polls a networked measuring device over TCP and shows, graphs and logs its readings. A Windows
 * Forms timer sends a "get data" request each tick while connected. Replies arrive through the
 * Network's data-received event, are cut into CRLF-terminated lines, prefixed with the receive
 * time and passed to TextDisplay. TextDisplay feeds the graph, the data list, the overview list
 * with its min/max and threshold colors, and the CSV log. OpenConnection must run before any
 * polling happens, because it builds the live connection and starts the timer; Stop and Delete
 * disconnect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Diagnostics;
using CLMDevice.Enums;
using CLMDevice.Interfaces;
using ZedGraph;

namespace CLMDevice
{
	#region TCP Device Implementation
	/// <summary>
	/// TCP device implementation
	/// </summary>
	[Serializable()]
	public class TcpDevice : Device
	{
		#region IP-Klasse fuer TCP-Kommunikation
		
		// instance variables
		private string _ipAddress;
		/// <summary>
		/// Fields of the last received line, split on ';' by TextDisplay.
		/// </summary>
		private string[] strDataArray = null;
		/// <summary>
		/// Ticks on the UI thread; it is not started until a connection opens.
		/// </summary>
		private readonly System.Windows.Forms.Timer _timer;
		private readonly ArrayList _dataArrayList;
		private readonly ConfigReader _conReader;
		/// <summary>
		/// Names of the values being graphed, in the order they were ticked. It holds at most ten
		/// entries and never holds DateTime.
		/// </summary>
		private readonly List<string> _graphValueList;
		/// <summary>
		/// Threshold settings keyed by value name, filled from the column-click dialog and used to
		/// color the actual-value cell.
		/// </summary>
		private readonly Dictionary<string, ThresholdValue> _dcOfValues;
		private readonly DeviceControlHelper _deviceControlHelper;
		protected int _timeInterval;
		private bool _generateFile;
		private string _fileNamewithoutExtension;
		/// <summary>
		/// Last per-day log path seen; when the computed path differs, a new day has begun and the
		/// header must be written again.
		/// </summary>
		private string _tempFileName;
		/// <summary>
		/// Time of the last receive event, stamped on every line that event delivered.
		/// </summary>
		private DateTime _date;
		private string _dirName;
		/// <summary>
		/// Excluded from serialization.
		/// </summary>
		[NonSerialized] private Network _network;
		/// <summary>
		/// Received text that has not yet been ended by a CRLF.
		/// </summary>
		private string _receivedData;
		private bool _fromSettings;
		private int _port = 10001;
		private readonly string _getDataCommand = "get data";
		private string _logFileName = string.Empty;
		/// <summary>
		/// True until the first line initializes the overview's min and max from the actual values.
		/// </summary>
		private bool _firstCheck = true;
		/// <summary>
		/// When true, the column header is appended to the log before the next data line.
		/// </summary>
		private bool _writeHeader = true;
		 /// <summary>
		 /// Vertical offsets added to graphed OUT values so overlapping traces stay apart;
		 /// UpdateOffSet recomputes them.
		 /// </summary>
		 private readonly Dictionary<string, float> _offsetValues = new Dictionary<string, float>()
		                                 	{
		                                 		{"OUT1", 0},
		                                 		{"OUT2", 0},
		                                 		{"OUT3", 0},
		                                 		{"OUT4", 0},
		                                 		{"OUT5", 0},
		                                 	};

		public TcpDevice(string deviceName, string ipAddress, int timerInterval, string deviceRealName, string fileName, ConfigReader configReader,
			bool generateFile, DeviceType deviceType, ILanguageChangeSource iLanguageChangeSource, int port)
		{
			_timer = new System.Windows.Forms.Timer
			         	{
			         		Interval = timerInterval,
			         	};
			_timer.Tick += TimerTick;

			_timeInterval = timerInterval;
			// Each request is terminated with CRLF.
			_getDataCommand = String.Format("{0}\r\n", _getDataCommand);
			_ipAddress = ipAddress;
			// DeviceRealName and the config reader must be set before MakeDeviceData, which looks
			// the device up by that name.
			DeviceType = deviceType;
			DeviceName = deviceName;
			_port = port;
			_dcOfValues = new Dictionary<string, ThresholdValue>();
			_dataArrayList = new ArrayList();
			_graphValueList = new List<string>();
			_logFileName = fileName;
			DeviceRealName = deviceRealName;

			_conReader = configReader;
			_deviceControl = new DeviceUCtrl();
			iLanguageChangeSource.LanguageChangedEvent += _deviceControl.LanguageChangedHandler;

			Graph = new GraphGenerator { ZedGraphCtrl = _deviceControl.ZedGraphControl };
			
			_deviceControl.OverviewList.ItemChecked += OverViewList_ItemChecked;
			_deviceControl.OverviewList.ColumnClick += OverViewList_ColumnClick;
			_deviceControlHelper = new DeviceControlHelper(_deviceControl);
		
			MakeDeviceData();
			// Base name and directory must exist before the GenerateFile setter, which builds
			// paths from them.
			ChangeFileExtensionAndDirectory(fileName);
			// The field is assigned first, so it keeps the requested value even if the setter
			// returns early on an empty file name.
			GenerateFile = _generateFile = generateFile;
			// Placeholder so ReadData and Stop have an object to check before OpenConnection
			// replaces it.
			_network = new Network();
		}

		/// <summary>
		/// Decides whether the log needs a header. A missing file sets _writeHeader true; an
		/// existing file leaves it false whatever its first line holds.
		/// </summary>
		private void CheckValuesInFile(string fileName)
		{
			StreamReader fileStreamReader = null;
			if(File.Exists(fileName))
			{
				_writeHeader = false;
                try
                {
				     var fs = new FileStream(fileName,FileMode.Open);   
                     fileStreamReader = new StreamReader(fs);
                     string fileContent = fileStreamReader.ReadToEnd();
                     string[] columnsOnFile = _deviceControlHelper.GetColumnNames().Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries);
                     string[] fileContentLines = fileContent.Split(new[] {"\n"}, StringSplitOptions.RemoveEmptyEntries);
                     if (fileContentLines.Length > 0)
                     {
                         // Reads columnsOnFile[0..4]; a header with fewer than five names throws,
                         // which the empty catch swallows with _writeHeader already false.
                         for (int i = 0; i < 5; i++)
                         {
                             if (!fileContentLines[0].Contains(columnsOnFile[i])) continue;
                             _writeHeader = false;
                             break;
                         }
                     }
                }
                catch (Exception)
                {
                    
                }
                finally
                {
                    if (fileStreamReader != null)
                    {
                        // Closing the reader also closes the FileStream it wraps.
                        fileStreamReader.Close();
                    }
                }
			}
			else
			{
				_writeHeader = true;
			}
			
		}

		/// <summary>
		/// Builds no timer, collections, controls or network; only the field initializers run.
		/// </summary>
		public TcpDevice()
		{
		}

		/// <summary>
		/// Clicking the actual-value column with a row selected opens the threshold dialog for that
		/// row. Existing thresholds prefill it. After the dialog closes, however it was closed, the
		/// row's entry is replaced.
		/// </summary>
		private void OverViewList_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e.Column != (int)IndexesEnum.ActualValue ||
			    _deviceControl.OverviewList.SelectedItems.Count == 0) return;
			var thresholdForm = new ThresholdForm();
			if(_dcOfValues.ContainsKey(_deviceControl.OverviewList.SelectedItems[0].SubItems[(int)IndexesEnum.ValueName].Text))
			{
				thresholdForm.FillPreviousValues(_dcOfValues[_deviceControl.OverviewList.SelectedItems[0].SubItems[(int)IndexesEnum.ValueName].Text]);
				thresholdForm.Text = _deviceControl.OverviewList.SelectedItems[0].SubItems[(int)IndexesEnum.ValueName].Text;
			}
			thresholdForm.Text = _deviceControl.OverviewList.SelectedItems[0].SubItems[(int)IndexesEnum.ValueName].Text;
			thresholdForm.ShowDialog();
			double minValue;
			// The current culture parses, so '.' becomes ','. Under a comma culture "12.5" becomes
			// "12,5", which reads as 12.5; unparsable text gives 0.
			if(!double.TryParse( thresholdForm.TxtMinValue.Text.Replace('.', ','), out minValue))
			{
				minValue = 0;
			}
			double maxValue;
			if(!double.TryParse( thresholdForm.TxtMaxValue.Text.Replace('.', ','), out maxValue))
			{
				maxValue = 0;
			}
			// Remove does nothing for a missing key, so Remove then Add works as
			// insert-or-replace.
			_dcOfValues.Remove(_deviceControl.OverviewList.SelectedItems[0].SubItems[(int)IndexesEnum.ValueName].Text);
			_dcOfValues.Add(_deviceControl.OverviewList.SelectedItems[0].SubItems[(int)IndexesEnum.ValueName].Text, 
				new ThresholdValue(thresholdForm.MaxColor, thresholdForm.MinColor, thresholdForm.BtwColor, minValue, maxValue, thresholdForm.IsShow));
		}

		/// <summary>
		/// A row showing "---" cannot be checked. Checking adds its name once and selects the row;
		/// unchecking removes the name. The offsets and graph series are then rebuilt, so later
		/// CreateGraph arrays line up with the series order.
		/// </summary>
		private void OverViewList_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if(e.Item.SubItems[(int)IndexesEnum.ActualValue].Text == "---")
			{
				e.Item.Checked = false;
				return;
			}
			
			if(e.Item.Checked)
			{
				if (!_graphValueList.Contains(e.Item.SubItems[(int)IndexesEnum.ValueName].Text))
				{
					_graphValueList.Add(e.Item.SubItems[(int)IndexesEnum.ValueName].Text);
					_deviceControl.OverviewList.FocusedItem = e.Item;
					e.Item.Selected = true;
				}
			}
			else
				if(_graphValueList.Contains(e.Item.SubItems[(int)IndexesEnum.ValueName].Text))
				{
					_graphValueList.Remove(e.Item.SubItems[(int)IndexesEnum.ValueName].Text);
				}
			if(_graphValueList.Contains("DateTime"))
			{
				_graphValueList.Remove("DateTime");
			}
			// Drops from the end, so an eleventh ticked value is removed right after being added.
			while(_graphValueList.Count > 10)
			{
				_graphValueList.RemoveAt(_graphValueList.Count - 1);
			}
			
			UpdateOffSet();
			// Series names are passed in the same order TextDisplay uses to build each point
			// array.
			Graph.ResetGraph(_graphValueList.ToArray());
		}

		/// <summary>
		/// Graphed OUT keys get offsets 0, 0.1, 0.2… in key enumeration order, and the rest get 0.
		/// For example, with OUT2 and OUT4 graphed, OUT2 gets 0 and OUT4 gets 0.1. Keys are sorted
		/// into two lists first, so the dictionary is written only after its enumeration ends.
		/// </summary>
		private void UpdateOffSet()
		{
			float offsetvalue = 0;
			var inList = new List<string>();
			var notInList = new List<string>();
			foreach (var value in _offsetValues.Keys)
			{
				if(_graphValueList.Contains(value))
					inList.Add(value);
				else
					notInList.Add(value);
			}
			foreach (var value in inList)
			{
				_offsetValues[value] = offsetvalue;
				offsetvalue += 0.1f;
			}
			foreach (var value in notInList)
			{
				_offsetValues[value] = 0;
			}
		}

		private void TimerTick(object sender, EventArgs e)
		{
			ReadData();
		}

		private void ReadData()
		{
			// Only a request is sent here; the reply comes back later through
			// _network_OnDataReceivedEvent.
			if(_network.Connected)
				_network.Send(Encoding.ASCII.GetBytes(_getDataCommand));
		}

		public void OnGetData(string value)
		{
			TextDisplay(value);
		}

		/// <summary>
		/// Runs on the list's UI thread through ShowData's Invoke. The first call copies each row's
		/// field into the actual, min and max cells. Later calls update the actual value, widen
		/// min/max and apply threshold colors.
		/// </summary>
		private void FillOverViewList(string[] strDataArray)
		{
			_deviceControl.OverviewList.BeginUpdate();
			if (strDataArray == null)
				throw new ArgumentNullException("strDataArray");

			if (_firstCheck)
			{
				foreach (ListViewItem item in _deviceControl.OverviewList.Items)
				{
					// Sub-item BackColor is shown only when the item style is not used for
					// sub-items.
					item.UseItemStyleForSubItems = false;

					if (!item.SubItems[(int)IndexesEnum.ValueName].Text.Equals("DateTime"))
					{
						int index = _conReader.GetBlockIndex(DeviceRealName, item.SubItems[(int)IndexesEnum.ValueName].Text);
						// A block index beyond the received fields leaves the cell at its initial
						// "0".
						if (index < strDataArray.Length)
						{
							item.SubItems[(int)IndexesEnum.ActualValue].Text = strDataArray[index];
						}
						item.SubItems[(int)IndexesEnum.Min].Text = item.SubItems[(int)IndexesEnum.ActualValue].Text;
						item.SubItems[(int)IndexesEnum.Max].Text = item.SubItems[(int)IndexesEnum.ActualValue].Text;
						// Cleared inside the loop, so a single non-DateTime row is enough to end
						// the first pass.
						_firstCheck = false;
					}
				}
			}
			else
			{
				foreach (ListViewItem item in _deviceControl.OverviewList.Items)
				{
					// Rows that already show "---" are never updated again.
					if (item.SubItems[(int)IndexesEnum.Min].Text == "---" || item.SubItems[(int)IndexesEnum.Max].Text == "---" || item.SubItems[(int)IndexesEnum.ActualValue].Text == "---")
						continue;
					item.UseItemStyleForSubItems = false;

					if (item.SubItems[(int)IndexesEnum.ValueName].Text.Equals("DateTime")) continue;
					item.SubItems[(int)IndexesEnum.ActualValue].Text = strDataArray[_conReader.GetBlockIndex(DeviceRealName, item.SubItems[(int)IndexesEnum.ValueName].Text)];
					double minvalue = Convert.ToDouble(item.SubItems[(int)IndexesEnum.Min].Text);
					double maxvalue = Convert.ToDouble(item.SubItems[(int)IndexesEnum.Max].Text);

					// A device field of "---" is written into the cell; from then on the row is
					// skipped by the check above.
					if (item.SubItems[(int)IndexesEnum.ActualValue].Text == "---") continue;
					double value = Convert.ToDouble(item.SubItems[(int)IndexesEnum.ActualValue].Text);
					// Example: with min "3", max "7" and a new value of 9, max becomes "9" and min
					// stays.
					if (value < minvalue)
					{
						item.SubItems[(int)IndexesEnum.Min].Text = string.Concat(value);
					}
					if (value > maxvalue)
					{
						item.SubItems[(int)IndexesEnum.Max].Text = string.Concat(value);
					}
					try
					{
						if (_dcOfValues.ContainsKey(item.SubItems[(int)IndexesEnum.ValueName].Text))
						{
							value = Convert.ToDouble(item.SubItems[(int)IndexesEnum.ActualValue].Text);
							var tempMinVal = _dcOfValues[item.SubItems[(int)IndexesEnum.ValueName].Text].MinValue;
							var tempMaxVal = _dcOfValues[item.SubItems[(int)IndexesEnum.ValueName].Text].MaxValue;
							// Below the threshold minimum gives MinColor, above the maximum gives
							// MaxColor, otherwise BtwColor. For example, thresholds 2..8 with a
							// value of 9 give MaxColor.
							if (value < tempMinVal)
							{
								item.SubItems[(int)IndexesEnum.ActualValue].BackColor = _dcOfValues[item.SubItems[(int)IndexesEnum.ValueName].Text].MinColor;
							}
							else
							{
								item.SubItems[(int)IndexesEnum.ActualValue].BackColor = value > tempMaxVal ? _dcOfValues[item.SubItems[(int)IndexesEnum.ValueName].Text].MaxColor : _dcOfValues[item.SubItems[(int)IndexesEnum.ValueName].Text].BtwColor;
							}
						}
					}
					catch (NullReferenceException error)
					{
						Trace.WriteLine(error.Message);
					}
				}
			}
			_deviceControl.OverviewList.EndUpdate();
		}
		
		/// <summary>
		/// Builds one data-list row by mapping each column header to its block index in the full
		/// line, timestamp included. Fields whose index is out of range are left out, which shifts
		/// later cells left. Control.Invoke runs both fills on the thread owning the list views.
		/// </summary>
		private void ShowData(string data)
		{
			var rowData = new List<string>();
			var dataList = data.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
			for(var i = 0; i < _deviceControl.DataListView.Columns.Count; i++)
			{
				var index = _conReader.GetBlockIndex(DeviceRealName, _deviceControl.DataListView.Columns[i].Text.Trim());
				if (index < dataList.Length)
				{
					rowData.Add(dataList[index]);
				}
			}

			try
			{
				_deviceControl.DataListView.Invoke(
					new RS232Device.DataListDelegate(FillDataList),
					new object[] { rowData });
			}
			catch (Exception exception)
			{
				Trace.WriteLine(exception.Message);
			}
			try
			{
				_deviceControl.OverviewList.Invoke(
					new RS232Device.OverviewListDelegate(FillOverViewList), 
					new object[]{dataList});
			}
			catch (Exception exception)
			{
				Trace.WriteLine(exception.Message);
			}
		}
		/// <summary>
		/// Appends the row, keeps at most 500 rows by dropping the oldest, and scrolls to the
		/// newest.
		/// </summary>
		private void FillDataList(List<string> list)
		{
			_deviceControl.DataListView.BeginUpdate();
			_deviceControl.DataListView.Items.Add(new ListViewItem(list.ToArray()));
			if (_deviceControl.DataListView.Items.Count > 500)
			{
				_deviceControl.DataListView.Items.RemoveAt(0);
			}
			_deviceControl.DataListView.TopItem = _deviceControl.DataListView.Items[_deviceControl.DataListView.Items.Count - 1];
			_deviceControl.DataListView.EndUpdate();

		}
		/// <summary>
		/// Processes one timestamped line in order: graph, lists, then log. A line whose field
		/// count differs from the column count is dropped entirely. Any exception, such as a
		/// non-numeric graphed field, skips the remaining steps for that line.
		/// </summary>
		public void TextDisplay(string data)
		{
			try
			{
                        strDataArray = data.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        if (_deviceControlHelper.GetColumnCount() != strDataArray.Length )
                            return;
				// Built from _date, so every line of one receive event gets the same graph time;
				// "HH" gives the 24-hour value.
				var todayTime = new XDate(
					Convert.ToInt32(_date.ToString("yyyy")), Convert.ToInt32(_date.ToString("MM")), 
					Convert.ToInt32(_date.ToString("dd")), Convert.ToInt32(_date.ToString("HH")), 
					Convert.ToInt32(_date.ToString("mm")), Convert.ToInt32(_date.ToString("ss")));
				// A copy is enumerated, since the list is changed on the UI thread when a value is
				// ticked.
				foreach (var type in _graphValueList.ToArray())
				{
					if (_offsetValues.ContainsKey(type))
					{
						// Runs on the receiving thread, whose culture the handler sets to de-DE,
						// so "3,5" reads as 3.5. With OUT2 graphed at offset 0.1, it is plotted as
						// 3.6.
						_dataArrayList.Add(Convert.ToDouble(strDataArray[_conReader.GetBlockIndex(DeviceRealName, type)]) + _offsetValues[type]);

					}
					else
					{
						_dataArrayList.Add(Convert.ToDouble(strDataArray[_conReader.GetBlockIndex(DeviceRealName, type)]));
					}
				}
				// With nothing ticked, no graph point is added.
				if (_dataArrayList.Count > 0)
					Graph.CreateGraph((double[])_dataArrayList.ToArray(typeof(double)), todayTime);
				_dataArrayList.Clear();
				ShowData(data);
				
				
				if (_generateFile)
				{
					// With per-day files, the log name is the base name followed by '_', today's
					// date as dd.MM.yyyy and ".csv".
					string logFileName = String.Format("{0}_{1}.csv", _fileNamewithoutExtension, DateTime.Now.ToString("dd.MM.yyyy"));
					_logFileName = Path.Combine(_dirName, logFileName);
					if (_tempFileName != _logFileName)
					{
						_writeHeader = true;
						_tempFileName = _logFileName;
					}
				}
				// Without a chosen file, nothing is logged.
				if (string.IsNullOrEmpty(_logFileName)) return;
				// A new file gets the header before the first line.
				if (_writeHeader )
				{
					File.AppendAllText(_logFileName, _deviceControlHelper.GetColumnNames() + "\n");
					_writeHeader = false;
				}
				// Lines end with "\n" only, as the header does.
				File.AppendAllText(_logFileName, data + "\n");
			}
			catch (Exception exception)
			{
				Console.WriteLine(exception.Message);
			}
		}
		/// <summary>
		/// Adds one overview row per configured value except DateTime, starting at "0" values and
		/// "No", then builds the data-list columns.
		/// </summary>
		private void MakeDeviceData()
		{
			foreach (var data in _conReader.GetDeviceInfo(DeviceRealName).ListOfValues)
			{
				if (data.DataName.Equals("DateTime")) continue;
				var overviewDataString = new[] { data.DataName, "0", "0", "0", data.Unit, "No" };
				_deviceControl.OverviewList.Items.Add(new ListViewItem(overviewDataString));
			}
			CreateDataColumns();
		}
		/// <summary>
		/// Stop then Start restarts the tick countdown; nothing happens when not connected.
		/// </summary>
		private void StartTimer()
		{
			if(!_network.Connected) return;
			_timer.Stop();
			_timer.Start();
		}
		/// <summary>
		/// A fixed DateTime column sits at display index 0, and each configured value is placed at
		/// its block index plus one.
		/// </summary>
		private void CreateDataColumns()
		{
			_deviceControl.DataListView.Columns.Clear();
			_deviceControl.DataListView.Columns.Add(new ColumnHeader {DisplayIndex = 0, Text = Constants.DateTime});
			foreach (var data in _conReader.GetDeviceInfo(DeviceRealName).ListOfValues)
			{
				_deviceControl.DataListView.Columns.Add(new ColumnHeader
				{
					DisplayIndex = (_conReader.GetBlockIndex(DeviceRealName, data.DataName) + 1),
					Text = data.DataName
				});
			}

		}
		
		/// <summary>
		/// Gets or sets the IP address.
		/// </summary>
		/// <value>The IP address.</value>
		public string IPAddress
		{
			get { return _ipAddress; }
			// The new address is used at the next OpenConnection; the current connection is
			// unchanged.
			set
			{
				_ipAddress = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the timer interval.
		/// </summary>
		/// <value>The timer interval.</value>
		public int TimerInterval
		{
			get { return _timeInterval; }
			// The timer is started even if it was stopped, but ticks send nothing while
			// disconnected. Timer.Interval rejects values below 1.
			set
			{
				if (_timeInterval == value) return;
				_timeInterval = value;
				_timer.Stop();
				_timer.Interval = _timeInterval;
				_timer.Start();
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether [generate file].
		/// </summary>
		/// <value><c>true</c> if [generate file]; otherwise, <c>false</c>.</value>
		public bool GenerateFile
		{
			get { return _generateFile; }
			// true points the log at the dated name, and _tempFileName matches it so no header is
			// forced; false points it at base.csv. With no file name set, the setter returns
			// before _generateFile changes.
			set
			{
				if (value)
				{
					if (string.IsNullOrEmpty(_logFileName)) return;
					string logFileName = String.Format("{0}_{1}.csv", _fileNamewithoutExtension, DateTime.Now.ToString("dd.MM.yyyy")); 
					_tempFileName = Path.Combine(_dirName, logFileName);
					_logFileName = _tempFileName;
				}
				if (!value)
				{
					if (string.IsNullOrEmpty(_logFileName)) return;
					string logFileName = String.Format("{0}.csv", _fileNamewithoutExtension);
					_logFileName = Path.Combine(_dirName, logFileName);
					_tempFileName = _logFileName;

				}
				_generateFile = value;
			}
		}
		
		public bool FromSettings
		{
			get { return _fromSettings; }
			set
			{
				// Re-derives base name and directory from the current log path.
				if(value)
				{
					ChangeFileExtensionAndDirectory(_logFileName);
				}
				_fromSettings = value;
			}
		}
		/// <summary>
		/// Gets or sets the name of the file.
		/// </summary>
		/// <value>The name of the file, as chosen: with per-day files, without the date that
		/// the log's name gets.</value>
		public override string FileName
		{
			get { return _generateFile && !string.IsNullOrEmpty(_logFileName) ? Path.Combine(_dirName, _fileNamewithoutExtension + ".csv") : _logFileName; }
			set
			{
				// Base name and directory are not re-derived here; setting FromSettings to true
				// does that.
				_logFileName = value;
				CheckValuesInFile(_logFileName);
			}
		}
		
		public int Port
		{
			get { return _port; }
			set { _port = value; }
		}


		private void ChangeFileExtensionAndDirectory(string fileName)
		{
			// An empty name keeps the previous base name and directory.
			if (string.IsNullOrEmpty(fileName)) return;
			_fileNamewithoutExtension = Path.GetFileNameWithoutExtension(fileName);
			_dirName = Path.GetDirectoryName(fileName);

		}
		
		/// <summary>
		/// Deletes this instance.
		/// </summary>
		public override void Delete()
		{
			// Acts only while connected; the timer keeps running, but its ticks send nothing once
			// disconnected.
			if (_network == null || !_network.Connected) return;
			_network.Disconnect();
			foreach (var pointPairList in Graph.GraphPointList())
			{
				if (pointPairList != null) pointPairList.Clear();
			}
			// Resets the graph to one unnamed series, which drops the previous series names.
			Graph.ResetGraph(new[] { "" });
			Graph.Refresh();
		}
		
		/// <summary>
		/// Opens the connection.
		/// </summary>
		/// <param name="dataTransmissionMode">The data transmission mode.</param>
		public override void OpenConnection(DataTransmissionMode dataTransmissionMode)
		{
			// Decides the header state for the current log before data can arrive.
			CheckValuesInFile(_logFileName);
			try
			{				
				// Detaching from the old Network first stops its events from reaching this device
				// after replacement.
				_network.OnDataReceivedEvent -= _network_OnDataReceivedEvent;
				_network = new Network();
				_network.OnDataReceivedEvent += _network_OnDataReceivedEvent;
				IPHostEntry ipHostInfo = Dns.Resolve(_ipAddress);
				// Connects to the first resolved address. On success, one request is sent at once
				// and polling starts; a false return leaves the timer stopped.
				if (_network.OpenConnection(ipHostInfo.AddressList[0], Port))
				{
					ReadData();
					StartTimer();
				}
			}
			catch (Exception exception)
			{
				// Hides the progress bar and reports the error before the connection-failed
				// handling runs.
				Program.frm.EnableProgressBar(false);
				MessageBox.Show(exception.Message);
				ConnectionFailed();
			}
		}

		private void _network_OnDataReceivedEvent(object sender, OnDataReceivedEventArgs e)
		{
			// Replies can arrive split across several receive events, so bytes are accumulated
			// here until a CRLF ends a line; any text after the last CRLF stays buffered for the
			// next event.
			_receivedData += Encoding.ASCII.GetString(e.ReceivedData);
			_date = DateTime.Now;
			// Every complete line is taken, also when one packet carries several.
			var startIndex = _receivedData.IndexOf("\r\n");
			if (startIndex == -1)
			{
				// Logged when the event brought no complete line; the partial text stays buffered.
				Console.WriteLine("Error:" + _receivedData);
			}
			while (startIndex > -1)
			{
				var data = _receivedData.Substring(0, startIndex);
				// The +2 also drops the CRLF. For example, "1,2;3,4\r\n5,6" yields "1,2;3,4" and
				// leaves "5,6" buffered.
				_receivedData = _receivedData.Remove(0, startIndex + 2);
				var ci = new System.Globalization.CultureInfo("DE-De");
				// The German culture makes the timestamp below and TextDisplay's number parsing
				// use German formats on this thread.
				System.Threading.Thread.CurrentThread.CurrentCulture = ci;
				System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
				var result = String.Format("{0};{1}", _date, data);
				Console.WriteLine("Data:" + result);
				OnGetData(result);
				startIndex = _receivedData.IndexOf("\r\n");
			}

		}
		
		/// <summary>
		/// Stops this instance.
		/// </summary>
		public override void Stop()
		{
			// The timer is stopped even when no connection exists.
			if (_network != null && _network.Connected)
				_network.Disconnect();
			_timer.Stop();
		}
		
		// Thread signal. 
		public static ManualResetEvent allDone = new ManualResetEvent(false);
		#endregion
	}
	#endregion

}
