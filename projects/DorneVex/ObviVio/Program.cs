using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ObviVio
{
    /// <summary>
    /// Starts the tray program: AppController is the application context and runs the first-run
    /// and login dialogs from its constructor.
    /// </summary>
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            AppController ctx;
            try
            {
                ctx = new AppController();
            }
            catch (Exception ex) when (ex.Message == DorneVex.Properties.Resources.nonfunctional_installation_title)
            {
                // The filter could not start; the constructor has told the user already.
                return;
            }
            Application.Run(ctx);
        }

        /// <summary>
        /// Ends the process when forceExit, else starts the program anew and ends this instance.
        /// </summary>
        public static void restartOrExit(bool forceExit)
        {
            if (!forceExit)
            {
                Process.Start(Application.ExecutablePath);
            }
            Environment.Exit(0);
        }
    }
}
