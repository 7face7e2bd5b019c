using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FaceAndLips
{
    /// <summary>
    /// メインウィンドウ
    /// </summary>
    internal sealed class MainForm : Form
    {
        private MenuStrip menuStrip;
        private NoKeySplitContainer mainSplitContainer;
        private propLayoutPanel flow;
        private RenderPanel pmd;
        private Dictionary<string, TrackItemButton> itemlist = new Dictionary<string, TrackItemButton>();

        public MainForm()
        {
            Text = "FaceAndLips";
            Width = 1000;
            Height = 700;

            flow = new propLayoutPanel();
            flow.Dock = DockStyle.Fill;
            flow.AutoScroll = true;
            flow.ColumnCount = 1;
            pmd = new RenderPanel();
            pmd.Dock = DockStyle.Fill;

            mainSplitContainer = new NoKeySplitContainer();
            mainSplitContainer.Dock = DockStyle.Fill;
            mainSplitContainer.Panel1.Controls.Add(flow);
            mainSplitContainer.Panel2.Controls.Add(pmd);

            menuStrip = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add("Open &model...", null, openModelMenuItem_Click);
            fileMenu.DropDownItems.Add(new ToolStripSeparator());
            fileMenu.DropDownItems.Add("E&xit", null, delegate { Close(); });
            menuStrip.Items.Add(fileMenu);

            Controls.Add(mainSplitContainer);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
        }

        /// <summary>
        /// モデルを開き、ベース以外の表情ごとにボタンを並べる
        /// </summary>
        public void OpenModel(string path)
        {
            pmd.LoadModel(path);

            flow.SuspendLayout();
            foreach (TrackItemButton button in itemlist.Values)
            {
                button.Dispose();
            }
            flow.Controls.Clear();
            itemlist.Clear();
            foreach (PmxMorph morph in pmd.Model.Morphs)
            {
                if (morph.PanelType != PanelType.Base && !itemlist.ContainsKey(morph.Name))
                {
                    TrackItemButton button = new TrackItemButton(morph.Name, morph.EnglishName);
                    itemlist.Add(morph.Name, button);
                    flow.Controls.Add(button);
                }
            }
            flow.ResumeLayout();
        }

        private void openModelMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "MMD model (*.pmd;*.pmx)|*.pmd;*.pmx";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        OpenModel(dialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
    }
}
