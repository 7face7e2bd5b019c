using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DirectShowLib;

namespace FaceAndLips
{
    sealed partial class WavePanel
    {
        // 矢印ボタンで1回にスクロールする量
        private const int ScrollStep = 20;

        // スクロールバーのつまみを計算した時のシーケンス幅
        private int scrollBarSequenceWidth = -1;

        public WavePanel()
        {
            zoom = 1F;
            BackColor = Color.Black;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);

            selectBrush = new SolidBrush(Color.FromArgb(80, 255, 255, 255));
            trackitemBrush = new SolidBrush(Color.FromArgb(80, 255, 153, 18));

            leftTriPath = new GraphicsPath();
            leftTriPath.AddPolygon(new PointF[] { new PointF(10F, 3F), new PointF(10F, 12F), new PointF(4F, 7.5F) });
            rightTriPath = new GraphicsPath();
            rightTriPath.AddPolygon(new PointF[] { new PointF(5F, 3F), new PointF(5F, 12F), new PointF(11F, 7.5F) });

            timer = new Timer();
            // While an arrow is held, each 50 ms tick scrolls another ScrollStep.
            timer.Interval = 50;
            timer.Tick += timer_Tick;

            timePanel = new TimePanel();
            // Sits at the bottom left of the scroll bar strip, ScrollBarInfoWidth wide.
            timePanel.Bounds = new Rectangle(0, Height - ScrollBarHeight, ScrollBarInfoWidth, ScrollBarHeight);
            timePanel.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            timePanel.BackColor = SystemColors.Control;
            Controls.Add(timePanel);
        }

        /// <summary>
        /// 音声ファイルを開き、波形を読み込む。開けない時は例外を投げ、元の波形を保持する。
        /// </summary>
        /// <param name="file">音声ファイルのパス</param>
        public void OpenWaveFile(string file)
        {
            int hr;
            // Every step throws on failure before any field is touched, so an unreadable file
            // leaves the current waveform in place.
            FilterGraph graph = new FilterGraph();
            IGraphBuilder builder = (IGraphBuilder)graph;

            // ソース → サンプルグラバー → 音声レンダラ
            IBaseFilter source;
            hr = builder.AddSourceFilter(file, file, out source);
            DsError.ThrowExceptionForHR(hr);
            SampleGrabber grabber = new SampleGrabber();
            hr = builder.AddFilter(grabber, "SampleGrabber");
            DsError.ThrowExceptionForHR(hr);
            hr = builder.Connect(GetPin(source, PinDirection.Output), GetPin(grabber, PinDirection.Input));
            DsError.ThrowExceptionForHR(hr);
            // Rendering the grabber's output adds the rest of the chain the graph needs to play
            // the stream.
            hr = builder.Render(GetPin(grabber, PinDirection.Output));
            DsError.ThrowExceptionForHR(hr);

            AMMediaType mediaType = new AMMediaType();
            hr = grabber.GetConnectedMediaType(mediaType);
            DsError.ThrowExceptionForHR(hr);
            WaveFormatEx format = new WaveFormatEx();
            Marshal.PtrToStructure(mediaType.formatPtr, format);
            // The format block is copied into format first, and only then is its unmanaged memory
            // freed.
            Marshal.FreeCoTaskMem(mediaType.formatPtr);

            GetData getData;
            switch (format.wBitsPerSample)
            {
                case 8:
                    getData = GetData8bit;
                    break;
                case 16:
                    getData = GetData16bit;
                    break;
                case 24:
                    getData = GetData24bit;
                    break;
                case 32:
                    getData = GetData32bit;
                    break;
                default:
                    throw new NotSupportedException(file + ": " + format.wBitsPerSample + " bit sound is not supported.");
            }

            // 全データをコールバックで受け取る
            long duration;
            IMediaSeeking seeking = (IMediaSeeking)graph;
            IMediaControl control = (IMediaControl)graph;
            hr = seeking.GetDuration(out duration);
            DsError.ThrowExceptionForHR(hr);
            // Duration is in 100 ns units, so this is the byte count rounded up; e.g. 25,000,000
            // units at 176,400 B/s give 441,000 bytes.
            SampleGrabberCallBack callback = new SampleGrabberCallBack((duration * format.nAvgBytesPerSec + 9999999) / 10000000);
            // Mode 1 delivers each buffer to BufferCB.
            hr = grabber.SetCallback(callback, 1);
            DsError.ThrowExceptionForHR(hr);
            hr = control.Run();
            DsError.ThrowExceptionForHR(hr);
            EventCode code;
            // Blocks with no timeout until the whole stream has passed through the grabber.
            hr = ((IMediaEvent)graph).WaitForCompletion(-1, out code);
            DsError.ThrowExceptionForHR(hr);
            hr = control.StopWhenReady();
            DsError.ThrowExceptionForHR(hr);
            // Rewinds to the start so later playback begins at 0.
            hr = seeking.SetPositions(new DsLong(0), AMSeekingSeekingFlags.AbsolutePositioning, new DsLong(duration), AMSeekingSeekingFlags.AbsolutePositioning);
            DsError.ThrowExceptionForHR(hr);

            // 1サンプルごとに全チャンネルの平均を -1.0～1.0 で保持する
            int channels = Math.Max(1, (int)format.nChannels);
            int bytes = format.wBitsPerSample / 8;
            // Results are divided by 32768 for 8 and 16 bit and by 2^31 for 24 and 32 bit.
            float scale = (bytes <= 2) ? 32768F : 2147483648F;
            // One entry per block; an nBlockAlign of 0 is treated as 1 so the division cannot
            // fail.
            float[] samples = new float[callback.buffer.Length / Math.Max(1, (int)format.nBlockAlign)];
            for (int i = 0; i < samples.Length; i++)
            {
                float sum = 0F;
                for (int ch = 0; ch < channels; ch++)
                {
                    // Channels are interleaved within a block, each one bytes wide.
                    sum += getData(callback.buffer, i * format.nBlockAlign + ch * bytes);
                }
                samples[i] = sum / channels / scale;
            }

            // The old state is cleared only once the new data is complete.
            ClearWaveFile();
            filterGraph = graph;
            mediaControl = control;
            mediaSeeking = seeking;
            videoWindow = graph as IVideoWindow;
            isVideo = videoWindow != null;
            Wavefile = file;
            WaveFormat = format;
            data = samples;
            Count = samples.Length;
            // Length in 30 fps frames; e.g. 96,000 samples at 48,000 Hz give 60. The long keeps
            // Count * 30 from overflowing.
            OriginalWidth = (int)((long)Count * 30 / format.nSamplesPerSec);
            RefreshWaveGraph(true);
        }

        /// <summary>
        /// 波形画像を OneImageWidth ごとのタイルに描き直す
        /// </summary>
        /// <param name="redraw">描いた後にパネルを再描画するか</param>
        public void RefreshWaveGraph(bool redraw)
        {
            if (images != null)
            {
                foreach (Image image in images)
                    if (image != null)
                        image.Dispose();
                images = null;
            }

            int height = Height - ScrollBarHeight;
            if (data != null && SequenceWidth > 0 && height > 0)
            {
                float middle = height / 2F;
                // E.g. 48,000 Hz gives 1,600 samples per pixel at zoom 1 and 800 at zoom 2.
                double samplesPerPixel = WaveFormat.nSamplesPerSec / (30.0 * Zoom);
                // Rounded up, so the last tile may be narrower than OneImageWidth.
                images = new Image[(SequenceWidth + OneImageWidth - 1) / OneImageWidth];
                for (int i = 0; i < images.Length; i++)
                {
                    Bitmap bitmap = new Bitmap(Math.Min(OneImageWidth, SequenceWidth - i * OneImageWidth), height);
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(BackColor);
                        for (int x = 0; x < bitmap.Width; x++)
                        {
                            int from = (int)((i * OneImageWidth + x) * samplesPerPixel);
                            // Each column covers at least one sample and never reads past the
                            // data; columns past the end show only the 1 px midline.
                            int to = Math.Min(data.Length, Math.Max(from + 1, (int)((i * OneImageWidth + x + 1) * samplesPerPixel)));
                            // Starting at 0 makes every column reach the midline.
                            float min = 0F, max = 0F;
                            // Only every Reduction-th sample is checked.
                            for (int s = from; s < to; s += Reduction)
                            {
                                min = Math.Min(min, data[s]);
                                max = Math.Max(max, data[s]);
                            }
                            // Amplified by ZoomHeight and clipped to ±1 so peaks stay inside the
                            // panel.
                            float top = middle - Math.Min(1F, max * ZoomHeight) * middle;
                            float bottom = middle - Math.Max(-1F, min * ZoomHeight) * middle;
                            // At least 1 px tall so silence still shows.
                            g.FillRectangle(Brushes.LimeGreen, x, top, 1F, Math.Max(1F, bottom - top));
                        }
                    }
                    images[i] = bitmap;
                }
            }

            if (redraw)
                Refresh();
        }

        /// <summary>
        /// スクロールバーのつまみの位置を計算する
        /// </summary>
        private void UpdateScrollBarRec()
        {
            // The scroll bar layout is rebuilt only when the sequence width changes.
            if (scrollBarSequenceWidth != SequenceWidth)
            {
                scrollBarSequenceWidth = SequenceWidth;
                UpdateScrollBar();
            }
            float track = Width - ScrollBarInfoWidth - ScrollBarHeight * 2;
            float range = SequenceWidth + MarginWidth - Width;
            // When the whole sequence fits, the thumb fills the track.
            float width = (range > 0) ? Math.Min(ScrollBarWidth, track) : track;
            // The thumb moves linearly across the free track; e.g. track 400, thumb 50, range 1000
            // and position 500 put it 175 px past the left arrow.
            ScrollBarPosition = ScrollBarInfoWidth + ScrollBarHeight + ((range > 0) ? (track - width) * position / range : 0F);
            scrollBarRec = new RectangleF(ScrollBarPosition, Height - ScrollBarHeight, width, ScrollBarHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int height = Height - ScrollBarHeight;

            if (images != null)
            {
                for (int i = 0; i < images.Length; i++)
                {
                    int x = i * OneImageWidth - position;
                    // Tiles fully outside the view are skipped.
                    if (images[i] != null && x < Width && x + images[i].Width > 0)
                        g.DrawImageUnscaled(images[i], x, 0);
                }
            }

            if (SelectRange.Width > 0)
                g.FillRectangle(selectBrush, SelectRange.X - position, 0, SelectRange.Width, height);
            if (TrackItemRange.Width > 0)
                g.FillRectangle(trackitemBrush, TrackItemRange.X - position, 0, TrackItemRange.Width, height);
            g.DrawLine(Pens.Red, MarkerPosition - position, 0, MarkerPosition - position, height);

            // スクロールバー
            UpdateScrollBarRec();
            g.FillRectangle(SystemBrushes.ControlDark, ScrollBarInfoWidth, height, Width - ScrollBarInfoWidth, ScrollBarHeight);
            g.FillRectangle(overType == ScrollBarOverType.Bar || scrollType == ScrollBarControlType.Bar ? scrollOverBrush : scrollBarBrush, scrollBarRec);
            g.DrawRectangle(Pens.Gray, scrollBarRec.X, scrollBarRec.Y, scrollBarRec.Width - 1, scrollBarRec.Height - 1);
            DrawArrow(g, leftScrollRec, leftTriPath, overType == ScrollBarOverType.LeftArrow);
            DrawArrow(g, rightScrollRec, rightTriPath, overType == ScrollBarOverType.RightArrow);
        }

        private void DrawArrow(Graphics g, RectangleF rec, GraphicsPath path, bool over)
        {
            g.FillRectangle(over ? scrollOverBrush : scrollBarBrush, rec);
            g.TranslateTransform(rec.X, rec.Y);
            g.FillPath(over ? Brushes.Black : Brushes.DimGray, path);
            g.ResetTransform();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mouseDownPos = e.Location;
            // The position at mouse down is the base for thumb drags and for the selection anchor.
            oldPosition = Position;

            if (e.Y >= Height - ScrollBarHeight)
            {
                UpdateScrollBarRec();
                if (leftScrollRec.Contains(e.Location))
                {
                    scrollType = ScrollBarControlType.LeftArrow;
                    Position -= ScrollStep;
                    timer.Start();
                }
                else if (rightScrollRec.Contains(e.Location))
                {
                    scrollType = ScrollBarControlType.RightArrow;
                    Position += ScrollStep;
                    timer.Start();
                }
                else if (scrollBarRec.Contains(e.Location))
                {
                    scrollType = ScrollBarControlType.Bar;
                }
                else if (e.X > ScrollBarInfoWidth)
                {
                    // A click in the bare track pages by one panel width toward the click.
                    Position += (e.X < scrollBarRec.X) ? -Width : Width;
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                scrollType = ScrollBarControlType.Select;
                // A left press on the waveform starts a new selection and clears the old one.
                SetSelectRange(new SelectRange(0, 0, 0, 0));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            switch (scrollType)
            {
                case ScrollBarControlType.Bar:
                    float track = Width - ScrollBarInfoWidth - ScrollBarHeight * 2 - scrollBarRec.Width;
                    if (track > 0)
                        Position = oldPosition + (int)((e.X - mouseDownPos.X) * (SequenceWidth + MarginWidth - Width) / track);
                    break;
                case ScrollBarControlType.Select:
                    // The anchor uses the scroll position at mouse down, so it stays put if the
                    // view scrolls during the drag.
                    int start = mouseDownPos.X + oldPosition;
                    // The moving end is clamped to the sequence.
                    int end = Math.Max(0, Math.Min(SequenceWidth, e.X + Position));
                    SetSelectRange(new SelectRange(Math.Min(start, end), Math.Abs(end - start), 0, Height - ScrollBarHeight));
                    break;
                case ScrollBarControlType.None:
                    UpdateScrollBarRec();
                    ScrollBarOverType over = ScrollBarOverType.None;
                    if (leftScrollRec.Contains(e.Location))
                        over = ScrollBarOverType.LeftArrow;
                    else if (rightScrollRec.Contains(e.Location))
                        over = ScrollBarOverType.RightArrow;
                    else if (scrollBarRec.Contains(e.Location))
                        over = ScrollBarOverType.Bar;
                    // Repaints only when the hovered part changes.
                    if (over != overType)
                    {
                        overType = over;
                        Refresh();
                    }
                    break;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (scrollType == ScrollBarControlType.LeftArrow)
                Position -= ScrollStep;
            else if (scrollType == ScrollBarControlType.RightArrow)
                Position += ScrollStep;
        }
    }
}
