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
        private NoKeySplitContainer renderSplitContainer;
        private propLayoutPanel flow;
        private RenderPanel pmd;
        private WavePanel wave;
        private Dictionary<string, TrackItemButton> itemlist = new Dictionary<string, TrackItemButton>();
        private OptionValues options = new OptionValues();

        // 再生中のマーカー追従用
        private Timer playTimer;
        private PlayHotKeyType playingType;
        private long playEnd;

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

            renderSplitContainer = new NoKeySplitContainer();
            renderSplitContainer.Dock = DockStyle.Fill;
            renderSplitContainer.Panel1.Controls.Add(flow);
            renderSplitContainer.Panel2.Controls.Add(pmd);

            wave = new WavePanel();
            wave.Dock = DockStyle.Top;
            wave.Height = 120;
            wave.OriginalWidth = 1800;
            wave.MouseClick += wave_MouseClick;

            mainSplitContainer = new NoKeySplitContainer();
            mainSplitContainer.Dock = DockStyle.Fill;
            mainSplitContainer.Orientation = Orientation.Horizontal;
            mainSplitContainer.SplitterDistance = 300;
            mainSplitContainer.Panel1.Controls.Add(renderSplitContainer);
            mainSplitContainer.Panel2.Controls.Add(wave);

            playTimer = new Timer();
            playTimer.Interval = 30;
            playTimer.Tick += playTimer_Tick;

            menuStrip = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add("Open &model...", null, openModelMenuItem_Click);
            fileMenu.DropDownItems.Add("Open &audio...", null, openAudioMenuItem_Click);
            fileMenu.DropDownItems.Add(new ToolStripSeparator());
            fileMenu.DropDownItems.Add("E&xit", null, delegate { Close(); });
            menuStrip.Items.Add(fileMenu);
            ToolStripMenuItem toolsMenu = new ToolStripMenuItem("&Tools");
            toolsMenu.DropDownItems.Add("&Timeline...", null, timelineMenuItem_Click);
            menuStrip.Items.Add(toolsMenu);

            Controls.Add(mainSplitContainer);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            KeyPreview = true;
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

        private void openAudioMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Wave (*.wav)|*.wav";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        StopPlaying();
                        wave.OpenWaveFile(dialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// タイムラインの長さ。音声ファイルが無い時だけ変更できる。
        /// </summary>
        private void timelineMenuItem_Click(object sender, EventArgs e)
        {
            using (TimelinePropertyForm form = new TimelinePropertyForm())
            {
                form.TotalFrame = wave.OriginalWidth;
                if (form.ShowDialog(this) == DialogResult.OK && string.IsNullOrEmpty(wave.Wavefile))
                {
                    wave.OriginalWidth = (int)form.TotalFrame;
                }
            }
        }

        private void wave_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Y < wave.Height - WavePanel.ScrollBarHeight && wave.SelectRange.Width == 0)
            {
                SetMarker(e.X + wave.Position);
            }
        }

        private void SetMarker(int x)
        {
            wave.MarkerPosition = x;
            wave.Milliseconds = wave.GetMediaPosition(x) / 10000;
            wave.Refresh();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            PlayHotKeyType type;
            if (options.PlayHotKeys.TryGetValue(e.KeyCode.ToString(), out type))
            {
                PlayHotKey(type);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 再生ホットキーの動作。再生中に同じキーなら停止する。
        /// </summary>
        public void PlayHotKey(PlayHotKeyType type)
        {
            bool wasPlaying = playTimer.Enabled;
            StopPlaying();
            if (wasPlaying && type == playingType)
            {
                return;
            }

            playingType = type;
            long marker = wave.GetMediaPosition(wave.MarkerPosition);
            const long second = 10000000;
            switch (type)
            {
                case PlayHotKeyType.Play:
                    StartPlaying(marker, -1);
                    break;
                case PlayHotKeyType.Current:
                    if (!string.IsNullOrEmpty(wave.Wavefile))
                    {
                        wave.Sound(marker);
                        playEnd = wave.WaveLength * 10000L;
                        playTimer.Start();
                    }
                    break;
                case PlayHotKeyType.Previous:
                    StartPlaying(Math.Max(0, marker - second), marker);
                    break;
                case PlayHotKeyType.Range:
                    SelectRange range = wave.PlayRange;
                    if (range.Width > 0)
                    {
                        StartPlaying(wave.GetMediaPosition(range.Left), wave.GetMediaPosition(range.Right));
                    }
                    break;
                case PlayHotKeyType.Future:
                    StartPlaying(marker, marker + second);
                    break;
            }
        }

        private void StartPlaying(long start, long end)
        {
            playEnd = wave.PlayWave(start, end);
            playTimer.Start();
        }

        public void StopPlaying()
        {
            playTimer.Stop();
            wave.Stop();
            wave.StopSound();
        }

        /// <summary>
        /// 再生位置にマーカーを合わせ、見える位置までスクロールする
        /// </summary>
        private void playTimer_Tick(object sender, EventArgs e)
        {
            long current = wave.GetPosition();
            int x = wave.GetXPosition(current);
            if (x < wave.Position || x > wave.Position + wave.Width - WavePanel.MarginWidth)
            {
                wave.Position = x - WavePanel.MarginWidth;
            }
            SetMarker(x);
            if (current >= playEnd)
            {
                StopPlaying();
            }
        }
    }
}
