using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace DorneVex.Tests
{
    /// <summary>
    /// What the program keeps on this machine, its data folder and its CurrentUser registry keys,
    /// is moved aside when the test assembly loads and put back when the test run ends, so the run
    /// leaves the machine as it found it.
    /// </summary>
    static class MachineState
    {
        const string KeyPath = @"SOFTWARE\Wow6432Node\TeldaVik\DorneVex";
        const string RunPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
        // SpecialFolder.appDataFolder's path, which that method would create.
        static readonly string Data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "net", "TeldaVik");
        static readonly string Aside = Data + ".before-tests";
        static readonly List<Tuple<string, string, object, RegistryValueKind>> _values = new List<Tuple<string, string, object, RegistryValueKind>>();
        static object _autostart;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void MoveAside()
        {
            // A run that was killed left the machine's folder aside, and its own in its place.
            if (Directory.Exists(Aside) && Directory.Exists(Data))
                Directory.Delete(Data, true);
            else if (Directory.Exists(Data))
                Directory.Move(Data, Aside);
            save(KeyPath);
            Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(RunPath))
            {
                _autostart = run.GetValue("DorneVex");
                run.DeleteValue("DorneVex", false);
            }
            // The runner unloads the tests' AppDomain when the run ends.
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => PutBack();
        }

        static void save(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
            {
                if (key == null)
                    return;
                foreach (string name in key.GetValueNames())
                    _values.Add(Tuple.Create(path, name, key.GetValue(name), key.GetValueKind(name)));
                foreach (string sub in key.GetSubKeyNames())
                    save(path + "\\" + sub);
            }
        }

        static void PutBack()
        {
            TestProgram.StopPipeServer();
            Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
            foreach (var v in _values)
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(v.Item1))
                    key.SetValue(v.Item2, v.Item3, v.Item4);
            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(RunPath))
            {
                if (_autostart == null)
                    run.DeleteValue("DorneVex", false);
                else
                    run.SetValue("DorneVex", _autostart);
            }
            if (Directory.Exists(Data))
                Directory.Delete(Data, true);
            if (Directory.Exists(Aside))
                Directory.Move(Aside, Data);
        }
    }
}
