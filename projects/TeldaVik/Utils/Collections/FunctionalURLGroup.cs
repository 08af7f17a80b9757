using TeldaVik.Profile;
using System;
using System.Json;
using System.Collections.Generic;

namespace TeldaVik.Utils.Collections
{
    /// <summary>
    /// One group of related always-allowed sites with its pattern, minimum age and domain list.
    /// </summary>
    public class FunctionalURLGroup
    {
        public string groupName { get; set; }
        public string pattern { get; set; }
        public string ageString { get; set; }
        /// <summary>
        /// Parsed on every read; throws if ageString is not an integer.
        /// </summary>
        public int  ageInt { get { return int.Parse(ageString); } }
        public string version { get; set; }
        public string description { get; set; }
        public bool safesearch { get; set; }

        protected List<string> _listOfDomains { get; set; }
        public ClassificationType classification { get; set; }



        public FunctionalURLGroup()
        {
            _listOfDomains = new List<string>();
        }
        public void addDomain(string domain)
        {
            this._listOfDomains.Add(domain);
        }

        /// <summary>
        /// Adds every stored domain with both flags set, in the order they were read, including
        /// duplicates.
        /// </summary>
        public void transferToDomainlist(DomainList domainList)
        {
            foreach (string domain in _listOfDomains)
            {
                domainList.addDomain(domain, true, true);
            }
        }

        /// <summary>
        /// Matching ignores case; any unrecognised value, including the placeholder, maps to
        /// Unkown.
        /// </summary>
        internal void setClassification(string classificationName)
        {
            switch (classificationName.ToLower())
            {
                case "social":
                    this.classification = ClassificationType.Social;
                    break;
                case "search":
                    this.classification = ClassificationType.Search;
                    break;
                case "video":
                    this.classification = ClassificationType.Video;
                    break;
                case "chat":
                    this.classification = ClassificationType.Chat;
                    break;
                case "collaboration":
                    this.classification = ClassificationType.Collaboration;
                    break;
                case "communication":
                    this.classification = ClassificationType.Communication;
                    break;
                default:
                    this.classification = ClassificationType.Unkown;
                    break;
            }
        }
    }

}
