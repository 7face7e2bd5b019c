/*
 * A Panel that shows a wave timeline with horizontal scrolling and zoom, and plays media through a
 * DirectShow filter graph. Pixel x positions and media times (100-nanosecond units) convert at 30
 * pixels per second times Zoom, through GetXPosition and GetMediaPosition. Position is the scroll
 * offset of the left edge in pixels, clamped to SequenceWidth plus MarginWidth. The Zoom and
 * OriginalWidth setters recompute SequenceWidth and then re-clamp Position, which can raise
 * Scroll. When no wave file is loaded, PlayWave, GetPosition and Stop simulate playback with a
 * Stopwatch so the play position still advances.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using DirectShowLib;
using System.Runtime.InteropServices;

namespace FaceAndLips
{
    sealed partial class WavePanel : Panel
    {
        #region ---API---

        const int ProgressFineness = 100000;


        /// <summary>
        /// Reads one sample from buf at byte offset idx as an int, with the same signature as the
        /// GetData8bit to GetData32bit readers.
        /// </summary>
        private delegate int GetData(byte[] buf, int idx);

        public string Wavefile { get; private set; }
        public int Count { get; private set; }
        private const int OneImageWidth = 4096;
        /// <summary>
        /// The scroll bar is a strip of this height along the bottom, so the wave drawing area is
        /// Height minus this value.
        /// </summary>
        public const int ScrollBarHeight = 15;
        /// <summary>
        /// Extra pixels allowed past the end of the sequence when clamping Position and sizing the
        /// scroll thumb.
        /// </summary>
        public const int MarginWidth = 25;
        /// <summary>
        /// X offset where the left scroll button starts; this width is also excluded from the thumb
        /// track in UpdateScrollBar.
        /// </summary>
        private const int ScrollBarInfoWidth = 60;
        /// <summary>
        /// Lower bound for the scroll thumb width when the visible share of the sequence is small.
        /// </summary>
        private const int ScrollBarMinWidth = 30;
        private const int Reduction = 2;

        private FilterGraph filterGraph;
        private IMediaControl mediaControl;
        private IMediaSeeking mediaSeeking;
        private IVideoWindow videoWindow;
        public WaveFormatEx WaveFormat;
        public bool isVideo;

        public Timer timer;

        private float zoom;
        /// <summary>
        /// The setter rescales position with the old zoom before storing the new one, so the same
        /// media time stays at the left edge: position 300 at zoom 1 becomes 600 at zoom 2.
        /// Reassigning OriginalWidth then recomputes SequenceWidth with the new zoom, and
        /// reassigning Position clamps it to the new range.
        /// </summary>
        public float Zoom
        {
            get
            {
                return (zoom);
            }
            set
            {
                position = (int)(Position * value / zoom);
                zoom = value;
                OriginalWidth = OriginalWidth;
                Position = Position;
            }
        }

        private Brush selectBrush;

        private RectangleF scrollBarRec;
        private RectangleF leftScrollRec;
        private RectangleF rightScrollRec;

        private LinearGradientBrush scrollBarBrush;
        private LinearGradientBrush scrollOverBrush;

        private GraphicsPath leftTriPath;
        private GraphicsPath rightTriPath;

        /// <summary>
        /// Wave samples; Length and WaveLength read this array directly, so they need it loaded.
        /// </summary>
        public float[] data;

        /// <summary>
        /// These three fields hold the Stopwatch-driven playback used when no wave file is loaded;
        /// emptyStart is the start time in 100-nanosecond units.
        /// </summary>
        public bool emptyPlaying = false;
        private Stopwatch stopwatch;
        private long emptyStart = 0;

        private float zoomHeight = 1.0f;

        public float ZoomHeight
        {
            get { return zoomHeight; }
            set { zoomHeight = value; }
        }

        public bool onResizing = false;

        /// <summary>
        /// Computed by UpdateScrollBar from the control width and SequenceWidth.
        /// </summary>
        private float ScrollBarPosition;
        private float ScrollBarOriginWidth;
        private float ScrollBarWidth;

        private int position = 0;
        /// <summary>
        /// Rendered wave bitmaps; the first image's height is compared with the drawing area on
        /// resize, and all of them are disposed in ClearWaveFile.
        /// </summary>
        private Image[] images;
        private int originalwidth;


        private ScrollBarControlType scrollType;
        private ScrollBarOverType overType;

        private Point mouseDownPos;
        private int oldPosition;

        private bool playing = false;

        public bool Playing
        {
            get { return playing; }
            private set { playing = value; }
        }

        private SelectRange selectRange;

        public SelectRange SelectRange
        {
            get { return selectRange; }
            private set { selectRange = value; }
        }

        private float timeLineInterval = 0.05f;

        public float TimeLineInterval
        {
            get { return timeLineInterval; }
            set { timeLineInterval = value; }
        }

        private int timeLineFrame = 6;

        public int TimeLineFrame
        {
            get { return timeLineFrame; }
            set { timeLineFrame = value; }
        }

        private SelectRange trackitemRange;

        private Brush trackitemBrush;

        public SelectRange TrackItemRange
        {
            get { return trackitemRange; }
            private set { trackitemRange = value; }
        }

        private int sequenceWidth;

        public int SequenceWidth
        {
            get { return sequenceWidth; }
            private set { sequenceWidth = value; }
        }

        /// <summary>
        /// The setter stores the unzoomed width and derives SequenceWidth from it, e.g. 3000 at
        /// Zoom 1.5 gives 4500. It repaints, raises ChangeSequenceWidth, then re-clamps Position
        /// against the new width.
        /// </summary>
        public int OriginalWidth
        {
            get { return originalwidth; }
            set
            {
                originalwidth = value;
                SequenceWidth = (int)(originalwidth * Zoom);
                Refresh();

                OnChangeSequenceWidth();
                Position = Position;
            }
        }

        TimePanel timePanel;

        private int marker_position = 0;

        public int MarkerPosition
        {
            get { return marker_position; }
            set { marker_position = value; }
        }

        #region Event

        #region ChangeSelectRange
        public event SelectRangeEventHandler ChangeSelectRange;
        #endregion

        #region ChangedSequenceWidth
        public event EventHandler ChangeSequenceWidth;
        #endregion

        #region Scroll
        public new event ScrollEventHandler Scroll;
        /// <summary>
        /// Reports the current Position as an EndScroll event.
        /// </summary>
        protected void OnScroll()
        {
            if (Scroll != null)
                Scroll(this, new ScrollEventArgs(ScrollEventType.EndScroll, Position));
        }

        #endregion
        #endregion



        /// <summary>
        /// Ends any scroll-bar drag mode and stops the timer, so timer must already exist when the
        /// mouse is released.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            scrollType = ScrollBarControlType.None;
            timer.Stop();
        }

        /// <summary>
        /// Clears the hover state so the scroll bar repaints without a highlight.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            overType = ScrollBarOverType.None;
            Refresh();
        }


        /// <summary>
        /// Rebuilds the wave graph only when the drawing area's height no longer matches the
        /// rendered images. The scroll buttons are then re-placed at the new bottom corners, and
        /// Position is re-clamped because a wider control lowers the maximum offset.
        /// </summary>
        public void SizeChangedWithoutEvent()
        {
            if (images != null && images[0] != null && Height - ScrollBarHeight != images[0].Height)
                RefreshWaveGraph(true);

            leftScrollRec = new RectangleF(ScrollBarInfoWidth, Height - ScrollBarHeight, ScrollBarHeight, ScrollBarHeight);
            rightScrollRec = new RectangleF(Width - ScrollBarHeight, Height - ScrollBarHeight, ScrollBarHeight, ScrollBarHeight);
            UpdateScrollBar();
            Position = Position;
            Refresh();
        }

        /// <summary>
        /// Does nothing when no file is loaded. Otherwise it drops the samples, disposes the images
        /// and releases the graph, then reassigns OriginalWidth to repaint and re-clamp.
        /// </summary>
        public void ClearWaveFile()
        {
            if (!string.IsNullOrEmpty(Wavefile))
            {
                Wavefile = null;
                data = null;
                Count = 0;

                if (images != null)
                {
                    foreach (Image image in images)
                        if (image != null)
                            image.Dispose();
                    images = null;
                }
                if (filterGraph != null)
                {
                    // DirectShow の代替 (stubs/DirectShowLib) のグラフは COM オブジェクトではない
                    if (Marshal.IsComObject(filterGraph))
                        Marshal.ReleaseComObject(filterGraph);
                    filterGraph = null;
                    isVideo = false;
                }
                OriginalWidth = OriginalWidth;

            }
        }

        /// <summary>
        /// location is in 100-nanosecond units. Only the start position is set and the stop
        /// position is left as it is; pausing keeps the graph at that point instead of running.
        /// </summary>
        public void Seek(long location, bool sound)
        {
            if (filterGraph != null)
            {
                int hr = 0;
                hr = mediaSeeking.SetPositions(new DsLong(location), AMSeekingSeekingFlags.AbsolutePositioning, new DsLong(0), AMSeekingSeekingFlags.NoPositioning);
                DsError.ThrowExceptionForHR(hr);

                hr = mediaControl.Pause();
                DsError.ThrowExceptionForHR(hr);
            }
        }

        /// <summary>
        /// Returns the first pin whose direction matches PinDir, or null. Pins that do not match
        /// are released as they are passed, along with the enumerator. The returned pin is not
        /// released here, so the caller owns it. Next returns 0 while it still yields a pin.
        /// </summary>
        private IPin GetPin(IBaseFilter filter, PinDirection PinDir)
        {
            int hr;
            bool Found = false;
            IEnumPins pinEnum;
            IPin[] oPin = new IPin[1];

            hr = filter.EnumPins(out pinEnum);
            DsError.ThrowExceptionForHR(hr);

            PinDirection pd;
            while (pinEnum.Next(1, oPin, System.IntPtr.Zero) == 0)
            {
                oPin[0].QueryDirection(out pd);
                DsError.ThrowExceptionForHR(hr);
                if (Found = (PinDir == pd))
                    break;
                if (Marshal.IsComObject(oPin[0]))
                    Marshal.ReleaseComObject(oPin[0]);
            }
            if (Marshal.IsComObject(pinEnum))
                Marshal.ReleaseComObject(pinEnum);
            if (!Found)
                return (null);
            return (oPin[0]);
        }

        /// <summary>
        /// The thumb width is the visible width's share of the track. For example, Width 800 and
        /// SequenceWidth 3175 give 800 * (800 - 30 - 60) / (3175 + 25) - 1 = 176.5. The result is
        /// never below ScrollBarMinWidth. Both brushes are recreated because their gradient
        /// endpoints depend on Height.
        /// </summary>
        protected void UpdateScrollBar()
        {
            ScrollBarOriginWidth = (float)Width * (Width - ScrollBarMinWidth - ScrollBarInfoWidth) / (SequenceWidth + MarginWidth) - 1;
            ScrollBarWidth = Math.Max(ScrollBarOriginWidth, ScrollBarMinWidth);

            if (scrollBarBrush != null)
                scrollBarBrush.Dispose();
            if (scrollOverBrush != null)
                scrollOverBrush.Dispose();
            scrollBarBrush
                = new LinearGradientBrush(new PointF(0, Height - ScrollBarHeight), new PointF(0, Height), Color.White, SystemColors.Control);
            scrollBarBrush.GammaCorrection = true;

            scrollOverBrush
                = new LinearGradientBrush(new PointF(0, Height - ScrollBarHeight), new PointF(0, Height), Color.White, Color.FromArgb(160, 160, 160));
            scrollOverBrush.GammaCorrection = true;
        }

        private int GetData32bit(byte[] buf, int idx)
        {
            return BitConverter.ToInt32(buf, idx);
        }
        private int GetData24bit(byte[] buf, int idx)
        {
            // The three sample bytes fill the upper bytes of a four-byte int, so the sign carries
            // over and the value is scaled up by 256.
            byte[] buf2 = { 0, buf[idx], buf[idx + 1], buf[idx + 2] };
            return BitConverter.ToInt32(buf2, 0);
        }
        private int GetData16bit(byte[] buf, int idx)
        {
            return BitConverter.ToInt16(buf, idx);
        }
        private int GetData8bit(byte[] buf, int idx)
        {
            // 8-bit samples are unsigned around 128; this centres them and scales them to the
            // 16-bit range, so 0 maps to -32768 and 255 maps to 32512.
            return (buf[idx] - 128) * 256;
        }
        #endregion

        #region ---Access---

            public int Length
        {
            get
            {
                return data.Length;
            }
        }
        public int WaveLength
        {
            get
            {
                // Converts the sample count to milliseconds, using long arithmetic to avoid
                // overflow: 441000 samples at 44100 per second gives 10000.
                return (int)(((long)data.Length * 1000) / WaveFormat.nSamplesPerSec);
            }
        }
        public int DataLength
        {
            get
            {
                return Count * 2;
            }
        }

        /// <summary>
        /// Times are in 100-nanosecond units. Without a wave file it starts the Stopwatch and
        /// returns end, or the end of the sequence if end is negative: SequenceWidth 900 at Zoom 1
        /// gives 900 * 10000000 / 30 = 300,000,000, which is 30 seconds. With a loaded graph, end
        /// is clamped to the media duration and then to the sequence end before running. In any
        /// other case it returns 0 and leaves playing false.
        /// </summary>
        public long PlayWave(long start, long end)
        {
            int hr = 0;
            long duration;

            if (string.IsNullOrEmpty(Wavefile))
            {
                emptyPlaying = true;
                stopwatch = Stopwatch.StartNew();
                stopwatch.Reset();
                stopwatch.Start();
                emptyStart = start;

                playing = true;
                if (end < 0)
                    return (long)(SequenceWidth * (10000000f / (30 * Zoom)));
                else
                    return end;

            }
            else if (File.Exists(Wavefile) && Count > 0 && filterGraph != null)
            {
                hr = 0;
                hr = mediaSeeking.GetDuration(out duration);
                DsError.ThrowExceptionForHR(hr);

                if (end < 0 || end >= duration)
                    end = duration;

                if (end > (long)(SequenceWidth * (10000000f / (30 * Zoom))))
                    end = (long)(SequenceWidth * (10000000f / (30 * Zoom)));

                hr = mediaSeeking.SetPositions(new DsLong(start), AMSeekingSeekingFlags.AbsolutePositioning, new DsLong(end), AMSeekingSeekingFlags.AbsolutePositioning);
                DsError.ThrowExceptionForHR(hr);

                hr = mediaControl.Run();
                DsError.ThrowExceptionForHR(hr);

                playing = true;

                return end;
            }
            return 0;
        }

        /// <summary>
        /// Plays from start to the end of the media without setting playing. Nothing happens with
        /// no file, while playing, with a negative start, or when start lies past the duration.
        /// </summary>
        public void Sound(long start)
        {
            if (string.IsNullOrEmpty(Wavefile) || Playing) return;

            if (start < 0) return;

            int hr = 0;
            long duration;

            hr = mediaSeeking.GetDuration(out duration);
            DsError.ThrowExceptionForHR(hr);

            if (duration < start)
                return;

            hr = mediaSeeking.SetPositions(new DsLong(start), AMSeekingSeekingFlags.AbsolutePositioning, new DsLong(duration), AMSeekingSeekingFlags.AbsolutePositioning);
            DsError.ThrowExceptionForHR(hr);

            hr = mediaControl.Run();
            DsError.ThrowExceptionForHR(hr);
            return;
        }

        /// <summary>
        /// Asks the graph to stop once it is ready; it is a no-op before any graph has been built.
        /// </summary>
        public void StopSound()
        {
            if (mediaControl != null)
            {
                int hr = 0;

                hr = mediaControl.StopWhenReady();
                DsError.ThrowExceptionForHR(hr);
            }
        }

        /// <summary>
        /// Simulated playback converts elapsed milliseconds to 100-nanosecond units and adds the
        /// start: 1500 ms from start 0 gives 15,000,000.
        /// </summary>
        public long GetPosition()
        {
            if (playing && emptyPlaying)
            {
                return stopwatch.ElapsedMilliseconds * 10000 + emptyStart;
            }

            if (mediaSeeking != null)
            {
                int hr = 0;

                long result;
                hr = mediaSeeking.GetCurrentPosition(out result);
                DsError.ThrowExceptionForHR(hr);

                return result;
            }

            return 0;
        }

        /// <summary>
        /// Stops whichever kind of playback is active, the Stopwatch or the graph, and does nothing
        /// when not playing.
        /// </summary>
        public void Stop()
        {
            if (playing)
            {
                if (emptyPlaying)
                {
                    stopwatch.Stop();
                    stopwatch = null;
                    emptyPlaying = false;
                }
                else
                {
                    int hr = 0;
                    hr = mediaControl.StopWhenReady();
                    DsError.ThrowExceptionForHR(hr);
                }

                playing = false;
            }
        }

        /// <summary>
        /// The old range is cleared and invalidated in client coordinates (X minus position), one
        /// pixel wider, so its right edge also repaints. ChangeSelectRange is raised before the new
        /// area is invalidated, and Update paints both areas at once.
        /// </summary>
        public void SetSelectRange(SelectRange range)
        {
            if (SelectRange.Width > 0)
            {
                SelectRange old_range = SelectRange;
                SelectRange = new SelectRange(0, 0, 0, 0);
                Invalidate(new Rectangle(old_range.X - position, 0, old_range.Width + 1, Height));
            }

            SelectRange = range;

            OnChangeSelectRange();

            if (SelectRange.Width > 0)
                Invalidate(new Rectangle(SelectRange.X - position, 0, SelectRange.Width, Height));

            Update();
        }

        protected void OnChangeSelectRange()
        {
            if (ChangeSelectRange != null)
                ChangeSelectRange.Invoke(SelectRange);
        }

        protected void OnChangeSequenceWidth()
        {
            if (ChangeSequenceWidth != null)
                ChangeSequenceWidth(this, new EventArgs());
        }



        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SizeChangedWithoutEvent();
        }

        /// <summary>
        /// Same repaint steps as SetSelectRange, but ChangeSelectRange is raised only after the
        /// synchronous Update.
        /// </summary>
        public void SetTrackItemRange(SelectRange range)
        {
            if (TrackItemRange.Width > 0)
            {
                SelectRange old_range = TrackItemRange;
                TrackItemRange = new SelectRange(0, 0, 0, 0);
                Invalidate(new Rectangle(old_range.X - position, 0, old_range.Width + 1, Height));
            }

            TrackItemRange = range;

            if (TrackItemRange.Width > 0)
                Invalidate(new Rectangle(TrackItemRange.X - position, 0, TrackItemRange.Width, Height));

            Update();

            OnChangeSelectRange();
        }


        /// <summary>
        /// Converts 100-nanosecond units to pixels at 30 per second times Zoom: 20,000,000 (2
        /// seconds) at Zoom 1.5 gives 90.
        /// </summary>
        public int GetXPosition(long mediaPosition)
        {
            return (int)Math.Round((mediaPosition / 10000000.0) * Zoom * 30.0);
        }

        /// <summary>
        /// Inverse of GetXPosition, truncating toward zero instead of rounding.
        /// </summary>
        public long GetMediaPosition(long x)
        {
            return (long)(x * 10000000.0 / (Zoom * 30));
        }

        /// <summary>
        /// Uses the same clamping as the Position setter but raises no Scroll event. With
        /// SequenceWidth 1000 and Width 800 the largest offset is 225, so 500 becomes 225. When the
        /// whole sequence fits, the offset is 0.
        /// </summary>
        public void SetPositionWithoutEvent(int value)
        {
            if (value < 0)
            {
                value = 0;
            }
            if (value + Width > SequenceWidth + MarginWidth)
            {
                if (SequenceWidth + MarginWidth - Width > 0)
                    value = SequenceWidth + MarginWidth - Width;
                else
                    value = 0;
            }

            if (position != value)
            {
                position = value;
                Refresh();
            }
        }

        public int Position
        {
            get
            {
                return (position);
            }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                if (value + Width > SequenceWidth + MarginWidth)
                {
                    if (SequenceWidth + MarginWidth - Width > 0)
                        value = SequenceWidth + MarginWidth - Width;
                    else
                        value = 0;
                }

                if (position != value)
                {
                    position = value;
                    OnScroll();
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Forwards to timePanel, which must be set before this is used.
        /// </summary>
        public long Milliseconds
        {
            get
            {
                return timePanel.Milliseconds;
            }
            set
            {
                timePanel.Milliseconds = value;
            }
        }

        /// <summary>
        /// Prefers a non-empty selection, then the track item span as a range with zero Y and
        /// height, and otherwise an empty range.
        /// </summary>
        public SelectRange PlayRange
        {
            get
            {
                if (SelectRange.Width > 0)
                {
                    return SelectRange;
                }
                else if (TrackItemRange.Right - TrackItemRange.Left > 0)
                {
                    return new SelectRange(TrackItemRange.Left, TrackItemRange.Right - TrackItemRange.Left, 0, 0);
                }
                else
                {
                    return new SelectRange(0, 0, 0, 0);
                }
            }
        }
        #endregion

        /// <summary>
        /// The graph is released through COM only when it really is a COM object, and the field is
        /// then cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (filterGraph != null)
            {
                if (Marshal.IsComObject(filterGraph))
                    Marshal.ReleaseComObject(filterGraph);
                filterGraph = null;
            }
        }
    }
}
