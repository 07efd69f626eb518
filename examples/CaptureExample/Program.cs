/*
 * Loads the session options and the imager settings and starts the event logger, then shows the
 * session start dialog as a modal window. When the dialog closes it prints that the start was
 * cancelled, or the session's details and its overlay settings. Last, it saves the imager settings
 * and stops the logger.
 */
using Capture;
using Capture.Model;
using System;
using System.Windows.Forms;

namespace CaptureExample
{
    /// <summary>
    /// Starts one session the way the imaging program does: the session start dialog, then what it
    /// handed back.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            SessionOptionsLoader.LoadSessionOptions(out var options);
            var imager = TheImagerSettings.Instance;
            imager.Load();
            EventLogger.StartLogger();

            using (var form = new FormSessionStart(options, false))
            {
                form.ShowDialog();
                var info = form.CompletedSessionInfo;
                // A null CompletedSessionInfo means the dialog closed without a session.
                if (info == null)
                {
                    Console.WriteLine("Session start cancelled");
                }
                else
                {
                    Console.WriteLine("Session {0} on {1}: {2} {3}, {4} / {5}", info.SessionNumber, info.Date,
                        info.FirstName, info.SecondName, info.Speciality, info.SubSpeciality);
                    var overlay = form.Overlay;
                    Console.WriteLine("Overlay: {0}, {1}, {2} pt, \"{3}\"", overlay.Position, overlay.OverlayColor.Name,
                        overlay.OverlayFontSize, overlay.SessionNumber);
                }
            }

            // This runs whether or not the dialog was cancelled.
            imager.Save();
            EventLogger.StopLogger();
        }
    }
}
