/*
 * Keeps one shared dictionary from process id to process name. Lookups fill it lazily, and Warmup
 * fills it in bulk. ProcessName uses a stored name when present and queries the system only on a
 * miss. A failed lookup returns a placeholder and is not stored. Dump prints the entries to the
 * console for logging. The name-based checks bypass the dictionary and query running processes
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace TeldaVik.Utils.ProcessId
{
    /// <summary>
    /// cache mapping pid -> process name to speed up later lookups whith this ID.
    /// Interesting for logging purpose.
    /// Also: because we generelly don't care about process id vaild or not and dispose handles, we handle this in an clean way.
    /// </summary>
    public class ProcessIdCache
    {
        protected static ProcessIdCache _instance;

        private Dictionary<int, string> _map;
        
        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards.
        /// </summary>
        public static ProcessIdCache getInstance()
        {
            if( _instance == null)
            {
                _instance = new ProcessIdCache();
            }

            return _instance;
        }

        protected ProcessIdCache()
        {
            _map = new Dictionary<int, string>();
        }

        /// <summary>
        /// Entries are never removed except by Warmup(true), so a pid later reused by another
        /// process still maps to the earlier name.
        /// </summary>
        public string ProcessName(int pid)
        {
            
            if(_map.ContainsKey(pid))
            {
                return _map[pid];
            }

            string name = "";
            Process p = null;
            try
            {
                p = Process.GetProcessById(pid);
                if(p != null)
                {
                    name = p.ProcessName;
                    p.Dispose();
                    _map.Add(pid, name);
                }                
            }
            catch
            {
                // Any failure, such as no process having that pid, gives this placeholder; it is
                // not stored, so the next call asks the system again.
                name = "_unknown_pid_";
            }
            return  name;
        }

        public void Dump()
        {
            foreach(KeyValuePair<int, string> entry in _map)
            {
                // Name comes first, then "#" and the pid, e.g. "svchost #812".
                Console.WriteLine("{1} #{0}", entry.Key, entry.Value);
            }

            Console.WriteLine("Number of items " + _map.Count.ToString());
        }

        /// <summary>
        /// Assigning through the indexer refreshes pids already present without duplicate-key
        /// errors; clearCache also drops entries of processes that have since exited.
        /// </summary>
        public void Warmup(bool clearCache = false)
        {
            Process[] pList = Process.GetProcesses();
            if(clearCache)
            {
                _map.Clear();
            }

            foreach(Process p in pList)
            {
                // is in?
                try
                {
                    _map[p.Id] = p.ProcessName;
                }
                catch (InvalidOperationException)
                {
                    // the process ended after the list was taken
                }
            }            
        }

        /// <summary>
        /// With forCurrentSessionOnly the result is true only if a match runs in the caller's own
        /// session; otherwise a match in any session counts.
        /// </summary>
        public bool AnyProcessByName(string name, bool forCurrentSessionOnly = false)
        {
            Process[] processList = GetProcessIdList(name);
            if(forCurrentSessionOnly)
            {
                int sessionId = Process.GetCurrentProcess().SessionId;
                foreach(Process p in processList)
                {
                    if(p.SessionId == sessionId)
                    {
                        return true;
                    }
                }
                return false;
            }

            return processList.Length != 0; 
        }

        /// <summary>
        /// Returns Process objects matching the name, not ids.
        /// </summary>
        public Process[] GetProcessIdList(string name)
        {
            return Process.GetProcessesByName(name);
        }
    }
}
