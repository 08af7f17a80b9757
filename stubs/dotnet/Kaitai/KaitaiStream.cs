// Stand-in for the Kaitai Struct runtime's KaitaiStream (no registry here serves it): only the
// members that TeldaVik.Filtering.DnsParsing calls, reading big-endian values from a byte buffer.
using System.IO;

namespace Kaitai
{
    public class KaitaiStream
    {
        private readonly byte[] _data;
        private long _pos;

        public KaitaiStream(byte[] data)
        {
            _data = data;
        }

        public KaitaiStream(string fileName) : this(File.ReadAllBytes(fileName))
        {
        }

        public long Pos { get { return _pos; } }

        public void Seek(long position)
        {
            _pos = position;
        }

        /// <summary>
        /// Reading past the end throws EndOfStreamException.
        /// </summary>
        public byte[] ReadBytes(long count)
        {
            if (count < 0 || _pos + count > _data.Length)
            {
                throw new EndOfStreamException(string.Format("requested {0} bytes at {1}, {2} available", count, _pos, _data.Length - _pos));
            }
            byte[] res = new byte[count];
            System.Array.Copy(_data, _pos, res, 0, count);
            _pos += count;
            return res;
        }

        public byte ReadU1()
        {
            return ReadBytes(1)[0];
        }

        public ushort ReadU2be()
        {
            byte[] b = ReadBytes(2);
            return (ushort)((b[0] << 8) | b[1]);
        }
    }
}
