/*
 * Holds a total time and a total frame count in two numeric boxes and keeps them in step at 30
 * frames per second. Callers read and set the pair through TotalTime and TotalFrame, and each
 * box's change handler recomputes the other.
 */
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
        private NumericUpDown frameNumericUpDown;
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
            // Setting a Value outside the control's Minimum or Maximum throws
            // ArgumentOutOfRangeException, so callers must stay inside the designer's range.
            set { totalTimeNumericUpDown.Value = value; }
        }

        public decimal TotalFrame
        {
            get { return frameNumericUpDown.Value; }
            set { frameNumericUpDown.Value = value; }
        }

        private void totalTimeNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The check stops a needless write when the frame handler has just set this time. For
            // example, 90 frames gives 3 seconds, and 90/30 equals 3, so nothing is written back.
            if (frameNumericUpDown.Value/30 != totalTimeNumericUpDown.Value)
            {
                frameNumericUpDown.Value = totalTimeNumericUpDown.Value*30;
            }
        }

        private void frameNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // This write fires the time handler. For example, 45 frames sets 1.5 seconds, and
            // since 1.5*30 gives 45 again, that handler leaves the frame count alone.
            totalTimeNumericUpDown.Value = frameNumericUpDown.Value/30;
        }
    }
}
