/*
 * Reads and writes strings over a stream as frames: a 4-byte length followed by that many UTF-8
 * bytes, with the length in BitConverter's machine byte order. For example, "hi" travels as the
 * length 2 in four bytes and then the two bytes of the text.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections.Generic;

namespace TeldaVik.BrowserExtension
{
    public class LenPrefixedString
    {
        private Stream _pipe;
        private UTF8Encoding streamEncoding;

        public LenPrefixedString(Stream ioStream)
        {
            _pipe = ioStream;
            streamEncoding = new UTF8Encoding();
        }


        /// <summary>
        /// A len of -1 means the prefix is still in the stream and is read first; any other value
        /// means the caller has already consumed it. A negative length other than -1 makes the
        /// array allocation throw.
        /// </summary>
        public string ReadString(int len = -1)
        {
            byte[] bytes;
            if (len == -1)
            {
                //---------------- LENGTH --------------------
                byte[] bytesLen = new byte[4];
                readAll(bytesLen, 0, bytesLen.Length);
                len = BitConverter.ToInt32(bytesLen, 0);
            }
            //---------------- VALUE --------------------
            bytes = new byte[len];
            readAll(bytes, 0, len);
            return streamEncoding.GetString(bytes);
        }

        // A pipe may hand a message over in several chunks: read until count bytes came or the
        // stream ended.
        private void readAll(byte[] buffer, int offset, int count)
        {
            // If the stream ends early, the rest of the buffer stays zero and those bytes decode
            // as NUL characters.
            int read = 0, n;
            while (read < count && (n = _pipe.Read(buffer, offset + read, count - read)) > 0)
                read += n;
        }


        // returns string and raw buffer in array including length prefix
        public string ReadString(out byte[] rawBufferCopy, int len = -1)
        {
            string data = "";
            byte[] bytesLen = new byte[4];
            if (len == -1)
            {
                //---------------- LENGTH --------------------
                readAll(bytesLen, 0, bytesLen.Length);
                len = BitConverter.ToInt32(bytesLen, 0);
            }
            else
            {

                //---------------- create bytes len copy --------------------
                BitConverter.GetBytes(len).CopyTo(bytesLen, 0);
            }
            // A length of 0 or below yields an empty string and a zeroed four-byte copy, even when
            // the prefix that was read held a negative value.
            if (len > 0)
            {
                //---------------- VALUE --------------------
                byte[] bytesValue = new byte[len];
                readAll(bytesValue, 0, len);

                // copy to raw stream buffer
                rawBufferCopy = new byte[len + 4];
                bytesLen.CopyTo(rawBufferCopy, 0);
                bytesValue.CopyTo(rawBufferCopy, 4);

                data = streamEncoding.GetString(bytesValue);
            }
            else
            {
                // create 0 length copy
                rawBufferCopy = new byte[4];
                rawBufferCopy[0] = 0;
                rawBufferCopy[1] = 0;
                rawBufferCopy[2] = 0;
                rawBufferCopy[3] = 0;
                data = "";
            }
            return data;
        }

        /// <summary>
        /// Returns the byte count of the frame, len + 4 (6 for "hi"), or 0 when the asynchronous
        /// path throws. A null string throws before the try.
        /// </summary>
        public int WriteString(string outString, bool async = true)
        {
            byte[] outBuffer = streamEncoding.GetBytes(outString);
            int len = outBuffer.Length;

            try
            {
                // The asynchronous path issues the prefix and the body as two writes and waits for
                // each before going on, so the two never overlap.
                if (async) // ASYNC IMPLEMENTATION 
                {
                    ManualResetEvent eventDone;
                    eventDone = new ManualResetEvent(false);

                    // EndWrite runs here, not in the callback, so a broken pipe ends in the catch below.
                    IAsyncResult arLen = _pipe.BeginWrite(BitConverter.GetBytes(len), 0, 4, new AsyncCallback(ar => ((ManualResetEvent)ar.AsyncState).Set()), eventDone);
                    eventDone.WaitOne();
                    _pipe.EndWrite(arLen);

                    ManualResetEvent eventDone2;
                    eventDone2 = new ManualResetEvent(false);

                    IAsyncResult arValue = _pipe.BeginWrite(outBuffer, 0, len, new AsyncCallback(ar => ((ManualResetEvent)ar.AsyncState).Set()), eventDone2);
                    eventDone2.WaitOne();
                    _pipe.EndWrite(arValue);
                }
                else // SYNC IMPLEMENTATION
                {
                    // The synchronous path joins prefix and body into one buffer and writes them
                    // in a single call. Its own catch swallows write errors, so it still returns
                    // len + 4.
                    byte[] bytesMessage = new byte[outBuffer.Length + 4];
                    BitConverter.GetBytes(len).CopyTo(bytesMessage, 0);
                    outBuffer.CopyTo(bytesMessage, 4);

                    try
                    {
                        _pipe.Write(bytesMessage, 0, bytesMessage.Length);
                    }
                    catch (Exception)
                    {
                    }
                }

                return outBuffer.Length + 4;
            }
            catch (Exception)
            {
              return 0;
            }

        }
    }
}
