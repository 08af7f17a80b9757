/*
 * Learns which host names resolve to which IP addresses by parsing DNS response packets, and lets
 * other code turn an address back into a name. Raw bytes or a file are parsed into a DnsPacket,
 * the query name is rebuilt from its labels, and each A or AAAA answer is passed with that name to
 * Add. Add logs the pair and stores it in a dictionary keyed by the address's string form. Lookups
 * return the stored name, or the address text itself when none was learned. One shared instance is
 * created lazily by getInstance.
 */
using Kaitai;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using TeldaVik.Utils.Logging;
using TeldaVik.Filtering.DnsParsing;

namespace TeldaVik.Caching
{
    /// <summary>
    /// One learned address. Add(string, IPAddress) fills ipAddress, Name and Names (that one name).
    /// </summary>
    public class DnsCacheItem
    {
        public IPAddress ipAddress { get; set;}
        public string Name { get; set; }
        public string[] Names { get; set; }
        public string[] CNames { get; set; }
    }


    public class DnsWorkItem
    {
        public byte[] Data { get; private set; }
 
        /// <summary>
        /// Copies the bytes so later writes to the caller's buffer do not change this item.
        /// </summary>
        public DnsWorkItem(byte[] data)
        {
            this.Data = new byte[data.Length];
            data.CopyTo(this.Data, 0);
        }
    }

    public class DnsCacheManager
    {
                
        protected BlockingCollection<DnsWorkItem> _processingQueue = null;

        protected Dictionary<string, DnsCacheItem> _cacheItems = null;

        protected static DnsCacheManager _cacheManager = null;

        protected Logger _dnsLogger = null;

        protected DnsCacheManager()
        {
            _cacheItems = new Dictionary<string, DnsCacheItem>();
            _processingQueue = new BlockingCollection<DnsWorkItem>();
            _dnsLogger = Logger.getInstance("DnsLogging", "filtering-dns.log");
        }

        public static DnsCacheManager getInstance ()
        {
            // Created on the first call; every later call returns this same manager and the
            // addresses it has learned.
            if (_cacheManager == null)
            {
                _cacheManager = new DnsCacheManager();
            }
            return _cacheManager;            
        }

        public void Add(string name, IPAddress addr)
        {
            DnsCacheItem item  = new DnsCacheItem();
            item.ipAddress = addr;
            item.Name = name;
            item.Names = new string[] { name };
            // The pair is logged even when the address is already known and Add(item) keeps the
            // older entry.
            _dnsLogger?.Info(string.Format("{0} => {1}", item.Name, item.ipAddress.ToString()));
            Add(item);
        }

        public void Add(DnsCacheItem item)
        {
            if (!_cacheItems.ContainsKey(item.ipAddress.ToString()))
            {
                _cacheItems.Add(item.ipAddress.ToString(), item);
            }            
        }
     

        public string getNameForIp(IPAddress addr)
        {
            return getNameForIp(addr.ToString());
        }

        public string getNameForIp(string addr)
        {            
            // An unknown address comes back unchanged, so callers get the address text to show in
            // place of a name.
            if (_cacheItems.ContainsKey(addr))
            {                
                return _cacheItems[addr].Name;
            }
            else
            {
                return addr;
            }
        }

        /// <summary>
        /// Returns the learned Names array, which holds one entry for items made by Add(string,
        /// IPAddress), or a one-element array holding addr itself.
        /// </summary>
        public string[] getNameListForIp(string addr)
        {
            DnsCacheItem item;
            _cacheItems.TryGetValue(addr.ToString(), out item);
            if (item == null)
            {
                return new String[] { addr };
            }            
            return item.Names;            
        }

        public void debugPrint ()
        {
            foreach (var item in _cacheItems)
            {
                System.Console.WriteLine(item.Key + " => " + item.Value.Name);
            }
        }


        public void QueueProcessResponse (byte[] rawData)
        {
            // Parses on the calling thread and returns only after the answers are stored.
            ProcessResponse(rawData);
        }


        public void QueueProcessResponse(string rawDataFilename)
        {
            // Reads the packet from the named file; errors from reading or parsing reach the
            // caller, unlike the byte[] path.
            ProcessResponse(DnsPacket.FromFile(rawDataFilename));
        }

        protected void ProcessResponse (byte[] rawData)
        {
            
            // A malformed packet only produces a log line: nothing is added and the caller sees no
            // exception.
            try {
            ProcessResponse(new DnsPacket(new KaitaiStream(rawData)));        
            }
            catch (Exception e)
            {
                _dnsLogger?.Info($"Excep: {e.Source}, {e.Message}");
            }
         
        }

        protected void ProcessResponse (string rawDataFilename)
        {
            ProcessResponse(DnsPacket.FromFile(rawDataFilename));
        }

        /// <summary>
        /// Every A and AAAA answer is credited to the query name (the last one when a reply carries
        /// several), including addresses reached through a CNAME chain. CNAME and other record
        /// types add nothing.
        /// </summary>
        protected void ProcessResponse(DnsPacket aPacket)
        {
            String domain = "";
            if (aPacket != null)
            {
                if (aPacket.Queries != null)
                {

                    foreach (var aQuery in aPacket.Queries)
                    {                        
                        domain = "";
                        foreach (var aLabel in aQuery.Name.Name)
                        {
                            if (aLabel.Length > 0)
                            {                                
                                domain += ("." + aLabel.Name);
                            }
                        }
                        domain = domain.Trim('.');
                    }                
                    // An empty query list leaves domain as "", so addresses from such a packet are
                    // stored with an empty name.
                    foreach (var anAnswer in aPacket.Answers)
                    {
                        switch (anAnswer.Type)
                        {
                            case DnsPacket.TypeType.A:
                            {                            
                                // The payload cast follows the record type; the converted
                                // IPAddress goes through Add(string, IPAddress), which logs and
                                // stores it.
                                Add(domain, ((DnsPacket.Address) anAnswer.Payload).toIpAddress());
                                break;
                            }
                            case DnsPacket.TypeType.Aaaa:
                            {
                                Add(domain, ((DnsPacket.AddressV6) anAnswer.Payload).toIpAddress());
                                break;
                            }
                            case DnsPacket.TypeType.Cname:
                            {
                                break;
                            }
                            default:
                            {
                                break;
                            }
                        }

                    }

                }
            }
        }
    }

    
}
