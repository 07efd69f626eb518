/*
 * Holds the imager's settings as one shared instance and stores every property marked with
 * ImagerProperty in a single XML file under the common application data folder. The private
 * constructor works out that file path and creates its folder. Save writes an Imager root element
 * and passes the property writing to XmlHelper. Load reads the file back only when it exists, and
 * ImportConfiguration hands each Property element to XmlHelper.ReadProperty. Properties the file
 * does not name keep their current values, which are the initializer defaults on a fresh instance.
 */
using System;
using System.IO;
using System.Xml;
using Capture.Utils;

namespace Capture.Model
{
    public class TheImagerSettings
    {
        public enum CalibrationModes
        {
            Automatic,
            Manual
        }

        /// <summary>
        /// Backing field for Instance, filled on first access and shared by every caller
        /// afterwards.
        /// </summary>
        private static TheImagerSettings _instance;
        public static TheImagerSettings Instance
        {
            get
            {
                return _instance ?? (_instance = new TheImagerSettings());
            }
        }

        /// <summary>
        /// Each marked property is saved and loaded under its own name. Renaming one means an older
        /// file's entry no longer matches and is skipped with a trace warning.
        /// </summary>
        [ImagerProperty]
        public bool AppendDateAndTime { get; set; }
        [ImagerProperty]
        public bool EnableBackupPath { get; set; }
        [ImagerProperty]
        public bool MirrorX { get; set; }
        [ImagerProperty]
        public bool MirrorY { get; set; }
        [ImagerProperty]
        public bool AppendSeqNumber { get; set; }
        [ImagerProperty]
        public bool CreateSpecialityDirectory { get; set; }
        [ImagerProperty]
        public bool SectionLetterFirst { get; set; } = true;
        [ImagerProperty]
        public bool AnnotateFontBold { get; set; }
        [ImagerProperty]
        public bool SectionUseSeparator { get; set; }
        [ImagerProperty]
        public bool InvertScaleBar { get; set; }
        [ImagerProperty]
        public bool NoText { get; set; }
        [ImagerProperty]
        public bool NoLine { get; set; }
        [ImagerProperty]
        public bool ScaleBarBackground { get; set; } = true;
        [ImagerProperty]
        public bool LettersOnly { get; set; }
        [ImagerProperty]
        public bool NumbersOnly { get; set; }
        [ImagerProperty]
        public bool SectionsAreNumbers { get; set; }
        [ImagerProperty]
        public bool SessionStartRequiresSpeciality { get; set; }
        [ImagerProperty]
        public bool LoadUserSetOnCameraConnect { get; set; }
        [ImagerProperty]
        public bool CreateSubFolders { get; set; }

        [ImagerProperty]
        public string SavePath { get; set; } = "C:\\";
        [ImagerProperty]
        public string SavePathBackup { get; set; } = "C:\\";
        [ImagerProperty]
        public string SaveFile { get; set; } = "AllatecCapture";

        [ImagerProperty]
        public int DisplayQualityMode { get; set; } = 5;
        [ImagerProperty]
        public int ExposureIncrementSize { get; set; } = 1;
        [ImagerProperty]
        public int SaveFormat { get; set; }
        [ImagerProperty]
        public int JpgQuality { get; set; } = 90;
        [ImagerProperty]
        public int HistMin { get; set; } = 16;
        [ImagerProperty]
        public int HistMax { get; set; } = 240;
        [ImagerProperty]
        public int FileSeqNumber { get; set; }
        [ImagerProperty]
        public int DefaultZoom { get; set; } = 1;
        [ImagerProperty]
        public int Diagnostics { get; set; }
        [ImagerProperty]
        public int MonoMode { get; set; }
        [ImagerProperty]
        public int TargetDiameter { get; set; } = 1000;
        [ImagerProperty]
        public int MaxZoom { get; set; } = 16384;
        [ImagerProperty]
        public int MinZoom { get; set; }
        [ImagerProperty]
        public int CalibrationSteps { get; set; } = 10;
        [ImagerProperty]
        public int AnnotateFontSizeSelection { get; set; } = 2;
        [ImagerProperty]
        public int AnnotateLineSizeSelection { get; set; } = 3;
        [ImagerProperty]
        public int AnnotateColorSelection { get; set; } = 1;
        [ImagerProperty]
        public int AnnotateScaleFontSizeSelection { get; set; }
        [ImagerProperty]
        public int AnnotateUnitSelection { get; set; } = 1;
        [ImagerProperty]
        public int AnnotateScalePlacement { get; set; }
        [ImagerProperty]
        public float AnnotateScaleBarLength { get; set; } = 100f;
        [ImagerProperty]
        public int ScaleBarUnit { get; set; } = 1;
        [ImagerProperty]
        public int RedBalance { get; set; } = 128;
        [ImagerProperty]
        public int BlueBalance { get; set; } = 128;
        [ImagerProperty]
        public int SampleNumOverlayColour { get; set; }
        [ImagerProperty]
        public int SampleNumOverlayPosition { get; set; }
        [ImagerProperty]
        public int SampleNumOverlayFontSizeIndx { get; set; } = 2;
        [ImagerProperty]
        public int AutoExposureCompensation { get; set; }

        [ImagerProperty]
        public string RecordingApp { get; set; } = "C:\\Program Files (x86)\\Microsoft Expression\\Encoder 4\\EEScreen.exe";
        /// <summary>
        /// Set once in the constructor and used by both Save and Load, so the two always use the
        /// same file.
        /// </summary>
        private string _configurationFile;

        /// <summary>
        /// The enum converter writes the member name, for example "Manual", and parses that same
        /// name back.
        /// </summary>
        [ImagerProperty]
        public CalibrationModes CurrentCalibrationMode { get; set; } = CalibrationModes.Manual;

        /// <summary>
        /// Private, so only Instance builds the object. The folder is created here so that Save's
        /// writer can open the file without failing on a missing directory.
        /// </summary>
        private TheImagerSettings()
        {
            var localApp = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Allatec";
            if (!Directory.Exists(localApp))
                Directory.CreateDirectory(localApp);
            _configurationFile = localApp + "\\configuration.xml";
        }


        /// <summary>
        /// Creates or overwrites the whole file. A null encoding makes the writer use UTF-8.
        /// </summary>
        public void Save()
        {
            using (var writer = new XmlTextWriter(_configurationFile, null))
                SaveConfiguration(writer);
        }

        /// <summary>
        /// Any failure is rethrown as a general Exception that carries the original as its inner
        /// exception.
        /// </summary>
        private void SaveConfiguration(XmlTextWriter writer)
        {
            try
            {
                // Indents each nesting level by one tab, so each Property element appears on its
                // own line under Imager.
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 1;
                writer.IndentChar = '\t';
                writer.WriteStartDocument();
                writer.WriteStartElement("Imager");
                XmlHelper.WriteProperties(writer, this);
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to write application configuration", ex);
            }
        }

        /// <summary>
        /// With no file present, nothing changes. Only XmlException is wrapped; IO errors,
        /// conversion errors and the exceptions thrown by ImportConfiguration pass through
        /// unchanged.
        /// </summary>
        public void Load()
        {
            try
            {
                if (File.Exists(_configurationFile))
                {
                    using (var reader = new XmlTextReader(_configurationFile))
                        ImportConfiguration(reader);
                }
            }
            catch (XmlException ex)
            {
                throw new Exception("Failed to load configuration.", ex);
            }
        }

        /// <summary>
        /// Accepts a reader positioned anywhere before the Imager element, and skips any earlier
        /// nodes to get there.
        /// </summary>
        public void ImportConfiguration(XmlTextReader reader)
        {
            // Reads until a node named Imager. The start tag comes before the end tag, so the loop
            // stops on the start tag; if Read runs out of input first, it throws.
            while (reader.Name != "Imager")
            {
                if (!reader.Read()) throw new Exception("No Imager root element found.");
            }
            if (reader.Name != "Imager")
                throw new Exception("Imager node not selected. Node selected is " + reader.Name + ".");
            var reading = true;
            // Ends at the first EndElement. Property elements are written as empty elements with
            // no closing tag, so that first EndElement is normally the closing Imager tag.
            // Whitespace, comments and other node types fall through the switch.
            while (reading)
            {
                reader.Read();
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Property":
                                XmlHelper.ReadProperty(reader, this);
                                break;
                            default:
                                // Any child element other than Property stops the import with an
                                // exception. Properties read before that point stay set.
                                throw new Exception("Unrecognised " + reader.Name + " node.");
                        }
                        break;
                    case XmlNodeType.EndElement:
                        reading = false;
                        break;
                }
            }
        }
    }
}
