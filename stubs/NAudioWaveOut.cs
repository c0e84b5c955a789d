// Stand-in for NAudio's WaveOut class, which is in NAudio.WinForms (not served here): only the two
// static members the helper calls, handing on to NAudio.WinMM's calls into Windows' winmm.
using System;
using System.Runtime.InteropServices;

namespace NAudio.Wave
{
    public static class WaveOut
    {
        public static int DeviceCount => WaveInterop.waveOutGetNumDevs();

        public static WaveOutCapabilities GetCapabilities(int device)
        {
            WaveOutCapabilities caps = new WaveOutCapabilities();
            MmException.Try(WaveInterop.waveOutGetDevCaps((IntPtr)device, out caps, Marshal.SizeOf(caps)), nameof(WaveInterop.waveOutGetDevCaps));
            return caps;
        }
    }
}
