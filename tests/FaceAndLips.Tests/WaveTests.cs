/*
 * Builds small PCM wave files and checks how the wave panel reads them. Samples become one float
 * each on a -1 to 1 scale, and the wave's length becomes a frame width at 30 frames per second.
 * The tests also cover the play clock, which counts in units of 100 ns, the play range and the
 * clamping of the scroll position. The last tests check the timeline dialog's conversion between
 * seconds and frames and the round trip between media positions and X.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace FaceAndLips.Tests
{
    public class WaveTests
    {
        // A RIFF wave of the given format; samples are the raw values of each channel in turn.
        internal static string WriteWav(int bits, int channels, int rate, params int[] samples)
        {
            string path = ModelFiles.TempPath(".wav");
            int bytes = bits / 8;
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write("RIFF".ToCharArray());
                // The RIFF size counts everything after this field: 4 bytes for "WAVE", 24 for the
                // fmt chunk, 8 for the data header and the sample bytes. The first three add up to
                // 36.
                w.Write(36 + samples.Length * bytes);
                w.Write("WAVEfmt ".ToCharArray());
                // The fmt chunk has 16 bytes, and format 1 means uncompressed PCM.
                w.Write(16);
                w.Write((short)1);
                w.Write((short)channels);
                w.Write(rate);
                // The byte rate and block alignment both follow from the rate, the channel count
                // and the bytes per sample.
                w.Write(rate * channels * bytes);
                w.Write((short)(channels * bytes));
                w.Write((short)bits);
                w.Write("data".ToCharArray());
                w.Write(samples.Length * bytes);
                foreach (int s in samples)
                {
                    // 8-bit samples are written as unsigned bytes. Any other bit depth is written
                    // as 16-bit.
                    if (bits == 8) w.Write((byte)s); else w.Write((short)s);
                }
            }
            return path;
        }

        [Fact]
        public void OpeningAWaveReadsItsSamples()
        {
            using (WavePanel wave = new WavePanel())
            {
                // Channels are interleaved, so index 0 is the left channel of frame 0 and indexes
                // 2 and 3 are both channels of frame 1.
                int[] stereo = new int[2000 * 2];
                stereo[0] = 16384;
                stereo[2] = stereo[3] = -32768;
                wave.OpenWaveFile(WriteWav(16, 2, 1000, stereo));
                Assert.Equal(2000, wave.Count);
                // There is one value per sample frame, scaled by 32768, so 16384 reads as 0.25 and
                // -32768 reads as -1.
                Assert.Equal(new[] { 0.25F, -1F, 0F }, new[] { wave.data[0], wave.data[1], wave.data[2] });
                Assert.Equal(2000, wave.WaveLength);
                // 2000 samples at 1000 Hz last 2000 ms, which is 2 s × 30 = 60 frames.
                Assert.Equal(60, wave.OriginalWidth);

                int[] mono = new int[500];
                for (int i = 0; i < mono.Length; i++) mono[i] = 128;
                mono[1] = 0;
                wave.OpenWaveFile(WriteWav(8, 1, 1000, mono));
                Assert.Equal(500, wave.Count);
                // In 8-bit data 128 is silence and 0 is the negative peak.
                Assert.Equal(new[] { 0F, -1F }, new[] { wave.data[0], wave.data[1] });
                Assert.Equal(500, wave.WaveLength);
                Assert.Equal(15, wave.OriginalWidth);

                // not a wave: the panel keeps what it had
                string text = ModelFiles.TempPath(".wav");
                File.WriteAllText(text, "not a wave");
                // A text file fails with a COMException, and the wave read before it stays loaded.
                Assert.Throws<COMException>(() => wave.OpenWaveFile(text));
                Assert.Equal(500, wave.Count);
            }
        }

        [Fact]
        public void PlayingRunsTheClockUntilStopped()
        {
            using (WavePanel wave = new WavePanel())
            {
                wave.OriginalWidth = 300;
                // With no file, play time follows OriginalWidth: 300 frames / 30 = 10 s, which is
                // 100,000,000 units of 100 ns.
                Assert.Equal(100000000L, wave.PlayWave(0, -1));
                Thread.Sleep(100);
                Assert.InRange(wave.GetPosition(), 500000L, 50000000L);
                wave.Stop();
                Assert.False(wave.Playing);

                wave.OpenWaveFile(WriteWav(16, 1, 1000, new int[3000]));
                // The call returns the end of the requested 1 s to 2 s range.
                Assert.Equal(20000000L, wave.PlayWave(10000000, 20000000));
                Thread.Sleep(100);
                Assert.InRange(wave.GetPosition(), 10500000L, 20000000L);
                wave.Stop();
                long stopped = wave.GetPosition();
                Thread.Sleep(50);
                // Once stopped, the clock no longer advances.
                Assert.Equal(stopped, wave.GetPosition());
                Assert.False(wave.Playing);
            }
        }

        [Fact]
        public void TimelineDialogConvertsTimeAndFrames()
        {
            using (TimelinePropertyForm form = new TimelinePropertyForm())
            {
                form.TotalTime = 10;
                // 10 s × 30 = 300 frames.
                Assert.Equal(300, form.TotalFrame);
                form.TotalFrame = 45;
                Assert.Equal(1.5M, form.TotalTime);
                form.TotalFrame = 31;
                // A frame count set directly is kept as 31 and not re-derived from the 1.033 s it
                // gives.
                Assert.Equal(31M, form.TotalFrame);
            }
        }

        [Fact]
        public void PlayRangeIsTheSelectionElseTheTrackItems()
        {
            using (WavePanel wave = new WavePanel())
            {
                Assert.Equal(0, wave.PlayRange.Width);
                wave.SetTrackItemRange(new SelectRange(10, 20, 0, 0));
                // SelectRange takes a start and a width here, so (10, 20) covers 10 to 30.
                Assert.Equal(new[] { 10, 30 }, new[] { wave.PlayRange.Left, wave.PlayRange.Right });
                wave.SetSelectRange(new SelectRange(5, 3, 0, 0));
                // Once a selection exists, it takes precedence over the track items' range.
                Assert.Equal(new[] { 5, 8 }, new[] { wave.PlayRange.Left, wave.PlayRange.Right });
            }
        }

        [Fact]
        public void PositionStaysInTheSequence()
        {
            using (WavePanel wave = new WavePanel())
            {
                wave.Width = 100;
                wave.OriginalWidth = 200;
                wave.Position = 1000;
                // Position is clamped between 0 and the sequence width plus the margin minus the
                // panel width.
                Assert.Equal(200 + WavePanel.MarginWidth - 100, wave.Position);
                wave.Position = -5;
                Assert.Equal(0, wave.Position);
            }
        }

        [Fact]
        public void AShorterWaveBringsTheViewBack()
        {
            using (WavePanel wave = new WavePanel())
            {
                wave.Width = 100;
                wave.OpenWaveFile(WriteWav(16, 1, 1000, new int[40000]));
                wave.Position = 1000;
                wave.OpenWaveFile(WriteWav(16, 1, 1000, new int[10000]));
                // The new wave lasts 10 s, which is 300 frames, so the old position of 1000 is
                // clamped to that end.
                Assert.Equal(300 + WavePanel.MarginWidth - 100, wave.Position);
            }
        }

        [Fact]
        public void MediaPositionAndXRoundTrip()
        {
            using (WavePanel wave = new WavePanel())
            {
                wave.Zoom = 2F;
                for (int x = 0; x < 100; x++)
                {
                    Assert.Equal(x, wave.GetXPosition(wave.GetMediaPosition(x)));
                }
                // 10,000,000 units are 1 s, which is 30 frames, and zoom 2 doubles that to 60.
                Assert.Equal(60, wave.GetXPosition(10000000));
            }
        }
    }
}
