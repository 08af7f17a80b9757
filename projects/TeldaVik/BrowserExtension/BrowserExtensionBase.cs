/*
 * Provides the shared plumbing for both pipe peers. Event args carry a copy of the received bytes.
 * An abstract base owns the send and receive queues, the pipe fields, the logger and one worker
 * thread. Start creates the queues and launches the derived ThreadMethod, and SendMessage writes
 * one message as a length-prefixed string.
 */
using TeldaVik.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Pipes;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Threading;

namespace TeldaVik.BrowserExtension
{
    public class PipeDataEventArgs : EventArgs
    {
        public PipeDataEventArgs(string data, byte[] rawData, PipeStream pipe)
        {
            Pipe = pipe;
            Data = data;
            // The bytes are copied, so later reuse of the caller's buffer does not change RawData;
            // a null rawData throws here.
            _rawData = new byte[rawData.Length];
            rawData.CopyTo(_rawData, 0);
        }

        public PipeStream Pipe { get; private set; }
        public string Data { get; private set; }
        public byte[] RawData { get { return _rawData; } }

        private byte[] _rawData;
    }

    public abstract class BrowserExtBase
    {

        public event EventHandler<PipeDataEventArgs> OnReceivedData;
        public event EventHandler<EventArgs> OnPipeDisconnected;

        protected bool ServerInThread { get; set; } = true;
        protected bool _host_runing;

        public bool IsConnected { get; protected set; }
        protected bool _pipe_connected;

        protected Queue<Message> _queueSend;
        protected Queue<Message> _queueReceive;
        protected string _serviceName;
        protected Thread _worker_thread { get; set; }
        public abstract void postMessage(Message msg);

        protected abstract void ThreadMethod();

        protected BrowserExtBase(string serviceName)
        {
            _serviceName = serviceName;
        }

        /// <summary>
        /// Shared by every instance; with 1, only one client can be connected under a given pipe
        /// name at a time.
        /// </summary>
        protected static int maxServerInstances = 1;
        protected NamedPipeClientStream _clientPipeToBridge;
        protected NamedPipeServerStream _serverPipeToTeldaVik;

        public TeldaVik.Utils.Logging.Logger logger { get; set; }

        /// <summary>
        /// When nonzero, the next SendMessage write is skipped and the counter is reset to 0;
        /// BrowserExtTeldaVikSide also uses it to skip one received message.
        /// </summary>
        public int ignoreNextReadWrite { get; set; }

        protected void invokeReceivedData(PipeStream pipe, string rawString, byte[] buffer)
        {
            OnReceivedData?.Invoke(this, new PipeDataEventArgs(rawString, buffer, pipe));
        }
        protected void invokePipeDisconnected()
        {
            OnPipeDisconnected?.Invoke(this, new EventArgs());

        }

        /// <summary>
        /// Writes nothing unless pipe is non-null and connected. Raw messages send their bytes
        /// decoded as UTF-8, and all others send their JSON form. A nonzero ignoreNextReadWrite
        /// suppresses this one write and clears the counter. The async flag is passed on to
        /// LenPrefixedString.WriteString.
        /// </summary>
        protected void SendMessage(PipeStream pipe, Message msg, bool async = true)
        {
            if (pipe != null && pipe.IsConnected)
            {
                logger?.Info("Service:: writing pipe " + msg.messageType.ToString() + " " + msg.asJsonString());
                if (msg.messageType == MessageType.Raw)
                {

                    logger?.Info("Raw Data " + System.Text.Encoding.UTF8.GetString(msg.rawData));
                    if (this.ignoreNextReadWrite == 0)
                    {
                        var clientLenPrefixed = new LenPrefixedString(pipe);
                        clientLenPrefixed.WriteString(System.Text.Encoding.UTF8.GetString(msg.rawData), async);
                    }
                    else
                    {
                        logger?.Info("sendMessage client ignore");
                        this.ignoreNextReadWrite = 0;
                    }
                }
                else
                {
                    var json = msg.asJsonString();
                    if (this.ignoreNextReadWrite == 0)
                    {
                        var clientLenPrefixed = new LenPrefixedString(pipe);
                        clientLenPrefixed.WriteString(json, async);
                    }
                    else
                    {
                        logger?.Info("sendMessage client ignore");
                        this.ignoreNextReadWrite = 0;
                    }
                }


            }
        }

        virtual public void Start()
        {
            // The queues are created here, so postMessage and a derived send loop work only after
            // Start.
            _queueSend = new Queue<Message>();
            _queueReceive = new Queue<Message>();


            logger?.Info("Create Worker ... ");

            _worker_thread = new Thread(ThreadMethod);
            _worker_thread.IsBackground = true;
            _worker_thread.Start();
        }

        public void Stop()
        {
            // Aborts only the worker thread that Start created.
            _worker_thread?.Abort();
        }
    }
}
