/*
 * Decides whether to announce an update, throttling checks through values under a per-user
 * registry key. updateTest reads the last check time, the last result and a silence deadline. It
 * calls UpdateChecker only when not silenced and either 72 hours have passed or the last result
 * was positive. It then stores the new result and closes the key. The key is reopened lazily on
 * the next access.
 */
using Microsoft.Win32;
using System;
using System.Reflection;

namespace TeldaVik.Utils.UpdateClient
{
    public class UpdateService : IDisposable
    {
        protected static UpdateService _instance;

        private const string registryKey = @"SOFTWARE\Wow6432Node\TeldaVik\DorneVex\update\";

        private RegistryKey _hKey;

        public static UpdateService getInstance()
        {
            if(_instance == null)
            {
                _instance = new UpdateService();
            }
            return _instance;
        }

        protected UpdateService()
        {
            _hKey = null;
        }

        /// <summary>
        /// The getter opens the key writable and creates it if opening fails or finds nothing; the
        /// setter only acts on null, closing the handle so the next get reopens it.
        /// </summary>
        protected RegistryKey regKey
        {
            get
            {
                if(_hKey == null)
                {
                    // open existing key
                    try
                    {
                        _hKey = Registry.CurrentUser.OpenSubKey(registryKey, true);
                    }
                    catch
                    {
                        // ignore
                    }

                    if(_hKey == null)
                    {
                        // read write with createsubkey
                        _hKey = Registry.CurrentUser.CreateSubKey(registryKey, true);
                    }
                }
                return _hKey;
            }
            private set
            {
                if(value == null && _hKey != null)
                {
                    _hKey.Close();
                    _hKey = null;
                }
            }
        }

        public void updateSilentTillNextCheck(int hours = 22)
        {            
            // Written as current-culture text; updateTest reads it back with DateTime.Parse.
            string tillstr = DateTime.Now.AddHours(hours).ToString();
            regKey.SetValue("msg_silent_till", tillstr);
        }
        public bool hasUpdates(Assembly assembly)
        {
            return updateTest(assembly);
        }

        public UpdateInfo Info { get; private set; }

        protected bool updateTest(Assembly assembly)
        {
            DateTime now = DateTime.Now;

            DateTime lastupdate = DateTime.MinValue;
            bool lastHasUpdate = false;
            try
            { 
                // Missing or unparsable values keep the defaults: MinValue forces a check, and
                // false counts as no earlier update.
                lastupdate = DateTime.Parse(regKey.GetValue("last_update_check").ToString());
            }
            catch { } // throw away

            try
            {
                lastHasUpdate = bool.Parse(regKey.GetValue("has_update").ToString());
            }
            catch { } // whatever

            // The default MinValue is never later than now; a deadline set at 10:00 with 22 hours
            // keeps calls silent until 08:00 the next day.
            bool silent = DateTime.Parse(regKey.GetValue("msg_silent_till", DateTime.MinValue.ToString()).ToString()) > now;

            // A last check 4 days ago triggers a new one; a check 1 day ago with a false result is
            // skipped. A positive last result makes every unsilenced call check again.
            if(!silent && ((lastupdate < now.AddHours(-72)) || lastHasUpdate))
            {                
                lastupdate = now;                
                // see if we need an update
                Info = UpdateChecker.getInstance().hasUpdates(assembly);
                lastHasUpdate = Info.hasUpdate;
                
                // save
                regKey.SetValue("has_update", lastHasUpdate.ToString());
                regKey.SetValue("last_update_check", lastupdate.ToString());
            }

            regKey = null;

            // While silenced the answer is false even if an update is known.
            return silent ? false : lastHasUpdate;            
        }

        public void Dispose()
        {
            regKey = null;
        }
    }

    public class UpdateInfo
    {
        public bool hasUpdate { get; set; }
        public string messageChild { get; set; } = "";
        public string messageParent { get; set; } = "";
        public string updateLink { get; set; } = "";
        public string downloadUrlMsi { get; set; } = "";
        public string availiableVersion { get; set; } = "";
    }
}
