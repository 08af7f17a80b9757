/*
 * Event data naming a process that is not allowed to browse, plus a flag for checking extension
 * installation; both values are read-only.
 */
namespace TeldaVik.Filtering
{
  using System;


  public class BrowserNotAllowedEventArgs : EventArgs
  {
    public BrowserNotAllowedEventArgs(string processName, bool checkInstall)
    {
      this.CheckExtensionInstallation = checkInstall;
      this.ProcessName = processName;
    }

    public bool CheckExtensionInstallation
    {
      get;
      private set;
    }

    public string ProcessName
    {
      get;
      private set;
    }

  }
}
