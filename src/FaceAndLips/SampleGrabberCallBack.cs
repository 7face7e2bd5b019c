/*
 * Collects sample data from a DirectShow sample grabber into one preallocated array: each BufferCB
 * call appends at the current position, while SampleCB only releases the sample it is given.
 */
using System;
using System.Runtime.InteropServices;
using DirectShowLib;

namespace FaceAndLips
{
    internal sealed class SampleGrabberCallBack : ISampleGrabberCB
    {
        public byte[] buffer;
        private int position;

        public SampleGrabberCallBack(long length)
        {
            buffer = new byte[length];
            position = 0;
        }

        public int SampleCB(double SampleTime, IMediaSample pSample)
        {
            Marshal.ReleaseComObject(pSample);
            return 0;
        }

        public int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            // Clamps the copy to the space left: with 100 bytes, position 90 and a 20-byte buffer
            // only 10 bytes are copied; once full, later calls copy nothing.
            if (position + BufferLen > buffer.Length)
            {
                BufferLen = buffer.Length - position;
            }
            Marshal.Copy(pBuffer, buffer, position, BufferLen);
            position += BufferLen;
            return 0;
        }
    }
}
