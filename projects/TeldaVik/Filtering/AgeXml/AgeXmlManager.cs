/*
 * Finds, parses, caches and stores the age declaration a site serves at /age-de.xml, and answers
 * age questions against it. AgeXmlManager is a lazily created singleton whose Hashtable maps a
 * normalized domain to a cache item holding an AgeDeXml and an expiry. On a miss or an expired
 * entry it builds a new AgeDeXml, whose refresh fetches over HTTP synchronously and fills Basic,
 * Labeltype and LabelDefinitions. AgeDeDefinition holds one label block and matches URLs against
 * its scope patterns, which AgeDeXml.canAccess uses to decide whether a given age may open a URL.
 * saveToStorage writes an index plus one file per XML text, and loadFromStorage rebuilds unexpired
 * entries by replaying refresh with the stored text.
 */
using TeldaVik.TeldaVikAPI;
using TeldaVik.Storage;
using TeldaVik.Utils.Collections;
using TeldaVik.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Collections;
using TeldaVik.Utils.Http;
using System.Xml.Linq;
using TeldaVik.Utils;
using System.IO;
using System.Json;
using System.Security.Cryptography;
using System.Text;
using TeldaVik.BrowserExtension;

namespace TeldaVik.Filtering.AgeXml
{
    /// <summary>
    /// One label definition from the labeltype-xmlfile block: the ages it sets and the URL scopes
    /// it applies to. An empty scopes list makes it the fallback that canAccess uses when no scoped
    /// definition matches.
    /// </summary>
    public class AgeDeDefinition
    {
        public string labelClass { get; set; }
        public string unit { get; set; }
        public string urlParameter { get; set; }
        public string protocol { get; set; }

        public Int16 age { get; set; }
        public Int16 minAge { get; set; }
        public Int16 defaultAge { get; set; }
        public List<string> scopes { get; set; }

        /// <summary>
        /// True at the first scope that match accepts, false for an empty list. A malformed URL or
        /// pattern makes new Uri inside match throw, and nothing here catches it.
        /// </summary>
        public bool hasMatchingScope(string url)
        {
            foreach (var scope in scopes)
            {
                if (match(url, scope))
                {
                    return true;
                }
            }
            return false;
        }

        protected bool match(string url, string pattern)
        {
            bool result = false;

            // URL and pattern may come without a scheme. One is added only so Uri can parse them,
            // and the scheme takes no part in the comparison.
            if (!url.StartsWith("http"))
            {
                url = "http://" + url;
            }
            Uri uriUrl = new Uri(url);
            string urlScheme = uriUrl.GetLeftPart(UriPartial.Scheme);
            string urlDomain = uriUrl.Host;
            string urlPath = uriUrl.AbsolutePath;

            string patternDomain = "";
            string patternDomainSub = "";
            string patternPath = "";
            bool isSubMatchMode = false;

            // Example: "*.example.com" gives patternDomain "example.com" and patternDomainSub
            // ".example.com", so example.com and shop.example.com both match, with any path.
            if (pattern.StartsWith("*."))
            {
                patternDomain = pattern.TrimStart(new char[] { '*', '.' }).Trim(new char[] { '/' });
                patternDomainSub = "." + patternDomain;
                isSubMatchMode = true;

                // Slashes at either end are trimmed before this test, so "*.example.com/" stays a
                // domain-only pattern. "*.example.com/kids" goes through Uri to split host
                // "example.com" from path "/kids".
                if (pattern.Trim(new char[] { '/' }).Contains("/"))
                {
                    if (!patternDomain.StartsWith("http"))
                    {
                        patternDomain = "http://" + patternDomain;
                    }
                    Uri patternUri = new Uri(patternDomain);
                    patternPath = patternUri.AbsolutePath;
                    patternDomain = patternUri.Host;
                    patternDomainSub = "." + patternDomain;
                }
            }
            else
            {
                if (!pattern.StartsWith("http"))
                {
                    pattern = "http://" + pattern;
                }
                Uri uriPattern = new Uri(pattern);
                patternDomain = uriPattern.Host;
                patternPath = uriPattern.AbsolutePath;
            }

            if (isSubMatchMode)
            {
                // The leading dot in patternDomainSub keeps "notexample.com" from matching
                // "example.com".
                if (urlDomain == patternDomain || urlDomain.EndsWith(patternDomainSub))
                {
                    if (patternPath.Length>0)
                    {
                        result = patternPath == urlPath;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            else
            {
                if (urlDomain.StartsWith("www."))
                {
                    urlDomain = urlDomain.Substring("www.".Length);
                }
                if (patternDomain.StartsWith("www."))
                {
                    patternDomain = patternDomain.Substring("www.".Length);
                }
                patternPath = patternPath.TrimEnd(new char[] { '/' });

                if (urlDomain == patternDomain && (urlPath.StartsWith(patternPath)))
                {
                    result = true;
                }
            }
            return result;
        }

        public AgeDeDefinition()
        {
            scopes = new List<string>();
        }
    }

    /// <summary>
    /// Parsed declaration for one domain, together with its fetch state. hasXml is null until
    /// refresh settles it, true once a declaration with a label-definition block has been read, and
    /// false when none was found or parsing threw.
    /// </summary>
    public class AgeDeXml
    {
        protected string _scheme;
        private const int agedeTimeoutMs = 1950;
        /// <summary>
        /// -1 means not computed yet. getHighestScopeAge fills it on first use, and only the
        /// constructor sets it back to -1.
        /// </summary>
        protected Int16 _maxAgeCache = -1;

        /// <summary>
        /// Time of the first EmitAgeDePush for this object; DateTime.MinValue until then.
        /// </summary>
        public DateTime lastEmit { get; set; }
        public string domain { get; set; }
        /// <summary>
        /// Cache key under which AgeXmlManager stores this object, set by the manager after
        /// construction.
        /// </summary>
        public string normalizedDomain { get; set; }
        public bool? hasXml { get; set; }

        public AgeDeBasic Basic { get; set; }
        public AgeDeLabeltype Labeltype { get; set; }
        public List<AgeDeDefinition> LabelDefinitions { get; set; }

        /// <summary>
        /// Raw XML text as fetched or restored. saveToStorage writes it to disk, and an empty value
        /// means there is nothing to write.
        /// </summary>
        public string xmlDataString { get; set; }
        public bool isAcknowledged { get; set; }

        /// <summary>
        /// Only "http" and "https" are kept, compared case-sensitively. Anything else, including
        /// "HTTPS" or null, becomes "http", so refresh always builds an http or https URL.
        /// </summary>
        public string scheme
        {
            get => this._scheme;
            set
            {

                if (value == "http" || value == "https")
                {
                    this._scheme = value;
                }
                else
                {
                    this._scheme = "http";
                }
            }
        }

        /// <summary>
        /// hasXml starts as null, so callers can tell "not checked yet" from "checked, none found".
        /// </summary>
        public AgeDeXml(string scheme, string domain)
        {
            isAcknowledged = false;
            this.scheme = scheme;
            this.domain = domain;
            hasXml = null;
            _maxAgeCache = -1;

            LabelDefinitions = new List<AgeDeDefinition>();
            Basic = new AgeDeBasic();
            Labeltype = new AgeDeLabeltype();
        }

        /// <summary>
        /// The first definition whose scopes match url decides: allowed only if neither its
        /// defaultAge nor its age exceeds age. With no scoped match, the last empty-scope
        /// definition decides the same way; with none of those, the URL is allowed. Example at age
        /// 12 with a fallback of age 16 and a scoped "example.com/kids" of age 6:
        /// example.com/kids/a gives 6 ≤ 12 and is allowed; example.com/news falls back to 16 &gt;
        /// 12 and is blocked.
        /// </summary>
        public bool canAccess(string url, int age)
        {
            int defaultAge = -1;
            int itemAge = -1;

            bool hasZeroScopeMatch = false;

            // loop for matching Zero-Scope or Specific-Scope-MAtch 
            foreach (var item in LabelDefinitions)
            {
                // A later empty-scope definition overwrites an earlier one. The loop keeps going,
                // so a scoped match further down the list still wins over the fallback.
                if (item.scopes.Count == 0) // ths is the zero Scope
                {
                    defaultAge = item.defaultAge;
                    itemAge = item.age;
                    hasZeroScopeMatch = true;
                }
                else
                {
                    if (item.hasMatchingScope(url))
                    {
                        if (item.defaultAge > age || item.age > age)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
            if (hasZeroScopeMatch)
            {
                if (defaultAge > age || itemAge > age)
                {
                    return false;
                }
            }

            return true;
        }

        public string getRedirect(string url, int age)
        {
            return "";
        }

        public bool hasSpecificScopes()
        {
            return LabelDefinitions.Count > 1;
        }

        /// <summary>
        /// Largest of Labeltype.defaultAge and every definition's age, computed once and cached.
        /// Example: defaultAge 12 with definitions of age 6 and 16 gives 16. Definitions added by a
        /// later refresh are not seen once the value is cached, so this has to be called after
        /// refresh.
        /// </summary>
        public int getHighestScopeAge()
        {
            if (_maxAgeCache < 0)
            {
                _maxAgeCache = Labeltype.defaultAge;

                foreach (var item in LabelDefinitions)
                {
                    if (item.age > _maxAgeCache)
                    {
                        _maxAgeCache = item.age;
                    }
                }
            }
            return _maxAgeCache;
        }

        /// <summary>
        /// Starts from Labeltype.defaultAge, lowers it to any smaller defaultAge or age among the
        /// definitions, and reports whether that minimum is at most age, equality included. With
        /// ignoreEmptyScopes, fallback definitions without scopes are left out, but
        /// Labeltype.defaultAge still counts. Example: defaultAge 16 and a scoped definition of age
        /// 6 give a minimum of 6, so age 6 or 12 returns true.
        /// </summary>
        public bool hasMinAgeLessThan(Int16 age, bool ignoreEmptyScopes = true)
        {
            Int16 minAgeFound = Labeltype.defaultAge;
            foreach (var label in LabelDefinitions)
            {
                if (ignoreEmptyScopes)
                {
                    if (label.scopes.Count > 0)
                    {
                        if (label.defaultAge < minAgeFound)
                        {
                            minAgeFound = label.defaultAge;
                        }
                        if (label.age < minAgeFound)
                        {
                            minAgeFound = label.age;
                        }
                    }
                }
                else
                {
                    if (label.defaultAge < minAgeFound)
                    {
                        minAgeFound = label.defaultAge;
                    }
                    if (label.age < minAgeFound)
                    {
                        minAgeFound = label.age;
                    }
                }
            }
            return minAgeFound <= age;
        }

        public void refresh(JpApiClient.AgeXmlStatus ageDeStatus, string xmlString = "")
        {
            if (ageDeStatus == JpApiClient.AgeXmlStatus.ConfirmedNotMarked)
            {
                hasXml = false;
                xmlDataString = "";
                return;
            }

            if (xmlString=="")
            {
                try
                {
                    xmlString = JpHttpClient.HttpGet(scheme + "://" + domain + "/age-de.xml", "", agedeTimeoutMs).Result;

                    // A reply starting with "redirect|" is taken as carrying a target URL after
                    // that prefix. Only one such hop is followed; a further reply of that form
                    // reaches XDocument.Parse unchanged and ends with hasXml false.
                    if (xmlString.StartsWith("redirect|"))
                    {
                        var url = xmlString.Substring("redirect|".Length);
                        xmlString = JpHttpClient.HttpGet(url, "", agedeTimeoutMs).Result;
                    }

                }
                catch (Exception)
                {
                    // Timeouts and request errors end here, and the empty string then takes the
                    // no-declaration branch at the end.
                    xmlString = "";
                }
            }

            if (xmlString != "")
            {
                try
                {
                    var xml = XDocument.Parse(xmlString);
                    // A document whose root is not age-declaration is ignored entirely and leaves
                    // hasXml as it was, which is null for a new object.
                    if (xml.Root.Name.LocalName == "age-declaration")
                    {
                        // Stored before the blocks are read, so a document that fails further down
                        // keeps its text here even though hasXml becomes false.
                        xmlDataString = xmlString;

                        XElement xe;
                        XElement xeBasic = xml.Root.Element("ageblock-basic");
                        XElement xeLabeltype = xml.Root.Element("ageblock-labeltype");
                        XElement xeLabelDef = xml.Root.Element("ageblock-labeltype-definition");
                        bool bTmp;

                        if (xeBasic!=null)
                        {
                            xe = xeBasic.Element("age-issuer");
                            if (xe!=null)
                            {
                                Basic.ageIssuer = xe.Value;
                            }
                            xe = xeBasic.Element("last-change");
                            if (xe != null)
                            {
                                Basic.lastChange = xe.Value;
                            }
                            xe = xeBasic.Element("country");
                            if (xe != null)
                            {
                                Basic.country = xe.Value;
                            }
                            xe = xeBasic.Element("label-version");
                            if (xe != null)
                            {
                                Basic.labelVersion = xe.Value;
                            }
                            xe = xeBasic.Element("revisit-after");
                            if (xe != null)
                            {
                                // Example: "always" gives 0. "7days" and "7 days" both give 7,
                                // because Int16.TryParse accepts trailing white space. Unreadable
                                // text gives 0, because TryParse zeroes its output on failure. The
                                // manager turns 0 into a 10-day cache life.
                                string revisitAfterTmp = xe.Value.ToLower();
                                if (revisitAfterTmp == "always")
                                {
                                    Basic.revisitAfter = 0;
                                }
                                else
                                {
                                    if (revisitAfterTmp.EndsWith("days"))
                                    {
                                        revisitAfterTmp = revisitAfterTmp.Substring(0, revisitAfterTmp.Length - "days".Length);
                                    }
                                    Int16 revisitDays = 0;
                                    Int16.TryParse(revisitAfterTmp, out revisitDays);
                                    Basic.revisitAfter = revisitDays;
                                }
                            }
                        }

                        if (xeLabeltype != null)
                        {
                            // The exception thrown here is caught at the end of refresh, so a
                            // labeltype block containing this element makes the whole declaration
                            // count as absent.
                            xe = xeLabeltype.Element("not-here-ele");
                            if (xe != null)
                            {
                                throw new Exception("Should never happen");
                            }
                            xe = xeLabeltype.Element("xmlfile");
                            if (xe != null)
                            {
                                bTmp = false;
                                // bool.TryParse accepts only "true" or "false", in any case and
                                // with surrounding white space. Values such as "1" or "yes" store
                                // false.
                                if (bool.TryParse(xe.Value, out bTmp))
                                {
                                    Labeltype.xmlFile = bTmp;
                                }
                                else
                                {
                                    Labeltype.xmlFile = false;
                                }
                            }
                            xe = xeLabeltype.Element("httpheader");
                            if (xe != null)
                            {
                                bTmp = false;
                                if (bool.TryParse(xe.Value, out bTmp))
                                {
                                    Labeltype.httpHeader = bTmp;
                                }
                                else
                                {
                                    Labeltype.httpHeader = false;
                                }
                            }
                            xe = xeLabeltype.Element("htmlmeta");
                            if (xe != null)
                            {
                                bTmp = false;
                                if (bool.TryParse(xe.Value, out bTmp))
                                {
                                    Labeltype.htmlMeta = bTmp;
                                }
                                else
                                {
                                    Labeltype.htmlMeta = false;
                                }
                            }
                            xe = xeLabeltype.Element("label-z");
                            if (xe != null)
                            {
                                bTmp = false;
                                if (bool.TryParse(xe.Value, out bTmp))
                                {
                                    Labeltype.labelZ = bTmp;
                                }
                                else
                                {
                                    Labeltype.labelZ = false;
                                }
                            }
                            xe = xeLabeltype.Element("default-age");
                            if (xe != null)
                            {
                                // An unreadable default-age becomes 18.
                                Int16 iTmp = 18;
                                if (!Int16.TryParse(xe.Value, out iTmp))
                                {
                                    iTmp = 18;
                                }
                                Labeltype.defaultAge = iTmp;
                            }
                            // Every child of the labeltype block is scanned, and only elements
                            // named exactly "alternate", in no namespace, are kept. Their URL is
                            // trimmed of spaces and newlines.
                            var alternates = xeLabeltype.Elements();
                            if (alternates != null)
                            {
                                foreach (var alt in alternates)
                                {
                                    if (alt.Name == "alternate")
                                    {
                                        AgeDeAlternate agedeAlt = new AgeDeAlternate();
                                        agedeAlt.alternateUrl = alt.Value.Trim(" \n".ToCharArray());

                                        var ageAttr = alt.Attribute("age");
                                        if (ageAttr!=null)
                                        {
                                            // A missing age attribute gives 999. An unparsable one
                                            // gives 0, because TryParse overwrites ageTmp with 0
                                            // on failure.
                                            Int16 ageTmp = 999;
                                            Int16.TryParse(ageAttr.Value, out ageTmp);
                                            agedeAlt.age = ageTmp;
                                        }
                                        else
                                        {
                                            agedeAlt.age = 999;
                                        }

                                        Labeltype.alternates.Add(agedeAlt);
                                    }
                                }
                            }
                        }

                        if (xeLabelDef!=null)
                        {
                            var labeltypeXmlFile = xeLabelDef?.Element("labeltype-xmlfile");

                            if (labeltypeXmlFile != null)
                            {
                                // Each child element of labeltype-xmlfile becomes one definition,
                                // whatever its name.
                                foreach (var labDef in labeltypeXmlFile?.Elements())
                                {
                                    AgeDeDefinition labelDefItem = new AgeDeDefinition();

                                    XAttribute classAttr = labDef.Attribute("class");
                                    if (classAttr!=null)
                                    {
                                        labelDefItem.labelClass = classAttr.Value;
                                    }
                                    Int16 ageTmp;

                                    var eMinAge = labDef.Element("min-age");
                                    if (eMinAge!=null)
                                    {
                                        // On failure TryParse sets ageTmp to 0, so both branches
                                        // store the parsed value or 0; the 18 is never kept.
                                        ageTmp = 18;
                                        if (Int16.TryParse(eMinAge.Value, out ageTmp))
                                        {
                                            labelDefItem.minAge = ageTmp;
                                        }
                                        else
                                        {
                                            labelDefItem.minAge = ageTmp;
                                        }
                                    }

                                    var eParameter = labDef.Element("url-parameter");
                                    if (eParameter!=null)
                                    {
                                        labelDefItem.urlParameter = eParameter.Value;
                                    }
                                    else
                                    {
                                        labelDefItem.urlParameter = "";
                                    }

                                    var eProtocol = labDef.Element("protocol");
                                    if (eProtocol != null)
                                    {
                                        labelDefItem.protocol = eProtocol.Value;
                                    }
                                    else
                                    {
                                        labelDefItem.protocol = "";
                                    }

                                    var eUnit = labDef.Element("unit");
                                    if (eUnit!=null)
                                    {
                                        labelDefItem.unit = eUnit.Value;
                                    }
                                    else
                                    {
                                        labelDefItem.unit = "";
                                    }

                                    var eDefaultAge = labDef.Element("default-age");
                                    if (eDefaultAge!=null)
                                    {
                                        // Unparsable default-age and age values become 0, and
                                        // missing ones leave the property at its Int16 default of
                                        // 0 as well.
                                        ageTmp = 18;
                                        if (Int16.TryParse(eDefaultAge.Value, out ageTmp))
                                        {
                                            labelDefItem.defaultAge = ageTmp;
                                        }
                                        else
                                        {
                                            labelDefItem.defaultAge = 0;
                                        }
                                    }

                                    var eAge = labDef.Element("age");
                                    if (eAge != null)
                                    {
                                        ageTmp = 18;
                                        if (Int16.TryParse(eAge.Value, out ageTmp))
                                        {
                                            labelDefItem.age = ageTmp;
                                        }
                                        else
                                        {
                                            labelDefItem.age = 0;
                                        }
                                    }

                                    // Each scope child adds one pattern. A definition with no
                                    // scope child keeps an empty list and acts as the fallback in
                                    // canAccess.
                                    var scopes = labDef.Elements();

                                    if (scopes!=null)
                                    {
                                        foreach (var scope in scopes)
                                        {
                                            if (scope.Name=="scope")
                                            {
                                                string tmpScopeVal = scope.Value.Trim(" \n".ToCharArray());
                                                tmpScopeVal=tmpScopeVal.TrimEnd(new char[] { '*' });
                                                labelDefItem.scopes.Add(tmpScopeVal);
                                            }
                                        }
                                    }

                                    LabelDefinitions.Add(labelDefItem);
                                }
                            }

                            // Set only when the label-definition block exists; a declaration
                            // without it leaves hasXml unchanged.
                            hasXml = true;
                        }                        
                    }
                }
                catch (Exception)
                {
                    // Any parse error or exception from the blocks above lands here, including the
                    // one thrown for not-here-ele.
                    hasXml = false;
                }
            }
            else
            {
                hasXml = false;
                xmlDataString = "";
            }
        }
    }

    /// <summary>
    /// Payload for OnAgeDeXmlEvent: the declaration object and the domain string exactly as the
    /// caller passed it, which may differ from ageDeXml.normalizedDomain.
    /// </summary>
    public class AgeDeXmlEventArgs : EventArgs
    {
        public AgeDeXmlEventArgs(AgeDeXml agede, string domain)
        {
            ageDeXml = agede;
            this.domain = domain;
        }

        public AgeDeXml ageDeXml { get; private set; }
        public string domain { get; private set; }

    }

    public class AgeXmlManager : IStorable
    {
        /// <summary>
        /// Filter used by getFullListOfDomains.
        /// </summary>
        public enum AgeXmlExistMode { All = 0, OnlyWithAgeDeXml = 1, OnlyNoXml =2};
        /// <summary>
        /// Keys are DomainUtils.normalizeDomain results; values are AgeDeXmlCacheItem entries
        /// holding the AgeDeXml and its expiry. Only the insert in GetAgeDeXml takes a lock on it.
        /// </summary>
        protected Hashtable _ageDeXmlCache;
        protected static AgeXmlManager _instance;
        /// <summary>
        /// Raised when a lookup finds a declaration, and on each EmitAgeDePush that passes its
        /// throttle.
        /// </summary>
        public event EventHandler<AgeDeXmlEventArgs> OnAgeDeXmlEvent;

        public Logger logger { get; set; }
        protected AgeXmlManager()
        {
            _ageDeXmlCache = new Hashtable();
        }

        public string ModuleName => "AgeDeXml";

        /// <summary>
        /// Creates the single instance on first call and registers it with StorageManager under
        /// "agede", so storage save and load reach this cache.
        /// </summary>
        public static AgeXmlManager getInstance()
        {
            if (_instance==null)
            {
                _instance = new AgeXmlManager();
                StorageManager.getInstance().register(_instance, "agede");
            }
            return _instance;
        }
        public AgeDeXml GetAgeDeXml(JpApiClient.AgeXmlStatus ageDeStatus, String uriString, bool bSSL)
        {
            if (!uriString.ToLower().StartsWith("http"))
            {
                if (bSSL)
                {
                    uriString = "https://" + uriString;
                }
                else
                {
                    uriString = "http://" + uriString;
                }
            }
            Uri uriTest;
            if (!Uri.TryCreate(uriString, UriKind.Absolute, out uriTest))
            {
                return null;
            }
            return GetAgeDeXml(ageDeStatus, uriTest);
        }

        /// <summary>
        /// Marks each listed domain's declaration as acknowledged, skipping domains without one. A
        /// domain not in the cache is fetched first, over plain http.
        /// </summary>
        public void SaveAckFlag(List<string> ackDomains)
        {

            foreach (var ackDomain in ackDomains)
            {
                var ageDe = GetAgeDeXml(JpApiClient.AgeXmlStatus.Undefined, ackDomain, false);
                if (ageDe.hasXml.GetValueOrDefault(false))
                {
                    ageDe.isAcknowledged = true;
                }
            }
        }

        /// <summary>
        /// The lowercased scheme and the host, trimmed of spaces and slashes, go to the string
        /// overload; path and query are dropped.
        /// </summary>
        protected AgeDeXml GetAgeDeXml(JpApiClient.AgeXmlStatus ageDeStatus, Uri uri)
        {
            if (uri==null)
            {
                return null;
            }
            String scheme = uri?.Scheme ?? "";
            if (scheme.Length == 0)
            {
                scheme = "http";
            }
            else
            {
                scheme = scheme.ToLower();
            }
            return GetAgeDeXml(ageDeStatus, scheme, (uri.Host).Trim(" /".ToCharArray()));
        }

        /// <summary>
        /// Rebuilds one cache entry from stored XML text, as long as expiration is still ahead and
        /// the domain isn't cached yet. Given non-empty cachedXml, refresh parses it without a
        /// request, and the restored object always uses scheme http.
        /// </summary>
        public void RecreateFromCacheAgeDeXml(string domain, string cachedXml, DateTime expiration)
        {
            
            if (expiration <= DateTime.Now)
            {
                return;
            }
            
            string normalizedDom = DomainUtils.normalizeDomain(domain);
            if (!_ageDeXmlCache.Contains(normalizedDom))
            {
                var tmpAgeDe = new AgeDeXml("http", domain);
                tmpAgeDe.normalizedDomain = normalizedDom;
                tmpAgeDe.refresh(JpApiClient.AgeXmlStatus.ConfirmedAvailiable, cachedXml);
                var item = new AgeDeXmlCacheItem();
                item.normalizedDomain = tmpAgeDe.normalizedDomain;
                item.ageDeXml = tmpAgeDe;
                item.Expiration = expiration;
                _ageDeXmlCache.Add(normalizedDom, item);
            }

        }

        /// <summary>
        /// A cached object is returned while its expiry is at or after now. Otherwise a new one is
        /// built and refreshed, which may block on HTTP; it replaces the cache entry, and listeners
        /// are told when a declaration was found.
        /// </summary>
        protected AgeDeXml GetAgeDeXml(JpApiClient.AgeXmlStatus ageDeStatus, String scheme, String domain)
        {
            string normalizedDom = DomainUtils.normalizeDomain(domain);

            if (_ageDeXmlCache.Contains(normalizedDom))
            {
                AgeDeXmlCacheItem item = (AgeDeXmlCacheItem)_ageDeXmlCache[normalizedDom];
                if (item.Expiration>=DateTime.Now)
                {
                    return item.ageDeXml;
                }
            }
            logger?.Info("Test for AgeDeXml (not in cache or expired) " + domain, null);
            var tmpAgeDe = new AgeDeXml(scheme, domain);
            tmpAgeDe.normalizedDomain = normalizedDom;
            tmpAgeDe.refresh(ageDeStatus);

            var newItem = new AgeDeXmlCacheItem();
            newItem.normalizedDomain = tmpAgeDe.normalizedDomain;
            newItem.ageDeXml = tmpAgeDe;
            // Cache life is the declaration's revisit-after in days. It is 10 days when that value
            // is 0 or less ("always" or unreadable) or when no declaration was found. Example:
            // "7days" expires in 7 days, "always" in 10.
            if (tmpAgeDe.hasXml.GetValueOrDefault(false))
            {
                var revisitAfterDays = tmpAgeDe.Basic.revisitAfter;
                if (!(revisitAfterDays>0))
                {
                    revisitAfterDays = 10;
                }
                newItem.Expiration = CalcExpiration(revisitAfterDays);
            }
            else
            {
                newItem.Expiration = CalcExpiration(10);
            }

            // Hashtable.Add throws on a duplicate key, so an expired entry has to be removed
            // first. The lock keeps two requests for the same new domain from both adding it.
            lock (_ageDeXmlCache)
            {
                if (_ageDeXmlCache.ContainsKey(normalizedDom))
                {
                    _ageDeXmlCache.Remove(normalizedDom);
                }
                _ageDeXmlCache.Add(normalizedDom, newItem);
            }

            // Only a fresh lookup that finds a declaration raises the event; cache hits return
            // earlier and never do.
            if (tmpAgeDe.hasXml.HasValue && tmpAgeDe.hasXml.Value)
            {
                logger?.Info("Found valid AgeDeXml "+domain, null);
                OnAgeDeXmlEvent?.Invoke(this, new AgeDeXmlEventArgs(tmpAgeDe, domain));
            }
            return tmpAgeDe;
        }

        /// <summary>
        /// Raises OnAgeDeXmlEvent unless this call falls within 5 seconds of the first push for
        /// this object. lastEmit is set only on that first call, so the window counts from it:
        /// pushes at 0 s and 3 s give one event, and a push at 6 s or any later time gives another.
        /// </summary>
        public void EmitAgeDePush (AgeDeXml ageDe, string domain)
        {
            if (ageDe.lastEmit==DateTime.MinValue)
            {
                ageDe.lastEmit = DateTime.Now;
            }
            else
            {
                var timeDiff = DateTime.Now.Subtract(ageDe.lastEmit);
                if (timeDiff.TotalSeconds<5)
                {
                    return;
                }
            }
            OnAgeDeXmlEvent?.Invoke(this, new AgeDeXmlEventArgs(ageDe, domain));
        }


        private DateTime CalcExpiration(int revisitAfterDays)
        {
            return DateTime.Now.AddDays(revisitAfterDays);
        }

        /// <summary>
        /// All returns every key, expired entries included. OnlyWithAgeDeXml returns keys whose
        /// object has hasXml true. OnlyNoXml returns only keys whose item holds no AgeDeXml at all,
        /// so entries with hasXml false appear in neither filtered list.
        /// </summary>
        public string[] getFullListOfDomains(AgeXmlExistMode mode)
        {
            List<string> domains = new List<string>();

            IDictionaryEnumerator enumerator = _ageDeXmlCache.GetEnumerator();
            while (enumerator.MoveNext())
            {
                DictionaryEntry item = (DictionaryEntry)enumerator.Current;
                string domain = (string)item.Key;
                AgeDeXmlCacheItem value = (AgeDeXmlCacheItem)item.Value;

                if (mode == AgeXmlExistMode.All)
                {
                    domains.Add(domain);
                }
                else
                {
                    if (value.ageDeXml==null && mode == AgeXmlExistMode.OnlyNoXml)
                    {
                        domains.Add(domain);
                    }
                    else if (value.ageDeXml != null && mode == AgeXmlExistMode.OnlyWithAgeDeXml)
                    {
                        if (value.ageDeXml.hasXml.HasValue && value.ageDeXml.hasXml.Value)
                        {
                            domains.Add(domain);
                        }
                    }
                }
            }
            return domains.ToArray();
        }

        /// <summary>
        /// Writes folder/AgeDeXml/index.dat as a JSON array with one object per cache entry. Each
        /// declaration's text goes to its own file, named by the MD5 of that text plus ".xat", so
        /// identical texts share one file. Any exception is swallowed, and the method returns true
        /// either way.
        /// </summary>
        public bool saveToStorage(string folderOrDatabase)
        {
            var folder = folderOrDatabase + Path.DirectorySeparatorChar + ModuleName;
            DirectoryInfo dirInfo = new DirectoryInfo(folder);

            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }
            var indexFile = dirInfo.FullName + Path.DirectorySeparatorChar + "index.dat";

            try
            {
                JsonArray toplevel = new JsonArray();
                IDictionaryEnumerator enumerator = _ageDeXmlCache.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DictionaryEntry item = (DictionaryEntry)enumerator.Current;
                    string domain = (string)item.Key;
                    AgeDeXmlCacheItem value = (AgeDeXmlCacheItem)item.Value;

                    JsonObject forJson = new JsonObject();
                    AgeDeXml ageDeXml = value.ageDeXml;

                    // Expiration is written with DateTime.ToString in the current culture and read
                    // back with DateTime.Parse, so the round trip needs the same culture both
                    // times. A null hasXml is written as an empty string.
                    forJson.Add("expiration", value.Expiration.ToString());
                    forJson.Add("hasXml", ageDeXml.hasXml.ToString());
                    forJson.Add("normalizedDomain", value.normalizedDomain);

                    if (ageDeXml.hasXml.GetValueOrDefault(false) && ageDeXml.xmlDataString.Length>0)
                    {
                        if (ageDeXml.xmlDataString != "")
                        {
                            var xmlFile = CreateMD5(ageDeXml.xmlDataString) + ".xat";
                            File.WriteAllText(dirInfo.FullName + Path.DirectorySeparatorChar + xmlFile, ageDeXml.xmlDataString);

                            forJson.Add("localfilename", xmlFile);
                        }
                    }
                    else
                    {
                        // An empty localfilename tells loadFromStorage to skip the entry.
                        forJson.Add("localfilename", "");
                    }
                    toplevel.Add(forJson);
                }
                using (var file = File.Create(indexFile))
                {
                    file.Lock(0, 0);

                    // The JSON is written through the stream from Crypto.getStreamWriter, so
                    // loadFromStorage must read it back through Crypto.getStreamReader.
                    using (BinaryWriter Writer = Crypto.getStreamWriter(file))
                    {
                        var finalJson = toplevel.ToString();
                        Byte[] tmpArr = new UTF8Encoding(true).GetBytes(finalJson);
                        Writer.Write(tmpArr, 0, tmpArr.Length);

                        file.Unlock(0, 0);
                        Writer.Close();
                    }
                    file.Close();
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Looks the domain up first, which may fetch over HTTP. Scopes from every definition are
        /// flattened into one list, each paired with its definition's age. alternates_v3 carries
        /// the labeltype alternates, while alternates is always an empty array.
        /// </summary>
        public JsonObject GetAgeDeXmlAsJsonObject(string dom)
        {
            var ageDeXml = GetAgeDeXml(JpApiClient.AgeXmlStatus.Undefined, dom, false);

            var forJson = new JsonObject();
            forJson.Add("host", ageDeXml.domain);
            forJson.Add("httpheader", ageDeXml.Labeltype.httpHeader);
            forJson.Add("htmlmeta", ageDeXml.Labeltype.htmlMeta);
            forJson.Add("labelz", ageDeXml.Labeltype.labelZ);
            forJson.Add("default_age", ageDeXml.Labeltype.defaultAge);
            forJson.Add("url", ageDeXml.normalizedDomain);

            var scopesArray = new JsonArray();
            foreach (var labelDef in ageDeXml.LabelDefinitions)
            {
                foreach (var scope in labelDef.scopes)
                {
                    JsonObject scopeJson = new JsonObject();
                    scopeJson.Add("pattern", scope);
                    scopeJson.Add("age", labelDef.age);
                    scopesArray.Add(scopeJson);
                }                
            }
            forJson.Add("scopes", scopesArray);

            var alternateV3Array = new JsonArray();
            foreach (var alternate in ageDeXml.Labeltype.alternates)
            {
                JsonObject alternateJson = new JsonObject();
                alternateJson.Add("url", alternate.alternateUrl);
                alternateJson.Add("age", alternate.age);
                alternateV3Array.Add(alternateJson);
            }
            forJson.Add("alternates_v3", alternateV3Array);

            var alternatesArray = new JsonArray();
            forJson.Add("alternates", alternatesArray);

            return forJson;
        }
        /// <summary>
        /// Uppercase hex MD5 of the ASCII bytes of input, 32 characters long, used here as a file
        /// name. Characters outside ASCII are encoded as '?' before hashing.
        /// </summary>
        static string CreateMD5 (string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] toHash = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(toHash);

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// Drops every entry in memory; stored files are untouched.
        /// </summary>
        public void ClearCache()
        {
            _ageDeXmlCache.Clear();
        }
        /// <summary>
        /// Reads index.dat through Crypto.getStreamReader in 4096-byte chunks, parses the JSON,
        /// then rebuilds each entry that has a stored file through RecreateFromCacheAgeDeXml, which
        /// drops expired ones. Returns true when the index parsed and every entry loaded. Returns
        /// false when there is no index or any step inside the try failed, which can leave the
        /// cache partly refilled.
        /// </summary>
        public bool loadFromStorage(string folderOrDatabase)
        {
            var folder = folderOrDatabase + Path.DirectorySeparatorChar + ModuleName;
            DirectoryInfo dirInfo = new DirectoryInfo(folder);

            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }
            var indexFile = dirInfo.FullName + Path.DirectorySeparatorChar + "index.dat";

            if (File.Exists(indexFile))
            {
                var jsonStrBuilder = new StringBuilder();
                using (var file = File.OpenRead(indexFile))
                {
                    Byte[] Buffer = new Byte[4096];
                    Int32 BytesRead;
                    UTF8Encoding utf8 = new UTF8Encoding(true);
                    BinaryReader Reader = Crypto.getStreamReader(file);

                    while ((BytesRead = Reader.Read(Buffer, 0, Buffer.Length)) > 0)
                    {
                        jsonStrBuilder.Append(utf8.GetString(Buffer, 0, BytesRead));
                    }
                    Reader.Close();
                    file.Close();
                }

                JsonArray jsonArr = null;
                try
                {
                    jsonArr = (JsonArray)JsonArray.Parse(jsonStrBuilder.ToString());

                    // The cache is cleared only after the index has parsed, so an unreadable index
                    // leaves the current entries alone.
                    _ageDeXmlCache.Clear();

                    string localFN = "";
                    string basePath = dirInfo.FullName + Path.DirectorySeparatorChar;
                    string normDom = "";
                    string xmlDataString = "";
                    bool hasAgeDeXml = false;

                    foreach (JsonObject valForHost in jsonArr)
                    {
                        localFN = valForHost["localfilename"].ToString().Trim(new char[] { '\"' });
                        normDom = valForHost["normalizedDomain"].ToString().Trim(new char[] { '\"' });
                        bool.TryParse(((string)valForHost["hasXml"]).Trim(new char[] { '\"' }), out hasAgeDeXml);

                        // A domain without a declaration has no file; it is looked up again
                        // when next visited.
                        if (localFN == "")
                        {
                            continue;
                        }
                        xmlDataString = File.ReadAllText(basePath + localFN);
                        
                        DateTime tmpDate = DateTime.Parse(valForHost["expiration"].ToString().Trim(new char[] { '\"' }));

                        RecreateFromCacheAgeDeXml(normDom, xmlDataString, tmpDate);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                if (jsonArr!=null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the lookup, possibly a blocking fetch, found a declaration. An unparsable
        /// host or an unsettled hasXml gives false.
        /// </summary>
        internal bool HasAgeXml(JpApiClient.AgeXmlStatus ageDeStatus, string sHost, bool bSSL)
        {
            // sync HTTP-GET
            AgeDeXml ageInfo = GetAgeDeXml(ageDeStatus, sHost, bSSL);

            if (ageInfo!=null)
            {
                if (ageInfo.hasXml.HasValue)
                {
                    return ageInfo.hasXml.Value;
                }
            }
            return false;
        }
    }
}
