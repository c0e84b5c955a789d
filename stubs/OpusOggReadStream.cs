// Stand-in for Concentus.Oggfile, which is not served here (Concentus 2.2.3 has no Ogg reader):
// reads the Ogg pages of a stream and decodes each Opus packet with the decoder it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Concentus.Oggfile
{
    public sealed class OpusOggReadStream
    {
        // 120 ms at 48 kHz, the longest frame an Opus packet holds.
        private const int MaxFrameSize = 5760;
        private readonly IOpusDecoder decoder;
        private readonly Stream stream;
        private readonly Queue<byte[]> packets = new Queue<byte[]>();
        private readonly MemoryStream partialPacket = new MemoryStream();

        public OpusOggReadStream(IOpusDecoder decoder, Stream stream)
        {
            this.decoder = decoder;
            this.stream = stream;
        }

        public bool HasNextPacket
        {
            get
            {
                while (packets.Count == 0 && ReadPage())
                {
                }
                return packets.Count > 0;
            }
        }

        /// <summary>
        /// The next packet's samples, interleaved; null for the OpusHead and OpusTags header
        /// packets and at the end of the stream.
        /// </summary>
        public short[] DecodeNextPacket()
        {
            if (!HasNextPacket)
                return null;
            byte[] packet = packets.Dequeue();
            if (IsHeader(packet, "OpusHead") || IsHeader(packet, "OpusTags"))
                return null;
            short[] pcm = new short[MaxFrameSize * decoder.NumChannels];
            int frames = decoder.Decode(packet, pcm, MaxFrameSize, false);
            return pcm.Take(frames * decoder.NumChannels).ToArray();
        }

        private static bool IsHeader(byte[] packet, string magic)
        {
            return packet.Length >= 8 && Encoding.ASCII.GetString(packet, 0, 8) == magic;
        }

        /// <summary>
        /// Reads one page and queues the packets that end in it; a packet whose last segment is
        /// 255 bytes long goes on into the next page. False at the end of the stream.
        /// </summary>
        private bool ReadPage()
        {
            byte[] header = new byte[27];
            if (!ReadFully(header))
                return false;
            if (Encoding.ASCII.GetString(header, 0, 4) != "OggS")
                throw new InvalidDataException();
            byte[] segments = new byte[header[26]];
            if (!ReadFully(segments))
                throw new EndOfStreamException();
            byte[] body = new byte[segments.Sum(size => (int)size)];
            if (!ReadFully(body))
                throw new EndOfStreamException();
            int offset = 0;
            foreach (byte size in segments)
            {
                partialPacket.Write(body, offset, size);
                offset += size;
                if (size < 255)
                {
                    packets.Enqueue(partialPacket.ToArray());
                    partialPacket.SetLength(0);
                }
            }
            return true;
        }

        private bool ReadFully(byte[] buffer)
        {
            int read = 0;
            int count;
            while (read < buffer.Length && (count = stream.Read(buffer, read, buffer.Length - read)) > 0)
                read += count;
            return read == buffer.Length;
        }
    }
}
