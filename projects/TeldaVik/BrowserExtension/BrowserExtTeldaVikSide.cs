/*
 * Runs the service end of a named pipe to the GUI process. A worker thread creates a
 * single-instance server pipe and waits for a client. It then reads length-prefixed messages one
 * at a time and rebuilds the pipe whenever the client goes away. A second thread drains the send
 * queue that postMessage fills, but only while the pipe is connected. HELO, heartbeat and
 * age-acknowledgement messages are handed to the parent BrowserExtensionService, which owns
 * heartbeat timing and raises connection-status events. Start must run first, because the base
 * Start creates the queues that both threads use.
 */
using TeldaVik.Utils.Logging;
using System;
using System.IO.Pipes;
using System.Threading;
using System.Security.Principal;

// this class is for the comm-part between TeldaVik (GUI-Process) and the Backround Service.
namespace TeldaVik.BrowserExtension
{
    /// <summary>
    /// helper classes for processing commands to browsers coming from Teldavik 
    /// </summary>
    public class BrowserExtTeldaVikSide : BrowserExtBase
    { // class to communicate with teldaVik.exe - main process that was started from the user
        /// <summary>
        /// Owner that receives heartbeat state, acknowledgements and connection-status changes; set
        /// once by the constructor and dereferenced by the message handlers without a null check.
        /// </summary>
        BrowserExtensionService _parentService;

        internal BrowserExtTeldaVikSide(BrowserExtensionService service, string serviceName) : base(serviceName)
        {
            _parentService = service;
        }

        /// <summary>
        /// Queue&lt;T&gt; is not thread-safe, so this Enqueue and the send thread's Dequeue lock the
        /// queue. It throws if called before Start has created the queue.
        /// </summary>
        public override void postMessage(Message msg)
        {
            lock (_queueSend) _queueSend.Enqueue(msg);
        }
        /// <summary>
        /// Set by readCallback when a read returns zero bytes or fails; the worker loop checks it
        /// after each wait and leaves the read loop so the pipe is recreated.
        /// </summary>
        private bool _pipe_broken = false;
        /// <summary>
        /// While true, ThreadMethod keeps building a new server pipe after every disconnect or
        /// exception.
        /// </summary>
        private bool _reconnect = true;

        /// <summary>
        /// Polled by ThreadMethodSend once per 500 ms cycle; setting it false ends the send thread
        /// after its current cycle, and Start sets it back to true.
        /// </summary>
        public bool sendThreadRunning { get; set; } = true;
        private Thread _worker_thread_send { get; set; }
        override public void Start()
        {
            // base.Start creates both queues and starts the reading worker thread; it has to come
            // before the send thread, which reads _queueSend from its first cycle.
            base.Start();

            sendThreadRunning = true;
            _worker_thread_send = new Thread(ThreadMethodSend);
            _worker_thread_send.IsBackground = true;
            _worker_thread_send.Start();

        }
        /// <summary>
        /// Polls every 500 ms. Queued messages wait while no client is connected, then are drained
        /// in order, each written synchronously (async false) with a 10 ms pause between writes. An
        /// exception while sending one message is logged and the loop moves on to the next one, so
        /// that message is already dequeued and lost.
        /// </summary>
        protected void ThreadMethodSend()
        {
            logger?.Info("Enter ThreadMethodSend for TeldaVikSide ... " + this._serviceName);
            while (sendThreadRunning)
            {
                if (_queueSend.Count > 0)
                {
                    if (this.IsConnected)
                    {


                        while (_queueSend.Count > 0)
                        {
                            try
                            {
                                Message msg;
                                // Dequeues under the same lock postMessage uses, so a concurrent
                                // Enqueue cannot corrupt the queue.
                                lock (_queueSend) msg = _queueSend.Dequeue();
                                logger?.Info("_queueSend teldavik send data : " + msg.Cmd);
                                logger?.Info("--> " + msg.Data);
                                // SendMessage writes nothing if the pipe is null or no longer
                                // connected; the dequeued message is not put back.
                                SendMessage(_serverPipeToTeldaVik, msg, false);
                                Thread.Sleep(10);
                            }
                            catch (Exception ex)
                            {
                                logger?.Critcal("in sendThread jp", ex);
                            }
                        }
                    }
                    else
                    {
                        logger?.Info("Got data in _queueSend TeldaVikSide but not yet connected");
                    }

                }
                Thread.Sleep(500);
            }
            logger?.Info("Leave ThreadMethodSend for TeldaVikSide ... " + this._serviceName);
        }

        /// <summary>
        /// Each pass of the outer loop disposes the previous pipe and creates a fresh server
        /// instance, so a reconnecting client finds a listening pipe. Inside, one message is
        /// handled per cycle. A 4-byte length read is started with readCallback, which chains the
        /// payload reads, processes the message and finally signals varLen.eventDone. The worker
        /// blocks on that event, so at most one read is outstanding.
        /// </summary>
        override protected void ThreadMethod()
        {
            logger?.Info("Enter ThreadMethod for TeldaVikSide ... " + this._serviceName);
            while (_reconnect)
            {
                _serverPipeToTeldaVik?.Dispose();
                // One server instance (maxServerInstances), byte stream, asynchronous I/O so
                // BeginRead works, and initial buffers of 16384 bytes in and 262144 bytes out.
                _serverPipeToTeldaVik =
                new NamedPipeServerStream(
                                _serviceName,
                                    PipeDirection.InOut,
                                    maxServerInstances,
                                    PipeTransmissionMode.Byte,
                                    PipeOptions.Asynchronous,
                                        1024 * 16, // just initial buffers
                                        1024 * 256
                                    );


                try
                {
                    // Flags are reset for the new pipe before waiting, so a break recorded on the
                    // previous connection does not end the new read loop at once.
                    _pipe_connected = false;
                    _host_runing = true;
                    _pipe_broken = false;
                    // server have to wait for connection - client is fired first in any case
                    try
                    {
                        var connectedEvent = new System.Threading.AutoResetEvent(false);

                        // The callback completes the wait and signals the event; the worker thread
                        // blocks on WaitOne, with no timeout, until a client connects.
                        _serverPipeToTeldaVik.BeginWaitForConnection(
                            (st) =>
                            {
                                _serverPipeToTeldaVik.EndWaitForConnection(st);
                                connectedEvent.Set();
                            }
                        , null);

                        connectedEvent.WaitOne();

                        _pipe_connected = true;
                        // IsConnected lets the send thread start draining queued messages,
                        // including a token that HandleHelo posts.
                        this.IsConnected = true;

                        // Read Data as LenPrefixedString
                        IAsyncResult iarLenPrefixedString = null;
                        VariableLengthPayloadMessage varLen = null;
                        while (_host_runing && _pipe_connected)
                        {
                            if (iarLenPrefixedString == null)
                            {
                                // No read is outstanding, so fresh state is allocated and exactly
                                // 4 bytes of length prefix are read into bufferLength; WaitOne
                                // then blocks until readCallback has finished the whole message or
                                // reported a disconnect.
                                varLen = new VariableLengthPayloadMessage();
                                iarLenPrefixedString = this._serverPipeToTeldaVik.BeginRead(
                                    varLen.bufferLength,
                                    0,
                                    4,
                                    this.readCallback,
                                    varLen
                                     );
                                varLen.eventDone.WaitOne();

                            }
                            else if (iarLenPrefixedString.IsCompleted)
                            {
                                // The previous message is done; clearing both references lets the
                                // next cycle start a new header read.
                                iarLenPrefixedString = null;
                                varLen = null;
                            }

                            // readCallback saw zero bytes or an IOException and has already closed
                            // the pipe; leaving the loop returns control to the outer loop, which
                            // rebuilds the pipe.
                            if (_pipe_broken)
                            {
                                this.IsConnected = false;
                                break;
                            }

                            if (iarLenPrefixedString != null)
                            {
                                if (iarLenPrefixedString.IsCompleted == true)
                                {
                                    // Right after a message completes, this waits on the same
                                    // state's event once more and drops varLen; on the following
                                    // iteration the IAsyncResult is cleared and a new header read
                                    // begins.
                                    if (varLen != null)
                                    {
                                        varLen.eventDone.WaitOne();
                                        varLen = null;
                                    }
                                }
                                else
                                {
                                    // processing not complete - blocking wait for Event
                                    iarLenPrefixedString.AsyncWaitHandle.WaitOne();
                                    // A wait that ended because the client left ends the read loop
                                    // through _pipe_connected.
                                    if (_serverPipeToTeldaVik.IsConnected == false)
                                    {
                                        _pipe_connected = false;
                                        this.IsConnected = false;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure while waiting or reading is logged, and the outer loop then
                        // creates a new pipe, so one bad connection does not end this side.
                        logger?.Info("ServiceThread:: ex: " + e.Message);
                        logger?.Info("ServiceThread:: " + e.StackTrace);
                    }
                }
                catch (Exception e)
                {
                    logger?.Info("ServiceThread:: ex: " + e.Message);
                    logger?.Info("ServiceThread:: " + e.StackTrace);
                }

            }
            logger?.Info("ServiceTeldaVik:: return");
        }
        /// <summary>
        /// A zero-byte or failed read means the client disconnected. The pipe is closed and the worker loop
        /// is told to rebuild it.
        /// </summary>
        private void readCallback(IAsyncResult iar)
        {
            int numBytesRead;
            try { numBytesRead = _serverPipeToTeldaVik.EndRead(iar); }
            catch (System.IO.IOException) { numBytesRead = 0; } // reset by a host killed with frames unread

            // The state object passed to BeginRead carries the buffers and the eventDone signal
            // across the chained reads of one message.
            VariableLengthPayloadMessage oState = (VariableLengthPayloadMessage)iar.AsyncState;
            if (numBytesRead == 0)
            {// disconnection

                // The worker disposes and replaces this closed pipe after it wakes on eventDone.
                _serverPipeToTeldaVik?.Close();
                _pipe_broken = true;
                oState.eventDone.Set();

            }
            else
            {
                // The first completion reads the 4-byte header: AdoptPayloadBuffer prepares
                // bufferPayload for lenPayload bytes, and the payload read is chained with this
                // same callback and state.
                if (!oState.NeedsPayloadNow)
                {
                    if (oState.AdoptPayloadBuffer())
                    {
                        _serverPipeToTeldaVik.BeginRead(oState.bufferPayload, 0, oState.lenPayload, this.readCallback, oState);
                    }
                }
                else
                {
                    // AllPayloadRead, else the rest of the payload comes with a further read
                    if (!oState.confirmPayloadRead(numBytesRead))
                    {
                        // For a partial payload, only the rest is requested at the current offset;
                        // with lenPayload 1000 and lenPayloadRead 600, the next read asks for 400
                        // bytes at offset 600.
                        _serverPipeToTeldaVik.BeginRead(oState.bufferPayload, oState.lenPayloadRead, oState.lenPayload - oState.lenPayloadRead, this.readCallback, oState);
                        return;
                    }
                    var dataString = oState.dataString;
                    var rawBuffer = oState.rawBuffer;
                    // Processing runs on the I/O callback thread before eventDone is set, so the
                    // worker does not start the next header read until the handlers return.
                    parseAndProcessMessage(dataString, rawBuffer);
                    oState.eventDone.Set();
                }


            }
        }
        /// <summary>
        /// When ignoreNextReadWrite is positive, exactly one message is dropped and the counter is
        /// reset to 0. Otherwise the raw buffer is parsed, and any exception during parsing yields
        /// msgUndefined, so a malformed message is logged instead of breaking the read chain. The
        /// casts in the switch depend on messageType matching the concrete message class.
        /// </summary>
        private void parseAndProcessMessage(string dataString, byte[] rawBuffer)
        {
            if (this.ignoreNextReadWrite > 0)
            {
                this.ignoreNextReadWrite = 0;
                logger?.Info("OnReadCompleted_server ignored after PowerResume");
            }
            else
            {
                Message msgParsed = null;
                try
                {
                    msgParsed = MessageFactory.ParseWithLengthPrefix(rawBuffer);
                }
                catch
                {
                    msgParsed = new TeldaVik.BrowserExtension.msgUndefined();
                }


                logger?.Info("Server receive: " + msgParsed.messageType.ToString());
                switch (msgParsed.messageType)
                {

                    case MessageType.Helo:
                        HandleHelo((TeldaVik.BrowserExtension.msgHelo)msgParsed);
                        break;
                    case MessageType.AgeDeAck:
                        HandleAgeDeAck((TeldaVik.BrowserExtension.msgAgeDeAck)msgParsed);
                        break;
                    case MessageType.Heartbeat:
                        HandleHeartbeat((TeldaVik.BrowserExtension.msgHeartbeat)msgParsed);
                        break;
                    default:
                        break;

                }


            }
        }

        /// <summary>
        /// Refreshes the heartbeat only while the parent reports ConnectionEstablished; in any
        /// other state the heartbeat is switched off.
        /// </summary>
        private void HandleHeartbeat(msgHeartbeat msgParsed)
        {
            if (_parentService.browserConnectionStatus == BrowserConnectionStatus.ConnectionEstablished)
            {
                _parentService.HeartbeatActive = true;
            }
            else
            {
                _parentService.HeartbeatActive = false;
            }
        }

        private void HandleAgeDeAck(msgAgeDeAck msg)
        {
            _parentService.HandleAgeDeAck(msg);
        }


        /// <summary>
        /// Token last sent to the extension in reply to an accepted HELO; each accepted HELO
        /// replaces it.
        /// </summary>
        private string Token { get; set; }

        /// <summary>
        /// Browser signature ('chrome', 'firefox', 'msedge' or 'not_existing') that a HELO must
        /// carry; copied here by BrowserExtensionService.setBrowserSignatureActive.
        /// </summary>
        public string _browserSignatureAwaiting { get; internal set; }

        /// <summary>
        /// Accepts a HELO only from the awaited browser; any other gets no token and causes no
        /// status change. On acceptance, a new token is queued and the send thread writes it within
        /// about 500 ms once connected. The parent's reconnect flag is then raised, and the
        /// connection status is derived from the Incognito and PermissionsBroken flags.
        /// </summary>
        private void HandleHelo(msgHelo msgParsed)
        {

            if (msgParsed.Browser != _browserSignatureAwaiting)
            {
                logger?.Warn("Got HELO from an inactive Browser Extension. Will be silently ignored.");
                return;
            }

            var msg = new msgToken();

            this.Token = msg.Token;

            this.postMessage(msg);

            // Tells the parent's disconnect supervision, which polls this flag every second, that
            // the extension is back, so it returns without reporting a lost connection.
            _parentService.disconnectionCancelledByReconnect = true;

            BrowserConnectionStatus cStatus = BrowserConnectionStatus.Undefined;

            // if browser doe not have incognito or inPrivate (i.e. Edge-Chromed based in domain policy), ignore privacy mode requirement
            if (!_parentService.browserHasIncognitoMode)
            {
                msgParsed.Incognito = true;
            }
            // Incognito and intact gives ConnectionEstablished; not incognito and tampered gives
            // ConnectionEstablishedNoIncognitoAndPermissionTampered; incognito but tampered gives
            // ConnectionEstablishedPermissionTampered; not incognito but intact gives
            // ConnectionEstablishedNoIncognito.
            if (!msgParsed.Incognito || msgParsed.PermissionsBroken)
            {
                if (!msgParsed.Incognito && msgParsed.PermissionsBroken) {
                    cStatus = BrowserConnectionStatus.ConnectionEstablishedNoIncognitoAndPermissionTampered;
                }
                else if (msgParsed.PermissionsBroken)
                {
                    cStatus = BrowserConnectionStatus.ConnectionEstablishedPermissionTampered;
                }
                else
                {
                    cStatus = BrowserConnectionStatus.ConnectionEstablishedNoIncognito;
                }
            }
            else
            {
                cStatus = BrowserConnectionStatus.ConnectionEstablished;
            }
            // Only a fully established connection arms the heartbeat timer; every degraded status
            // turns the heartbeat off.
            if (cStatus != BrowserConnectionStatus.ConnectionEstablished)
            {
                _parentService.HeartbeatActive = false;
            }
            else
            {
                _parentService.HeartbeatActive = true;
            }


            _parentService.invokeBrowserConnectionStatusChanged(cStatus);
        }

    }



}
