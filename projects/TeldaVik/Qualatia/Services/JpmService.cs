/*
 * Exposes the sync, messaging and device-registration API clients to the rest of the program
 * through three lazily created singletons. JpmServiceSync and JpmServiceMessaging each build their
 * client from a default JpmApiConfiguration filled with the device UUID and secret from the
 * ProfileManager, then forward calls to it. The sync service also goes through the messaging
 * singleton for the messenger URL and whitelisting requests. JpmServiceMessaging keeps one
 * BindingList of messages that refreshMessages refills in place, so bound views see each reload.
 * JpmServiceRegistration creates a fresh RegistrationClient per call to pair the machine using a
 * code, its MAC address and host name, or to disconnect it.
 */
using System;
using System.Net.NetworkInformation;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Security.Cryptography;

using TeldaVik.Qualatia.Api;
using TeldaVik.Profile;
using TeldaVik.Qualatia.Api.Model;

namespace TeldaVik.Qualatia.Services {
    public class JpmServiceSync
    {
        //Singleton
        protected static JpmServiceSync _instance = null;
        protected ProfileManager _profileManager;
        protected SyncClient _client;
        BindingList<JpmMessage> _messages;

        public ProfileManager profileManager
        {
            get { return _profileManager; }
            // Every assignment adds another subscription without removing the previous one. A null
            // value makes the subscription throw NullReferenceException.
            set
            {
                _profileManager = value;
                _profileManager.OnProfileChangedEvent += OnProfileChangedEvent;
            }
        }
        void OnProfileChangedEvent(object sender, ProfileChangedEventArgs e)
        {
        } //void

        /// <summary>
        /// The profile manager must be assigned before setupSyncClient, which reads the device UUID
        /// and secret from it.
        /// </summary>
        protected JpmServiceSync(ProfileManager pm)
        {
            _messages = new BindingList<JpmMessage>();
            this.profileManager = pm;
            setupSyncClient();
        }

        /// <summary>
        /// Replaces _client with a new SyncClient built from the profile manager's current device
        /// UUID and secret; the server and base path come from JpmApiConfiguration defaults.
        /// </summary>
        public void setupSyncClient()
        {
            JpmApiConfiguration apiConfig = new JpmApiConfiguration();
            apiConfig.deviceUuid = _profileManager.JpmDeviceUuid;
            apiConfig.secret = _profileManager.JpmSecret;
            _client = new SyncClient(apiConfig);
        }

        public bool Disconnect(string DeviceUuid)
        {
            return _client.Disconnect(DeviceUuid);
        }

        /// <summary>
        /// Changes the credentials on the existing client's configuration object rather than
        /// building a new client as setupSyncClient does.
        /// </summary>
        public void refreshSyncClientConfig(string deviceUuid, string secret)
        {
            _client.apiConfig.deviceUuid = deviceUuid;
            _client.apiConfig.secret = secret;
        }

        /// <summary>
        /// pm is used only by the first call. Later calls return the existing instance and ignore
        /// their argument.
        /// </summary>
        public static JpmServiceSync getInstance(ProfileManager pm)
        {
            if (_instance == null)
                _instance = new JpmServiceSync(pm);

            return _instance;
        }

        public bool hasChanges()
        {
            return true;
        }

        public bool uploadSync()
        {
            // True only when the server acknowledged the upload.
            return _client.UploadSync(_profileManager);
        }

        public List<JpmMessage> fetchControlMessages()
        {
            return _client.FetchControlMessages();
        }

        /// <summary>
        /// Returns the first downloaded configuration and drops any further entries. Returns null
        /// when the download failed or returned none.
        /// </summary>
        public JpmConfiguration downloadSync()
        {
            var res = _client.DownloadSync(_profileManager);
            if (res.Count > 0)
            {
                return res[0];
            }

            return null;
        }
        public bool sendPasswordMigration(string uuidChild, string password)
        {
            return _client.SendPasswordMigration(uuidChild, password);
        }
        public JpmRedemption FetchRedemptionInfo(string uuidChild, string uuidDevice)
        {
            // Null when the request failed or brought no entry: FetchRedemptionInfo returns an
            // empty list on any failed or empty response.
            return _client.FetchRedemptionInfo(uuidChild, uuidDevice).FirstOrDefault();
        }
        public bool InformRedemptionTime(string uuidChild, string uuidDevice, string contingent, string operation)
        {
            return _client.InformRedemptionTime(uuidChild, uuidDevice, contingent, operation);
        }
        public bool StartTrackingChild(string uuidChild, string uuidDevice, string contingent)
        {
            return _client.StartTrackingChild(uuidChild, uuidDevice, contingent);
        }
        public bool StopTrackingChild(string uuidChild, string uuidDevice, string contingent)
        {
            return _client.StopTrackingChild(uuidChild, uuidDevice, contingent);
        }
        public bool ConsumedContingent(string uuidChild, string uuidDevice, string contingent)
        {
            return _client.ConsumedContingent(uuidChild, uuidDevice, contingent);
        }
        /// <summary>
        /// Creates the messaging singleton with this service's profile manager if it does not exist
        /// yet.
        /// </summary>
        public string getMessengerUrl(string uuidChild)
        {
            return JpmServiceMessaging.getInstance(profileManager).getMessengerUrl(uuidChild);
        }
        /// <summary>
        /// Returns false when logged out or when the current profile is in parent mode. Otherwise
        /// it sends the request under the profile's UUID and login name.
        /// </summary>
        public bool sendRequestForWhitelisting(string url)
        {
            if (profileManager.isLoggedOut)
            {
                return false;
            }

            var profile = profileManager.CurrentProfile;
            if (profile.isParentMode)
            {
                return false;
            }

            var messaging = JpmServiceMessaging.getInstance(profileManager);
            // The string returned by RequestWhitelisting is discarded, so true only means the
            // request was handed to the messaging client.
            messaging.RequestWhitelisting(profile.UUID, profile.loginName, url);
            return true;
        }
        public void ForgetToken()
        {
            _client.ForgetToken();
        }
    } //class JpmServiceSync


    public class JpmServiceMessaging
    {

        //Singleton
        protected static JpmServiceMessaging _instance = null;
        protected ProfileManager _profileManager;
        protected MessagingClient _client;
        BindingList<JpmMessage> _messages;

        //Properties

        public ProfileManager profileManager
        {
            get { 
                return _profileManager; 
             }
            set {
                _profileManager = value;
            }
        }
      
        /// <summary>
        /// Same ordering need as the sync service: the profile manager is set before the client
        /// setup reads its credentials.
        /// </summary>
        protected JpmServiceMessaging(ProfileManager pm)
        {
            this._messages = new BindingList<JpmMessage>();
            this.profileManager = pm;
            setupMessagingClient();
        }
        
        public void setupMessagingClient ()
        {
            // Passing three nulls is the same as the defaults, so server and base path come from
            // configuration or the built-in fallback.
            JpmApiConfiguration apiConfig = new JpmApiConfiguration(null, null, null);
            apiConfig.deviceUuid = _profileManager.JpmDeviceUuid;
            apiConfig.secret = _profileManager.JpmSecret;
            _client = new MessagingClient(apiConfig);
        }

        //Singleton Instance accessor
        public static JpmServiceMessaging getInstance(ProfileManager pm)
        {
            // As with the sync singleton, only the first caller's profile manager is used.
            if (_instance == null)
                _instance = new JpmServiceMessaging(pm);

            return _instance;
        }

        public bool refreshMessages()
        {
            List<JpmMessage> newMessages = _client.LoadMessages();
            // A failed load (null) keeps the current messages and returns false. Otherwise this
            // replaces the list contents rather than merging, so messages are not duplicated
            // across refreshes.
            if (newMessages == null)
                return false;
            transferData("msg", _messages, newMessages);
            _messages.ResetBindings();
            return true;
        }

        /// <summary>
        /// Clears the target and copies every item from resList, then raises a reset. A null target
        /// is ignored. Exceptions are swallowed, so a failure partway leaves the list holding only
        /// the items copied so far. A null resList leaves it empty after Clear.
        /// </summary>
        void transferData<T>(string name, BindingList<T> transferlist, List<T> resList)
        {
            if (transferlist == null)
                return;
            try
            {
                transferlist.Clear();
                foreach (var m in resList)
                {
                    transferlist.Add(m);
                }
                // A single reset notification lets bound controls reload once instead of reacting
                // to each Add.
                transferlist.ResetBindings();
            }
            catch (Exception)
            {
            }
        } //void

        //Properties
        public BindingList<JpmMessage> Messages
        {
            // Returns the same BindingList instance each time, so consumers that bind once see
            // every later refresh.
            get { return _messages; }
        }

        /// <summary>
        /// The profile supplies the sender's login name and UUID; the optional filepath is passed
        /// through unchanged.
        /// </summary>
        public String SendMessage(Profile.Profile profile, String subject, String message, string filepath = null)
        {
            return _client.SendMessage(profile.loginName, profile.UUID, subject, message, filepath);
        }
        public event EventHandler<IncomingMessageEventArgs> OnIncomingMessageEvent;
        /// <summary>
        /// The null-conditional invoke makes this a no-op when nothing is subscribed.
        /// </summary>
        protected virtual void RaiseIncomingMessageEvent(IncomingMessageEventArgs e)
        {
            OnIncomingMessageEvent?.Invoke(this, e);
        }
        public string getMessengerUrl(string uuidChild) {
            return _client.getMessengerUrl(uuidChild);
        }
        public string RequestWhitelisting(string senderUuid, string senderName, string url)
        {
            return _client.RequestWhitelisting(senderUuid, senderName, url);
        }


    } //class JpmServiceMessaging


    /// <summary>
    /// Carries one message to OnIncomingMessageEvent handlers through a read-only property.
    /// </summary>
    public class IncomingMessageEventArgs : EventArgs
    {
        JpmMessage _msg;

        public IncomingMessageEventArgs(JpmMessage msg)
        {
            _msg = msg;
        }
        public JpmMessage Msg
        {
            get { return _msg; }
        }
    } //class IncomingMessageEvent



    #region Control Message

    /// <summary>
    /// Plain settable properties with a public parameterless constructor.
    /// </summary>
    public class PairingResult
    {
        public bool ack { get; set; }
        public string dev_uuid { get; set; }
        public string secret { get; set; }
        public string message { get; set; }

        public PairingResult()
        {
        }
    } //class PairingResult

    public class JpmServiceRegistration
    {
        protected static JpmServiceRegistration _instance = null;
        protected ProfileManager _pm;

        protected JpmServiceRegistration(ProfileManager pm)
        {
            _pm = pm;
        }

        /// <summary>
        /// Only the first call's profile manager is kept.
        /// </summary>
        public static JpmServiceRegistration getInstance(ProfileManager pm)
        {
            if (_instance == null)
                _instance = new JpmServiceRegistration(pm);

            return _instance;
        }

        /// <summary>
        /// Uses a new client with a default configuration, so no device UUID or secret is set for
        /// the pairing call. The pairing data carries the code, a fixed client code, the MAC
        /// address from GetMacAddress as serial, and the machine name.
        /// </summary>
        public PairingResult Connect(string code)
        {
            RegistrationClient registrationClient = new RegistrationClient(new JpmApiConfiguration());
            PairingData pairingData = new PairingData();
            pairingData.PairingCode = code;
            pairingData.JspCode = "jpnet-win";
            pairingData.VendorSerialNo = GetMacAddress();
            pairingData.DisplayName = Environment.MachineName;
            return registrationClient.ConnectWithPairingCode(pairingData);
        }

        /// <summary>
        /// Also builds a new default-configured client for each call instead of reusing one.
        /// </summary>
        public bool Disconnect(string DeviceUuid, string Reason)
        {
            RegistrationClient registrationClient = new RegistrationClient(new JpmApiConfiguration());
            return registrationClient.Disconnect(DeviceUuid, Reason);
        }

        /// <summary>
        /// Returns the address of the first Ethernet or Wi-Fi interface that is up, in the order
        /// the system enumerates them. Returns "(notavail)" when none qualifies.
        /// </summary>
        private string GetMacAddress()
        {
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                if ((networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                    networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) &&
                    networkInterface.OperationalStatus == OperationalStatus.Up)
                {
                    // PhysicalAddress.ToString gives uppercase hex digits with no separators, for
                    // example twelve characters for a six-byte address.
                    return (networkInterface.GetPhysicalAddress().ToString());
                }
            }
            return ("(notavail)");
        } //void
    } //class JpmServiceRegistration

    #endregion

} //ns
