/*
 * Event data naming a process and whether its extension installation should be checked;
 * FilterManager creates it when a browser is waiting for its extension.
 */
namespace TeldaVik.Filtering
{
  using System;


  public class BrowserAwaitingExtensionEventArgs : EventArgs
  {
    public BrowserAwaitingExtensionEventArgs(string processName, bool checkInstall)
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
