using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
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

        [Fact]
        public void StringOfAGivenLengthReadsBackAsWritten()
        {
            var framing = new LenPrefixedString(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("{\"cmd\":\"HELO\"}")));
            Assert.Equal("{\"cmd\":\"HELO\"}", framing.ReadString(14));
        }

        // A pipe hands a message larger than its buffer over in several reads.
        [Fact]
        public void MessageLargerThanThePipeBufferReadsBackWhole()
        {
            using (var writer = new AnonymousPipeServerStream(PipeDirection.Out))
            using (var reader = new AnonymousPipeClientStream(PipeDirection.In, writer.ClientSafePipeHandle))
            {
                string message = new string('a', 200000);
                Task write = Task.Run(() => new LenPrefixedString(writer).WriteString(message, false));
                Assert.Equal(message, new LenPrefixedString(reader).ReadString(out byte[] raw));
                write.Wait();
            }
        }

        [Fact]
        public void AsyncWriteToAPipeWhoseReaderIsGoneReturnsNothingWritten()
        {
            var writer = new AnonymousPipeServerStream(PipeDirection.Out);
            writer.DisposeLocalCopyOfClientHandle();
            Task<int> write = Task.Run(() => new LenPrefixedString(writer).WriteString("{\"cmd\":\"token\"}"));
            Assert.True(write.Wait(5000), "the write did not return");
            Assert.Equal(0, write.Result);
        }

        [Fact]
        public void TextThatIsNotJsonParsesAsARawMessage()
        {
            byte[] text = System.Text.Encoding.UTF8.GetBytes("not json");
            Message msg = MessageFactory.Parse(text);
            Assert.Equal(MessageType.Raw, msg.messageType);
            Assert.Equal(text, msg.rawData);
        }

        [Fact]
        public void JsonWithACmdNotHandledParsesAsARawMessage()
        {
            Assert.Equal(MessageType.Raw, MessageFactory.Parse(System.Text.Encoding.UTF8.GetBytes("{\"cmd\":\"bookmark\",\"data\":{}}")).messageType);
        }
    }
}
