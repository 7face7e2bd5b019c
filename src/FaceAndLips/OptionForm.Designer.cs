namespace FaceAndLips
{
    partial class OptionForm
    {
        public OptionForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.mainPanel = new System.Windows.Forms.Panel();
            this.hotkeyGroupBox = new System.Windows.Forms.GroupBox();
            this.iLabel = new System.Windows.Forms.Label();
            this.aLabel = new System.Windows.Forms.Label();
            this.defaultGroupBox = new System.Windows.Forms.GroupBox();
            this.weightLabel = new System.Windows.Forms.Label();
            this.widthLabel = new System.Windows.Forms.Label();
            this.leftXLabel = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.oLabel = new System.Windows.Forms.Label();
            this.eLabel = new System.Windows.Forms.Label();
            this.uLabel = new System.Windows.Forms.Label();
            this.perLabel = new System.Windows.Forms.Label();
            this.weightNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.widthNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.leftXNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.oHotKeyComboBox = new System.Windows.Forms.ComboBox();
            this.eHotKeyComboBox = new System.Windows.Forms.ComboBox();
            this.uHotKeyComboBox = new System.Windows.Forms.ComboBox();
            this.iHotKeyComboBox = new System.Windows.Forms.ComboBox();
            this.aHotKeyComboBox = new System.Windows.Forms.ComboBox();
            this.trackItemConfigPanel = new TrackItemConfigPanel();
            this.leftGroupBox = new System.Windows.Forms.GroupBox();
            this.leftWeightLabel = new System.Windows.Forms.Label();
            this.leftWeightNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.rightGroupBox = new System.Windows.Forms.GroupBox();
            this.rightWeightLabel = new System.Windows.Forms.Label();
            this.rightWeightNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.rightXLabel = new System.Windows.Forms.Label();
            this.rightXNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.rightPerLabel = new System.Windows.Forms.Label();
            this.leftPerLabel = new System.Windows.Forms.Label();
            this.systemGroupBox = new System.Windows.Forms.GroupBox();
            this.minLabel = new System.Windows.Forms.Label();
            this.autoBackupNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.autoBackupCheckBox = new System.Windows.Forms.CheckBox();
            this.backupCountLabel = new System.Windows.Forms.Label();
            this.backupCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.playHotKeyGroupBox = new System.Windows.Forms.GroupBox();
            this.playHotKeyLabel = new System.Windows.Forms.Label();
            this.playCurrentHotKeyComboBox = new System.Windows.Forms.ComboBox();
            this.playHotKeyComboBox = new System.Windows.Forms.ComboBox();
            this.playCurrentHotKeyLabel = new System.Windows.Forms.Label();
            this.playPrevHotKeyLabel = new System.Windows.Forms.Label();
            this.playFutureHotKeyComboBox = new System.Windows.Forms.ComboBox();
            this.playRangeHotKeyComboBox = new System.Windows.Forms.ComboBox();
            this.playPrevHotKeyComboBox = new System.Windows.Forms.ComboBox();
            this.playFutureHotKeyLabel = new System.Windows.Forms.Label();
            this.playRangeHotKeyLabel = new System.Windows.Forms.Label();
            this.vmdLocationGroupBox = new System.Windows.Forms.GroupBox();
            this.oVmdLocComboBox = new System.Windows.Forms.ComboBox();
            this.oVmdLabel = new System.Windows.Forms.Label();
            this.eVmdLocComboBox = new System.Windows.Forms.ComboBox();
            this.eVmdLabel = new System.Windows.Forms.Label();
            this.uVmdLocComboBox = new System.Windows.Forms.ComboBox();
            this.uVmdLabel = new System.Windows.Forms.Label();
            this.iVmdLocComboBox = new System.Windows.Forms.ComboBox();
            this.aVmdLocComboBox = new System.Windows.Forms.ComboBox();
            this.iVmdLabel = new System.Windows.Forms.Label();
            this.aVmdLabel = new System.Windows.Forms.Label();
            this.etcVmdComboBox = new System.Windows.Forms.ComboBox();
            this.etcLabel = new System.Windows.Forms.Label();
            this.browVmdComboBox = new System.Windows.Forms.ComboBox();
            this.browLabel = new System.Windows.Forms.Label();
            this.mouseVmdComboBox = new System.Windows.Forms.ComboBox();
            this.eyesVmdComboBox = new System.Windows.Forms.ComboBox();
            this.mouseLabel = new System.Windows.Forms.Label();
            this.eyesLabel = new System.Windows.Forms.Label();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.weightNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.widthNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftXNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftWeightNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightWeightNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightXNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoBackupNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.backupCountNumericUpDown)).BeginInit();
            this.SuspendLayout();
            //
            // aLabel
            //
            this.aLabel.AutoSize = true;
            this.aLabel.Location = new System.Drawing.Point(10, 23);
            this.aLabel.Text = "A";
            //
            // aHotKeyComboBox
            //
            this.aHotKeyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.aHotKeyComboBox.Items.AddRange(new object[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" });
            this.aHotKeyComboBox.Location = new System.Drawing.Point(40, 20);
            this.aHotKeyComboBox.Size = new System.Drawing.Size(60, 21);
            this.aHotKeyComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HotKeyComboBox_KeyDown);
            this.aHotKeyComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HotKeyComboBox_KeyPress);
            //
            // iLabel
            //
            this.iLabel.AutoSize = true;
            this.iLabel.Location = new System.Drawing.Point(10, 49);
            this.iLabel.Text = "I";
            //
            // iHotKeyComboBox
            //
            this.iHotKeyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.iHotKeyComboBox.Items.AddRange(new object[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" });
            this.iHotKeyComboBox.Location = new System.Drawing.Point(40, 46);
            this.iHotKeyComboBox.Size = new System.Drawing.Size(60, 21);
            this.iHotKeyComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HotKeyComboBox_KeyDown);
            this.iHotKeyComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HotKeyComboBox_KeyPress);
            //
            // uLabel
            //
            this.uLabel.AutoSize = true;
            this.uLabel.Location = new System.Drawing.Point(10, 75);
            this.uLabel.Text = "U";
            //
            // uHotKeyComboBox
            //
            this.uHotKeyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.uHotKeyComboBox.Items.AddRange(new object[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" });
            this.uHotKeyComboBox.Location = new System.Drawing.Point(40, 72);
            this.uHotKeyComboBox.Size = new System.Drawing.Size(60, 21);
            this.uHotKeyComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HotKeyComboBox_KeyDown);
            this.uHotKeyComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HotKeyComboBox_KeyPress);
            //
            // eLabel
            //
            this.eLabel.AutoSize = true;
            this.eLabel.Location = new System.Drawing.Point(10, 101);
            this.eLabel.Text = "E";
            //
            // eHotKeyComboBox
            //
            this.eHotKeyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.eHotKeyComboBox.Items.AddRange(new object[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" });
            this.eHotKeyComboBox.Location = new System.Drawing.Point(40, 98);
            this.eHotKeyComboBox.Size = new System.Drawing.Size(60, 21);
            this.eHotKeyComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HotKeyComboBox_KeyDown);
            this.eHotKeyComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HotKeyComboBox_KeyPress);
            //
            // oLabel
            //
            this.oLabel.AutoSize = true;
            this.oLabel.Location = new System.Drawing.Point(10, 127);
            this.oLabel.Text = "O";
            //
            // oHotKeyComboBox
            //
            this.oHotKeyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.oHotKeyComboBox.Items.AddRange(new object[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" });
            this.oHotKeyComboBox.Location = new System.Drawing.Point(40, 124);
            this.oHotKeyComboBox.Size = new System.Drawing.Size(60, 21);
            this.oHotKeyComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HotKeyComboBox_KeyDown);
            this.oHotKeyComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HotKeyComboBox_KeyPress);
            //
            // hotkeyGroupBox
            //
            this.hotkeyGroupBox.Location = new System.Drawing.Point(10, 10);
            this.hotkeyGroupBox.Size = new System.Drawing.Size(120, 160);
            this.hotkeyGroupBox.Text = "Hot keys";
            this.hotkeyGroupBox.Controls.Add(this.aLabel);
            this.hotkeyGroupBox.Controls.Add(this.aHotKeyComboBox);
            this.hotkeyGroupBox.Controls.Add(this.iLabel);
            this.hotkeyGroupBox.Controls.Add(this.iHotKeyComboBox);
            this.hotkeyGroupBox.Controls.Add(this.uLabel);
            this.hotkeyGroupBox.Controls.Add(this.uHotKeyComboBox);
            this.hotkeyGroupBox.Controls.Add(this.eLabel);
            this.hotkeyGroupBox.Controls.Add(this.eHotKeyComboBox);
            this.hotkeyGroupBox.Controls.Add(this.oLabel);
            this.hotkeyGroupBox.Controls.Add(this.oHotKeyComboBox);
            //
            // playHotKeyLabel
            //
            this.playHotKeyLabel.AutoSize = true;
            this.playHotKeyLabel.Location = new System.Drawing.Point(10, 23);
            this.playHotKeyLabel.Text = "Play";
            //
            // playHotKeyComboBox
            //
            this.playHotKeyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.playHotKeyComboBox.Items.AddRange(new object[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" });
            this.playHotKeyComboBox.Location = new System.Drawing.Point(80, 20);
            this.playHotKeyComboBox.Size = new System.Drawing.Size(60, 21);
            this.playHotKeyComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HotKeyComboBox_KeyDown);
            this.playHotKeyComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HotKeyComboBox_KeyPress);
            //
            // playCurrentHotKeyLabel
            //
            this.playCurrentHotKeyLabel.AutoSize = true;
            this.playCurrentHotKeyLabel.Location = new System.Drawing.Point(10, 49);
            this.playCurrentHotKeyLabel.Text = "Current";
            //
            // playCurrentHotKeyComboBox
            //
            this.playCurrentHotKeyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.playCurrentHotKeyComboBox.Items.AddRange(new object[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" });
            this.playCurrentHotKeyComboBox.Location = new System.Drawing.Point(80, 46);
            this.playCurrentHotKeyComboBox.Size = new System.Drawing.Size(60, 21);
            this.playCurrentHotKeyComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HotKeyComboBox_KeyDown);
            this.playCurrentHotKeyComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HotKeyComboBox_KeyPress);
            //
            // playPrevHotKeyLabel
            //
            this.playPrevHotKeyLabel.AutoSize = true;
            this.playPrevHotKeyLabel.Location = new System.Drawing.Point(10, 75);
            this.playPrevHotKeyLabel.Text = "Previous";
            //
            // playPrevHotKeyComboBox
            //
            this.playPrevHotKeyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.playPrevHotKeyComboBox.Items.AddRange(new object[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" });
            this.playPrevHotKeyComboBox.Location = new System.Drawing.Point(80, 72);
            this.playPrevHotKeyComboBox.Size = new System.Drawing.Size(60, 21);
            this.playPrevHotKeyComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HotKeyComboBox_KeyDown);
            this.playPrevHotKeyComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HotKeyComboBox_KeyPress);
            //
            // playRangeHotKeyLabel
            //
            this.playRangeHotKeyLabel.AutoSize = true;
            this.playRangeHotKeyLabel.Location = new System.Drawing.Point(10, 101);
            this.playRangeHotKeyLabel.Text = "Range";
            //
            // playRangeHotKeyComboBox
            //
            this.playRangeHotKeyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.playRangeHotKeyComboBox.Items.AddRange(new object[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" });
            this.playRangeHotKeyComboBox.Location = new System.Drawing.Point(80, 98);
            this.playRangeHotKeyComboBox.Size = new System.Drawing.Size(60, 21);
            this.playRangeHotKeyComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HotKeyComboBox_KeyDown);
            this.playRangeHotKeyComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HotKeyComboBox_KeyPress);
            //
            // playFutureHotKeyLabel
            //
            this.playFutureHotKeyLabel.AutoSize = true;
            this.playFutureHotKeyLabel.Location = new System.Drawing.Point(10, 127);
            this.playFutureHotKeyLabel.Text = "Future";
            //
            // playFutureHotKeyComboBox
            //
            this.playFutureHotKeyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.playFutureHotKeyComboBox.Items.AddRange(new object[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" });
            this.playFutureHotKeyComboBox.Location = new System.Drawing.Point(80, 124);
            this.playFutureHotKeyComboBox.Size = new System.Drawing.Size(60, 21);
            this.playFutureHotKeyComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HotKeyComboBox_KeyDown);
            this.playFutureHotKeyComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HotKeyComboBox_KeyPress);
            //
            // playHotKeyGroupBox
            //
            this.playHotKeyGroupBox.Location = new System.Drawing.Point(140, 10);
            this.playHotKeyGroupBox.Size = new System.Drawing.Size(160, 160);
            this.playHotKeyGroupBox.Text = "Play hot keys";
            this.playHotKeyGroupBox.Controls.Add(this.playHotKeyLabel);
            this.playHotKeyGroupBox.Controls.Add(this.playHotKeyComboBox);
            this.playHotKeyGroupBox.Controls.Add(this.playCurrentHotKeyLabel);
            this.playHotKeyGroupBox.Controls.Add(this.playCurrentHotKeyComboBox);
            this.playHotKeyGroupBox.Controls.Add(this.playPrevHotKeyLabel);
            this.playHotKeyGroupBox.Controls.Add(this.playPrevHotKeyComboBox);
            this.playHotKeyGroupBox.Controls.Add(this.playRangeHotKeyLabel);
            this.playHotKeyGroupBox.Controls.Add(this.playRangeHotKeyComboBox);
            this.playHotKeyGroupBox.Controls.Add(this.playFutureHotKeyLabel);
            this.playHotKeyGroupBox.Controls.Add(this.playFutureHotKeyComboBox);
            //
            // aVmdLabel
            //
            this.aVmdLabel.AutoSize = true;
            this.aVmdLabel.Location = new System.Drawing.Point(10, 23);
            this.aVmdLabel.Text = "A";
            //
            // aVmdLocComboBox
            //
            this.aVmdLocComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.aVmdLocComboBox.Items.AddRange(new object[] { "1", "2", "3", "4", "5" });
            this.aVmdLocComboBox.Location = new System.Drawing.Point(55, 20);
            this.aVmdLocComboBox.Size = new System.Drawing.Size(60, 21);
            //
            // iVmdLabel
            //
            this.iVmdLabel.AutoSize = true;
            this.iVmdLabel.Location = new System.Drawing.Point(10, 49);
            this.iVmdLabel.Text = "I";
            //
            // iVmdLocComboBox
            //
            this.iVmdLocComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.iVmdLocComboBox.Items.AddRange(new object[] { "1", "2", "3", "4", "5" });
            this.iVmdLocComboBox.Location = new System.Drawing.Point(55, 46);
            this.iVmdLocComboBox.Size = new System.Drawing.Size(60, 21);
            //
            // uVmdLabel
            //
            this.uVmdLabel.AutoSize = true;
            this.uVmdLabel.Location = new System.Drawing.Point(10, 75);
            this.uVmdLabel.Text = "U";
            //
            // uVmdLocComboBox
            //
            this.uVmdLocComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uVmdLocComboBox.Items.AddRange(new object[] { "1", "2", "3", "4", "5" });
            this.uVmdLocComboBox.Location = new System.Drawing.Point(55, 72);
            this.uVmdLocComboBox.Size = new System.Drawing.Size(60, 21);
            //
            // eVmdLabel
            //
            this.eVmdLabel.AutoSize = true;
            this.eVmdLabel.Location = new System.Drawing.Point(10, 101);
            this.eVmdLabel.Text = "E";
            //
            // eVmdLocComboBox
            //
            this.eVmdLocComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eVmdLocComboBox.Items.AddRange(new object[] { "1", "2", "3", "4", "5" });
            this.eVmdLocComboBox.Location = new System.Drawing.Point(55, 98);
            this.eVmdLocComboBox.Size = new System.Drawing.Size(60, 21);
            //
            // oVmdLabel
            //
            this.oVmdLabel.AutoSize = true;
            this.oVmdLabel.Location = new System.Drawing.Point(10, 127);
            this.oVmdLabel.Text = "O";
            //
            // oVmdLocComboBox
            //
            this.oVmdLocComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.oVmdLocComboBox.Items.AddRange(new object[] { "1", "2", "3", "4", "5" });
            this.oVmdLocComboBox.Location = new System.Drawing.Point(55, 124);
            this.oVmdLocComboBox.Size = new System.Drawing.Size(60, 21);
            //
            // eyesLabel
            //
            this.eyesLabel.AutoSize = true;
            this.eyesLabel.Location = new System.Drawing.Point(120, 23);
            this.eyesLabel.Text = "Eyes";
            //
            // eyesVmdComboBox
            //
            this.eyesVmdComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eyesVmdComboBox.Items.AddRange(new object[] { "1", "2", "3", "4", "5" });
            this.eyesVmdComboBox.Location = new System.Drawing.Point(165, 20);
            this.eyesVmdComboBox.Size = new System.Drawing.Size(60, 21);
            //
            // mouseLabel
            //
            this.mouseLabel.AutoSize = true;
            this.mouseLabel.Location = new System.Drawing.Point(120, 49);
            this.mouseLabel.Text = "Mouth";
            //
            // mouseVmdComboBox
            //
            this.mouseVmdComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mouseVmdComboBox.Items.AddRange(new object[] { "1", "2", "3", "4", "5" });
            this.mouseVmdComboBox.Location = new System.Drawing.Point(165, 46);
            this.mouseVmdComboBox.Size = new System.Drawing.Size(60, 21);
            //
            // browLabel
            //
            this.browLabel.AutoSize = true;
            this.browLabel.Location = new System.Drawing.Point(120, 75);
            this.browLabel.Text = "Brow";
            //
            // browVmdComboBox
            //
            this.browVmdComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.browVmdComboBox.Items.AddRange(new object[] { "1", "2", "3", "4", "5" });
            this.browVmdComboBox.Location = new System.Drawing.Point(165, 72);
            this.browVmdComboBox.Size = new System.Drawing.Size(60, 21);
            //
            // etcLabel
            //
            this.etcLabel.AutoSize = true;
            this.etcLabel.Location = new System.Drawing.Point(120, 101);
            this.etcLabel.Text = "Etc";
            //
            // etcVmdComboBox
            //
            this.etcVmdComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.etcVmdComboBox.Items.AddRange(new object[] { "1", "2", "3", "4", "5" });
            this.etcVmdComboBox.Location = new System.Drawing.Point(165, 98);
            this.etcVmdComboBox.Size = new System.Drawing.Size(60, 21);
            //
            // vmdLocationGroupBox
            //
            this.vmdLocationGroupBox.Location = new System.Drawing.Point(310, 10);
            this.vmdLocationGroupBox.Size = new System.Drawing.Size(230, 160);
            this.vmdLocationGroupBox.Text = "Tracks";
            this.vmdLocationGroupBox.Controls.Add(this.aVmdLabel);
            this.vmdLocationGroupBox.Controls.Add(this.aVmdLocComboBox);
            this.vmdLocationGroupBox.Controls.Add(this.iVmdLabel);
            this.vmdLocationGroupBox.Controls.Add(this.iVmdLocComboBox);
            this.vmdLocationGroupBox.Controls.Add(this.uVmdLabel);
            this.vmdLocationGroupBox.Controls.Add(this.uVmdLocComboBox);
            this.vmdLocationGroupBox.Controls.Add(this.eVmdLabel);
            this.vmdLocationGroupBox.Controls.Add(this.eVmdLocComboBox);
            this.vmdLocationGroupBox.Controls.Add(this.oVmdLabel);
            this.vmdLocationGroupBox.Controls.Add(this.oVmdLocComboBox);
            this.vmdLocationGroupBox.Controls.Add(this.eyesLabel);
            this.vmdLocationGroupBox.Controls.Add(this.eyesVmdComboBox);
            this.vmdLocationGroupBox.Controls.Add(this.mouseLabel);
            this.vmdLocationGroupBox.Controls.Add(this.mouseVmdComboBox);
            this.vmdLocationGroupBox.Controls.Add(this.browLabel);
            this.vmdLocationGroupBox.Controls.Add(this.browVmdComboBox);
            this.vmdLocationGroupBox.Controls.Add(this.etcLabel);
            this.vmdLocationGroupBox.Controls.Add(this.etcVmdComboBox);
            //
            // widthLabel
            //
            this.widthLabel.AutoSize = true;
            this.widthLabel.Location = new System.Drawing.Point(10, 23);
            this.widthLabel.Text = "Width";
            //
            // widthNumericUpDown
            //
            this.widthNumericUpDown.Location = new System.Drawing.Point(60, 20);
            this.widthNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.widthNumericUpDown.Minimum = new decimal(1);
            this.widthNumericUpDown.Maximum = new decimal(3000);
            this.widthNumericUpDown.Value = new decimal(15);
            this.widthNumericUpDown.ValueChanged += new System.EventHandler(this.widthNumericUpDown_ValueChanged);
            //
            // weightLabel
            //
            this.weightLabel.AutoSize = true;
            this.weightLabel.Location = new System.Drawing.Point(130, 23);
            this.weightLabel.Text = "Weight";
            //
            // weightNumericUpDown
            //
            this.weightNumericUpDown.Location = new System.Drawing.Point(180, 20);
            this.weightNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.weightNumericUpDown.Minimum = new decimal(0);
            this.weightNumericUpDown.Maximum = new decimal(100);
            this.weightNumericUpDown.Value = new decimal(100);
            this.weightNumericUpDown.ValueChanged += new System.EventHandler(this.weightNumericUpDown_ValueChanged);
            //
            // perLabel
            //
            this.perLabel.AutoSize = true;
            this.perLabel.Location = new System.Drawing.Point(242, 23);
            this.perLabel.Text = "%";
            //
            // trackItemConfigPanel
            //
            this.trackItemConfigPanel.Location = new System.Drawing.Point(10, 50);
            this.trackItemConfigPanel.Size = new System.Drawing.Size(250, 80);
            //
            // leftXLabel
            //
            this.leftXLabel.AutoSize = true;
            this.leftXLabel.Location = new System.Drawing.Point(10, 23);
            this.leftXLabel.Text = "Frame";
            //
            // leftXNumericUpDown
            //
            this.leftXNumericUpDown.Location = new System.Drawing.Point(60, 20);
            this.leftXNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.leftXNumericUpDown.Minimum = new decimal(0);
            this.leftXNumericUpDown.Maximum = new decimal(3000);
            this.leftXNumericUpDown.Value = new decimal(5);
            this.leftXNumericUpDown.ValueChanged += new System.EventHandler(this.leftXNumericUpDown_ValueChanged);
            //
            // leftWeightLabel
            //
            this.leftWeightLabel.AutoSize = true;
            this.leftWeightLabel.Location = new System.Drawing.Point(10, 49);
            this.leftWeightLabel.Text = "Weight";
            //
            // leftWeightNumericUpDown
            //
            this.leftWeightNumericUpDown.Location = new System.Drawing.Point(60, 46);
            this.leftWeightNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.leftWeightNumericUpDown.Minimum = new decimal(0);
            this.leftWeightNumericUpDown.Maximum = new decimal(100);
            this.leftWeightNumericUpDown.Value = new decimal(100);
            this.leftWeightNumericUpDown.ValueChanged += new System.EventHandler(this.leftWeightNumericUpDown_ValueChanged);
            //
            // leftPerLabel
            //
            this.leftPerLabel.AutoSize = true;
            this.leftPerLabel.Location = new System.Drawing.Point(122, 49);
            this.leftPerLabel.Text = "%";
            //
            // leftGroupBox
            //
            this.leftGroupBox.Location = new System.Drawing.Point(270, 15);
            this.leftGroupBox.Size = new System.Drawing.Size(145, 75);
            this.leftGroupBox.Text = "Left corner";
            this.leftGroupBox.Controls.Add(this.leftXLabel);
            this.leftGroupBox.Controls.Add(this.leftXNumericUpDown);
            this.leftGroupBox.Controls.Add(this.leftWeightLabel);
            this.leftGroupBox.Controls.Add(this.leftWeightNumericUpDown);
            this.leftGroupBox.Controls.Add(this.leftPerLabel);
            //
            // rightXLabel
            //
            this.rightXLabel.AutoSize = true;
            this.rightXLabel.Location = new System.Drawing.Point(10, 23);
            this.rightXLabel.Text = "Frame";
            //
            // rightXNumericUpDown
            //
            this.rightXNumericUpDown.Location = new System.Drawing.Point(60, 20);
            this.rightXNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.rightXNumericUpDown.Minimum = new decimal(0);
            this.rightXNumericUpDown.Maximum = new decimal(3000);
            this.rightXNumericUpDown.Value = new decimal(10);
            this.rightXNumericUpDown.ValueChanged += new System.EventHandler(this.rightXNumericUpDown_ValueChanged);
            //
            // rightWeightLabel
            //
            this.rightWeightLabel.AutoSize = true;
            this.rightWeightLabel.Location = new System.Drawing.Point(10, 49);
            this.rightWeightLabel.Text = "Weight";
            //
            // rightWeightNumericUpDown
            //
            this.rightWeightNumericUpDown.Location = new System.Drawing.Point(60, 46);
            this.rightWeightNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.rightWeightNumericUpDown.Minimum = new decimal(0);
            this.rightWeightNumericUpDown.Maximum = new decimal(100);
            this.rightWeightNumericUpDown.Value = new decimal(100);
            this.rightWeightNumericUpDown.ValueChanged += new System.EventHandler(this.rightWeightNumericUpDown_ValueChanged);
            //
            // rightPerLabel
            //
            this.rightPerLabel.AutoSize = true;
            this.rightPerLabel.Location = new System.Drawing.Point(122, 49);
            this.rightPerLabel.Text = "%";
            //
            // rightGroupBox
            //
            this.rightGroupBox.Location = new System.Drawing.Point(270, 95);
            this.rightGroupBox.Size = new System.Drawing.Size(145, 75);
            this.rightGroupBox.Text = "Right corner";
            this.rightGroupBox.Controls.Add(this.rightXLabel);
            this.rightGroupBox.Controls.Add(this.rightXNumericUpDown);
            this.rightGroupBox.Controls.Add(this.rightWeightLabel);
            this.rightGroupBox.Controls.Add(this.rightWeightNumericUpDown);
            this.rightGroupBox.Controls.Add(this.rightPerLabel);
            //
            // defaultGroupBox
            //
            this.defaultGroupBox.Location = new System.Drawing.Point(10, 180);
            this.defaultGroupBox.Size = new System.Drawing.Size(425, 180);
            this.defaultGroupBox.Text = "New keyframe";
            this.defaultGroupBox.Controls.Add(this.widthLabel);
            this.defaultGroupBox.Controls.Add(this.widthNumericUpDown);
            this.defaultGroupBox.Controls.Add(this.weightLabel);
            this.defaultGroupBox.Controls.Add(this.weightNumericUpDown);
            this.defaultGroupBox.Controls.Add(this.perLabel);
            this.defaultGroupBox.Controls.Add(this.trackItemConfigPanel);
            this.defaultGroupBox.Controls.Add(this.leftGroupBox);
            this.defaultGroupBox.Controls.Add(this.rightGroupBox);
            //
            // autoBackupCheckBox
            //
            this.autoBackupCheckBox.AutoSize = true;
            this.autoBackupCheckBox.Checked = true;
            this.autoBackupCheckBox.Location = new System.Drawing.Point(10, 20);
            this.autoBackupCheckBox.Size = new System.Drawing.Size(90, 20);
            this.autoBackupCheckBox.Text = "Auto backup";
            this.autoBackupCheckBox.CheckedChanged += new System.EventHandler(this.autoBackupCheckBox_CheckedChanged);
            //
            // autoBackupNumericUpDown
            //
            this.autoBackupNumericUpDown.Location = new System.Drawing.Point(10, 46);
            this.autoBackupNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.autoBackupNumericUpDown.Minimum = new decimal(1);
            this.autoBackupNumericUpDown.Maximum = new decimal(1440);
            this.autoBackupNumericUpDown.Value = new decimal(30);
            //
            // minLabel
            //
            this.minLabel.AutoSize = true;
            this.minLabel.Location = new System.Drawing.Point(72, 49);
            this.minLabel.Text = "min";
            //
            // backupCountLabel
            //
            this.backupCountLabel.AutoSize = true;
            this.backupCountLabel.Location = new System.Drawing.Point(10, 75);
            this.backupCountLabel.Text = "Count";
            //
            // backupCountNumericUpDown
            //
            this.backupCountNumericUpDown.Location = new System.Drawing.Point(50, 72);
            this.backupCountNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.backupCountNumericUpDown.Minimum = new decimal(1);
            this.backupCountNumericUpDown.Maximum = new decimal(100);
            this.backupCountNumericUpDown.Value = new decimal(3);
            //
            // systemGroupBox
            //
            this.systemGroupBox.Location = new System.Drawing.Point(445, 180);
            this.systemGroupBox.Size = new System.Drawing.Size(125, 180);
            this.systemGroupBox.Text = "Backup";
            this.systemGroupBox.Controls.Add(this.autoBackupCheckBox);
            this.systemGroupBox.Controls.Add(this.autoBackupNumericUpDown);
            this.systemGroupBox.Controls.Add(this.minLabel);
            this.systemGroupBox.Controls.Add(this.backupCountLabel);
            this.systemGroupBox.Controls.Add(this.backupCountNumericUpDown);
            //
            // mainPanel
            //
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Size = new System.Drawing.Size(580, 370);
            this.mainPanel.Controls.Add(this.hotkeyGroupBox);
            this.mainPanel.Controls.Add(this.playHotKeyGroupBox);
            this.mainPanel.Controls.Add(this.vmdLocationGroupBox);
            this.mainPanel.Controls.Add(this.defaultGroupBox);
            this.mainPanel.Controls.Add(this.systemGroupBox);
            //
            // okButton
            //
            this.okButton.Location = new System.Drawing.Point(410, 375);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            //
            // cancelButton
            //
            this.cancelButton.Location = new System.Drawing.Point(495, 375);
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            //
            // OptionForm
            //
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(580, 410);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            ((System.ComponentModel.ISupportInitialize)(this.weightNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.widthNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftXNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftWeightNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightWeightNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightXNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoBackupNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.backupCountNumericUpDown)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
