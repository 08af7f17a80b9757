/*
 * Models the JSON messages exchanged with the browser extension. Each carries a text command and
 * is framed as {"cmd": ..., "data": ...}, where data is an object, an array or a single value
 * depending on the command. MessageFactory reads cmd from incoming text, creates the matching
 * subclass, stores the raw bytes and lets Message.fromJsonString dispatch the data part to that
 * subclass's fromJson overload. Outgoing messages take the reverse path through asJsonString and
 * the toJson overloads. Commands are matched case-insensitively, and unknown or non-JSON input
 * becomes a rawMessage that keeps the text untouched.
 */
using System;
using System.Json;
using System.Text;

namespace TeldaVik.BrowserExtension
{
    public enum MessageType
    {
        Undefined,
        Welcome,
        Handshake,
        Heartbeat,
        Helo,
        Profile,
        Raw,
        Token,
        AgeDe,
        AgeDeAck

    }


    public class msgHandshake : Message
    {
        /// <summary>
        /// Sent and parsed under the command HASK; BridgeName starts empty, so serializing a fresh
        /// message writes an empty string.
        /// </summary>
        public msgHandshake() : base("HASK") { BridgeName = ""; }
        public String BridgeName { get; set; }

        protected override void fromJson(JsonObject obj)
        {
            BridgeName = (String)obj["bridgename"];
        }
        protected override void toJson(ref JsonObject obj)
        {
            obj.Add("bridgename", BridgeName);
        }
    }

    public class msgWelcome : Message
    {
        public msgWelcome() : base("WELC") { }
        protected override void fromJson(JsonObject obj) { }
        protected override void toJson(ref JsonObject obj) { }
    }

    public class msgUndefined : Message
    {
        public msgUndefined() : base("UNDEF") { }
        protected override void fromJson(JsonObject obj) { }
        protected override void toJson(ref JsonObject obj) { }
    }

    public class msgToken : Message
    {
        /// <summary>
        /// Each new token message carries a fresh GUID string in the hyphenated 32-hex-digit form.
        /// </summary>
        public msgToken() : base("token") { Token = Guid.NewGuid().ToString(); }
        public String Token { get; private set; }
        protected override void fromJson(JsonObject obj)
        {
        }

        protected override void fromJson(JsonValue val)
        {
            Token = val.ToString();
        }

        protected override void toJson(ref JsonObject obj)
        {
            // Adds a data key inside the data object that asJsonString creates, so the result
            // looks like {"cmd":"token","data":{"data":"<guid>"}}.
            obj["data"] = Token;
        }
    }

    public class msgHelo : Message
    {
        public msgHelo() : base("HELO") { }
        /// <summary>
        /// Defaults to 2 for outgoing messages; fromJson overwrites it.
        /// </summary>
        public int Version { get; set; } = 2;
        public bool Incognito { get; set; }
        public bool PermissionsBroken { get; set; }
        public bool AgeDeXml { get; set; }
        public string Browser { get; set; }
        protected override void fromJson(JsonObject obj)
        {
            // ToString gives the JSON text, and trimming the quotes lets each field arrive either
            // as a JSON string or as a bare value: "2" and 2 both give Version 2. int.Parse and
            // bool.Parse throw FormatException on anything else.
            Browser = obj["browser"].ToString().Trim('\"');
            Version = int.Parse(obj["version"].ToString().Trim('\"'));
            Incognito = bool.Parse(obj["incognito"].ToString().Trim('\"'));
            PermissionsBroken = bool.Parse(obj["permissions_broken"].ToString().Trim('\"'));
            AgeDeXml = bool.Parse(obj["age_de_xml"].ToString().Trim('\"'));
        }

        protected override void toJson(ref JsonObject obj)
        {
            // Every value, numbers and booleans included, is written as a JSON string, e.g.
            // "version":"2", which fromJson accepts back.
            obj.Add("version", Version.ToString());
            obj.Add("incognito", Incognito ? "true" : "false");
            obj.Add("permissions_broken", PermissionsBroken ? "true" : "false");
            obj.Add("age_de_xml", AgeDeXml ? "true" : "false");
            obj.Add("browser", Browser);
        }
    }

    public class msgProfile : Message
    {
        public msgProfile() : base("profile") { }
        public Int32 Age { get; set; }
        public Boolean SafeSearchEngine { get; set; }
        public Boolean SafeSearchSocial { get; set; }
        public Boolean SafeSearchVideo { get; set; }
        public Boolean AgeDeHeaderCheck { get; set; }
        public string Locale { get; set; }

        protected override void fromJson(JsonObject obj)
        {
            // Each missing key falls back to a default: age 12, every safe-search flag and the
            // header check true, and locale "de".
            if (obj.ContainsKey("age"))
            {
                Age = Int32.Parse((string)obj["age"]);
            }
            else Age = 12;

            if (obj.ContainsKey("safe_search_engine"))
            {
                SafeSearchEngine = bool.Parse((string)obj["safe_search_engine"]);
            }
            else SafeSearchEngine = true;

            if (obj.ContainsKey("safe_search_social"))
            {
                SafeSearchSocial = bool.Parse((string)obj["safe_search_social"]);
            }
            else SafeSearchSocial = true;

            if (obj.ContainsKey("safe_search_video"))
            {
                SafeSearchVideo = bool.Parse((string)obj["safe_search_video"]);
            }
            else SafeSearchVideo = true;

            if (obj.ContainsKey("age_de_header_check"))
            {
                AgeDeHeaderCheck = bool.Parse((string)obj["age_de_header_check"]);
            }
            else AgeDeHeaderCheck = true;

            if (obj.ContainsKey("locale"))
            {
                Locale = obj["locale"].ToString().Trim('\"');
            }
            else Locale = "de";
        }
        protected override void toJson(ref JsonObject obj)
        {
            obj.Add("age", Age.ToString());
            obj.Add("safe_search_engine", SafeSearchEngine ? "true" : "false");
            obj.Add("safe_search_social", SafeSearchSocial ? "true" : "false");
            obj.Add("safe_search_video", SafeSearchVideo ? "true" : "false");
            obj.Add("age_de_header_check", AgeDeHeaderCheck ? "true" : "false");
            // Locale is trimmed and lowercased, so " DE " goes out as "de"; a null Locale throws
            // here.
            obj.Add("locale", Locale.Trim().ToLower());
        }
    }


    public class msgAgeDe : Message
    {
        public msgAgeDe() : base("age_de") { AgeDefs = new JsonArray(); }
        public JsonArray AgeDefs { get; private set; }
        /// <summary>
        /// Makes asJsonString build data as an array instead of an object.
        /// </summary>
        protected override bool HasDataArray { get { return true; } }
        protected override void toJson(ref JsonArray arr)
        {
            arr.Clear();
            // Each element is cast to JsonObject, so any other value in AgeDefs throws
            // InvalidCastException.
            foreach (JsonObject domain in AgeDefs)
            {
                arr.Add(domain);
            }
        }

        /// <summary>
        /// Incoming age_de data is ignored, so a parsed msgAgeDe has an empty AgeDefs.
        /// </summary>
        protected override void fromJson(JsonArray arr)
        {
        }
    }

    public class msgAgeDeAck : Message
    {
        /// <summary>
        /// Goes out as sendAgeDeAck; MessageFactory also maps agede_ack to this type.
        /// </summary>
        public msgAgeDeAck() : base("sendAgeDeAck") { DomainsToAck = new System.Collections.Generic.List<string>(); }
        public System.Collections.Generic.List<string> DomainsToAck { get; private set; }
        protected override bool HasDataArray { get { return true; } }
        protected override void toJson(ref JsonArray arr)
        {
            // not used here
        }

        protected override void fromJson(JsonArray arr)
        {
            DomainsToAck.Clear();
            foreach (JsonValue domain in arr)
            {
                // ToString returns the element's JSON text, so trimming the quotes turns
                // ["a.de","b.de"] into a.de and b.de. The list is cleared first, so a second parse
                // does not append.
                DomainsToAck.Add(domain.ToString().Trim('\"'));
            }
        }
    }

    public class msgHeartbeat : Message
    {
        public msgHeartbeat() : base("heartbeat") { }
        public String Token { get; set; }
        protected override void fromJson(JsonObject obj)
        {
            Token = obj["data"].ToString();
        }

        protected override void fromJson(JsonValue val)
        {
            // Quotes are trimmed in the value form, so "data":"abc" gives Token abc, while the
            // object form keeps the text as ToString returns it.
            Token = val.ToString().Trim('\"');
        }

        protected override void toJson(ref JsonObject obj)
        {
            obj["data"] = Token;
        }

    }


    public class rawMessage : Message
    {
        public rawMessage(byte[] data) : base("RAW")
        { rawData = data;
        }

        /// <summary>
        /// Returns the stored bytes decoded as UTF-8 with no cmd/data envelope, so the text goes
        /// out exactly as it was received or given.
        /// </summary>
        public override string asJsonString()
        {
          return Encoding.UTF8.GetString(rawData);
        }

        protected override void fromJson(JsonObject obj)
        { }

        protected override void toJson(ref JsonObject obj)
        { }
    }




    public class MessageFactory
    {
        static private MessageFactory _factory;
        /// <summary>
        /// Creates one shared instance on the first call; the static parse methods work without it.
        /// </summary>
        static public MessageFactory getInstance()
        {
            if (_factory == null)
                _factory = new MessageFactory();
            return _factory;
        }

        /// <summary>
        /// Reads the message size from the first four bytes, then replaces every zero byte in the
        /// caller's array, prefix included, with a space before copying the payload out. Because
        /// the size is read first, a prefix such as 5,0,0,0 still yields 5.
        /// </summary>
        static public Message ParseWithLengthPrefix(byte[] bytesArg)
        {
            Int32 messageSize = BitConverter.ToInt32(bytesArg, 0);
            byte[] bytesMessage = new byte[messageSize];

            // copy remaining after the length prefix
            for (int i = bytesArg.Length - 1; i >= 0; i--)
            {
                // replace null bytes by blanks
                if (bytesArg[i] == 0) bytesArg[i] = (System.Byte)' ';
            }
            Buffer.BlockCopy(bytesArg, 4, bytesMessage, 0, Math.Min(messageSize, bytesArg.Length));

            return MessageFactory.Parse(bytesMessage);
        }

        static public Message Parse(byte[] bytesArg)
        {
            // Decodes from a copy; the original array is the one that becomes rawData.
            Byte[] bytesCpy = new byte[bytesArg.Length];
            bytesArg.CopyTo(bytesCpy, 0);

            return MessageFactory.Parse(Encoding.UTF8.GetString(bytesCpy), bytesArg);
        }

        static public Message Parse(string data, byte[] bytes)
        {
            Message result = null;

            string cmd;
            try
            {
                // Any failure here, such as text that is not JSON, is not an object or lacks cmd,
                // falls back to the raw command.
                cmd = (String)((JsonObject)JsonValue.Parse(data))["cmd"];
            }
            catch
            {
                cmd = "raw";
            }

            switch (cmd.ToLower())
            {
                case "hask":
                    result = new msgHandshake();
                    break;
                case "welc":
                    result = new msgWelcome();
                    break;
                case "helo":
                    result = new msgHelo();
                    break;
                case "profile":
                    result = new msgProfile();
                    break;
                case "agede_ack":
                case "sendagedeack":
                    result = new msgAgeDeAck();
                    break;
                case "age_de":
                    result = new msgAgeDe();
                    break;
                case "heartbeat":
                    result = new msgHeartbeat();
                    break;
                case "token":
                    result = new msgToken();
                    break;
                case "raw":
                default:
                    // Unknown commands, e.g. "ping", also end up here and come back as a
                    // rawMessage with command RAW and their text as bytes.
                    result = new rawMessage(Encoding.UTF8.GetBytes(data));
                    break;
            }

            // Also replaces the bytes set by the rawMessage constructor, so rawData is a copy of
            // the bytes argument; a null argument throws in the setter.
            result.rawData = bytes;
            // Update all fields; a raw message has none, and its text need not be JSON
            if (result.messageType != MessageType.Raw)
                result.fromJsonString(data);
            return result;
        }
    }

    public abstract class Message
    {
        public String Cmd { get; set; }
        public String Data { get; set; }
        private Byte[] _data;

        public MessageType messageType { get; private set; }
        /// <summary>
        /// The setter stores a copy of the given array; the getter returns the stored array itself.
        /// </summary>
        public byte[] rawData {
            get { return _data; }
            set
            {
                _data = new byte[value.Length];
                value.CopyTo(_data,0);
            }
        }

        /// <summary>
        /// Subclasses return true when their data is a JSON array; asJsonString then calls the
        /// array overload of toJson.
        /// </summary>
        protected virtual Boolean HasDataArray { get { return false; } }

        /// <summary>
        /// Empty defaults let each subclass override only the JSON shapes its command uses.
        /// </summary>
        protected virtual void toJson(ref JsonObject obj) { }

        protected virtual void toJson(ref JsonArray obj) {  }

        protected virtual void fromJson(JsonObject obj) { }


        protected virtual void fromJson(JsonValue val) { }

        protected virtual void fromJson(JsonArray arr) { }


        /// <summary>
        /// messageType is derived from cmd only here, so later changes to Cmd do not update it.
        /// </summary>
        public Message(string cmd)
        {
            Data = "";
            Cmd = cmd;
            parseCmd();
        }

        private void parseCmd()
        {
            // Case-insensitive; a command that is not listed leaves messageType at its default,
            // Undefined.
            switch (Cmd.ToLower())
            {
                case "hask":
                    messageType = MessageType.Handshake;
                    break;
                case "welc":
                    messageType = MessageType.Welcome;
                    break;
                case "helo":
                    messageType = MessageType.Helo;
                    break;
                case "profile":
                    messageType = MessageType.Profile;
                    break;
                case "sendagedeack":
                case "agede_ack":
                    messageType = MessageType.AgeDeAck;
                    break;
                case "age_de":
                    messageType = MessageType.AgeDe;
                    break;
                case "heartbeat":
                    messageType = MessageType.Heartbeat;
                    break;
                case "token":
                    messageType = MessageType.Token;
                    break;
                case "raw":
                    messageType = MessageType.Raw;
                    break;
                case "undef":
                    messageType = MessageType.Undefined;
                    break;
            }
        }
        /// <summary>
        /// return JSON String value
        /// </summary>
        /// <returns></returns>
        public virtual string asJsonString()
        {
            // A default msgHelo gives {"cmd":"HELO","data":{"version":"2",...}}. The data key is
            // written even when the subclass adds nothing, giving "data":{}.
            JsonObject obj = new JsonObject();
            obj.Add("cmd", Cmd);

            if (HasDataArray)
            {
                JsonArray dataArray = new JsonArray();
                toJson(ref dataArray);
                obj.Add("data", dataArray);
            }
            else
            {
                JsonObject dataObject = new JsonObject();
                toJson(ref dataObject);
                obj.Add("data", dataObject);
            }
            return obj.ToString();

        }

        /// <summary>
        /// Update the field with JSON String values
        /// </summary>
        /// <param name="data"></param>
        public void fromJsonString(string data)
        {
            JsonObject obj = (JsonObject)JsonValue.Parse(data);
            // Cmd is replaced by the incoming text as written, such as "Heartbeat", while
            // messageType keeps the value set by the constructor.
            Cmd = (string)obj["cmd"];

            // The command picks the shape of data: an array for the age commands, a single value
            // for token and heartbeat, an object otherwise. In the array and object cases, data of
            // another shape makes the cast throw InvalidCastException.
            switch (Cmd.ToLower())
            {
                case "sendagedeack":
                case "agede_ack":
                case "age_de":
                       fromJson((JsonArray)obj["data"]);
                       break;
                case "token": // can be both depending on direction in or out
                case "heartbeat":
                    fromJson((JsonValue)obj["data"]);
                    break;
                default:
                    fromJson((JsonObject)obj["data"]);
                    break;
            }
        }
    }
 }
