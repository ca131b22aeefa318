// Stand-in for the game's server (the real one is not here): the asset bundle it offers, LZMA-packed as the client reads it.
using System;
using System.IO;
using System.Text;
using SharpCompress.Compressors.LZMA;

namespace GameServer
{
    public static class AssetBundleFile
    {
        /// <summary>The bundle's bytes (a small stand-in for a Unity asset bundle).</summary>
        public static readonly byte[] Content = Encoding.ASCII.GetBytes("ResourceBundle stand-in: the game's downloadable assets.");

        /// <summary>The file the client downloads: 5 LZMA property bytes, the unpacked length (8 bytes), the LZMA stream.</summary>
        public static byte[] Pack(byte[] content)
        {
            MemoryStream packed = new MemoryStream();
            byte[] properties;
            using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(), false, packed))
            {
                lzma.Write(content, 0, content.Length);
                properties = lzma.Properties;
            }
            MemoryStream file = new MemoryStream();
            file.Write(properties, 0, 5);
            file.Write(BitConverter.GetBytes((long)content.Length), 0, 8);
            byte[] stream = packed.ToArray();
            file.Write(stream, 0, stream.Length);
            return file.ToArray();
        }
    }
}
