/*
 * Writes timestamped event messages to a text file in the common application data folder, using a
 * background thread. StartLogger opens the file, writes a header and starts the worker. LogMsg
 * formats messages and adds them to a shared list guarded by a one-slot semaphore, and the worker
 * writes them one line per pass. StopLogger signals the worker, waits for it and writes out what
 * is left before closing the file. StartLogger must come first, because LogMsg drops messages
 * while the worker is not alive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Capture
{
    public static class EventLogger
    {
        /// <summary>
        /// This only affects later LogMsg calls; VERBOSE messages are dropped while it is false.
        /// </summary>
        public static void LogVerbose(bool bLogVerbose)
        {
            m_bVerbose = bLogVerbose;
        }

        /// <summary>
        /// If the worker is already alive this returns true without opening another file. Any
        /// failure shows a message box and returns false.
        /// </summary>
        public static bool StartLogger()
        {
            if (Running()) { return true; }
            string path = "";

            m_szLogPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (!m_szLogPath.EndsWith("\\")) { m_szLogPath += "\\"; }

            try
            {
                int nYear = DateTime.Now.Year;
                string nDay;
                string nMonth;
                int nM = DateTime.Now.Month;
                int nD = DateTime.Now.Day;
                // Pads month and day to two digits, so month 3 becomes "03" and the name carries
                // day-month-year-HHmmss.
                if (nM < 10) { nMonth = "0" + nM.ToString(); }
                else { nMonth = nM.ToString(); }
                if (nD < 10) { nDay = "0" + nD.ToString(); }
                else { nDay = nD.ToString(); }

                string szDate = nDay + "-" + nMonth + "-" + nYear + "-" + DateTime.Now.ToString("HHmmss");

                path = m_szLogPath + @"GallafenEventLog_" + szDate + ".txt";

                // Opens in append mode, so a file that already has the same second-resolution name
                // is extended, not replaced.
                m_Writer = new StreamWriter(path, true);

                // The header lines below are written straight to the file, not queued.
                m_LogList = new List<string>();
                WriteLine("-----------------------------------");
                WriteLine("-----------------------------------");
                WriteLine("Opening Log");
                WriteLine("Date:" + szDate);
                WriteLine("Time:" + System.DateTime.Now.ToString());
                WriteLine("------");
            }
            catch
            {
                MessageBox.Show("Unable to Start the Event Log in the specified path:" + path);
                return false;
            }

            try
            {
                // Cleared before the thread starts, because a stop flag left true by StopLogger
                // would end the new loop at once.
                m_bThreadStop = false;
                m_WriteThread = new Thread(WriteLogBufsThread);
                m_WriteThread.Start();
            }
            catch { MessageBox.Show("Problem starting the diagnostics logger thread."); m_bThreadStop = true; return false; }
            MessageBox.Show("Started Diagnotics Logger in:" + path, "Diagnostics Active", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        public static bool Running()
        {
            if (m_WriteThread == null) { return false; }
            if (m_WriteThread.IsAlive) { return true; }
            return false;
        }

        /// <summary>
        /// Polls the worker every 100 ms and gives up after 101 sleeps, about ten seconds. It then
        /// writes any queued lines itself, without the semaphore, and closes the file.
        /// </summary>
        public static void StopLogger()
        {
            m_bThreadStop = true;
            int n = 0;
            while (Running()) { Thread.Sleep(100); n++; if (n > 100) break; }
            if (m_Writer != null)
            {
                try
                {
                    while (m_LogList.Count > 0)
                    {
                        WriteLine(m_LogList[0]); m_LogList.RemoveAt(0);
                        m_Writer.Flush();
                    }
                    WriteLine("Closing Log:" + System.DateTime.Now.ToString());
                    WriteLine("CLOSED LOG-----------------------------------");
                }
                catch { }
                finally
                {
                    m_Writer.Dispose();
                    m_Writer.Close();
                }
            }
        }

        //### Enqueueing For Write to File ##/
        public static void LogMsg(string sMessage, EVENTTYPE nErrorType)
        {
            // Messages are dropped once a stop is pending, so nothing new is queued while
            // StopLogger is draining.
            if (!Running()) { return; }
            if (m_bThreadStop) { return; }
            if (!m_bVerbose)
            {
                if (nErrorType == EVENTTYPE.VERBOSE) { return; }
            }

            m_Locker.WaitOne();
            try
            {
                string sLogLine;
                string sEvent = "";

                switch (nErrorType)
                {
                    case (EVENTTYPE.VERBOSE):
                        sEvent = "DETAIL:";
                        break;
                    case (EVENTTYPE.INFO):
                        sEvent = "INFO:";
                        break;
                    case (EVENTTYPE.WARN):
                        sEvent = "WARNING:";
                        break;
                    case (EVENTTYPE.ERROR):
                        sEvent = "ERROR:";
                        break;
                    default:
                        sEvent = "EVENT:";
                        break;
                }

                // Produces a line such as "<short date> <long time> ==> WARNING:message", using
                // the current culture's formats.
                sLogLine = DateTime.Now.ToShortDateString() + " ";
                sLogLine += DateTime.Now.ToLongTimeString() + " ==> ";
                sLogLine += sEvent + sMessage;

                m_LogList.Add(sLogLine);
            }
            catch { }
            finally { m_Locker.Release(); }
        }

        ///Private--------

        private static void WriteLine(string szLine)
        {
            m_Writer.WriteLine(szLine);
        }

        /// <summary>
        /// The polling delay adapts. Each empty check doubles it up to 256 ms, and each written
        /// line halves it with a floor of 4 ms. An idle logger goes 2, 4, 8 … 256, and a burst
        /// brings it back down 128, 64 … 4. Any exception ends the loop.
        /// </summary>
        private static void WriteLogBufsThread()
        {
            int msDelay = 2;
            bool holding = false;
            while (!m_bThreadStop)
            {
                try
                {
                    Thread.Sleep(msDelay);

                    m_Locker.WaitOne();
                    holding = true;
                    if (m_LogList.Count == 0)
                    {
                        m_Locker.Release();
                        holding = false;
                        msDelay = Math.Min(256, msDelay * 2);
                        continue;
                    }

                    // Writes one line per pass and flushes after releasing the semaphore, so
                    // LogMsg callers do not wait on disk I/O.
                    WriteLine(m_LogList[0]);
                    m_LogList.RemoveAt(0);
                    m_Locker.Release();
                    holding = false;
                    m_Writer.Flush();

                    msDelay = Math.Max(4, msDelay / 2);
                }
                catch { m_bThreadStop = true; }
            }
            // Frees the semaphore only if the loop exited while holding it.
            try { if (holding) m_Locker.Release(); }
            catch { }
        }

        /// <summary>
        /// LogMsg tags any value outside these four as EVENT:.
        /// </summary>
        public enum EVENTTYPE
        {
            INFO = 0,
            WARN = 1,
            ERROR = 2,
            VERBOSE = 3,
        }

        /// <summary>
        /// StartLogger replaces this with the common application data folder plus a trailing
        /// backslash.
        /// </summary>
        public static string m_szLogPath = @"C:\";

        private static List<string> m_LogList;

        /// <summary>
        /// With an initial and maximum count of one, it acts as a lock between LogMsg and the
        /// worker.
        /// </summary>
        private static Semaphore m_Locker = new Semaphore(1, 1);

        private static StreamWriter m_Writer = null;

        private static Thread m_WriteThread = null;

        /// <summary>
        /// Volatile because caller threads write it while the worker loop polls it.
        /// </summary>
        private static volatile bool m_bThreadStop = false;

        private static bool m_bVerbose = false;
    }
}
