// Stand-in for DirectShow's filter graph: a source that reads a RIFF .wav file, a sample grabber that hands
// its PCM bytes to the callback when the graph runs, and a clock in 100 ns units for Run, Pause, Stop and seeking.
// There is no audio renderer: no sound reaches a device.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DirectShowLib
{
    internal sealed class Pin : IPin
    {
        public readonly IBaseFilter Owner;
        public readonly PinDirection Direction;
        public Pin Peer;

        public Pin(IBaseFilter owner, PinDirection direction)
        {
            Owner = owner;
            Direction = direction;
        }

        public int QueryDirection(out PinDirection pPinDir)
        {
            pPinDir = Direction;
            return 0;
        }
    }

    internal sealed class PinEnumerator : IEnumPins
    {
        private readonly IPin[] pins;
        private int next;

        public PinEnumerator(params IPin[] pins)
        {
            this.pins = pins;
        }

        public int Next(int cPins, IPin[] ppPins, IntPtr pcFetched)
        {
            int fetched = 0;
            while (fetched < cPins && next < pins.Length)
            {
                ppPins[fetched++] = pins[next++];
            }
            // pcFetched is ignored here, unlike DirectShow, which writes the number of pins
            // fetched there when a pointer is given.
            return fetched == cPins ? 0 : 1;
        }
    }

    // Reads the format and the data chunk of a RIFF WAVE file.
    internal sealed class WaveSource : IBaseFilter
    {
        public readonly Pin Output;
        public readonly byte[] Format;
        public readonly byte[] Data;
        public readonly int BytesPerSecond;

        public WaveSource(string path)
        {
            Output = new Pin(this, PinDirection.Output);
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                {
                    throw new InvalidDataException(path + " is not a RIFF file.");
                }
                reader.ReadInt32();
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                {
                    throw new InvalidDataException(path + " is not a WAVE file.");
                }
                while (Format == null || Data == null)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int size = reader.ReadInt32();
                    byte[] chunk = reader.ReadBytes(Math.Max(0, size + (size & 1)));
                    if (size < 0 || chunk.Length < size)
                    {
                        throw new EndOfStreamException(path + " is cut short.");
                    }
                    if (id == "fmt ")
                    {
                        Format = new byte[Math.Max(size, Marshal.SizeOf(typeof(WaveFormatEx)))];
                        Array.Copy(chunk, Format, size);
                        BytesPerSecond = BitConverter.ToInt32(Format, 8);
                    }
                    else if (id == "data")
                    {
                        Data = new byte[size];
                        Array.Copy(chunk, Data, size);
                    }
                }
            }
            if (BytesPerSecond <= 0)
            {
                throw new InvalidDataException(path + " has no sound.");
            }
        }

        public int EnumPins(out IEnumPins ppEnum)
        {
            ppEnum = new PinEnumerator(Output);
            return 0;
        }
    }

    public class SampleGrabber : ISampleGrabber, IBaseFilter
    {
        internal readonly Pin Input, Output;
        internal ISampleGrabberCB Callback;

        public SampleGrabber()
        {
            Input = new Pin(this, PinDirection.Input);
            Output = new Pin(this, PinDirection.Output);
        }

        public int EnumPins(out IEnumPins ppEnum)
        {
            ppEnum = new PinEnumerator(Input, Output);
            return 0;
        }

        public int GetConnectedMediaType(AMMediaType pmt)
        {
            WaveSource source = (Input.Peer == null) ? null : Input.Peer.Owner as WaveSource;
            if (source == null)
            {
                return unchecked((int)0x80040209); // VFW_E_NOT_CONNECTED
            }
            // Only the format block is filled here, unlike the real grabber, which also sets the
            // major type, subtype and the other media type fields.
            pmt.formatSize = source.Format.Length;
            pmt.formatPtr = Marshal.AllocCoTaskMem(source.Format.Length);
            Marshal.Copy(source.Format, 0, pmt.formatPtr, source.Format.Length);
            return 0;
        }

        public int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback)
        {
            // WhichMethodToCallback is ignored here, and Run always calls BufferCB. In DirectShow,
            // 0 selects SampleCB and 1 selects BufferCB.
            Callback = pCallback;
            return 0;
        }
    }

    public class FilterGraph : IGraphBuilder, IMediaControl, IMediaEvent, IMediaSeeking
    {
        private readonly List<IBaseFilter> filters = new List<IBaseFilter>();
        private readonly HashSet<SampleGrabber> delivered = new HashSet<SampleGrabber>();
        private readonly Stopwatch clock = new Stopwatch();
        private long start, stop = -1;

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            filters.Add(pFilter);
            return 0;
        }

        public int AddSourceFilter(string lpcwstrFileName, string lpcwstrFilterName, out IBaseFilter ppFilter)
        {
            ppFilter = null;
            try
            {
                ppFilter = new WaveSource(lpcwstrFileName);
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException)
            {
                return unchecked((int)0x8004022F); // VFW_E_INVALID_FILE_FORMAT
            }
            return AddFilter(ppFilter, lpcwstrFilterName);
        }

        public int Connect(IPin ppinOut, IPin ppinIn)
        {
            Pin output = ppinOut as Pin, input = ppinIn as Pin;
            if (output == null || input == null || output.Direction != PinDirection.Output || input.Direction != PinDirection.Input)
            {
                return unchecked((int)0x80004005); // E_FAIL
            }
            output.Peer = input;
            input.Peer = output;
            return 0;
        }

        // The audio renderer is a device, which this stand-in does not have.
        public int Render(IPin ppinOut)
        {
            return 0;
        }

        // Hands each grabber its source's PCM bytes once, then starts the clock.
        public int Run()
        {
            foreach (IBaseFilter filter in filters)
            {
                SampleGrabber grabber = filter as SampleGrabber;
                if (grabber != null && grabber.Callback != null && grabber.Input.Peer != null && delivered.Add(grabber))
                {
                    byte[] data = ((WaveSource)grabber.Input.Peer.Owner).Data;
                    GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
                    try
                    {
                        // The whole buffer goes in one synchronous call on the caller's thread
                        // with time 0, unlike DirectShow, which delivers samples piece by piece on
                        // a streaming thread.
                        grabber.Callback.BufferCB(0, handle.AddrOfPinnedObject(), data.Length);
                    }
                    finally
                    {
                        handle.Free();
                    }
                }
            }
            clock.Start();
            return 0;
        }

        // Run has handed every grabber all of its data, so the stream is complete once it returns.
        public int WaitForCompletion(int msTimeout, out EventCode pEvCode)
        {
            pEvCode = EventCode.Complete;
            return 0;
        }

        public int Pause()
        {
            long current;
            GetCurrentPosition(out current);
            start = current;
            clock.Reset();
            return 0;
        }

        public int StopWhenReady()
        {
            return Pause();
        }

        public int GetDuration(out long pDuration)
        {
            pDuration = 0;
            foreach (IBaseFilter filter in filters)
            {
                WaveSource source = filter as WaveSource;
                if (source != null)
                {
                    pDuration = source.Data.Length * 10000000L / source.BytesPerSecond;
                }
            }
            return 0;
        }

        public int GetCurrentPosition(out long pCurrent)
        {
            long duration;
            GetDuration(out duration);
            pCurrent = Math.Min(start + clock.Elapsed.Ticks, (stop < 0) ? duration : stop);
            return 0;
        }

        public int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags)
        {
            // Only a flag exactly equal to AbsolutePositioning moves the position. Unlike
            // DirectShow, relative positioning and combined flag bits are ignored here.
            if (dwCurrentFlags == AMSeekingSeekingFlags.AbsolutePositioning)
            {
                start = pCurrent.ToInt64();
                if (clock.IsRunning)
                {
                    clock.Restart();
                }
                else
                {
                    clock.Reset();
                }
            }
            if (dwStopFlags == AMSeekingSeekingFlags.AbsolutePositioning)
            {
                stop = pStop.ToInt64();
            }
            return 0;
        }
    }
}
