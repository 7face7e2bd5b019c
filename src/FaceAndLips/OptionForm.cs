/*
 * Options dialog whose designer-declared controls edit hot keys for the a, i, u, e and o items and
 * for playback, the VMD location and item combo boxes, the default item width and weight, the left
 * and right points with their weights, and the auto-backup settings. Controls marked internal can
 * be reached by code outside the form. The size and weight handlers forward each change to
 * trackItemConfigPanel and write back the value it returns, guarded by Updating. OK and Cancel
 * only set DialogResult and close; nothing is stored by the form itself.
 */
using System;
using System.Windows.Forms;

namespace FaceAndLips
{
    internal sealed partial class OptionForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Panel mainPanel;
        private GroupBox hotkeyGroupBox;
        private Label iLabel;
        private Label aLabel;
        private GroupBox defaultGroupBox;
        private Label weightLabel;
        private Label widthLabel;
        private Label leftXLabel;
        private Button cancelButton;
        private Button okButton;
        private Label oLabel;
        private Label eLabel;
        private Label uLabel;
        private Label perLabel;
        internal NumericUpDown weightNumericUpDown;
        internal NumericUpDown widthNumericUpDown;
        internal NumericUpDown leftXNumericUpDown;
        internal ComboBox oHotKeyComboBox;
        internal ComboBox eHotKeyComboBox;
        internal ComboBox uHotKeyComboBox;
        internal ComboBox iHotKeyComboBox;
        internal ComboBox aHotKeyComboBox;
        private TrackItemConfigPanel trackItemConfigPanel;
        private GroupBox leftGroupBox;
        private Label leftWeightLabel;
        internal NumericUpDown leftWeightNumericUpDown;
        private GroupBox rightGroupBox;
        private Label rightWeightLabel;
        internal NumericUpDown rightWeightNumericUpDown;
        private Label rightXLabel;
        internal NumericUpDown rightXNumericUpDown;
        private Label rightPerLabel;
        private Label leftPerLabel;
        private GroupBox systemGroupBox;
        private Label minLabel;
        internal NumericUpDown autoBackupNumericUpDown;
        internal CheckBox autoBackupCheckBox;
        private Label backupCountLabel;
        internal NumericUpDown backupCountNumericUpDown;
        private GroupBox playHotKeyGroupBox;
        private Label playHotKeyLabel;
        internal ComboBox playCurrentHotKeyComboBox;
        internal ComboBox playHotKeyComboBox;
        private Label playCurrentHotKeyLabel;
        private Label playPrevHotKeyLabel;
        internal ComboBox playFutureHotKeyComboBox;
        internal ComboBox playRangeHotKeyComboBox;
        internal ComboBox playPrevHotKeyComboBox;
        private Label playFutureHotKeyLabel;
        private Label playRangeHotKeyLabel;
        private GroupBox vmdLocationGroupBox;
        internal ComboBox oVmdLocComboBox;
        private Label oVmdLabel;
        internal ComboBox eVmdLocComboBox;
        private Label eVmdLabel;
        internal ComboBox uVmdLocComboBox;
        private Label uVmdLabel;
        internal ComboBox iVmdLocComboBox;
        internal ComboBox aVmdLocComboBox;
        private Label iVmdLabel;
        private Label aVmdLabel;
        internal ComboBox etcVmdComboBox;
        private Label etcLabel;
        internal ComboBox browVmdComboBox;
        private Label browLabel;
        internal ComboBox mouseVmdComboBox;
        internal ComboBox eyesVmdComboBox;
        private Label mouseLabel;
        private Label eyesLabel;
        /// <summary>
        /// Re-entry guard shared by the six ValueChanged handlers: while one handler writes a value
        /// back, the ValueChanged that this assignment raises is ignored instead of calling the
        /// panel a second time.
        /// </summary>
        private bool Updating;

        /// <summary>
        /// Disposes the designer's component container, if one was created, only on explicit
        /// disposal, then lets Form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting DialogResult before Close is what lets ShowDialog return OK to its caller.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Same as OK, but ShowDialog returns Cancel.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Shows the pressed key's name instead of a typed character: F5 gives "F5", the space bar
        /// "Space", the 1 key "D1". The text is only assigned when it differs, so holding a key
        /// doesn't rewrite it.
        /// </summary>
        private void HotKeyComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox.Text != e.KeyCode.ToString())
            {
                comboBox.Text = e.KeyCode.ToString();
            }
        }

        // キー名は KeyDown で設定済み。リストの文字検索で選択が変わらないようにする
        private void HotKeyComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The panel may return a different width than the one typed, and that value is written
        /// back. Without Updating, this assignment would raise ValueChanged again and call
        /// SetItemWidth a second time. The returned value must lie within the control's Minimum and
        /// Maximum, or the assignment throws.
        /// </summary>
        private void widthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                Updating = true;
                widthNumericUpDown.Value = trackItemConfigPanel.SetItemWidth((int)widthNumericUpDown.Value);
                Updating = false;
            }
        }

        /// <summary>
        /// Same pattern as the width: the weight goes to the panel and the value it returns
        /// replaces the entry.
        /// </summary>
        private void weightNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                Updating = true;
                weightNumericUpDown.Value = trackItemConfigPanel.SetItemWeight((int)weightNumericUpDown.Value);
                Updating = false;
            }
        }

        /// <summary>
        /// Left point position, handled like the width; the returned value may differ from the one
        /// typed.
        /// </summary>
        private void leftXNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                Updating = true;
                leftXNumericUpDown.Value = trackItemConfigPanel.SetItemLeftPosition((int)leftXNumericUpDown.Value);
                Updating = false;
            }
        }

        /// <summary>
        /// Right point position, handled like the left one.
        /// </summary>
        private void rightXNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                Updating = true;
                rightXNumericUpDown.Value = trackItemConfigPanel.SetItemRightPosition((int)rightXNumericUpDown.Value);
                Updating = false;
            }
        }

        /// <summary>
        /// Left weight, sent to the panel and replaced by what it returns.
        /// </summary>
        private void leftWeightNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                Updating = true;
                leftWeightNumericUpDown.Value = trackItemConfigPanel.SetItemLeftWeight((int)leftWeightNumericUpDown.Value);
                Updating = false;
            }
        }

        /// <summary>
        /// Right weight, handled like the left weight.
        /// </summary>
        private void rightWeightNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                Updating = true;
                rightWeightNumericUpDown.Value = trackItemConfigPanel.SetItemRightWeight((int)rightWeightNumericUpDown.Value);
                Updating = false;
            }
        }

        /// <summary>
        /// Both backup number fields follow the check box, so they can only be edited while
        /// auto-backup is checked.
        /// </summary>
        private void autoBackupCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            autoBackupNumericUpDown.Enabled = autoBackupCheckBox.Checked;
            backupCountNumericUpDown.Enabled = autoBackupCheckBox.Checked;
        }
    }
}
