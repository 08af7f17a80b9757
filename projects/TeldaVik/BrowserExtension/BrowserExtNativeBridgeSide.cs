/*
 * Connects as a client to a local named pipe and exchanges length-prefixed messages with the
 * server on the other end. postMessage queues outgoing messages, and a background send thread
 * polls that queue and writes them out. ThreadMethod reads incoming data: it issues a 4-byte
 * length read and then blocks until readCallback has chained the payload reads, handed the frame
 * on through invokeReceivedData and set the frame's eventDone. Both threads and the callback share
 * the pipe object _clientPipeToBridge, which is replaced on each reconnect.
 */
using System;
using System.Threading;
using System.IO.Pipes;
using System.Security.Principal;

using TeldaVik.Utils.Logging;

namespace TeldaVik.BrowserExtension
{
    public class BrowserExtNativeBridgeSide : BrowserExtBase
    {
        /// <summary>
        /// Background thread created by Start that drains _queueSend; it ends once
        /// sendThreadRunning turns false.
        /// </summary>
        private Thread _worker_thread_send;
        /// <summary>
        /// Keeps the ThreadMethod loop reconnecting after a dropped connection or an exception.
        /// </summary>
        private bool _stay_connected = true;
        public bool sendThreadRunning { get; set; } = true;

        internal BrowserExtNativeBridgeSide(String serviceName) : base(serviceName) { }

        /// <summary>
        /// Only queues the message under the queue lock, so the call returns without waiting for
        /// the pipe; ThreadMethodSend writes it once the pipe is connected.
        /// </summary>
        public override void postMessage(Message msg)
        {
            logger?.Info("Send to bridge " + msg.Cmd);
            lock (_queueSend) _queueSend.Enqueue(msg);
        }

        public override void Start()
        {
            base.Start();
            // Set back to true before the new thread starts, because the loop would exit at once
            // if an earlier stop had left it false.
            sendThreadRunning = true;
            _worker_thread_send = new Thread(ThreadMethodSend);
            // A background thread does not keep the process alive once the foreground threads have
            // ended.
            _worker_thread_send.IsBackground = true;
            _worker_thread_send.Start();
        }


        protected void ThreadMethodSend()
        {
            logger?.Info("Enter ThreadMethodSend for BridgeSide ... " + _serviceName);
            // Polls every 500 ms and, when connected, drains the whole queue with 10 ms between
            // messages. Messages queued while disconnected stay in the queue and go out after the
            // next connection.
            while (sendThreadRunning)
            {
                if (_queueSend.Count > 0)
                {
                    if (IsConnected)
                    {
                        while (_queueSend.Count > 0)
                        {
                            Message msg;
                            lock (_queueSend) msg = _queueSend.Dequeue();
                            logger?.Info($"_queueSend bridge send data : { msg.Cmd }");
                            logger?.Info("--> " + msg.Data);
                            SendMessage(_clientPipeToBridge, msg);
                            Thread.Sleep(10);
                        }
                    }
                    else logger?.Info("Got data in _queueSend BridgeSide but not yet connected");
                }
                Thread.Sleep(500);
            }
            logger?.Info("Leave ThreadMethodSend for BridgeSide ... " + _serviceName);
        }

        protected override void ThreadMethod()
        {
            logger?.Info("Enter ThreadMethod for BridgeSide ... " + _serviceName);
            while (_stay_connected)
            {
                try
                {
                    // Each pass discards the previous pipe, so a reconnect after a failure starts
                    // with a fresh client stream.
                    _clientPipeToBridge?.Dispose();
                    _clientPipeToBridge = new NamedPipeClientStream(".", _serviceName,
                                             PipeDirection.InOut, PipeOptions.Asynchronous,
                                             TokenImpersonationLevel.None);

                    logger?.Info("Connecting to server ... " + _serviceName);

                    try
                    {
                        // Connect without a timeout waits until the server end of the pipe on this
                        // machine (".") is available. A failure is logged and rethrown to the
                        // outer catch, which pauses 500 ms and then tries again.
                        _clientPipeToBridge.Connect();
                    }
                    catch (Exception connectException)
                    {
                        logger?.Critcal("while connecting", connectException);
                        throw;
                    }

                    logger?.Info("After Connected ! " + _clientPipeToBridge.IsConnected.ToString());

                    IsConnected = true;
                    _host_runing = true;

                    IAsyncResult bufferAsyncResult = null;
                    VariableLengthPayloadMessage varLenMsg = null;
                    while (_host_runing && IsConnected)
                    {
                        // After the callback closes the pipe on a zero-byte read, this check ends
                        // the inner loop, raises the disconnect event and lets the outer loop
                        // reconnect.
                        if (!_clientPipeToBridge.IsConnected) { IsConnected = false; invokePipeDisconnected(); }

                        if (bufferAsyncResult == null)
                        {

                            #region LENGTH READING ASYNC CLIENT
                            varLenMsg = new VariableLengthPayloadMessage();


                            // issue read command ------------------------------->
                            bufferAsyncResult = _clientPipeToBridge.BeginRead(
                                varLenMsg.bufferLength,
                                0,
                                4,
                                this.readCallback,
                                varLenMsg
                                );

                            // eventDone is set only when readCallback has handled the whole frame,
                            // a zero length or a disconnect. This thread therefore stays blocked
                            // through the length read and every payload read chained from it.
                            varLenMsg.eventDone.WaitOne();

                            #endregion LENGTH READING ASYNC CLIENT
                        }
                        else if (bufferAsyncResult.IsCompleted)
                        {
                            // after length completed now get our next read command below
                            bufferAsyncResult = null;
                            // Clearing both makes the next pass issue a fresh length read for the
                            // next frame.
                            varLenMsg = null;
                        }

                        #region PAYLOAD READING ASYNC CLIENT

                        if (bufferAsyncResult != null)
                        {
                            if (bufferAsyncResult.IsCompleted)
                            {
                                if (varLenMsg != null)
                                {
                                    // The callback has already set this event, so the wait returns
                                    // at once and only drops the finished frame.
                                    varLenMsg.eventDone.WaitOne();
                                    varLenMsg = null;
                                }
                            }
                            else
                            {
                                // wait for next data from that pipe server
                                bufferAsyncResult.AsyncWaitHandle.WaitOne();
                                if (!_clientPipeToBridge.IsConnected) _pipe_connected = false;
                            }
                        }
                        #endregion PAYLOAD READING ASYNC CLIENT

                    }
                }
                catch (Exception ex)
                {
                    // Any failure, a connect error included, restarts the outer loop after 500 ms.
                    logger?.Critcal($"exception in client thread { ex.Message} ({ex.Source})");
                    logger?.Critcal($"exception { ex.StackTrace}");
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Runs after each completed read of one frame and reissues itself with the same
        /// VariableLengthPayloadMessage as state, so one object carries the frame from the length
        /// read to the full payload. Example: with prefix 5 and a first payload read of 3 bytes,
        /// confirmPayloadRead(3) returns false and a second read starts at offset 3 for 2 bytes,
        /// after which the frame is ready.
        /// </summary>
        private void readCallback(IAsyncResult iar)
        {
            int numBytesRead;
            try { numBytesRead = _clientPipeToBridge.EndRead(iar); }
            catch (System.IO.IOException) { numBytesRead = 0; } // reset by a program that ended with frames unread
            VariableLengthPayloadMessage varLenMsg = (VariableLengthPayloadMessage)iar.AsyncState;
            //------------ DISCONNECT ---------------------
            if(numBytesRead == 0)
            {
              // Zero bytes means the server closed the pipe. Closing this end makes ThreadMethod
              // see the pipe as disconnected once its wait is released.
              _clientPipeToBridge?.Close();
              varLenMsg.eventDone.Set();
              return;
            }

            //---- initial read of up to 4 byte gives us the length of packet to read 
            if (!varLenMsg.NeedsPayloadNow)
            {
                // A length of 0 or less returns false: the frame has no payload, and the waiting
                // thread is released without any message being passed on.
                if (varLenMsg.AdoptPayloadBuffer())
                {
                    // issue read for data
                    _clientPipeToBridge.BeginRead(
                                      varLenMsg.bufferPayload,
                                      0,
                                      varLenMsg.lenPayload,
                                      this.readCallback,
                                      varLenMsg
                                      );
                    // we can ignore this run since we have reason to believe our buffer reading will be called again 
                    return;
                }
                else
                {
                    // ignore size 0 and get out back and repeat read of more lengths
                    varLenMsg.eventDone.Set();
                }

            }
            else // completed message 
            {
                if (!varLenMsg.confirmPayloadRead(numBytesRead))
                {
                    // the rest of the payload comes with a further read
                    _clientPipeToBridge.BeginRead(varLenMsg.bufferPayload, varLenMsg.lenPayloadRead, varLenMsg.lenPayload - varLenMsg.lenPayloadRead, this.readCallback, varLenMsg);
                    return;
                }

                // rawBuffer rebuilds the 4 prefix bytes followed by the payload, so receivers get
                // the frame exactly as it was read.
                string dataString = varLenMsg.dataString;
                byte[] rawBuffer = varLenMsg.rawBuffer;

                parseAndProcessMessage(dataString, rawBuffer);

                // signal end of wait
                varLenMsg.eventDone.Set();
            }
        }

        /// <summary>
        /// Passes the decoded text and the prefixed raw frame to the base class's received-data
        /// event, together with the pipe they came from.
        /// </summary>
        private void parseAndProcessMessage(string dataString, byte[] rawBuffer)
        {
            invokeReceivedData(_clientPipeToBridge, dataString, rawBuffer);
        }

    }
}
