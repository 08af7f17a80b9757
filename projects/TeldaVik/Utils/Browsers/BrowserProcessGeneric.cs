/*
 * Base for browser handling: subclasses override the virtual cache, quit and restart hooks and
 * build on the protected helpers. Ending a process by window class resolves the window's owning
 * pid and passes it to the id path. The id path walks the process tree through WMI and kills
 * children before each parent. Other helpers start programs, delete folders and resolve system and
 * 64-bit folder information from Environment.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;

namespace TeldaVik.Utils.Browsers
{
    class BrowserProcessGeneric
    {
        [DllImport("user32.dll", SetLastError = true)]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, IntPtr lpWindowName);

        /// <summary>
        /// Empty here, so calling it does nothing unless a subclass overrides it; the same holds
        /// for the two hooks below.
        /// </summary>
        protected virtual void clearBrowserCache(string pattern)
        {
            
        }

        protected virtual void quitApplication()
        {

        }

        protected virtual void restartApplication(string url = "", bool openExtensionTab = false)
        {

        }       

        protected void terminateProcessById(uint id)
        {
            KillProcessAndChildren(id);
        }

        /// <summary>
        /// Depth-first: WMI lists processes whose parent is pid, each is handled recursively, then
        /// pid itself is killed, so descendants end before their parent. A pid of 0 stops the walk
        /// before any query or kill.
        /// </summary>
        private static void KillProcessAndChildren(uint pid)
        {
            if (pid == 0)
            {
                return;
            }
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher
                ("Select * From Win32_Process Where ParentProcessID=" + pid))
            using (ManagementObjectCollection moc = searcher.Get())
            {
                foreach (ManagementObject mo in moc)
                {
                    using (mo)
                    {
                        // The WMI ProcessID value goes through Convert.ToInt32 and is then cast to
                        // uint to fit this method's parameter.
                        KillProcessAndChildren((uint)Convert.ToInt32(mo["ProcessID"]));
                    }
                }
            }
            // GetProcessById throws ArgumentException when the pid no longer exists, for example
            // when a child already exited along with its parent. Kill throws InvalidOperationException
            // or Win32Exception when the process exits first or may not be ended; the rest of the
            // tree is still ended.
            try
            {
                Process proc = Process.GetProcessById((int)pid);
                proc.Kill();
            }
            catch (ArgumentException)
            {
                //ignore errors while process is already dead
            }
            catch (InvalidOperationException) { }
            catch (System.ComponentModel.Win32Exception) { }
        }

        protected void terminateProcessByName(string imageName)
        {
            Process process = new Process();
            process.StartInfo.FileName = "taskkill";
            // Quotes are stripped so the name stays inside the quoted /im argument, and null
            // becomes an empty name; /f forces the end and /t also ends child processes.
            // WaitForExit blocks until taskkill returns.
            process.StartInfo.Arguments = "/im \"" + (imageName ?? "").Replace("\"", "") + "\" /f /t";
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;
            process.Start();
            process.WaitForExit();
        }

        protected void terminateProcessByWindowClassName(string classname)
        {
            uint processid;
            // Only the class name is matched, and only the single window FindWindow returns is
            // used, so only that window's process tree is ended.
            IntPtr hwnd = FindWindow(classname, IntPtr.Zero);
            GetWindowThreadProcessId(hwnd, out processid);
            terminateProcessById(processid);
        }

        /// <summary>
        /// Starts the program and returns at once, without waiting or keeping the Process object;
        /// CreateNoWindow only takes effect when shellexecute is false.
        /// </summary>
        protected void launchProcess(string path, string args = "", bool shellexecute = false)
        {
            Process myProcess = new Process
            {
                StartInfo =
                {
                    FileName = path,
                    Arguments = args,
                    RedirectStandardOutput = false,
                    UseShellExecute = shellexecute,
                    CreateNoWindow = true
                }
            };
            myProcess.Start();
        }

        protected void DeleteDirectory(string path)
        {
            // Recursive, so all files and subfolders go too; a missing path throws.
            Directory.Delete(path, true);
        }

        protected string getProgramFilesFolder(bool x86)
        {
            return Environment.GetFolderPath(x86 ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);
        }

        protected string getWindowsFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        }

        /// <summary>
        /// Uses the machine-wide common application data folder, not a per-user one; a non-empty
        /// postfix such as "a" is appended after one separator.
        /// </summary>
        protected string getAppDataFolder(string postfix = "")
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (postfix != "")
            {
                path += Path.DirectorySeparatorChar + postfix;
            }

            return path;
        }

        protected bool isWow64()
        {
            // True only for a 32-bit process running on 64-bit Windows.
            return Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;
        }

    }
}
