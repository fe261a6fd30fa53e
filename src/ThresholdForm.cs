/*
 * A fixed dialog for one value's threshold. Two text boxes hold the minimum and maximum as text,
 * three buttons each open the shared colour dialog and show their colour as their background, and
 * a check box holds the show flag. FillPreviousValues loads a stored threshold into these
 * controls, and the caller reads the text boxes, the colour properties and IsShow back afterwards.
 * The Close button returns OK and is the accept button, so Enter also closes the dialog. Label
 * texts come from the localization lookup once InitializeComponent has built the controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CLMDevice
{
    /// <summary>
    /// Asks for the limits of one value and the colours of its value cell below the minimum, above
    /// the maximum and between them; each colour button shows its colour.
    /// </summary>
    public class ThresholdForm : Form
    {
        public ThresholdForm()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates the labels and sets their
            // designer texts; these lines replace those texts.
            lblMin.Text = Localization.GetLocalization().GetText("columnMin");
            lblMax.Text = Localization.GetLocalization().GetText("columnMax");
            // The middle band's label joins the two localized labels, for example "Min - Max".
            lblBtw.Text = string.Format("{0} - {1}", lblMin.Text, lblMax.Text);
            btnClose.Text = Localization.GetLocalization().GetText("Close");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The colours are kept in fields and not read back from the buttons. The property setters
        /// keep each button's BackColor equal to its field.
        /// </summary>
        private Color _minColor;
        private Color _maxColor;
        private Color _btwColor;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.Label lblBtw;
        private System.Windows.Forms.TextBox txtMinValue;
        private System.Windows.Forms.TextBox txtMaxValue;
        private System.Windows.Forms.Button btnMinColor;
        private System.Windows.Forms.Button btnMaxColor;
        private System.Windows.Forms.Button btnBtwColor;
        private System.Windows.Forms.CheckBox chkShow;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ColorDialog colorDialog;

        private void InitializeComponent()
        {
            this.lblMin = new System.Windows.Forms.Label();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblBtw = new System.Windows.Forms.Label();
            this.txtMinValue = new System.Windows.Forms.TextBox();
            this.txtMaxValue = new System.Windows.Forms.TextBox();
            this.btnMinColor = new System.Windows.Forms.Button();
            this.btnMaxColor = new System.Windows.Forms.Button();
            this.btnBtwColor = new System.Windows.Forms.Button();
            this.chkShow = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.SuspendLayout();
            // 
            // lblMin
            // 
            this.lblMin.AutoSize = true;
            this.lblMin.Location = new System.Drawing.Point(12, 15);
            this.lblMin.Name = "lblMin";
            this.lblMin.TabIndex = 0;
            this.lblMin.Text = "Min";
            // 
            // txtMinValue
            // 
            this.txtMinValue.Location = new System.Drawing.Point(100, 12);
            this.txtMinValue.Name = "txtMinValue";
            this.txtMinValue.Size = new System.Drawing.Size(100, 20);
            this.txtMinValue.TabIndex = 1;
            // 
            // btnMinColor
            // 
            this.btnMinColor.Location = new System.Drawing.Point(210, 10);
            this.btnMinColor.Name = "btnMinColor";
            this.btnMinColor.Size = new System.Drawing.Size(40, 23);
            this.btnMinColor.TabIndex = 2;
            this.btnMinColor.Text = "...";
            this.btnMinColor.Click += new System.EventHandler(this.btnMinColor_Click);
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Location = new System.Drawing.Point(12, 45);
            this.lblMax.Name = "lblMax";
            this.lblMax.TabIndex = 3;
            this.lblMax.Text = "Max";
            // 
            // txtMaxValue
            // 
            this.txtMaxValue.Location = new System.Drawing.Point(100, 42);
            this.txtMaxValue.Name = "txtMaxValue";
            this.txtMaxValue.Size = new System.Drawing.Size(100, 20);
            this.txtMaxValue.TabIndex = 4;
            // 
            // btnMaxColor
            // 
            this.btnMaxColor.Location = new System.Drawing.Point(210, 40);
            this.btnMaxColor.Name = "btnMaxColor";
            this.btnMaxColor.Size = new System.Drawing.Size(40, 23);
            this.btnMaxColor.TabIndex = 5;
            this.btnMaxColor.Text = "...";
            this.btnMaxColor.Click += new System.EventHandler(this.btnMaxColor_Click);
            // 
            // lblBtw
            // 
            this.lblBtw.AutoSize = true;
            this.lblBtw.Location = new System.Drawing.Point(12, 75);
            this.lblBtw.Name = "lblBtw";
            this.lblBtw.TabIndex = 6;
            this.lblBtw.Text = "Min - Max";
            // 
            // btnBtwColor
            // 
            this.btnBtwColor.Location = new System.Drawing.Point(210, 70);
            this.btnBtwColor.Name = "btnBtwColor";
            this.btnBtwColor.Size = new System.Drawing.Size(40, 23);
            this.btnBtwColor.TabIndex = 7;
            this.btnBtwColor.Text = "...";
            this.btnBtwColor.Click += new System.EventHandler(this.btnBtwColor_Click);
            // 
            // chkShow
            // 
            this.chkShow.AutoSize = true;
            this.chkShow.Location = new System.Drawing.Point(100, 102);
            this.chkShow.Name = "chkShow";
            this.chkShow.TabIndex = 8;
            this.chkShow.Text = "&Show";
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(175, 130);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "Close";
            // 
            // ThresholdForm
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(264, 165);
            this.Controls.Add(this.lblMin);
            this.Controls.Add(this.txtMinValue);
            this.Controls.Add(this.btnMinColor);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.txtMaxValue);
            this.Controls.Add(this.btnMaxColor);
            this.Controls.Add(this.lblBtw);
            this.Controls.Add(this.btnBtwColor);
            this.Controls.Add(this.chkShow);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThresholdForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Lets the colour dialog pick a colour, starting at the given one, which is kept on Cancel.
        /// </summary>
        private Color PickColor(Color color)
        {
            // The dialog opens at the current colour, so cancelling shows no change.
            colorDialog.Color = color;
            return colorDialog.ShowDialog(this) == DialogResult.OK ? colorDialog.Color : color;
        }

        private void btnMinColor_Click(object sender, EventArgs e)
        {
            // Going through the property also repaints the button with the picked colour.
            MinColor = PickColor(MinColor);
        }

        private void btnMaxColor_Click(object sender, EventArgs e)
        {
            MaxColor = PickColor(MaxColor);
        }

        private void btnBtwColor_Click(object sender, EventArgs e)
        {
            BtwColor = PickColor(BtwColor);
        }

        /// <summary>
        /// Shows the limits and colours chosen before.
        /// </summary>
        public void FillPreviousValues(ThresholdValue thresholdValue)
        {
            // The limits become text through ToString, so their decimal mark follows the current
            // culture.
            TxtMinValue.Text = thresholdValue.MinValue.ToString();
            TxtMaxValue.Text = thresholdValue.MaxValue.ToString();
            MinColor = thresholdValue.MinColor;
            MaxColor = thresholdValue.MaxColor;
            BtwColor = thresholdValue.BtwColor;
            IsShow = thresholdValue.IsShow;
        }

        public TextBox TxtMinValue
        {
            get { return txtMinValue; }
        }

        public TextBox TxtMaxValue
        {
            get { return txtMaxValue; }
        }

        /// <summary>
        /// The setter both stores the colour and paints btnMinColor. Callers that set the property,
        /// such as FillPreviousValues, therefore also update the button.
        /// </summary>
        public Color MinColor
        {
            get { return _minColor; }
            set
            {
                _minColor = value;
                btnMinColor.BackColor = value;
            }
        }

        public Color MaxColor
        {
            get { return _maxColor; }
            set
            {
                _maxColor = value;
                btnMaxColor.BackColor = value;
            }
        }

        public Color BtwColor
        {
            get { return _btwColor; }
            set
            {
                _btwColor = value;
                btnBtwColor.BackColor = value;
            }
        }

        /// <summary>
        /// Has no field of its own; it reads and writes the check box directly.
        /// </summary>
        public bool IsShow
        {
            get { return chkShow.Checked; }
            set { chkShow.Checked = value; }
        }
    }
}
