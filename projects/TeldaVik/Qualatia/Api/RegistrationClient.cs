/*
 * Device registration calls. Disconnect hands a reason and the device id to ApiCallWrapperJson for
 * sync/disconnect. ConnectWithPairingCode pairs a device without a token and returns the device
 * uuid and secret it receives.
 */
using TeldaVik.Qualatia.Api.Model;
using TeldaVik.Qualatia.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;

namespace TeldaVik.Qualatia.Api
{
    public class RegistrationClient : BaseClient
    {
        public RegistrationClient(JpmApiConfiguration config) : base(config)
        {
        }

        public bool Disconnect(String DeviceUuid, String Reason)
        {
            var jsonobj = new JsonObject();
            jsonobj.Add("Reason", Reason);
            jsonobj.Add("DeviceUuid", DeviceUuid);

            return ApiCallWrapperJson(jsonobj, "sync/disconnect");
        }

        /// <summary>
        /// Uses a tokenLess client, so no token is fetched and no Authorization header is sent. A
        /// body that is not JSON or lacks Ack ends in the catch, with ack false and the exception
        /// text in message. Any Ack other than "ok" leaves the raw body in message.
        /// </summary>
        public PairingResult ConnectWithPairingCode(PairingData pairingData)
        {
            var url = apiPath("/reg/device/pairing/");
            var client = getValidClient(true);
            var request = new RestRequest(url, Method.POST);
            var bodyJson = JsonConvert.SerializeObject(pairingData);

            request.AddParameter("application/json", bodyJson, ParameterType.RequestBody);

            var response = client.Execute(request);
            var result = new PairingResult();
            result.ack = false;
            try
            {
                var replyJson = JObject.Parse(response.Content);
                if (replyJson["Ack"].ToString() == "ok")
                {
                    result.ack = true;
                    result.dev_uuid = replyJson["DeviceUuid"].ToString();
                    result.secret = replyJson["Secret"].ToString();
                } else
                {
                    result.message = response.Content;
                }
            } catch(Exception ex)
            {
                result.message = ex.Message;
            }

            return result;
        }
    }

    /// <summary>
    /// Pairing request body; its public fields are serialized under their own names.
    /// </summary>
    public class PairingData
    {
        public String PairingCode;
        public String VendorSerialNo;
        public String VendorModelCode;
        public String DisplayName;
        public String JspCode;

        public PairingData()
        {
        }
    }
}
