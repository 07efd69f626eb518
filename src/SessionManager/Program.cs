using Capture;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SessionManager
{
    static class Program
    {
        enum DpiAwareness
        {
            None = 0,
            SystemAware = 1,
            PerMonitorAware = 2
        }

        [DllImport("Shcore.dll")]
        static extern int SetProcessDpiAwareness(int PROCESS_DPI_AWARENESS);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must run before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SessionOptions options;
            // A failed load shows this message and the program stops without opening the start
            // window.
            if (!SessionOptionsLoader.LoadSessionOptions(out options))
            {
                MessageBox.Show("Unable to load settings or create defaults.  The application cannot run.");
                return;
            }

            Application.Run(new FormSessionStart(options, true));
        }
    }
}
