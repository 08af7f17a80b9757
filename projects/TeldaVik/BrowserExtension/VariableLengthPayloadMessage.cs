/*
 * Holds the buffers and progress of one length-prefixed frame while asynchronous reads fill it,
 * moving from waiting for the 4-byte length, to waiting for the payload, to ready. The reader
 * fills bufferLength, calls AdoptPayloadBuffer, then reports each payload read to
 * confirmPayloadRead. eventDone lets another thread wait until the reader signals the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace TeldaVik.BrowserExtension
{
    public class VariableLengthPayloadMessage
    {
        protected enum FlowStatus
        {
            created = 0,
            waiting_for_length = 1,
            waiting_for_payload = 2,
            ready = 3
        }

        public bool NeedsPayloadNow { get; private set; }

        protected FlowStatus flowState { get; private set; }

     
        private byte[] _lengthBuffer;

        public byte[] bufferLength
        {
            get
            {
                // Reading this property arms the length phase; AdoptPayloadBuffer works only after
                // it.
                flowState = FlowStatus.waiting_for_length;
                return _lengthBuffer; }
        }

        private int _payloadLength;
        private byte[] _payloadBuffer;
        public ManualResetEvent eventDone;

        public byte[] bufferPayload
        {
            get
            {
              if (flowState == FlowStatus.waiting_for_payload)
                return _payloadBuffer;
              // The buffer is refused outside the payload phase, including after the frame is
              // ready.
              throw new Exception("AdoptPayloadBuffer was not called");
            }
        }

        public int lenPayload{
            get
            {
                return _payloadLength;

            }
        }

        // payload bytes read so far; a long payload comes in several reads
        public int lenPayloadRead { get; private set; }


        public bool AdoptPayloadBuffer()
        {
            if (flowState == FlowStatus.waiting_for_length)
            {
                // For prefix bytes 16,0,0,0 on a little-endian machine the length is 16 and a
                // 16-byte buffer is created; 0 or a negative value returns false and keeps the
                // length phase.
                _payloadLength = BitConverter.ToInt32(_lengthBuffer, 0);
                if (_payloadLength > 0)
                {
                    _payloadBuffer = new byte[_payloadLength];
                    flowState = FlowStatus.waiting_for_payload;
                    NeedsPayloadNow = true;
                    return true;
                }

            }
            return false;
        }

        public bool confirmPayloadRead(int lenRead)
        {
            lenPayloadRead += lenRead;
            // Reads are summed, e.g. 3 then 2 for a 5-byte payload; only an exact match marks the
            // frame ready.
            if (lenPayloadRead == _payloadBuffer.Length)
            {
                flowState = FlowStatus.ready;
                return true;
            }

            return false;

        }

        public string dataString
        {
            get
            {
                if (flowState == FlowStatus.ready)
                    return new System.Text.UTF8Encoding().GetString(_payloadBuffer);
                else return "";
            }
        }

        public byte[]  rawBuffer
        {
           get
             {
                // Before AdoptPayloadBuffer has created the payload buffer, it is null and this
                // throws.
                byte[] combinedBuffer = new byte[4 + _payloadBuffer.Length];
                _lengthBuffer.CopyTo(combinedBuffer, 0);
                _payloadBuffer.CopyTo(combinedBuffer, 4);
                return combinedBuffer;
             }   
        }


        public VariableLengthPayloadMessage()
        {
            eventDone = new ManualResetEvent(false);
            _lengthBuffer = new byte[4];
            _payloadBuffer = null;
            _payloadLength = 0;
        }
    }
}
