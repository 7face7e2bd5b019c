#region

using System;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace FaceAndLips
{
    public sealed partial class TimelinePropertyForm : Form
    {
        private IContainer components;
        private Label totaltimeLabel;
        private NumericUpDown totalTimeNumericUpDown;
        private Label seclabel;
        private Button okButton;
        private Button cancelButton;
        private Label frameLabel;
        private NumericUpDown frameNnumericUpDown;
        private Label totalFrameLabel;

        public TimelinePropertyForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public decimal TotalTime
        {
            get { return totalTimeNumericUpDown.Value; }
            set { totalTimeNumericUpDown.Value = value; }
        }

        public decimal TotalFrame
        {
            get { return frameNnumericUpDown.Value; }
            set { frameNnumericUpDown.Value = value; }
        }

        private void totalTimeNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (frameNnumericUpDown.Value/30 != totalTimeNumericUpDown.Value)
            {
                frameNnumericUpDown.Value = totalTimeNumericUpDown.Value*30;
            }
        }

        private void frameNnumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            totalTimeNumericUpDown.Value = frameNnumericUpDown.Value/30;
        }
    }
}
