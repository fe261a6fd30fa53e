/*
 * Shows one device's readings on three tabs: a checkable overview list, a data table and a
 * ZedGraph graph. The controls are built in InitializeComponent and handed out through read-only
 * properties so that other code can fill them. LanguageChangedHandler sets every visible text from
 * Localization, once in the constructor and again on each language change. OnHandleCreated makes
 * the data table and graph windows exist before their pages are first shown.
 */
using System;
using System.Windows.Forms;
using CLMDevice.Interfaces;

namespace CLMDevice
{
    /// <summary>
    /// The view of one device: the overview list with one row per value, the data table with one
    /// row per reading, and the graph of the ticked values.
    /// </summary>
    public class DeviceUCtrl : UserControl, ILanguageChangeListener
    {
        public DeviceUCtrl()
        {
            // This must run before LanguageChangedHandler, because the handler writes to the
            // fields created here and they are null until then.
            InitializeComponent();
            // Called once here so the texts are localized before the first LanguageChangedEvent.
            LanguageChangedHandler(this, new EventArgs());
        }

        protected override void Dispose(bool disposing)
        {
            // Only a Dispose call from code frees the container; a call from the finalizer skips
            // the managed objects.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tbOverView;
        private System.Windows.Forms.TabPage tbData;
        private System.Windows.Forms.TabPage tbGraph;
        private ListViewEx overviewList;
        private System.Windows.Forms.ColumnHeader columnValue;
        private System.Windows.Forms.ColumnHeader columnActualValue;
        private System.Windows.Forms.ColumnHeader columnMin;
        private System.Windows.Forms.ColumnHeader columnMax;
        private System.Windows.Forms.ColumnHeader columnUnit;
        private System.Windows.Forms.ColumnHeader columnGraph;
        private ListViewEx dataListView;
        private ZedGraph.ZedGraphControl zedGraphControl;

        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tbOverView = new System.Windows.Forms.TabPage();
            this.tbData = new System.Windows.Forms.TabPage();
            this.tbGraph = new System.Windows.Forms.TabPage();
            this.overviewList = new ListViewEx();
            this.columnValue = new System.Windows.Forms.ColumnHeader();
            this.columnActualValue = new System.Windows.Forms.ColumnHeader();
            this.columnMin = new System.Windows.Forms.ColumnHeader();
            this.columnMax = new System.Windows.Forms.ColumnHeader();
            this.columnUnit = new System.Windows.Forms.ColumnHeader();
            this.columnGraph = new System.Windows.Forms.ColumnHeader();
            this.dataListView = new ListViewEx();
            this.zedGraphControl = new ZedGraph.ZedGraphControl();
            this.tabControl.SuspendLayout();
            this.tbOverView.SuspendLayout();
            this.tbData.SuspendLayout();
            this.tbGraph.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tbOverView);
            this.tabControl.Controls.Add(this.tbData);
            this.tabControl.Controls.Add(this.tbGraph);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.TabIndex = 0;
            // 
            // tbOverView
            // 
            this.tbOverView.Controls.Add(this.overviewList);
            this.tbOverView.Name = "tbOverView";
            this.tbOverView.TabIndex = 0;
            this.tbOverView.Text = "OverView";
            // 
            // tbData
            // 
            this.tbData.Controls.Add(this.dataListView);
            this.tbData.Name = "tbData";
            this.tbData.TabIndex = 1;
            this.tbData.Text = "Data";
            // 
            // tbGraph
            // 
            this.tbGraph.Controls.Add(this.zedGraphControl);
            this.tbGraph.Name = "tbGraph";
            this.tbGraph.TabIndex = 2;
            this.tbGraph.Text = "Graph";
            // 
            // overviewList
            // 
            // The columns follow IndexesEnum: value name, actual value, min, max, unit, graph.
            this.overviewList.CheckBoxes = true;
            this.overviewList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnValue,
            this.columnActualValue,
            this.columnMin,
            this.columnMax,
            this.columnUnit,
            this.columnGraph});
            this.overviewList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.overviewList.FullRowSelect = true;
            this.overviewList.Name = "overviewList";
            this.overviewList.TabIndex = 0;
            this.overviewList.UseCompatibleStateImageBehavior = false;
            this.overviewList.View = System.Windows.Forms.View.Details;
            // 
            // column headers
            // 
            this.columnValue.Text = "ValueName";
            this.columnValue.Width = 120;
            this.columnActualValue.Text = "ActualValue";
            this.columnActualValue.Width = 100;
            this.columnMin.Text = "Min";
            this.columnMin.Width = 90;
            this.columnMax.Text = "Max";
            this.columnMax.Width = 90;
            this.columnUnit.Text = "Unit";
            this.columnUnit.Width = 60;
            this.columnGraph.Text = "Graph";
            this.columnGraph.Width = 60;
            // 
            // dataListView
            // 
            this.dataListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataListView.FullRowSelect = true;
            this.dataListView.Name = "dataListView";
            this.dataListView.TabIndex = 0;
            this.dataListView.UseCompatibleStateImageBehavior = false;
            this.dataListView.View = System.Windows.Forms.View.Details;
            // 
            // zedGraphControl
            // 
            this.zedGraphControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraphControl.IsShowPointValues = true;
            this.zedGraphControl.Name = "zedGraphControl";
            this.zedGraphControl.TabIndex = 0;
            // 
            // DeviceUCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "DeviceUCtrl";
            this.Size = new System.Drawing.Size(600, 400);
            this.tabControl.ResumeLayout(false);
            this.tbOverView.ResumeLayout(false);
            this.tbData.ResumeLayout(false);
            this.tbGraph.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates the windows of the data table and the graph together with the view, even while
        /// their pages are hidden, so that readings handed on from other threads reach them
        /// through their windows.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Reading Handle creates the window if it does not exist yet; the value itself is
            // discarded.
            _ = dataListView.Handle;
            _ = zedGraphControl.Handle;
        }

        public ListViewEx OverviewList
        {
            get { return overviewList; }
        }

        /// <summary>
        /// The column texts of this table, in order, become the CSV header built by
        /// DeviceControlHelper.GetColumnNames, so renaming a column changes the log header.
        /// </summary>
        public ListViewEx DataListView
        {
            get { return dataListView; }
        }

        public ZedGraph.ZedGraphControl ZedGraphControl
        {
            get { return zedGraphControl; }
        }

        /// <summary>
        /// Sets the tab, column and graph texts in the current language.
        /// </summary>
        public void LanguageChangedHandler(object sender, EventArgs eventArgs)
        {
            // The localization is fetched on every call, so the texts follow whichever language
            // was read in last.
            var localization = Localization.GetLocalization();
            tbOverView.Text = localization.GetText("TbOverView");
            tbData.Text = localization.GetText("TbData");
            tbGraph.Text = localization.GetText("TbGraph");
            columnValue.Text = localization.GetText("columnValue");
            columnActualValue.Text = localization.GetText("columnActualValue");
            columnMin.Text = localization.GetText("columnMin");
            columnMax.Text = localization.GetText("columnMax");
            columnUnit.Text = localization.GetText("columnUnit");
            // The graph column and the graph title share the key "Graph", so they always show the
            // same text.
            columnGraph.Text = localization.GetText("Graph");
            zedGraphControl.GraphPane.Title.Text = localization.GetText("Graph");
            zedGraphControl.GraphPane.XAxis.Title.Text = localization.GetText("Time");
            zedGraphControl.GraphPane.YAxis.Title.Text = localization.GetText("Values");
        }
    }
}
