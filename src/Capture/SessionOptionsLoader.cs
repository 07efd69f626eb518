/*
 * Loads and saves SessionOptions as XML in the executable's folder through one shared
 * XmlSerializer. Both public methods reset the static path fields to the executable folder before
 * using them, so the initial common application data values are replaced on the first call.
 * Loading writes an empty set back to disk only when reading throws and no file is present. Saving
 * reports problems in a message box and returns false instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace Capture
{
    public static class SessionOptionsLoader
    {
        /// <summary>
        /// Created once when the class is loaded and reused by both loading and saving.
        /// </summary>
        static readonly XmlSerializer Xml = new XmlSerializer(typeof(SessionOptions));

        /// <summary>
        /// Starting values only. Both methods overwrite these fields with the executable folder
        /// before they touch the file.
        /// </summary>
        static string SettingsDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Allatec");
        static string SessionOptionsPath = Path.Combine(SettingsDirectory, "SessionOptions.xml");

        public static bool LoadSessionOptions(out SessionOptions sessionOptions)
        {
            // Returns true when the file loaded or was absent; false when a file that is there
            // failed to load, or when loading threw and the default save then failed.
            var streamPath = Path.GetDirectoryName(Application.ExecutablePath);
            var streamLoadPath = Path.Combine(streamPath, "SessionOptions.xml"); 
            SettingsDirectory = streamPath;
            SessionOptionsPath = streamLoadPath;
            var setDefaults = false;
            // The out value starts as an empty set and is replaced only after a successful
            // deserialize, so a failed read leaves empty lists.
            sessionOptions = new SessionOptions();

            try
            {
                // load exe dir seting if it exists
                if (!File.Exists(SessionOptionsPath))
                {
                    EventLogger.LogMsg("LoadSessionOptions - no session file found at " + SessionOptionsPath, EventLogger.EVENTTYPE.WARN);
                    EventLogger.LogMsg("LoadSessionOptions - Looking for legacy file at " + streamLoadPath, EventLogger.EVENTTYPE.INFO);
                    if (File.Exists(streamLoadPath))
                    {
                        EventLogger.LogMsg("LoadSessionOptions - Found legacy file at " + streamLoadPath, EventLogger.EVENTTYPE.INFO);
                        EventLogger.LogMsg("LoadSessionOptions - Attempting to load legacy file at " + streamLoadPath, EventLogger.EVENTTYPE.INFO);
                        using (var textReader = new StreamReader(streamLoadPath))
                        {
                            sessionOptions = (SessionOptions)Xml.Deserialize(textReader);
                        }
                    }
                }
                else
                {
                    EventLogger.LogMsg("LoadSessionOptions - Found file at " + SessionOptionsPath, EventLogger.EVENTTYPE.INFO);
                    EventLogger.LogMsg("LoadSessionOptions - Attempting to load file at " + SessionOptionsPath, EventLogger.EVENTTYPE.INFO);
                    using (var textReader = new StreamReader(SessionOptionsPath))
                    {
                        // Deserialize reports malformed XML by throwing, which the catch below
                        // handles.
                        sessionOptions = (SessionOptions)Xml.Deserialize(textReader);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack trace.
                EventLogger.LogMsg("Exception caught in LoadSessionOptions: " + ex.Message, EventLogger.EVENTTYPE.ERROR);
                // A file that is there is kept as it is rather than written over with empty lists.
                if (File.Exists(SessionOptionsPath))
                    return false;
                setDefaults = true;
            }

            // Writes the empty default set to the executable folder so that a file exists on the
            // next start.
            if (setDefaults == true)
            {
                if (!TrySaveSessionOptions(sessionOptions))
                {
                    EventLogger.LogMsg("Did not save default settings (SessionOptions.xml) ", EventLogger.EVENTTYPE.WARN);
                    return false;
                }
            }

            return true;  //it worked and the settings are loaded

        }

        /// <summary>
        /// A null argument shows a message box and returns false. Otherwise the call writes
        /// SessionOptions.xml in the executable's folder and updates the static paths to match.
        /// </summary>
        public static bool TrySaveSessionOptions(SessionOptions sessionOptions)
        {
            if (sessionOptions == null)
            {
                MessageBox.Show("No session data loaded to be saved!");
                return false;
            }

            try
            {
                var exePath = Path.GetDirectoryName(Application.ExecutablePath);
                var streamSavePath = Path.Combine(exePath, "SessionOptions.xml");

                SettingsDirectory = exePath;
                SessionOptionsPath = streamSavePath;

                // Creates the folder first, because StreamWriter throws when the target directory
                // is missing.
                if (!Directory.Exists(SettingsDirectory))
                    Directory.CreateDirectory(SettingsDirectory);

                // StreamWriter creates or truncates the file, so the previous contents are
                // replaced completely.
                using (var textWriter = new StreamWriter(SessionOptionsPath))
                {
                    Xml.Serialize(textWriter, sessionOptions);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("A problem occured whilst attempting to save the session settings:" + ex.Message);
                return false;
            }

            return true;

        }

    }
}
