// Stand-in for PortAudioSharp, which is not served here: only the members the helper calls, handing
// on to PortAudio itself (Debian's libportaudio2) through P/Invoke. The stream is read blocking,
// with no callback. The structures follow PortAudio's layout on 64-bit Linux.
using System;
using System.Runtime.InteropServices;

namespace PortAudioSharp
{
    public enum SampleFormat : ulong
    {
        Float32 = 0x1
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct StreamParameters
    {
        public int device;
        public int channelCount;
        public SampleFormat sampleFormat;
        public double suggestedLatency;
        public IntPtr hostApiSpecificStreamInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DeviceInfo
    {
        public int structVersion;
        [MarshalAs(UnmanagedType.LPUTF8Str)] public string name;
        public int hostApi;
        public int maxInputChannels;
        public int maxOutputChannels;
        public double defaultLowInputLatency;
        public double defaultLowOutputLatency;
        public double defaultHighInputLatency;
        public double defaultHighOutputLatency;
        public double defaultSampleRate;
    }

    public static class PortAudio
    {
        internal const string Library = "libportaudio.so.2";

        [DllImport(Library)] private static extern int Pa_Initialize();
        [DllImport(Library)] private static extern int Pa_GetDeviceCount();
        [DllImport(Library)] private static extern IntPtr Pa_GetDeviceInfo(int device);
        [DllImport(Library)] private static extern IntPtr Pa_GetErrorText(int error);

        public static void Initialize()
        {
            Check(Pa_Initialize());
        }

        /// <summary>
        /// PortAudio's count, negative when it is not initialized.
        /// </summary>
        public static int DeviceCount => Pa_GetDeviceCount();

        /// <summary>
        /// An empty DeviceInfo for an index that names no device.
        /// </summary>
        public static DeviceInfo GetDeviceInfo(int device)
        {
            IntPtr info = Pa_GetDeviceInfo(device);
            return info == IntPtr.Zero ? default : Marshal.PtrToStructure<DeviceInfo>(info);
        }

        internal static void Check(int error)
        {
            if (error < 0)
                throw new InvalidOperationException(Marshal.PtrToStringUTF8(Pa_GetErrorText(error)));
        }
    }

    /// <summary>
    /// An input stream of 32-bit float samples.
    /// </summary>
    public sealed class Stream : IDisposable
    {
        private const int InputOverflowed = -9981;
        private IntPtr handle;

        [DllImport(PortAudio.Library)] private static extern int Pa_OpenStream(out IntPtr stream, ref StreamParameters input, IntPtr output, double sampleRate, nuint framesPerBuffer, nuint flags, IntPtr callback, IntPtr userData);
        [DllImport(PortAudio.Library)] private static extern int Pa_StartStream(IntPtr stream);
        [DllImport(PortAudio.Library)] private static extern int Pa_ReadStream(IntPtr stream, float[] buffer, nuint frames);
        [DllImport(PortAudio.Library)] private static extern int Pa_CloseStream(IntPtr stream);

        public Stream(StreamParameters inParams, double sampleRate, uint framesPerBuffer)
        {
            PortAudio.Check(Pa_OpenStream(out handle, ref inParams, IntPtr.Zero, sampleRate, framesPerBuffer, 0, IntPtr.Zero, IntPtr.Zero));
        }

        public void Start()
        {
            PortAudio.Check(Pa_StartStream(handle));
        }

        /// <summary>
        /// Blocks until the buffer is full, one sample a frame. Samples lost to an overflow before
        /// the read are not an error: the buffer still holds the newest ones.
        /// </summary>
        public void Read(float[] buffer)
        {
            int error = Pa_ReadStream(handle, buffer, (nuint)buffer.Length);
            if (error != InputOverflowed)
                PortAudio.Check(error);
        }

        public void Dispose()
        {
            if (handle != IntPtr.Zero)
                Pa_CloseStream(handle);
            handle = IntPtr.Zero;
        }
    }
}
