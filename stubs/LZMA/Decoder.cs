// Stand-in for the 7-Zip SDK's LZMA decoder: the work is handed to the SharpCompress package.
using System.IO;

namespace SevenZip
{
    public interface ICodeProgress
    {
        void SetProgress(long inSize, long outSize);
    }
}

namespace SevenZip.Compression.LZMA
{
    public class Decoder
    {
        private byte[] m_properties;

        public void SetDecoderProperties(byte[] properties)
        {
            m_properties = (byte[])properties.Clone();
        }

        // As the SDK's decoder, it reads until outSize bytes are out: inSize is no bound (callers pass the whole file's length).
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            using (SharpCompress.Compressors.LZMA.LzmaStream lzma = new SharpCompress.Compressors.LZMA.LzmaStream(m_properties, inStream, -1, outSize))
                lzma.CopyTo(outStream);
        }
    }
}
