using TeldaVik.Profile;
using TeldaVik.Utils;
using System;
using System.Collections.Generic;
using System.Json;

namespace TeldaVik.Utils.Collections
{
    /// <summary>
    /// Holds the always-allowed site groups read from the built-in settings, one instance shared
    /// per process.
    /// </summary>
    public class FunctionalURLGroupList
    {
        protected FunctionalURLGroupList(ProfileManager pm)
        {
            this.Groups = new List<FunctionalURLGroup>();
            this._pm = pm;
        }



        private static FunctionalURLGroupList _instance = null;
        private ProfileManager _pm;

        /// <summary>
        /// The manager passed in is kept only on the first call; later calls return the existing
        /// instance and ignore their argument.
        /// </summary>
        public static FunctionalURLGroupList getInstance(ProfileManager pm)
        {
            if (_instance == null)
            {
                _instance = new FunctionalURLGroupList(pm);
                _instance.readFromRessources();
            }
            return _instance;
        }
        
        public List<FunctionalURLGroup> Groups;

        /// <summary>
        /// Returns an empty map when isFunctional is true. Otherwise a group is enabled when the
        /// age value is at least the group's age, e.g. age 12 against group age 10 gives true.
        /// Duplicate patterns make Add throw.
        /// </summary>
        public Dictionary<string,FunctionalUrlInfo>  GroupInfosDefaulted(Profile.Profile.AgeDefinition age,bool isFunctional)
        {
            Dictionary<string, FunctionalUrlInfo> output = new Dictionary<string, FunctionalUrlInfo>();

            if (isFunctional)
                return output;

            foreach (var group in Groups)
            {
               // ageInt parses ageString on every call, so a missing or non-numeric age throws
               // here.
               bool enabled= ((int)age >= group.ageInt);
               output.Add(group.pattern, new FunctionalUrlInfo(group.pattern, enabled, enabled));
            }
            return output;
        }

        /// <summary>
        /// Matches the group name case-insensitively and copies only the first match; returns false
        /// if none matches.
        /// </summary>
        public bool transferToDomainlist(string groupName, DomainList domainList)
        {
            groupName = groupName.ToLower();
            foreach (var group in Groups)
            {
                if (group.groupName.ToLower() == groupName)
                {
                    group.transferToDomainlist(domainList);
                    return true;
                }
            }
            return false;
        }


        public bool readFromRessources()
        {

            return readSetFromIni(Resources.functional_url_ini, false);
            
        }
        /// <summary>
        /// Sections are read as set1, set2 and so on until the first section without a name, so
        /// numbering must have no gaps. Any exception, including a bad safesearch number, returns
        /// false and leaves only the groups added so far.
        /// </summary>
        public bool readSetFromIni(string iniFile, bool isFileName = true)
        {
            try
            {
                var ini = new IniParser(iniFile, isFileName);
                string version = ini.Read("version", "Info", "1");
                
                
                /* Profile Section */
                int groupNum = 1;
                bool read = true;
                // Clearing first means a reload replaces the groups rather than appending to them.
                Groups.Clear();
                 while (read){
                     string section = "set" + groupNum.ToString();
                     string name = ini.Read("name", section, "_not_set_");
                    if (name == "_not_set_")
                    {
                        read = false;
                        continue;
                    }
                    var group = new FunctionalURLGroup();
               
                    group.groupName = name;
                    group.pattern = ini.Read("pattern", section, "_not_set_");
                     group.setClassification( ini.Read("class", section, "_not_set_"));
                    group.description = ini.Read("description", section, "_not_set_");
                     group.ageString = ini.Read("age", section, "_not_set_");
                     // Only the exact value 1 turns safesearch on.
                     group.safesearch = int.Parse(ini.Read("safesearch", section, "0")) == 1;
                     // A missing urls key adds the literal placeholder as a single domain.
                     foreach (var item in ini.Read("urls", section, "_not_set_").Split( new char [] {'|'}))
                     {
                         group.addDomain(item);
                     }
                     this.Groups.Add(group);
                    groupNum++;
                 }
                 
                 return true;

            }
            catch (Exception e)
            {
                return false;
            }

        }

        /// <summary>
        /// Returns null when no group name matches, ignoring case.
        /// </summary>
        internal FunctionalURLGroup getGroup(string key)
        {
            foreach (var group in Groups)
            {
                if (group.groupName.ToLower()==key.ToLower())
                {
                    return group;
                }
            }
            return null;
        }
    }

}
