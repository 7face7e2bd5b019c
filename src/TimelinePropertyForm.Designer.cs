namespace FaceAndLips
{
    partial class TimelinePropertyForm
    {
        private void InitializeComponent()
        {
            this.totaltimeLabel = new System.Windows.Forms.Label();
            this.totalTimeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.seclabel = new System.Windows.Forms.Label();
            this.frameLabel = new System.Windows.Forms.Label();
            this.frameNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.totalFrameLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.totalTimeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.frameNumericUpDown)).BeginInit();
            this.SuspendLayout();
            //
            // totaltimeLabel
            //
            this.totaltimeLabel.AutoSize = true;
            this.totaltimeLabel.Location = new System.Drawing.Point(12, 16);
            this.totaltimeLabel.Text = "Total time";
            //
            // totalTimeNumericUpDown
            //
            this.totalTimeNumericUpDown.DecimalPlaces = 2;
            this.totalTimeNumericUpDown.Location = new System.Drawing.Point(90, 12);
            this.totalTimeNumericUpDown.Maximum = new decimal(36000);
            this.totalTimeNumericUpDown.Size = new System.Drawing.Size(90, 20);
            this.totalTimeNumericUpDown.ValueChanged += new System.EventHandler(this.totalTimeNumericUpDown_ValueChanged);
            //
            // seclabel
            //
            this.seclabel.AutoSize = true;
            this.seclabel.Location = new System.Drawing.Point(186, 16);
            this.seclabel.Text = "sec";
            //
            // frameLabel
            //
            this.frameLabel.AutoSize = true;
            this.frameLabel.Location = new System.Drawing.Point(12, 46);
            this.frameLabel.Text = "Frames";
            //
            // frameNumericUpDown
            //
            this.frameNumericUpDown.Location = new System.Drawing.Point(90, 42);
            this.frameNumericUpDown.Maximum = new decimal(1080000);
            this.frameNumericUpDown.Size = new System.Drawing.Size(90, 20);
            this.frameNumericUpDown.ValueChanged += new System.EventHandler(this.frameNumericUpDown_ValueChanged);
            //
            // totalFrameLabel
            //
            this.totalFrameLabel.AutoSize = true;
            this.totalFrameLabel.Location = new System.Drawing.Point(186, 46);
            this.totalFrameLabel.Text = "(30 fps)";
            //
            // okButton
            //
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(74, 78);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Text = "OK";
            //
            // cancelButton
            //
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(155, 78);
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.Text = "Cancel";
            //
            // TimelinePropertyForm
            //
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(244, 113);
            this.Controls.Add(this.totaltimeLabel);
            this.Controls.Add(this.totalTimeNumericUpDown);
            this.Controls.Add(this.seclabel);
            this.Controls.Add(this.frameLabel);
            this.Controls.Add(this.frameNumericUpDown);
            this.Controls.Add(this.totalFrameLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Timeline";
            ((System.ComponentModel.ISupportInitialize)(this.totalTimeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.frameNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
