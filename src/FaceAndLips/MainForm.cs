/*
 * Builds the main editing window: a model preview with a list of morph buttons on top, and an
 * audio waveform over a multi-track keyframe sequence below, driven by File, Edit and Tools menus.
 * Morph buttons from the loaded model are dragged onto tracks, or placed at the marker by hotkeys,
 * to create keyframes sized from the current OptionValues. The waveform and the sequence share
 * zoom, scroll position, selection and marker, and the delegates wired in the constructor keep
 * them in step. While audio plays, a timer moves the marker to the playback position. Accepting
 * the options dialog replaces the options object as a whole, so only keyframes added afterwards
 * use the new values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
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
        private SequencePanel sequence;
        /// <summary>
        /// Maps a morph name to its button. It is keyed by name, so a morph name gets only one
        /// button. Renames and vowel hotkeys also read English names from it.
        /// </summary>
        private Dictionary<string, TrackItemButton> itemlist = new Dictionary<string, TrackItemButton>();
        /// <summary>
        /// Starts from the defaults of the parameterless constructor and is replaced as a whole in
        /// ApplyOptionForm.
        /// </summary>
        private OptionValues options = new OptionValues();

        // あいうえお、目、口、眉、その他 (OptionValues.TracksForItem の名前)
        private static readonly string[] TrackItemNames =
        {
            StringDecoder.Decode("Ü¾½"), StringDecoder.Decode("Ü¾»"), StringDecoder.Decode("Ü¾¹"), StringDecoder.Decode("Ü¾·"), StringDecoder.Decode("Ü¾µ"),
            StringDecoder.Decode("zFZL"), StringDecoder.Decode("rPJLZ"), StringDecoder.Decode("}MPH"), StringDecoder.Decode("zK\\")
        };

        // 再生中のマーカー追従用
        private Timer playTimer;
        /// <summary>
        /// The mode of the playback last started. PlayHotKey compares it with the pressed key so
        /// that pressing the same key again stops playback.
        /// </summary>
        private PlayHotKeyType playingType;
        /// <summary>
        /// The position at which playTimer_Tick stops playback. It uses the same units as
        /// GetMediaPosition, where PlayHotKey counts 10,000,000 as one second.
        /// </summary>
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
            // The timeline length in frames. The Timeline dialog edits this same property.
            wave.OriginalWidth = 1800;
            wave.MouseClick += wave_MouseClick;

            mainSplitContainer = new NoKeySplitContainer();
            mainSplitContainer.Dock = DockStyle.Fill;
            mainSplitContainer.Orientation = Orientation.Horizontal;
            // This is only a first value; OnLoad recomputes it once the real window height is
            // known.
            mainSplitContainer.SplitterDistance = 300;
            mainSplitContainer.Panel1.Controls.Add(renderSplitContainer);
            mainSplitContainer.Panel2.Controls.Add(wave);

            sequence = new SequencePanel();
            sequence.Dock = DockStyle.Fill;
            // The track count is the highest track number in TracksForItem, so track numbers start
            // at 1. For example, values 1, 2, 2 and 3 give three tracks. An empty map adds none.
            // Tracks are created only here.
            int tracks = 0;
            foreach (int track in options.TracksForItem.Values)
            {
                tracks = Math.Max(tracks, track);
            }
            for (int i = 0; i < tracks; i++)
            {
                sequence.AddTrack();
            }
            // The sequence takes its width and timeline spacing from the wave, so both share one
            // horizontal scale.
            sequence.SequenceWidth = wave.SequenceWidth;
            sequence.TimeLineInterval = wave.TimeLineFrame;
            sequence.TrackDragEnter += sequence_TrackDragEnter;
            sequence.TrackDragOver += sequence_TrackDragOver;
            // Removes the preview item that sequence_TrackDragOver created when the drag leaves
            // the track.
            sequence.TrackDragLeave += delegate(object o, EventArgs e) { ((TrackPanel)o).HideTempTrackItem(); };
            sequence.TrackDragDrop += sequence_TrackDragDrop;
            // Scrolling stays linked both ways: the sequence scrollbar moves the wave, and wave
            // scrolling (below) moves the sequence.
            sequence.MoveScrollBar += delegate(int value) { wave.Position = value; };
            sequence.SelectedRange += delegate(SelectRange range) { wave.SetTrackItemRange(range); };
            sequence.ChangeEnd += delegate(bool changed) { sequence.Refresh(); };
            // A renamed item takes the English name of the model button with the same morph name.
            // It gets null when the new name has no button.
            sequence.Rename += delegate(TrackItem item) { item.EnglishName = itemlist.ContainsKey(item.ItemName) ? itemlist[item.ItemName].EnglishName : null; };
            wave.Scroll += delegate { sequence.Position = wave.Position; sequence.Refresh(); };
            wave.ChangeSequenceWidth += delegate { sequence.SequenceWidth = wave.SequenceWidth; sequence.Refresh(); };
            mainSplitContainer.Panel2.Controls.Add(sequence);
            // A Fill-docked control must be in front of the Top-docked wave in z-order, so that it
            // takes the space left after the wave is laid out.
            sequence.BringToFront();

            // A Windows Forms timer ticks on the UI thread, so its Tick handler can touch the
            // controls directly.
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
            ToolStripMenuItem editMenu = new ToolStripMenuItem("&Edit");
            // Cut and Copy pass the marker's pixel position. PasteItems later treats copied
            // positions as offsets from the marker frame.
            AddMenuItem(editMenu, "Cu&t", Keys.Control | Keys.X, delegate { sequence.CutSelectedItems(wave.MarkerPosition); });
            AddMenuItem(editMenu, "&Copy", Keys.Control | Keys.C, delegate { sequence.CopySelectedItems(wave.MarkerPosition); });
            AddMenuItem(editMenu, "&Paste", Keys.Control | Keys.V, delegate { PasteItems(); });
            AddMenuItem(editMenu, "&Delete", Keys.Delete, delegate { sequence.DeleteSelectedItem(); sequence.Refresh(); });
            AddMenuItem(editMenu, "Select &all", Keys.Control | Keys.A, delegate { sequence.SelectAllItems(); sequence.OnSelectedRange(); });
            editMenu.DropDownItems.Add(new ToolStripSeparator());
            // Each step doubles or halves the zoom, for example 1 to 2 to 4.
            AddMenuItem(editMenu, "Zoom &in", Keys.Control | Keys.Add, delegate { SetZoom(sequence.Zoom * 2F); });
            AddMenuItem(editMenu, "Zoom &out", Keys.Control | Keys.Subtract, delegate { SetZoom(sequence.Zoom / 2F); });
            menuStrip.Items.Add(editMenu);
            ToolStripMenuItem toolsMenu = new ToolStripMenuItem("&Tools");
            toolsMenu.DropDownItems.Add("&Timeline...", null, timelineMenuItem_Click);
            toolsMenu.DropDownItems.Add("&Options...", null, optionsMenuItem_Click);
            menuStrip.Items.Add(toolsMenu);

            Controls.Add(mainSplitContainer);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            // Lets OnKeyDown see keys first, so hotkeys work while a child control has focus.
            KeyPreview = true;
        }

        /// <summary>
        /// モデルを開き、ベース以外の表情ごとにボタンを並べる
        /// </summary>
        public void OpenModel(string path)
        {
            // The model loads first. If it throws, the old buttons are still in place and the
            // caller shows the error.
            pmd.LoadModel(path);

            // Controls.Clear does not dispose controls, so the old buttons are disposed explicitly
            // before the list is cleared.
            flow.SuspendLayout();
            foreach (TrackItemButton button in itemlist.Values)
            {
                button.Dispose();
            }
            flow.Controls.Clear();
            itemlist.Clear();
            foreach (PmxMorph morph in pmd.Model.Morphs)
            {
                // Base-panel morphs are skipped. When a morph name repeats, only its first morph
                // gets a button.
                if (morph.PanelType != PanelType.Base && !itemlist.ContainsKey(morph.Name))
                {
                    TrackItemButton button = new TrackItemButton(morph.Name, morph.EnglishName);
                    itemlist.Add(morph.Name, button);
                    flow.Controls.Add(button);
                }
            }
            flow.ResumeLayout();

            // The rename combo is rebuilt from the same buttons, so it offers only names that have
            // a button.
            sequence.renameComboBox.Items.Clear();
            foreach (TrackItemButton button in itemlist.Values)
            {
                sequence.renameComboBox.Items.Add(new ComboBoxItem(button.ItemName, button.Text));
            }
        }

        private static void AddMenuItem(ToolStripMenuItem menu, string text, Keys keys, EventHandler handler)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, handler);
            item.ShortcutKeys = keys;
            menu.DropDownItems.Add(item);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Leaves room below the splitter for the wave, 60 px per track and 10 px of slack. For
            // example, a height of 650 with a 120 px wave and 5 tracks gives 650 − 120 − 300 − 10
            // = 220.
            mainSplitContainer.SplitterDistance = mainSplitContainer.Height - wave.Height - sequence.Panels.Count * 60 - 10;
        }

        /// <summary>
        /// 新しいキーフレームを OptionValues の形で追加して選択する
        /// </summary>
        /// <param name="frame">左端のフレーム</param>
        /// <param name="track">トラックのインデックス</param>
        public TrackItem AddItem(string name, string engname, int frame, int track)
        {
            // The item is created at a frame and then scaled from zoom 1 to the current zoom. It
            // becomes the only selection, and raising the range event makes the wave show its
            // span.
            TrackItem item = sequence.Panels[track].AddNewTrackItem(name, engname, frame, options.ItemWidth, options.ItemWeight, options.Keyframes);
            item.ChangeZoomRate(1F, sequence.Zoom);
            sequence.ClearSelect(false);
            sequence.AddSelectedItem(item);
            sequence.OnSelectedRange();
            return item;
        }

        private void sequence_TrackDragEnter(object sender, DragEventArgs e)
        {
            // Only drags that carry a TrackItemButton get the Copy effect, so other data cannot be
            // dropped.
            e.Effect = e.Data.GetDataPresent(typeof(TrackItemButton)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// ドラッグ中の表情をトラック上に仮表示する
        /// </summary>
        internal void sequence_TrackDragOver(object sender, DragEventArgs e)
        {
            TrackPanel panel = (TrackPanel)sender;
            TrackItemButton button = e.Data.GetData(typeof(TrackItemButton)) as TrackItemButton;
            if (button != null)
            {
                e.Effect = DragDropEffects.Copy;
                // One preview item is created per drag and reused on every DragOver; DragLeave and
                // DragDrop hide it.
                if (panel.tempItem == null)
                {
                    panel.tempItem = new TrackItem(panel, button.ItemName, button.EnglishName, options.ItemWidth, options.ItemWeight, options.Keyframes);
                    panel.tempItem.ChangeZoomRate(1F, sequence.Zoom);
                }
                // The client X plus the track's scroll position gives a content coordinate; the
                // item always sits on row 0.
                panel.tempItem.Location = new Point(panel.PointToClient(new Point(e.X, e.Y)).X + panel.Position, 0);
                panel.Refresh();
            }
        }

        /// <summary>
        /// ドロップした位置に表情のキーフレームを追加する
        /// </summary>
        internal void sequence_TrackDragDrop(object sender, DragEventArgs e)
        {
            TrackPanel panel = (TrackPanel)sender;
            TrackItemButton button = e.Data.GetData(typeof(TrackItemButton)) as TrackItemButton;
            panel.HideTempTrackItem();
            if (button != null)
            {
                // Uses the same content coordinate, which is then divided by the zoom to get a
                // frame. With the default to-even rounding, x = 151 at zoom 2 gives 75.5, which
                // rounds to frame 76.
                int x = panel.PointToClient(new Point(e.X, e.Y)).X + panel.Position;
                AddItem(button.ItemName, button.EnglishName, (int)Math.Round(x / sequence.Zoom), panel.Index);
            }
        }

        /// <summary>
        /// コピーしたキーフレームをマーカーの位置に貼り付ける
        /// </summary>
        public void PasteItems()
        {
            // The offset is in frames, for example marker 300 px at zoom 2 gives 150. The copies
            // are shifted by it for the paste and then shifted back, so the same clipboard can be
            // pasted again at another marker.
            int offset = (int)Math.Round(wave.MarkerPosition / sequence.Zoom, MidpointRounding.ToEven);
            foreach (CopiedTrackItem item in sequence.copiedItems)
            {
                item.Position += offset;
            }
            sequence.PasteItems(sequence.copiedItems);
            foreach (CopiedTrackItem item in sequence.copiedItems)
            {
                item.Position -= offset;
            }
            sequence.OnSelectedRange();
        }

        /// <summary>
        /// 波形とシーケンスのズームを変える
        /// </summary>
        public void SetZoom(float value)
        {
            // The old zoom is kept to rescale the marker: marker 200 at zoom 1 becomes 400 at zoom
            // 2. The sequence copies the wave's position only after the wave's zoom has changed.
            // The selection range is cleared because its pixels no longer match.
            float old = sequence.Zoom;
            wave.Zoom = value;
            sequence.Zoom = value;
            sequence.Position = wave.Position;
            sequence.TimeLineInterval = wave.TimeLineFrame * value;
            wave.SetSelectRange(new SelectRange());
            wave.RefreshWaveGraph(true);
            SetMarker((int)Math.Round(wave.MarkerPosition * value / old));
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
                        // Playback stops before the file is replaced, so the timer does not go on
                        // reading positions during the switch.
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
                // The dialog always shows the current length, but a new length is applied, rounded
                // to a whole frame, only when no audio file is loaded.
                if (form.ShowDialog(this) == DialogResult.OK && string.IsNullOrEmpty(wave.Wavefile))
                {
                    wave.OriginalWidth = (int)Math.Round(form.TotalFrame);
                }
            }
        }

        private void optionsMenuItem_Click(object sender, EventArgs e)
        {
            using (OptionForm form = new OptionForm())
            {
                // The form is filled from the current options first. Values are read back only
                // when the user presses OK.
                SetOptionForm(form);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    ApplyOptionForm(form);
                }
            }
        }

        // 母音のホットキー、再生ホットキー (PlayHotKeyType の順)、TrackItemNames の順のトラック
        private static ComboBox[][] OptionComboBoxes(OptionForm form)
        {
            // The three rows are indexed in parallel. Row 0 uses the first five TrackItemNames,
            // row 1 uses (int)PlayHotKeyType, and row 2 uses all nine TrackItemNames.
            // ApplyOptionForm walks rows 0 and 1 with one loop, which relies on both rows having
            // five boxes.
            return new ComboBox[][]
            {
                new ComboBox[] { form.aHotKeyComboBox, form.iHotKeyComboBox, form.uHotKeyComboBox, form.eHotKeyComboBox, form.oHotKeyComboBox },
                new ComboBox[] { form.playHotKeyComboBox, form.playCurrentHotKeyComboBox, form.playPrevHotKeyComboBox, form.playRangeHotKeyComboBox, form.playFutureHotKeyComboBox },
                new ComboBox[] { form.aVmdLocComboBox, form.iVmdLocComboBox, form.uVmdLocComboBox, form.eVmdLocComboBox, form.oVmdLocComboBox, form.eyesVmdComboBox, form.mouseVmdComboBox, form.browVmdComboBox, form.etcVmdComboBox }
            };
        }

        /// <summary>
        /// 現在の OptionValues をオプション画面に入れる
        /// </summary>
        internal void SetOptionForm(OptionForm form)
        {
            ComboBox[][] combos = OptionComboBoxes(form);
            foreach (KeyValuePair<string, string> pair in options.HotKeys)
            {
                // HotKeys maps a key to an item name. Names outside the first five have no box and
                // are left out.
                int i = Array.IndexOf(TrackItemNames, pair.Value);
                if (0 <= i && i < combos[0].Length)
                {
                    combos[0][i].Text = pair.Key;
                }
            }
            foreach (KeyValuePair<string, PlayHotKeyType> pair in options.PlayHotKeys)
            {
                // The enum value is used directly as the box index.
                combos[1][(int)pair.Value].Text = pair.Key;
            }
            for (int i = 0; i < combos[2].Length; i++)
            {
                int track;
                // An item with no track entry leaves its box unchanged.
                if (options.TracksForItem.TryGetValue(TrackItemNames[i], out track))
                {
                    combos[2][i].Text = track.ToString();
                }
            }

            // コーナーを先に 0 にして、どの幅も受け付けるようにする
            form.leftXNumericUpDown.Value = 0;
            form.rightXNumericUpDown.Value = 0;
            form.widthNumericUpDown.Value = options.ItemWidth;
            form.rightXNumericUpDown.Value = options.Keyframes[2].X;
            form.leftXNumericUpDown.Value = options.Keyframes[1].X;
            form.weightNumericUpDown.Value = options.ItemWeight;
            form.leftWeightNumericUpDown.Value = options.Keyframes[1].Y;
            form.rightWeightNumericUpDown.Value = options.Keyframes[2].Y;
            form.autoBackupCheckBox.Checked = options.AutoBackup;
            form.autoBackupNumericUpDown.Value = options.AutoBackupDuration;
            form.backupCountNumericUpDown.Value = options.AutoBackupCount;
        }

        /// <summary>
        /// オプション画面の値から新しい OptionValues を作って使う
        /// </summary>
        internal void ApplyOptionForm(OptionForm form)
        {
            ComboBox[][] combos = OptionComboBoxes(form);
            Dictionary<string, string> hotkeys = new Dictionary<string, string>();
            Dictionary<string, PlayHotKeyType> playhotkeys = new Dictionary<string, PlayHotKeyType>();
            Dictionary<string, int> tracksForItem = new Dictionary<string, int>();
            for (int i = 0; i < combos[0].Length; i++)
            {
                if (combos[0][i].Text != "")
                {
                    hotkeys[combos[0][i].Text] = TrackItemNames[i];
                }
                if (combos[1][i].Text != "")
                {
                    playhotkeys[combos[1][i].Text] = (PlayHotKeyType)i;
                }
            }
            for (int i = 0; i < combos[2].Length; i++)
            {
                int track;
                // Text that is not a number gives the item no track, so HotKey will not add that
                // item.
                if (int.TryParse(combos[2][i].Text, out track))
                {
                    tracksForItem[TrackItemNames[i]] = track;
                }
            }
            // Each corner point stores a frame as X and a weight percent as Y.
            options = new OptionValues((int)form.widthNumericUpDown.Value, (int)form.weightNumericUpDown.Value,
                new Point((int)form.leftXNumericUpDown.Value, (int)form.leftWeightNumericUpDown.Value),
                new Point((int)form.rightXNumericUpDown.Value, (int)form.rightWeightNumericUpDown.Value),
                hotkeys, playhotkeys, tracksForItem, form.autoBackupCheckBox.Checked,
                (int)form.autoBackupNumericUpDown.Value, (int)form.backupCountNumericUpDown.Value);
        }

        private void wave_MouseClick(object sender, MouseEventArgs e)
        {
            // Only clicks above the scrollbar, made while no range is selected, move the marker.
            // The client X plus the scroll position gives the content coordinate.
            if (e.Y < wave.Height - WavePanel.ScrollBarHeight && wave.SelectRange.Width == 0)
            {
                SetMarker(e.X + wave.Position);
            }
        }

        private void SetMarker(int x)
        {
            wave.MarkerPosition = x;
            // Dividing by 10,000 gives milliseconds, the same scale as the one-second constant in
            // PlayHotKey.
            wave.Milliseconds = wave.GetMediaPosition(x) / 10000;
            wave.Refresh();
            // Every track gets the marker position so that each one draws the marker at the same
            // place.
            foreach (TrackPanel panel in sequence.Panels)
            {
                panel.CurrentPosition = x;
            }
            sequence.Refresh();
        }

        /// <summary>
        /// メニューのアクセスキーは Alt を押している時だけ (Mono の MenuStrip は文字キーだけでも反応する)
        /// </summary>
        protected override bool ProcessMnemonic(char charCode)
        {
            return ModifierKeys == Keys.Alt && base.ProcessMnemonic(charCode);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys with modifiers are left to the menu shortcuts, and typing while a rename is
            // open is left to the rename box. KeyCode.ToString() gives names such as "K", matching
            // the letters offered in the option combos.
            if (e.Modifiers == Keys.None && sequence.renameTrackItem == null)
            {
                e.Handled = HotKey(e.KeyCode.ToString());
            }
        }

        /// <summary>
        /// 再生ホットキーと、母音をマーカーの位置に追加するホットキー
        /// </summary>
        public bool HotKey(string key)
        {
            PlayHotKeyType type;
            string name;
            int track;
            // Play hotkeys are checked first, so a key used in both maps plays. A vowel key needs
            // both a hotkey and a track entry. Track numbers start at 1, so track 1 is panel 0.
            // The button lookup can fail, for example when no model is loaded, and then the
            // English name is null.
            if (options.PlayHotKeys.TryGetValue(key, out type))
            {
                PlayHotKey(type);
            }
            else if (options.HotKeys.TryGetValue(key, out name) && options.TracksForItem.TryGetValue(name, out track))
            {
                TrackItemButton button;
                itemlist.TryGetValue(name, out button);
                AddItem(name, (button != null) ? button.EnglishName : null, (int)Math.Round(wave.MarkerPosition / sequence.Zoom), track - 1);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 再生ホットキーの動作。再生中に同じキーなら停止する。
        /// </summary>
        public void PlayHotKey(PlayHotKeyType type)
        {
            // Playback always stops first. The same key while playing only stops; any other key
            // restarts playback in the new mode.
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
                    // An end of -1 is passed through to PlayWave, whose return value becomes the
                    // stop point.
                    StartPlaying(marker, -1);
                    break;
                // Current plays with Sound and runs until WaveLength × 10,000, converted to
                // position units. It does nothing when no audio file is loaded.
                case PlayHotKeyType.Current:
                    if (!string.IsNullOrEmpty(wave.Wavefile))
                    {
                        wave.Sound(marker);
                        playEnd = wave.WaveLength * 10000L;
                        playTimer.Start();
                    }
                    break;
                case PlayHotKeyType.Previous:
                    // Plays one second up to the marker, clamped at 0. A marker at 0.4 s plays
                    // from 0 to 0.4 s.
                    StartPlaying(Math.Max(0, marker - second), marker);
                    break;
                case PlayHotKeyType.Range:
                    SelectRange range = wave.PlayRange;
                    // An empty play range does nothing.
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
            // The timer stops first so that no tick can run against audio that is stopping.
            playTimer.Stop();
            wave.Stop();
            wave.StopSound();
        }

        /// <summary>
        /// 再生位置にマーカーを合わせ、見える位置までスクロールする
        /// </summary>
        private void playTimer_Tick(object sender, EventArgs e)
        {
            // When the playhead is outside the visible area, the view scrolls so the playhead sits
            // MarginWidth in from the left edge. The marker then follows the playhead, and
            // playback stops once it reaches playEnd.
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
