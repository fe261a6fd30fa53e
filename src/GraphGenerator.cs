using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Collections;

using ZedGraph;
namespace CLMDevice 
{	
	///<summary>
	///GraphGenerator creates graph for given data
	///</summary>
	[Serializable]
	public class GraphGenerator
	{
		/// <summary>
		/// Holds one "HH:mm:ss" label per plotted sample, and is used as the X axis text labels, so
		/// label n matches point index n.
		/// </summary>
		private ArrayList valuesXArrayList;						//field refers the ArrayList holds the chart values
		/// <summary>
		/// Holds the full XDate of each sample in the same order, so that tooltips can show a full
		/// date for a point index.
		/// </summary>
		private ArrayList dateValuesArrayList;
		/// <summary>
		/// Has one list per curve and is limited to ten, so a device with more than ten values
		/// overflows this array in CreateGraph.
		/// </summary>
		private	PointPairList[] ppList = new PointPairList[10];		//field refers the PointPairList[]
		/// <summary>
		/// Counts the samples plotted since the last reset and gives the X position of the next
		/// point, starting at 1.
		/// </summary>
		private int _iPointCounter = 0;							//field refers the pointcounter for plotting the graph		
		private LineItem[] myCurve = new LineItem[10];				//LineItem[] for drawing different lines
		private ZedGraphControl _zedGraphControl;					//object for ZedGraphControl
		private GraphPane myPane;												//object for GraphPane
		/// <summary>
		/// Curve i takes colors[i], so the ten colours line up with the ten curve slots.
		/// </summary>
		private readonly Color[] colors = {Color.Red, Color.Blue, Color.DarkTurquoise, Color.Green, Color.DarkGoldenrod,
		                                  Color.Pink, Color.DarkKhaki, Color.DarkSalmon, Color.Navy, Color.DarkSlateGray};
		/// <summary>
		/// Is true when samples come with timestamps, and chooses the tooltip format used in
		/// MyPointValueHandler.
		/// </summary>
		private bool _hasTimestamps = true;
		/// <summary>
		/// constructor for  GraphGeneretor
		/// </summary>
		public GraphGenerator()
		{
			 valuesXArrayList = new ArrayList();			//create an instance for ArrayList 
			 dateValuesArrayList = new ArrayList();
			
		}
		/// <summary>
		/// refers ZedGraph control
		/// </summary>
		public ZedGraphControl ZedGraphCtrl
		{
			get 
			{ 				
				return _zedGraphControl;
			}
			set
			{
				_zedGraphControl = value;
				// Setting this property more than once subscribes the tooltip handler again each
				// time.
				_zedGraphControl.PointValueEvent += new ZedGraphControl.PointValueHandler( MyPointValueHandler );
				Localize();
			}
		}

		/// <summary>
		/// This will Return a PointPairList[] array
		/// this will used for creating new graph in history form .
		/// </summary>
		/// <returns>PointPairList[]</returns>
		public PointPairList[] GraphPointList()
		{			
			return ppList;
		}	
        
        // Respond to the PointValueEvent and customize the tooltip text
		string MyPointValueHandler( object sender, GraphPane pane, CurveItem curve, int iPt )
		{
			// The point index also indexes dateValuesArrayList, because both grow by one per
			// sample.
			PointPair pt = curve [iPt];
			
			// Get the point with annotation
			try
			{
				// With timestamps the tooltip shows the full date and the value; otherwise it
				// shows the X counter and the value.
				return _hasTimestamps ? ((XDate)dateValuesArrayList[iPt]).DateTime.ToString("F") + " " + pt.Y : pt.X + "         "+pt.Y;
			}
			catch(Exception ex)
			{
				// Any failure, such as an index past the stored dates, gives an empty tooltip and
				// does not throw into the control.
				Trace.WriteLine(ex.Message);
			}
			
			return "";
		}
		/// <summary>
		/// ReDraw the graph the graph.
		/// </summary>
		public void Refresh()
		{
			this._zedGraphControl.Refresh();			
		}
		/// <summary>
		/// This will create and confige the graph rrepresentation.
		/// </summary>
		public void Localize()
		{
			// Does nothing until ResetGraph has set myPane, so titles set before the first reset
			// are not applied.
			if( myPane != null)
			{
				myPane.Title.Text = Localization.GetLocalization( ).GetText("Graph");
				myPane.XAxis.Title.Text = Localization.GetLocalization( ).GetText("Time");
				myPane.YAxis.Title.Text = Localization.GetLocalization( ).GetText("Values");
			}
		}
		/// <summary>
		/// This will reset the graph and create a new graph.
		/// </summary>
		/// <param name="names">string[] array contains the Y axis values name</param>
		public void ResetGraph(string[] names)
		{	
			// Must be reset together with both label lists, or new points would be placed past the
			// labels.
			_iPointCounter = 0;
			
			myPane = _zedGraphControl.GraphPane;
			_zedGraphControl.RestoreScale(myPane);
			myPane.CurveList.Clear();
			valuesXArrayList.Clear();
            // Two empty labels keep the text axis from showing stale times until the first sample
            // arrives.
            String[] blank = {"", ""};
            dateValuesArrayList.Clear();
			
			myPane.XAxis.Type = AxisType.Text; //set the XAxix type 
            myPane.XAxis.Scale.TextLabels = blank;

			//set the X axix Min ,Max,MajorStep and MainStep values of graph
			myPane.XAxis.Scale.Min = 0;
			// Shows a window of 30 samples, which scrolls once the counter reaches Max.
			myPane.XAxis.Scale.Max = 30;
			myPane.XAxis.Scale.MinorStep = 1;
			myPane.XAxis.Scale.MajorStep = 5;
		
			//Create one curve for each named value
            for (int i = 0; i < names.Length; i++)
			{
				// Empty names leave a gap, so slot i keeps the position of the value at index i in
				// later sample arrays.
				if (!string.IsNullOrEmpty(names[i]))
				{  
					if (ppList[i] == null)
						ppList[i] = new PointPairList();
					ppList[i].Clear();
					// The curve is bound to ppList[i], so points added later through ppList show
					// up without a new AddCurve call.
					myCurve[i] = _zedGraphControl.GraphPane.AddCurve(names[i], ppList[i], colors[i], SymbolType.Circle);
					myCurve[i].Line.IsSmooth = true;
				}
			}		
					
		}
		/// <summary>
		/// This will draw the graph.
		/// </summary>
		/// <param name="doubleArray">Double [] dates </param>
		/// <param name="date">to get the tooltip values</param>
		public void CreateGraph(double[] doubleArray, XDate date)
		{
			_hasTimestamps = true;
			myPane = _zedGraphControl.GraphPane;
			// The label is added before the counter is incremented, so the label for sample n sits
			// at index n-1.
			valuesXArrayList.Add(date.ToString("HH:mm:ss"));//add value for x axix
			dateValuesArrayList.Add(date);
			_iPointCounter++;

            myPane.XAxis.Scale.TextLabels = (String[]) valuesXArrayList.ToArray(typeof (String));//set that value to x axix
			myPane.XAxis.Scale.FontSpec.Angle = 40.0f;	//rotation angle of the x axix value
			int i = 0;
			
			foreach (double y in doubleArray)
			{
                if (ppList[i] == null)
                    ppList[i] = new PointPairList();

                // Points are added for every value in the array, including slots that have no
                // curve from ResetGraph, and those points are never drawn.
                ppList[i].Add(_iPointCounter, y);
                i++;
			}
			
			Scale scale= _zedGraphControl.GraphPane.XAxis.Scale;
            // Example: MinorStep 1 and the counter reaching 30 give the window 1..31, so the axis
            // moves one step per sample.
            if (_iPointCounter >= scale.Max)
            {
                scale.Max = _iPointCounter + scale.MinorStep;
                scale.Min = scale.Min + scale.MinorStep;
                _zedGraphControl.ScrollMaxX += 1;
            }
            _zedGraphControl.IsAutoScrollRange = true;
            _zedGraphControl.AxisChange();
			_zedGraphControl.Invalidate();	
			
		}
		/// <summary>
		/// This will draw the graph
		/// </summary>
		/// <param name="doubleArray">Double[] </param>
		public void CreateGraph(double[] doubleArray)
		{
			// Without timestamps the tooltip falls back to the X counter, and the X labels are
			// left unchanged.
			_hasTimestamps = false;
		
			GraphPane myPane = _zedGraphControl.GraphPane;
			_iPointCounter++;
			
            myPane.XAxis.Scale.FontSpec.Angle = 40.0f;	//rotation angle of the x axix value
			int i = 0;
			foreach (double y in doubleArray)
			{
                if (ppList[i] == null)
				    ppList[i] = new PointPairList();
                
				ppList[i].Add(_iPointCounter, y);
				i++;
			}
			
			Scale scale = _zedGraphControl.GraphPane.XAxis.Scale;
            if (_iPointCounter >= scale.Max)
            {
                scale.Max = _iPointCounter + scale.MinorStep;
                scale.Min = scale.Min + scale.MinorStep;
                _zedGraphControl.ScrollMaxX += 1;
            }
		    _zedGraphControl.IsAutoScrollRange = true;
		    _zedGraphControl.AxisChange();
			_zedGraphControl.Invalidate();	
			
		}
	}
 }
