/*
 * Wraps one native filter-wrapper handle created when the single instance is built, and every
 * method forwards to WfpWrapper with that handle. FilterManager registers callbacks through the
 * set methods, then opens the device, connects with this process's id and starts the native
 * thread; Stop and CloseDevice undo that. Dispose frees the handle and sets the field to zero.
 */
namespace TeldaVik.Filtering
{
    using TeldaVik.Profile;
    using System;
    using System.Runtime.InteropServices;

    using TeldaVik;
    using TeldaVik.Utils;


    /// <summary>
    /// Imports the Windows call that returns the current process id; only the constructor uses it.
    /// </summary>
    class Kernel32
    {
        [DllImport("kernel32.dll")]
        internal static extern uint GetCurrentProcessId();
    }
    /// <summary>
    /// manages the filtering and manipulating of connections
    /// </summary>
    public class WfpEngine : IDisposable
    {
        protected static WfpEngine _wfpEngine;
        protected FilterManager _fm;
        protected IntPtr _wrapper = IntPtr.Zero;
        protected uint _processId = 0;


        protected WfpEngine(FilterManager fm)
        {
            _wrapper = WfpWrapper.CreateWfpWrapper();
            _fm = fm;
            _processId = Kernel32.GetCurrentProcessId();
        }

        /// <summary>
        /// The manager from the first call is kept, and the argument on later calls is ignored.
        /// </summary>
        public static WfpEngine getInstance(FilterManager fm)
        {
            if (_wfpEngine == null)
            {
                _wfpEngine = new WfpEngine(fm);
            }
            return _wfpEngine;

        }

        public void CloseDevice()
        {
            WfpWrapper.close(_wrapper);
        }

        public bool OpenDevice()
        {
            return WfpWrapper.open(_wrapper);
        }

        /// <summary>
        /// Always reports true, whatever the native start does.
        /// </summary>
        public bool Start()
        {
            WfpWrapper.startNativeThread(_wrapper);
            return true;
        }

        public bool Stop()
        {
            WfpWrapper.stopNativeThread(_wrapper);
            return true;
        }

        public void setHttpDelegate(WfpWrapper.delHttp callback)
        {
            WfpWrapper.setOnHttp(_wrapper, callback);
        }
        public void setExtraDelegate(WfpWrapper.delExtra callback)
        {
            WfpWrapper.setOnExtraInfo(_wrapper, callback);
        }
        public void setContentTypeDelegate(WfpWrapper.delContentType callback)
        {
            WfpWrapper.setOnContentType(_wrapper, callback);
        }

        public void setAgeXmlDelegate(WfpWrapper.delAgeXml callback)
        {
            WfpWrapper.setOnAge(_wrapper, callback);
        }

        public void setDnsInfoDelegate(WfpWrapper.delDnsInfo callback)
        {
            WfpWrapper.setOnDnsInfo(_wrapper, callback);
        }

        public void setOnlineInfoDelegate(WfpWrapper.delOnlineInfo callback)
        {
            WfpWrapper.setOnOnlineInfo(_wrapper, callback);

        }

        /// <summary>
        /// Sends this process's id together with parentMode and returns the native result, which
        /// FilterManager uses to set HasErrors.
        /// </summary>
        public bool ConnectEngine(bool parentMode)
        {
            return WfpWrapper.sendStatus(_wrapper, _processId, parentMode);
        }

        /// <summary>
        /// Zeroing the field marks the handle as released, so methods called afterwards pass a zero
        /// handle.
        /// </summary>
        public void Dispose()
        {
            WfpWrapper.DisposeWfpWrapper(_wrapper);
            _wrapper = IntPtr.Zero;
        }

    }
}
