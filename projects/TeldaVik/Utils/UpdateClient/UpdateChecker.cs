/*
 * Fetches a JSON update list over HTTP and waits on the result with .Result. It reports the first
 * listed entry whose version is higher than the given assembly's. Any failure, such as a network
 * error or a malformed entry, yields an UpdateInfo with hasUpdate false.
 */
using System;
using System.Json;
using TeldaVik.Utils.Http;
using System.Reflection;

namespace TeldaVik.Utils.UpdateClient
{
    class UpdateChecker
    {        
        protected static UpdateChecker _instance;

        public static UpdateChecker getInstance()
        {            
            if (_instance == null)
            {
                _instance = new UpdateChecker();
            }

            return _instance;
        }

        protected UpdateChecker()
        {

        }

        public UpdateInfo hasUpdates(Assembly assembly)
        {
            UpdateInfo info = new UpdateInfo();
            try
            {
                Version version = assembly.GetName().Version;
                // + binds tighter than ??, so a set UpdateListUrl is used as is and "updates.json"
                // is only appended to the fixed fallback address.
                JsonValue result = JsonValue.Parse(JpHttpClient.HttpGet(System.Configuration.ConfigurationManager.AppSettings["UpdateListUrl"] ?? "https://updates.example/client/v9/" + "updates.json", "{}", 5000).Result);                

                JsonArray updateArray = result["updates"] as JsonArray;

                if (updateArray != null)
                {
                    // foreach update
                    foreach (JsonValue entry in updateArray)
                    {
                        JsonValue vers = entry["version"];
                        // The string must parse as a Version such as "1.4.2"; a bad one throws,
                        // and the catch reports no update.
                        Version update_version = new Version((string)vers);

                        // Entries are checked in list order and the first newer one wins, not the
                        // highest: at 1.2 with a list of 1.3 then 1.5, 1.3 is reported.
                        if (update_version.CompareTo(version) > 0)
                        {
                            // got an update!
                            // setup infos
                            info.messageChild = entry["message_child"].ToString().Trim('"');
                            info.messageParent = entry["message_parent"].ToString().Trim('"');
                            info.updateLink = entry["update_link"].ToString().Trim('"');
                            info.downloadUrlMsi = entry["download_link"].ToString().Trim('"');
                            info.availiableVersion = vers.ToString().Trim('"');

                            info.hasUpdate = true;
                            // break
                            return info;
                        }
                    }
                }

                info.hasUpdate = false;
                return info;
            }
            catch
            {
                info.hasUpdate = false;
                return info;
            }                       
        }
    }
}
