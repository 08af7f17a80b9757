using System.IO;
using TeldaVik.BrowserExtension;
using Xunit;

namespace DorneVex.Tests
{
    public class FramingTests
    {
        [Fact]
        public void LengthPrefixedStringsReadBackAsWritten()
        {
            var pipe = new MemoryStream();
            var framing = new LenPrefixedString(pipe);
            framing.WriteString("{\"type\":\"HELO\",\"browser\":\"chrome\"}", false);
            framing.WriteString("", false);

            pipe.Position = 0;
            Assert.Equal("{\"type\":\"HELO\",\"browser\":\"chrome\"}", framing.ReadString(out byte[] raw));
            Assert.Equal(raw.Length - 4, System.BitConverter.ToInt32(raw, 0));
            Assert.Equal("", framing.ReadString(out raw));
            Assert.Equal(new byte[4], raw);
        }
    }
}
