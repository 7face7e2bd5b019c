// Stand-in for DirectShowLib's interfaces, types and helpers: only the members FaceAndLips calls.
using System;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    public enum PinDirection
    {
        Input,
        Output
    }

    public enum AMSeekingSeekingFlags
    {
        NoPositioning = 0,
        AbsolutePositioning = 1
    }

    public interface IPin
    {
        int QueryDirection(out PinDirection pPinDir);
    }

    public interface IEnumPins
    {
        int Next(int cPins, IPin[] ppPins, IntPtr pcFetched);
    }

    public interface IBaseFilter
    {
        int EnumPins(out IEnumPins ppEnum);
    }

    public interface IGraphBuilder
    {
        int AddFilter(IBaseFilter pFilter, string pName);
        int AddSourceFilter(string lpcwstrFileName, string lpcwstrFilterName, out IBaseFilter ppFilter);
        int Connect(IPin ppinOut, IPin ppinIn);
        int Render(IPin ppinOut);
    }

    public interface IMediaControl
    {
        int Run();
        int Pause();
        int StopWhenReady();
    }

    public enum EventCode
    {
        Complete = 1
    }

    public interface IMediaEvent
    {
        int WaitForCompletion(int msTimeout, out EventCode pEvCode);
    }

    public interface IMediaSeeking
    {
        int GetDuration(out long pDuration);
        int GetCurrentPosition(out long pCurrent);
        int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags);
    }

    public interface IVideoWindow
    {
    }

    public interface IMediaSample
    {
    }

    public interface ISampleGrabberCB
    {
        int SampleCB(double SampleTime, IMediaSample pSample);
        int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
    }

    public interface ISampleGrabber
    {
        int GetConnectedMediaType(AMMediaType pmt);
        int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback);
    }

    public class AMMediaType
    {
        public int formatSize;
        public IntPtr formatPtr;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public class WaveFormatEx
    {
        public short wFormatTag;
        public short nChannels;
        public int nSamplesPerSec;
        public int nAvgBytesPerSec;
        public short nBlockAlign;
        public short wBitsPerSample;
        public short cbSize;
    }

    public class DsLong
    {
        private readonly long value;

        public DsLong(long value)
        {
            this.value = value;
        }

        public long ToInt64()
        {
            return value;
        }
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            // Any negative code gives a COMException whose message holds only the hex code.
            // DirectShowLib throws with DirectShow's error text instead.
            if (hr < 0)
            {
                throw new COMException("DirectShow error 0x" + hr.ToString("X8"), hr);
            }
        }
    }
}
